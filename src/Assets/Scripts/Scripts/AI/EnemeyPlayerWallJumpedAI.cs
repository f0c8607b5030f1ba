/*
 * Enemy AI that turns to face the ball while it is nearly still, and decides whether it is close
 * enough to act. Start copies the session's enemy list into tempArr and starts rotateToBall, which
 * runs every frame for the life of the object. isNearEnough sorts that copy by squared distance to
 * the ball using blk. It answers true only when this player's index in the sorted copy is at most
 * 1, and then not when another enemy-AI player is nearest to the ball within 6 units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemeyPlayerWallJumpedAI : EnemeyPlayerAI
{
	private Vector3 rotateOffset;
	private List<GameObject> tempArr = new List<GameObject>();
	private float rotateSpd = 1;

	protected override void Start ()
	{
		base.Start ();
		GameSession.instance.enemeys.ForEach (p => {
			tempArr.Add (p);	
		});

		this.rotateSpd = Random.Range (3f, 5f);
		this.rotateOffset = new Vector3 ();
		StartCoroutine (rotateToBall ());
	}

	IEnumerator rotateToBall ()
	{
		while (true) {
			// rotateOffset stays zero after Start, so the aim is the flattened direction to the
			// ball, and clearing y keeps the turn to yaw only.
			var dir = this._ball.transform.position - this.transform.position + this.rotateOffset;
			dir.y = 0;
			var target = Quaternion.LookRotation (dir);

			// The player turns only while almost at rest (speed under about 0.32, the square root
			// of 0.1), so a moving player keeps its heading. Pitch and roll are zeroed after the
			// Lerp.
			if (GetComponent<Rigidbody> ().velocity.sqrMagnitude < 0.1f) {
				var Qtmp = Quaternion.Lerp (this.transform.rotation, target, Time.deltaTime * this.rotateSpd);
				var tmpEuler = Qtmp.eulerAngles;
				tmpEuler.x = tmpEuler.z = 0;
				this.transform.rotation = Quaternion.Euler (tmpEuler);
			}

			yield return null;
		}
	}

	override protected bool isNearEnough {
		get {
			var minDis = float.MaxValue;
			GameObject mostNearPlayer = null;


			for (int i = 0; i < tempArr.Count; i++) {
				if(tempArr[i].GetComponent<EnemeyPlayerAI>()==null)
					continue;
				if (Vector3.Distance (this._ball.transform.position, tempArr [i].transform.position) < minDis) {
					minDis = Vector3.Distance (this._ball.transform.position, tempArr [i].transform.position);
					mostNearPlayer = tempArr [i];
				}
			}


			// The sort reorders tempArr in place, and each read sorts it again from the last
			// order.
			tempArr.Sort (blk);
			var order = tempArr.IndexOf (this.gameObject);
			if (order <= 1) {
				if (mostNearPlayer != this.gameObject && minDis <= 6f) {
					return false;
				}
			} else {
				return false;
			}
			return true;
		}
	}

	private int blk (GameObject p1, GameObject p2)
	{
		var dis1 = (p1.transform.position - this._ball.transform.position).sqrMagnitude;
		var dis2 = (p2.transform.position - this._ball.transform.position).sqrMagnitude;
		return dis1 < dis2 ? -1 : 1;
	}
}
