/*
 * Picks a goalkeeper's reaction to a goal: a knee slide when running at the ball, else a move to a
 * nearby post just after the goal, else a sad pose.
 */
using UnityEngine;

public class SetKeeperAIWhenGoalCommand
{
	public SetKeeperAIWhenGoalCommand()
	{
	}

	public void excute(KeeperAI ai, Transform _ballTrans)
	{
		//		kneeSlide
		Vector3 target = _ballTrans.position - ai.transform.position;
		target.y = 0;
		if (Mathf.Abs(Vector3.Angle(ai.transform.forward, target)) < 25f)
		{
			// Y is already zeroed, so the check is on the horizontal angle; the slide also needs
			// speed above half of maxRunSpd, ground contact and the ball under 5 units away.
			if (ai.GetComponent<Rigidbody>().velocity.magnitude > ai.maxRunSpd * 0.5f && ai.GetComponent<APlayer>().ground && target.magnitude < 5f)
			{
				ai.setAI<KeeperKneeSlideAI>();
				return;
			}
		}

		if (needGoToPost(ai))
		{
			ai.setAI<GoToPostAI>();
		}
		else {
			ai.setAI<KeeperSadAI>();
		}
	}

	private bool needGoToPost(KeeperAI ai)
	{
		// Only true within 0.35 seconds of winTime, for a grounded keeper within 4 units of the
		// post on its side of doorPos.x and facing it within 60 degrees.
		if (Time.time - GameSession.instance.winTime > 0.35f)
		{
			return false;
		}
		if (!ai.GetComponent<APlayer>().ground)
		{
			return false;
		}
		Vector3 post;
		if (ai.transform.position.x < GameConfig.doorPos.x)
		{
			post = GameObject.FindGameObjectWithTag("leftPost").transform.position;
		}
		else {
			post = GameObject.FindGameObjectWithTag("rightPost").transform.position;
		}
		post.y = 0;
		if (Vector3.Distance(ai.transform.position, post) <= 4)
		{
			if (Vector3.Angle(ai.transform.forward, post - ai.transform.position) < 60f)
			{
				return true;
			}
		}
		return false;
	}
}
