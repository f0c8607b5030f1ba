/*
 * Waiting enemy that faces the first teammate after the shot, or the ball before it, snapping its
 * yaw each frame while near the ground. Its reset is delayed: it stops updates, shows the alert
 * pose, and calls the base reset after a random 0.2 to 0.4 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class EnmeyPlayerWatchBallAI : EnemeyPlayerWaitAI
{
	void Start ()
	{
		delayMultipiler = 0.35f;
		// Players with a larger z than the ball show the alert pose at start.
		if (transform.position.z > this._ball.transform.position.z) {
			GetComponent<BasePlayer> ().alert ();
		}
		towardPos (this.targetPos, true);
		StartCoroutine (watchBall ());
	}

	protected override void resetAI ()
	{
		this.canUpdate = false;
		GetComponent<Rigidbody> ().isKinematic = false;
		GetComponent<APlayer> ().disableAni = true;
		GetComponent<BasePlayer> ().alert ();
		Invoke ("realReset", new Randomor (Randomor.randomSeed).Range (0.2f, 0.4f));
	}

	void realReset ()
	{
		GetComponent<APlayer> ().disableAni = false;
		base.resetAI ();
	}

	IEnumerator watchBall ()
	{
		while (true) {
			yield return null;
			towardPos (this.targetPos, true);
		}
	}

	Vector3 targetPos {
		get {
			if (GameSession.instance.teamMates.Count > 0 && GameSession.instance.shooted) {
				return GameSession.instance.teamMates [0].transform.position;
			}
			return _ball.transform.position;
		}
	}

	void towardPos (Vector3 target, bool rightNow = false)
	{
		// Only a player below a height of 0.1 turns, so a player in the air keeps its facing. The
		// two negations cancel out, leaving LookRotation aimed at the target.
		if (transform.position.y < 0.1f) {
			var dir = target - transform.position;
			dir *= -1;
			dir.y = 0;
			// The zero-length check keeps LookRotation from receiving a zero vector.
			if (dir.magnitude != 0) {
				Quaternion q = Quaternion.LookRotation (-dir);
				var qV = q.eulerAngles;
				qV.x = 0;
				qV.z = 0;
				if (!rightNow) {
					transform.localRotation = Quaternion.RotateTowards (transform.localRotation, Quaternion.Euler (qV), 5);	
				} else {
					transform.localRotation = Quaternion.Euler (qV);	
				}
			}
		}
	}
}
