/*
 * Free-kick taker built on ShootAI. Until the shot starts, every frame it places the player 4
 * units from the ball along the aim and turns it toward the goal, and it follows the session's
 * shootDir once the power is nonzero. shoot runs the player toward the ball at 90% of max speed,
 * and within 1 unit it calls ShootAI's shoot and cuts the velocity to 70%. setPosForCurveShot
 * swings the standing spot 40 degrees to one side, picked from the touch point, and marks the shot
 * as started so the spot stays fixed.
 */
using UnityEngine;
using System.Collections;

public class FreeKickAI : ShootAI
{
	Vector3 shootDir = new Vector3 (0, 0, -1);

	override protected void Start ()
	{
		base.Start ();
		this._ani.playAni ("freekick_stand");
		GameSession.instance.lastHitBallPlayer = this.gameObject;
		GameSession.instance.HoldingBallTeamMate = gameObject;
		// shootDir points from the goal toward the ball, so the player stands on the far side of
		// the ball. adjustMoveRotation negates it to face the goal.
		shootDir = -(this._door.transform.position - this._ball.transform.position);
		shootDir.y = 0;
		updatePos (0);
		GameSession.instance.lastAction = 1;
	}

	/// <summary>
	/// Empty override, so no ball placement is done for this AI.
	/// </summary>
	override protected void setBallPos ()
	{
	}

	// Update is called once per frame
	override protected void Update ()
	{
		base.Update ();
		adjustMoveRotation ();
		if (!this._shooting && !GameSession.instance.shooted) {
			if (GameSession.instance.powerPercent != 0) {
				shootDir = GameSession.instance.shootDir * -1;
			}
			updatePos (0);
		}
	}



	void updatePos (float rotY)
	{
		var dirToPlayer = this._ball.transform.position - this.transform.position;
		dirToPlayer.y = 0;
		dirToPlayer = dirToPlayer.normalized;
		var dir2 = Vector3.Lerp (dirToPlayer, this.shootDir.normalized, 1f);
		dir2 = Quaternion.Euler (0, rotY, 0) * dir2;
		// The spot is 4 units from the ball along the rotated aim, at ground height. For example,
		// a ball at (0,0,10) with shootDir (0,0,-1) gives (0,0,6).
		var tmp = dir2 * 4;
		tmp += this._ball.transform.position;

		tmp.y = 0;
		var offset = 0.3f;
		var camTyp = LevelManager.instance.getDataByLevel (GameSession.level).camType;
		// For these camera types x is clamped to 0.3 inside the visible bounds at that depth. For
		// other camera types z is capped at 2 beyond the goal's z.
		if (camTyp == CamType.FULL || camTyp == CamType.LEFT_SIDE || camTyp == CamType.RIGHT_SIDE) {
			if (tmp.x > InitScene.instance.enableCam.getMaxX (tmp.z) - offset) {
				tmp.x = InitScene.instance.enableCam.getMaxX (tmp.z) - offset;
			} else if (tmp.x < InitScene.instance.enableCam.getMinX (tmp.z) + offset) {
				tmp.x = InitScene.instance.enableCam.getMinX (tmp.z) + offset;
			}
		} else if (tmp.z > this._door.transform.position.z + 2) {
			tmp.z = this._door.transform.position.z + 2;
		}
		this.transform.position = tmp;
	}

	public override void shoot ()
	{
		this.GetComponent<Rigidbody> ().isKinematic = false;
		GameSession.instance.lastHitBallPlayer = this.gameObject;
		this._shooting = true;
		this._ani.playAni ("run", true);
		StartCoroutine (run ());
	}

	IEnumerator run ()
	{
		while (true) {
			// The run re-aims every frame, so a moving ball is still reached. The loop ends only
			// once the player is within 1 unit of the ball.
			if (Vector3.Distance (this.transform.position, _ball.transform.position) <= 1) {
				this.startForward = this.transform.forward;
				base.shoot ();
				this.GetComponent<Rigidbody> ().velocity *= 0.7f;
				yield break;
			}
			var dir = this._ball.transform.position - this.transform.position;
			dir.y = 0;
			dir = dir.normalized;
			this.transform.localRotation = Quaternion.LookRotation (dir);
			var vel = dir * this.GetComponent<APlayer> ().maxSpd * 0.9f;

			vel.y = 0;
			this.GetComponent<Rigidbody> ().velocity = vel;


			
			yield return null;
		}
	}

	virtual protected void adjustMoveRotation ()
	{

		var dir = this.shootDir.normalized * -1;
		dir.y = 0;
		if (dir != Vector3.zero) {
			this.transform.rotation = Quaternion.Lerp (this.transform.rotation, Quaternion.LookRotation (dir), Time.deltaTime * 5);
		}
	}

	public void setPosForCurveShot ()
	{
		this._shooting = true;
		updatePos (GameSession.instance.touchPoint.x < 0 ? -40 : 40);
	}
}
