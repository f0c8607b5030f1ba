/*
 * Controls a player standing in a free-kick wall. Start faces the ball, hooks onHitBallTrigger
 * onto every ball trigger, enables the sphere collider and plays a wall or stand pose. After the
 * shot and a random 0.05–0.15 s delay, Update either switches to AvoidBallAI or maybe jumps, waits
 * 0.3 s and, once grounded, schedules goTarget to leave the wall. A ball hit near head height can
 * trigger PainAI. OnDestroy removes the hooks and restores rotation freezing and animation
 * control.
 */
using UnityEngine;

public class PlayerWallAI : BaseAI
{
	public bool avoidBall;
	
	private float _delay;
	private float _delayStartTime;
	private bool _jumped;
	private bool _ready;
	private float _startTime;
	private bool _aiChange;
	private bool _hitBall;
	
	void Start ()
	{

		transform.localRotation = Quaternion.LookRotation( _ball.transform.position - transform.position );
		foreach(var p in GetComponent<BasePlayer>().triggers){
			p.onHitBallHandler.Add(onHitBallTrigger);
		}
		
		GetComponent<SphereCollider>().enabled = true;
		// Only yaw stays free while in the wall.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ ;
		
		// Integer Random.Range excludes the upper bound, so aniIndex is 1, 2 or 3.
		var aniIndex = Random.Range(1,4);
		
		if(aniIndex == 1){
			_ani.playAni("wall1", false, null);
		}
		else if(aniIndex == 2){
			_ani.playAni("wall2", false, null);
		}
		else{
			var aniNames = new int[]{1,2,4};
			_ani.playAni("stand" + aniNames[Random.Range(1,aniNames.Length)] ,false,null);
		}

		GetComponent<BasePlayer>().disableAni = true;
		
		_delay = UnityEngine.Random.Range(0.05f,0.15f);
	}
	
	void Update ()
	{

		// Damping runs every frame, before the shot and after _ready as well.
		if(GetComponent<APlayer>().ground){
			GetComponent<Rigidbody>().angularVelocity *= 0.1f;
			GetComponent<Rigidbody>().velocity *= 0.8f;
		}
		else{
			GetComponent<Rigidbody>().angularVelocity *= 0.95f;
		}
		
		if(_ready){
			return;
		}
		
		if(!GameSession.instance.shooted){
			return;
		}
		
		// Zero means unset, so the delay counts from the first frame that sees the shot.
		if(_delayStartTime == 0){
			_delayStartTime = Time.time;
		}
		
		if(Time.time - _delayStartTime < _delay){
			return;
		}
		
		if(avoidBall){
			setAI<AvoidBallAI>();
			
			return;
		}

		if(!_jumped){
			// Half the time the player jumps upward at 2.5–4.5 and, with even odds, spins around
			// the vertical axis at up to 15 either way.
			if(UnityEngine.Random.Range(0f,1f) < 0.5f){
				GetComponent<Rigidbody>().velocity = Vector3.up * Random.Range(2.5f,4.5f);
				GetComponent<Rigidbody>().angularVelocity = Random.Range(0f,1f) > 0.5f ? Vector3.up * Random.Range(-15f,15f) : Vector3.zero;
				transform.position += Vector3.up * 0.1f;
				GetComponent<BasePlayer>().disableAni = false;
			}
			_jumped = true;
		}
		
		if(_startTime == 0){
			_startTime = Time.time;
		}

		if(Time.time - _startTime < 0.3f){
			return;
		}
		
		// Setting _ready stops the logic above, so goTarget is scheduled only once.
		if(GetComponent<APlayer>().ground){
			Invoke("goTarget",Random.Range(0.1f,0.5f));
			_ready = true;
		}
	}
	
	void goTarget(){
		GetComponent<BasePlayer>().canRotate = true;
		// With more than one teammate the player becomes EnemeyPlayerAI, otherwise
		// EnemeyPlayerWallJumpedAI. _aiChange then blocks a late pain switch.
		if(GameSession.instance.teamMates.Count > 1){
			setAI<EnemeyPlayerAI>();
		}
		else{
			setAI<EnemeyPlayerWallJumpedAI>();
		}
		
		_aiChange = true;
	}
	
	void onHitBallTrigger(BallTrigger p,TouchPoint touchPoint)
	{	
		// Only the first hit counts, and only while a shot is live and undecided.
		if(_hitBall){
			return;
		}
		
		if(GameSession.instance.isLose){
			return;
		}
		
		if(GameSession.instance.isWin){
			return;
		}
		
		if(!GameSession.instance.shooted){
			return;
		}
		
		
		GameSession.instance.hitPlayer = true;
		GameSession.instance.lastHitBallPlayer = gameObject;
		
		// Ball height is measured against a point 1.1 above the player's position. A ball 1.3
		// above the feet gives 0.2, which is inside 0.3, so pain can follow while havePain is
		// unset.
		var relativeButtomHeight = (_ball.transform.position.y - (transform.position.y + 1.1f)); 
		var ball2MeDir = (_ball.transform.position - transform.position);
		if(Mathf.Abs(relativeButtomHeight) < 0.3f && !GameSession.instance.havePain){
			if(Vector3.Dot(ball2MeDir,transform.rotation.eulerAngles) > 0.5f){
				Invoke("setPainAI",0.05f);
			}
		}
		
		
		_hitBall = true;
	}
	
	void setPainAI()
	{
		// Pain applies only if the ball now moves toward negative z, the player has not left the
		// wall and is grounded. havePain then blocks any other player while it stays set.
		if(_ball.GetComponent<Rigidbody>().velocity.z < 0 && !GameSession.instance.havePain && !_aiChange && GetComponent<APlayer>().ground){
			GetComponent<BasePlayer>().disableAni = true;
			setAI<PainAI>();
			GameSession.instance.havePain = true;
		}
	}
	
	void OnDestroy()
	{
		foreach(var p in GetComponent<BasePlayer>().triggers){
			p.onHitBallHandler.Remove(onHitBallTrigger);
		}

		// The sphere collider is turned off only while the object is active in the hierarchy.
		if(gameObject.activeInHierarchy){
			GetComponent<SphereCollider>().enabled = false;
		}
		
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation ;
		GetComponent<BasePlayer>().disableAni = false;
	}
	
}
