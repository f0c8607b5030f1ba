/*
 * Handles a defender clearing the ball. Start picks a kick direction, plays a kick animation
 * chosen from the touch point and facing, and rolls whether the clearance misses. 0.03 s later
 * onHitBall either records the miss in GameSession or launches the ball along that direction.
 * After the animation, and a getup for some kicks, the player goes to EnemeyPlayerAI. kickDir must
 * be set before showShootAni, because both the animation choice and the facing read it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

		public class KickBallOutAI : BaseAI {
	public TouchPoint touchPoint = TouchPoint.LOW;
	private Vector3 kickDir;
	private bool _isMiss;
	private float _detalAngle;
	private string _aniName;
	/// <summary>
	/// Headings are 12° apart (360/30). Only those under 75° from world back survive: i = 9 to 21,
	/// so 13 headings from 108° to 252°. Headings within 35° of any teammate are then dropped, and
	/// the rest are sorted by angle to the ball so the closest wins.
	/// </summary>
	private Vector3 findBestKickDir()
	{
		var toBallDir = _ball.transform.position - transform.position;
		toBallDir.y = 0;
		
		var candiates = new List<Vector3>();
		for(int i = 0;i < 30;i++){
			var angle = 360 * i / 30f;
			var dir = Quaternion.AngleAxis(angle,Vector3.up) * Vector3.forward;
			dir.y = 0;
			if(Vector3.Angle(dir,Vector3.back) < 75){
				candiates.Add(dir);
			}
		}
		
		var candiatesAfterFilter = candiates.FindAll(p=>{
			for(int i = 0;i < GameStatus.instance.teamMates.Count;i++){
				var dir = GameStatus.instance.teamMates[i].transform.position - transform.position;
				dir.y = 0;
				
				if(Vector3.Angle(p,dir) < 35){
					return false;
				}
			}
			
			return true;
		});
		
		// Falls back to every back-facing heading when teammates block them all, so index 0 always
		// exists.
		if(candiatesAfterFilter.Count == 0){
			candiatesAfterFilter = candiates;
		}
		
		candiatesAfterFilter.Sort((p1,p2)=>{
			var f = Vector3.Angle(p1,toBallDir);
			var s = Vector3.Angle(p2,toBallDir);
			
			if(f < s){
				return -1;
			}
			else if(f > s){
				return 1;
			}
			else{
				return 0;
			}
		});
		
		return candiatesAfterFilter[0].normalized;
	}	
	
	void Start () {
		var prevVelocity = GetComponent<Rigidbody>().velocity;

		kickDir = findBestKickDir();
		
		// _detalAngle is taken on the flat direction. kickDir then gets an upward part of 1 to 1.1
		// against its unit flat length, lofting the ball at roughly 45°.
		_detalAngle = Vector3.Angle(kickDir,transform.forward);
		kickDir.y = UnityEngine.Random.Range(1f,1.1f);

		// Cancels horizontal motion but keeps vertical speed, so an airborne player keeps rising
		// or falling.
		prevVelocity.x = prevVelocity.z = 0;
		GetComponent<Rigidbody>().velocity = prevVelocity;
		
		var player = GetComponent<BasePlayer>();

		showShootAni();
		player.toogleBallTriggers(true);
		
		// Base miss chance is 5%, raised to 10% for shoot_top. showShootAni has already set
		// _aniName by this point.
		float missProp = 0.05f;
		
		if(_aniName == "shoot_top"){
			missProp = Mathf.Max(missProp,0.1f);
		}
		
		var ballVelocity = _ball.GetComponent<Rigidbody>().velocity;
		ballVelocity.y = 0;
		var ballSpeed = ballVelocity.magnitude;
		
		_isMiss = false;
		// A random miss counts only when the ball's flat speed is at least 3.5 and it comes 45° or
		// more off the player's facing.
		if(UnityEngine.Random.Range(0f,1f) <= missProp && ballSpeed >= 3.5f && Vector3.Angle(transform.forward,ballVelocity) >= 45)
		{
			_isMiss = true;
		}
		
		// The shoes buff forces a miss only while defenderLoseBuffWorked is unset. Setting the
		// flag keeps it from firing again, and a hint effect marks it.
		if(MatchSession.instance != null && !_isMiss && !MatchSession.instance.defenderLoseBuffWorked && ballSpeed >= 4 
			&& ShoesBuff.defenderRescueMiss && Vector3.Angle(transform.forward,ballVelocity) >= 45)
		{
			_isMiss = true;
			MatchSession.instance.defenderLoseBuffWorked = true;
			
			BuffEffectHint.create(transform,13);
		}
		

		var dPos = transform.position - _ball.transform.position;
		dPos.y = 0;
		// shoot_top always misses when the ball is more than 0.7 away on the ground plane.
		if(dPos.magnitude > 0.7f && _aniName == "shoot_top"){
			_isMiss = true;
		}
		
		Invoke("onHitBall",0.03f);
	}
	
	
	void onHitBall(){
		// Miss checks run only while GameSession.defenderRescueMiss is unset. Once set, later
		// clearances go straight to the kick. A miss leaves the ball's velocity untouched.
		if(!GameSession.instance.defenderRescueMiss){
			if(_isMiss){
				GameSession.instance.defenderRescueMiss = true;
				return;
			}
			
			var ballVelocity = _ball.GetComponent<Rigidbody>().velocity;
			ballVelocity.y = 0;
			var ballSpeed = ballVelocity.magnitude;
			
			// The overhead kick also fails half the time when the ball's flat speed is over 2.5.
			if(_aniName == "shoot_daogua" && UnityEngine.Random.Range(0f,1f) < 0.5f && ballSpeed > 2.5f)
			{
				GameSession.instance.defenderRescueMiss = true;
				return;
			}
		}
		
		// No kick when the ball is kinematic or its collider is off.
		if(_ball.GetComponent<Rigidbody>().isKinematic || !_ball.GetComponent<Collider>().enabled){
			return;
		}
		
		// Speed factor is 8 to 15 on kickDir. A middle touch keeps 85%, so 10 becomes 8.5.
		var dir = kickDir * UnityEngine.Random.Range(8f,15);

		if(touchPoint == TouchPoint.MIDDLE){
			dir *= 0.85f;
		}
		
		_ball.GetComponent<Rigidbody>().velocity = dir;
		

		// A clearance after a shot that is not already won or a dribble marks the attack lost. It
		// also moves the ball to the ground-only collision layer.
		if(GameSession.instance.shooted && !GameSession.instance.isWin && !GameSession.instance.isDribble){
			GameSession.instance.isLose = true;
			_ball.gameObject.layer = LayerMask.NameToLayer("onlyCollideGround");
			SoundManager.playSound(SoundManager.instance.kickBallSound,0,0.7f);
		}
	}
	
	/// <summary>
	/// Faces the body along flat kickDir, or adds TurnBackKickHelper for the turn-back kick, which
	/// mirrors the pose the other way. disableAni stays set until a completion path clears it.
	/// </summary>
	public void showShootAni(){
		var player = GetComponent<BasePlayer>();

		string aniName = getShootAniName();
		
		_aniName = aniName;

			if(aniName != "turnBackKick"){
				GetComponent<Rigidbody>().rotation = Quaternion.LookRotation(new Vector3(kickDir.x,0,kickDir.z));
				
				transform.Find("body/" + aniName).transform.localScale = new Vector3(getShootAniScaleX(),1,1);
			}
			else{
				gameObject.AddComponent<TurnBackKickHelper>().targetDir = kickDir;
				
				transform.Find("body/" + aniName).transform.localScale = new Vector3(-getShootAniScaleX(),1,1);
			}


			if(aniName == "shoot_daogua"){
				gameObject.AddComponent<DaoGuaHelper>();
			}
			
			// The overhead and turn-back kicks leave the player down and call getup after 0.3 s.
			// Other kicks stand the player at once and resume 0.2 s later.
			_ani.playAni(aniName,false,()=>{
				if(_ani.currentAniName == "shoot_daogua"){
					Invoke("getup",0.3f);
				}
				else if(_ani.currentAniName == "turnBackKick"){
					Invoke("getup",0.3f);
				}
				else{
					player.disableAni = false;
					player.stand();
					
					delayTo(()=>{
						resumeState();
					},0.2f);
				}
			
			});

		player.disableAni = true;
	}

	/// <summary>
	/// After the overhead kick the player is turned 180° before getup. The getup callback
	/// re-enables the shadow and animation control.
	/// </summary>
	void getup(){
		if(_ani.currentAniName == "shoot_daogua"){
			transform.Rotate(0,180,0);
		}
		_ani.playAni("getup",false,()=>{
			var player = GetComponent<BasePlayer>();
			GetComponentInChildren<SimpleShadow>().enabled = true;
			player.disableAni = false;
				resumeState();
		});
	}
	
	void resumeState(){
		setAI<EnemeyPlayerAI>();
	}
	
	/// <summary>
	/// kickDir already carries its upward part here, so the LOW check measures the angle in 3D
	/// against the flat facing. HIGH gives shoot_tall. MIDDLE gives shoot_daogua when the player's
	/// back is to the ball and they are grounded, otherwise shoot_top.
	/// </summary>
	protected virtual string getShootAniName(){
		if(touchPoint == TouchPoint.LOW){
			if(Vector3.Angle(kickDir,transform.forward) >= 90){
				return "turnBackKick";
			}
			else{
				return "kickout";
			}
		}
		else if(touchPoint == TouchPoint.HIGH){
			return "shoot_tall";
		}
		else{
			if(touchPoint == TouchPoint.MIDDLE && isBackToBall && GetComponent<BasePlayer>().ground){
				return "shoot_daogua";
			}
			else if(touchPoint == TouchPoint.MIDDLE){
				return "shoot_top";
			}
			else{
				return "shoot_middle";
			}
		}
	}
	
	/// <summary>
	/// Mirrors the pose (-1) when the player's x is greater than the ball's.
	/// </summary>
	protected virtual float getShootAniScaleX(){
		if(transform.position.x > _ball.transform.position.x){
			return -1;
		}
		else{
			return 1;
		}
	}
	
	
	/// <summary>
	/// True when kickDir's dot with the flat direction to the ball is below -0.5, meaning more than
	/// 120° apart, and its dot with world back is at least 0.65.
	/// </summary>
	private bool isBackToBall{
		get{
			var toMyPos = _ball.transform.position - transform.position;
			toMyPos.y = 0;
			return Vector3.Dot(kickDir.normalized,toMyPos.normalized) < -0.5f && Vector3.Dot(kickDir.normalized,Vector3.back) >= 0.65f;
		}
	}
	
	/// <summary>
	/// Casts 30 units from the ball along dir, against the doorDangerTrigger layer only.
	/// </summary>
	private bool isBallInDangerTrigger(Vector3 dir){
		var ray = new Ray(_ball.transform.position,dir);
		var rst = Physics.Raycast(ray,30,1 << LayerMask.NameToLayer("doorDangerTrigger"));

		return rst;
	}
}
