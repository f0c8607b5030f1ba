/*
 * Checked every frame after a shot, this picks the friendly player's outcome state. No live shot
 * sends it back to waiting, a win celebrates, and a held ball or lost attack turns sad. Nothing
 * changes while the shot is still undecided.
 */
using UnityEngine;

public class PenaltyShootedAI : BaseAI
{
	private int loseFrame;
	
	void Update ()
	{
		if(!GameSession.instance.shooted){
			setAI<FriendPlayerWaitAI>();
			return;
		}
		
		if(GameSession.instance.isWin){
			// On a win nothing changes until the player is grounded. The holder celebrates with
			// CeleAI1 if the current league's celebration item has cele1, with CelebrateAI
			// otherwise, and with SmallCelebrateAI in academy mode. Others turn happy.
			if(GetComponent<BasePlayer>().ground){
				if(GameSession.instance.HoldingBallTeamMate == gameObject){
					if(GameSession.mode != GameMode.ACADEMY){
						if(CookieForLeague.currentLeagueData != null && OtherItemConProxy.instance.getItemVOByID(CookieForLeague.currentLeagueData.celeAni) != null && OtherItemConProxy.instance.getItemVOByID(CookieForLeague.currentLeagueData.celeAni).cele1){
							setAI<CeleAI1>();
						}else{
							setAI<CelebrateAI>();
						}
					}
					else{
						setAI<SmallCelebrateAI>();
					}
				}
				else{
					setAI<FriendPlayerHappyAI>();
				}
			}
			
			return;
		}
		
		if(GameSession.instance.holded){
			setAI<FriendPlayerSadAI>();
			return;
		}
		
		if(GameSession.instance.isLose){
			setAI<FriendPlayerSadAI>();
			return;
		}
	}
	
	
	
	/// <summary>
	/// Lose test: the ball hit the door or a player, its velocity ray finds no doorDangerTrigger
	/// within 100, and its z is more than 0.3 below the door's.
	/// </summary>
	private bool isLose{
		get{
			var ray = new Ray(_ball.transform.position,_ball.GetComponent<Rigidbody>().velocity);
			var rst = Physics.Raycast(ray,100,1 << LayerMask.NameToLayer("doorDangerTrigger"));
			var hitOtherObject = (GameSession.instance.hitDoor || GameSession.instance.hitPlayer) && !rst && _ball.transform.position.z < _door.transform.position.z - 0.3f;

			return hitOtherObject;
		}
	}
}
