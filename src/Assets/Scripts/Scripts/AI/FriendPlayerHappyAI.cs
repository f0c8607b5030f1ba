/*
 * Celebration AI: each frame it divides horizontal speed by 1.1 and, once nearly still, plays
 * happy and disables itself.
 */
using UnityEngine;

public class FriendPlayerHappyAI : BaseAI
{
	void Start ()
	{
		gameObject.layer = LayerMask.NameToLayer ("onlyCollideGround");
	}

	void Update ()
	{
		var rigi = GetComponent<Rigidbody> ();
		var vel = rigi.velocity;
		if (vel.sqrMagnitude <= 0.1f) {
			GetComponent<BasePlayer> ().happy ();
			this.enabled = false;
		} else {
			vel.x /= 1.1f;
			vel.z /= 1.1f;
			rigi.velocity = vel;
		}
	}
}
