/*
 * Opponent waiting near the post. While a shot is live it turns toward the ball. Once reactTime
 * passes or the ball comes within 6 units, it becomes EnemeyPlayerAI with reaction multiplier
 * 0.65.
 */
using UnityEngine;

class PlayerStandNearPostAI : BaseAI
{
	public float reactTime = 1.5f;
	
	private Transform _myTrams;
	private Transform _ballTrans;
	private PlayerMove _moveComp;
	
	private float passedTime;
	
	void Start ()
	{
		_myTrams = transform;
		_ballTrans = _ball.transform;
		_moveComp = GetComponent<PlayerMove>();
	}
	
	void Update ()
	{
		if(checkIsGamePaused()){
			return;
		}
		
		if(checkIsGameEnd()){
			return;
		}
		
		_moveComp.looAtTarget(_ballTrans.position,4);
		
		if(checkNeedResetAI()){
			var enemyAI = setAI<EnemeyPlayerAI>();
			enemyAI.reactTimeMultiper = 0.65f;
			return;
		}
		
		// Time counts only on frames with a live, undecided shot, because the earlier returns skip
		// this line.
		passedTime += Time.deltaTime;
	}
	
	
	bool checkIsGamePaused(){
		if(!GameSession.instance.shooted){
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Switches to the sad or happy state as a side effect, as well as reporting the end.
	/// </summary>
	bool checkIsGameEnd(){
		if(GameSession.instance.isWin){
			setAI<EnemeyPlayerSadAI>();
			return true;
		}
		
		if(GameSession.instance.isLose || GameSession.instance.holded){
			setAI<EnemeyPlayerHappyAI>();
			return true;
		}
		
		return false;
	}

	bool checkNeedResetAI(){
		if(passedTime >= reactTime || Vector3.Distance(_myTrams.position,_ballTrans.position) < 6){
			return true;
		}
		
		return false;
	}
}
