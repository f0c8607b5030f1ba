using UnityEngine;

//in the dribble: the defender slides in at the ball on the dribbler's path, then lies and watches it
public class SlideTacleAIForDribbling : BaseAI
{
	void Start ()
	{
		GetComponent<BasePlayer> ().disableAni = true;
		Vector3 dir = _ball.transform.position - transform.position;
		dir.y = 0;
		if (dir != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation (dir);
		}
		_ani.playAni ("slideTacle", false);
		GetComponent<Rigidbody> ().velocity = transform.forward * 4;
	}

	void FixedUpdate ()
	{
		if (GameSession.instance.dribblingPaused) {
			return;
		}
		GetComponent<Rigidbody> ().velocity *= 0.9f;
	}
}
