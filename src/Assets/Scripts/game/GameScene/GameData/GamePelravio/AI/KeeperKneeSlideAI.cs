using UnityEngine;

//a goal while the keeper runs at the ball: he slides on his knees to a stop, and is sad
public class KeeperKneeSlideAI : BaseAI
{
	void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		_ani.playAni ("kneeSlide", false);
	}

	void FixedUpdate ()
	{
		Rigidbody rig = GetComponent<Rigidbody> ();
		rig.velocity *= 0.96f;
		if (rig.velocity.sqrMagnitude < 0.1f) {
			setAI<KeeperSadAI> ();
		}
	}
}
