/*
 * Once per frame after updates, waits until the first ball is ready during a shot. Then it
 * redirects the player's current friendly AI to run to endPos and removes itself. With no live
 * shot, or once the game ends, it removes itself without effect.
 */
using UnityEngine;

//状态切换
public class PlayerRunDestinationAIChecker : MonoBehaviour
{
	//运动结束点
	public Vector3 endPos;
	
	void Start ()
	{
	
	}
	
	void LateUpdate ()
	{
		if(!GameSession.instance.shooted || GameSession.instance.isEnd){
			Destroy(this);
			return;
		}

		// A player already running to a destination only gets the new end point. The other three
		// states switch only when grounded, so an airborne player is retried next frame.
		if(GameSession.instance.shooted && GameSession.instance.isFirstBallReady){
			var friendRandAI = GetComponent<FriendRunDestinationAI>();
			var friendPlayerAI = GetComponent<FriendPlayerAI>();
			var friendPlayerMoveForwardAI = GetComponent<FriendPlayerMoveForwardAI>();
			var getPassBallAI = GetComponent<GetPassBallAI>();

			if(friendRandAI != null){
				//修正AI状态下面跑的终点
				friendRandAI.endPos = endPos;
				Destroy(this);
			}
			else if(friendPlayerAI != null && GetComponent<APlayer>().ground){
				//改变AI状态
				friendPlayerAI.setAI<FriendRunDestinationAI>().endPos = endPos;
				Destroy(this);
			}
			else if(friendPlayerMoveForwardAI != null && GetComponent<APlayer>().ground){
				//改变AI状态
				friendPlayerMoveForwardAI.setAI<FriendRunDestinationAI>().endPos = endPos;
				Destroy(this);
			}
			else if(getPassBallAI != null && GetComponent<APlayer>().ground){
				//改变AI状态
				getPassBallAI.setAI<FriendRunDestinationAI>().endPos = endPos;
				Destroy(this);
			}
		}
	}
}
