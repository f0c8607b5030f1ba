/*
 * Keeps the friendly wait behaviour for the keeper but returns it to KeeperAI on reset.
 */
using UnityEngine;

//门将等待和面对角球执行的状态
public class KeeperWaitAI : FriendPlayerWaitAI
{
	protected override void resetAI ()
	{
		setAI<KeeperAI>();
	}
	
	/// <summary>
	/// Turns only about the vertical axis and only while grounded. A zero flat distance is skipped
	/// because LookRotation needs a non-zero direction. Without rightNow it eases by deltaTime*10
	/// per frame.
	/// </summary>
	private void towardTarget(GameObject target,bool rightNow = false)
	{
		bool canTowardTarget = GetComponent<APlayer>().ground;
		
		if(canTowardTarget){
			var currentVelocity = GetComponent<Rigidbody>().velocity;
			var targetPos = target.transform.position ;
			var targetDir = targetPos - transform.position;
			
			targetDir.y = 0;
			
			if( targetDir.magnitude != 0 ){
				var vec = Quaternion.LookRotation(targetDir).eulerAngles;
				vec.x = 0;
				vec.z = 0;
				if(!rightNow){
					transform.localRotation = Quaternion.Lerp(transform.localRotation,Quaternion.Euler(vec),Time.deltaTime * 10);
				}
				else{
					transform.localRotation = Quaternion.Euler(vec);
				}
			}
		}
	}
}
