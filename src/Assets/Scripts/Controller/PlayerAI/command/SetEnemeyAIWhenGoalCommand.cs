using UnityEngine;

public class SetEnemeyAIWhenGoalCommand
{
	public SetEnemeyAIWhenGoalCommand()
	{
	}

	public void excute(BaseAI ai, LevelData levelData, BasePlayer player, Transform ballTrans)
	{
		// A passed level always wins over the kick check, so a player who could still kick rests
		// instead.
		if (levelData.isPass)
		{
			ai.setAI<PlayerRestAI>();
		}
		else if (canKickAgain(player, ballTrans))
		{
			ai.setAI<EnemeykickBallAfterGoalAI>();
		}
		else
		{
			ai.setAI<EnemeyPlayerSadAI>();
		}
	}

	/// <summary>
	/// Returns true only if the player is grounded and within 5 units of the ball. The player must
	/// also not be past the ball in z, but that test applies only after 1.5 s since winTime.
	/// </summary>
	private bool canKickAgain(BasePlayer player, Transform ballTrans)
	{
		//		player - from behind
		if (Time.time - GameSession.instance.winTime > 1.5f)
		{
			if (player.transform.position.z > ballTrans.position.z)//ball is headfront of the player
			{
				return false;
			}
		}
		//		player - in the air
		if (!player.ground)
		{
			return false;
		}
		//		player - far away from ball
		if ((ballTrans.position - player.transform.position).magnitude > 5)
		{
			return false;
		}

		return true;
	}
}
