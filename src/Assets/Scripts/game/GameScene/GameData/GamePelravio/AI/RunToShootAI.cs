/*
 * Scripted run-up to a new ball. Start seeds a Randomor from the ball position and spawns a
 * FakeMovingBall targeting the real ball from 8–11 units away. initPlayer then tweens the
 * kinematic player over ballComeTime to just short of the ball. On arrival physics returns, and
 * onHitBall starts either a one-touch dribble or a ShootAI at the computed touch point.
 */
using UnityEngine;
using DG.Tweening;
using System;

/*小人由后向前运动*/
public class RunToShootAI : BaseAI
{
	private float _startTime;
	public GameObject playerPrefab;
	private float ballComeTime;
	private Randomor randomer;
	
	private Vector3 playerDir = Vector3.zero;
	void Start ()
	{
		// The seed depends only on the ball position.
		randomer = new Randomor(Mathf.Abs(_ball.transform.position.z) + Mathf.Abs(_ball.transform.position.x) + Mathf.Abs(_ball.transform.position.y));
		GameSession.instance.isPlayingAni = true;

		//求出人到足球的方向
		var doorPos = _door.transform.position;
		var ballPos = _ball.transform.position;
		var levelData = LevelManager.instance.getDataByLevel(GameSession.level);
		
		var dirFromBallToDoor = doorPos - ballPos;
		dirFromBallToDoor.y = 0;
		dirFromBallToDoor = dirFromBallToDoor.normalized;
		
		// The transform is parked at the ball so the offsets below start from it, and initPlayer
		// reads this position.
		transform.position = ballPos;
		var quaternion = Quaternion.LookRotation(dirFromBallToDoor);
		// With the level ball at positive x, the spawn direction turns -130° to 30° off the
		// ball-to-door line; otherwise -30° to 130°.
		if(levelData.ballPos.x > 0){
			quaternion *= Quaternion.Euler(0,randomer.Range(-130,30),0);
		}
		else{
			quaternion *= Quaternion.Euler(0,randomer.Range(-30,130),0);
		}
		var dirFromHumanToBall = quaternion * Vector3.forward;

		var fbPrefab = Resources.Load<GameObject>("prefabs/FakeMovingBall");
		var fbInstance = GameObject.Instantiate(fbPrefab) as GameObject;

		fbInstance.GetComponent<FakeMovingBall>().targetPos = _ball.transform.position;

		var humanPos = transform.position + (dirFromHumanToBall * randomer.Range(8,10));
		// If the spawn comes within 5 of the door in z, the direction keeps only x and the
		// distance is redrawn at 9–11. Likewise it keeps only z when x lies beyond ±34 of the
		// door.
		if(humanPos.z > GameConfig.doorPos.z - 5){
			dirFromHumanToBall.z = 0;
			humanPos = transform.position + (dirFromHumanToBall.normalized * randomer.Range(9,11));
		}
		
		if(humanPos.x >= GameConfig.doorPos.x + 34 || humanPos.x <= GameConfig.doorPos.x - 34){
			Debug.LogWarning("get you");
			dirFromHumanToBall.x = 0;
			humanPos = transform.position + (dirFromHumanToBall.normalized * randomer.Range(9,11));
		}
		
		humanPos.y = randomer.Range(1,3.5f);

		fbInstance.transform.position = humanPos;
		
		_startTime = Time.time;
		
		ballComeTime = levelData.ballComeTime;
		
		playerDir = fbInstance.transform.position - transform.position ;
		playerDir.y = 0;

		// Stays false until the shoot path in onHitBall sets it. PlayerRunDestinationAIChecker
		// waits on this flag.
		GameSession.instance.isFirstBallReady = false;

		GameSession.instance.lastAction = PlayerStatus.RUN_AFTER_NEW_BALL;
		initPlayer();
	}


	void initPlayer ()
	{
		var ballPos = transform.position;
		ballPos.y = 0;
		
		GetComponent<BasePlayer>().disableAni = true;
		
		GetComponent<BasePlayer>().run();
		
		var levelData =  LevelManager.instance.getDataByLevel(GameSession.level);
		
		// angle is 1 when the random factor times ballPos.x is positive, else -1, so startDir
		// leans 45° sideways from back.
		var angle = randomer.Range(0,1.5f) * levelData.ballPos.x > 0 ? 1f : -1f;
	
		var startDir = Vector3.back + new Vector3(angle,0,0);
		// Start distance is ballComeTime*3.5. With ballComeTime 2 the player starts 7 away and
		// runs linearly to 0.5 short in 2 s.
		transform.position = ballPos + startDir.normalized * levelData.ballComeTime * 3.5f;	
		transform.rotation = Quaternion.LookRotation(ballPos - transform.position);
		
		transform.DOMove(ballPos + startDir.normalized * 0.5f ,levelData.ballComeTime).OnComplete(()=>{
			onArrive();
		}).SetEase(Ease.Linear);
		
		// Kinematic with collider off so physics does not fight the tween until onArrive restores
		// both.
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Collider>().enabled = false;
	}

	void onArrive(){
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Collider>().enabled = true;
		
		onHitBall();
	}

	void onHitBall ()
	{
		GameSession.instance.lastHitBallPlayer = gameObject;
		GameSession.instance.HoldingBallTeamMate = gameObject;
		GameSession.instance.reset();
		// The dribble path marks the shot started at once and allows one dribble. The shoot path
		// marks the first ball ready, then plays the sound and effect 0.05 s later and destroys
		// the effect after 1.2 s.
		if(checkCanDribble(getTouchPoint())){
			GameSession.instance.shooted = true;
			var dribbleAI = setAI<DribbleAI>();
			dribbleAI.maxDribbleNum = 1;
			dribbleAI.fromRunToShootAI = true;
		}
		else{
			var s = setAI<ShootAI>();
			s.touchPoint = getTouchPoint();
			
			GameSession.instance.isFirstBallReady = true;
			
			GameSession.instance.getBallEffect = true;
			DelayCall.call((p)=>{	//获得进攻球执行后播放的声效
				SoundManager.playSound(SoundManager.instance.getBall);
				var effectPrefab = Resources.Load<GameObject>("prefabs/GetBallEffect");
				var effectInstance = GameObject.Instantiate(effectPrefab) as GameObject;
				effectInstance.transform.position = _ball.transform.position;
				Destroy(effectInstance,1.2f);
			},0.05f);
		}
	}
	
	TouchPoint getTouchPoint(){
		var bodyHeight = GetComponent<CapsuleCollider>().bounds.size.y;
		var ballY =  _ball.transform.position.y;

		// Ball height above the feet as a fraction of capsule height: below 0.45 is LOW, below
		// 0.65 is MIDDLE. Height 1.8 with the ball 1.0 up gives 0.56, which is MIDDLE.
		var bodyPersent = (ballY - transform.position.y ) / bodyHeight;
		
		if(bodyPersent < 0.45f){
			return TouchPoint.LOW;
		}
		else if(bodyPersent < 0.65f){
			return TouchPoint.MIDDLE;
		}
		else{
			return TouchPoint.HIGH;
		}
	}
	
	//判断该状态下是否能运该足球（否则会运不过去）
	//mustShot ball with one touch way
	private bool checkCanDribble(TouchPoint p){
		// Refuses to dribble when there are two or more teammates or the player is above 0.22. It
		// also refuses when the ball is above 2.2 or over 0.6 behind in z, or the facing is 75° or
		// more off forward. Academy mode, a nearby door or keeper, a forced shot, or an enemy
		// within 7 units and 36° also refuse.
		var _myTrans = transform;
		var _ballTrans = _ball.transform;
		var maxDribbleHeight = 0.22f;
		var maxBallHeight = 2.2f;

		//1,judge wheter dribble can be a option
		if(GameSession.instance.teamMates.Count > 1){
			return false;
		}
		
		if(_myTrans.position.y > maxDribbleHeight){
			return false;
		}
		
		if(_ballTrans.position.y > maxBallHeight){
			return false;
		}
		
		if(_ballTrans.position.z + 0.6f < _myTrans.position.z){
			return false;
		}
		
		if(Mathf.Abs( Quaternion.Angle(_myTrans.rotation,(Quaternion.LookRotation(Vector3.forward))) ) >= 75){
			return false;
		}

		if(GameSession.mode == GameMode.ACADEMY || DribbleAI.isCloseToDoorOrKeeper(gameObject,transform.forward) ){
			return false;
		}

		if(DribbleAI.mustShot(gameObject)){
			return false;
		}
	
		if(GameStatus.instance.enemeys.Find((q)=>{
			var d = Vector3.Distance(_myTrans.position,q.position);
			var angle = Vector3.Angle(q.position - _myTrans.position,_myTrans.forward);
			return d <= 7 && angle <= 36;
		}) != null){
			return false;
		}		
		
		return true;
	}
	
	/// <summary>
	/// Runs the arrival step directly, without the tween.
	/// </summary>
	private void bob(){
		onArrive();
	}
}
