/*
 * Steers a rigidbody across the ground plane toward a target by setting its horizontal velocity
 * each frame, turning it toward the move direction as it goes. moveUpdate returns true once the
 * target, pulled back by keepDis, is reached or would be overshot. It then stops or eases off
 * according to ArriveMoveEnum. Speed drops while the body still faces away from its path.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour {
	private Rigidbody _rig;
	private Transform _myTrans;
	public GameObject chaseTarget;
	public float rotateSpd = 10;

	void Start () {
		_rig = GetComponent<Rigidbody>();
		_myTrans = transform;
	}

	public bool moveUpdate(Vector3 targetPos, float maxSpd = 5f, float keepDis = 0f, ArriveMoveEnum arriveMoveType = ArriveMoveEnum.IMMDIATELY_STOP, bool ignoreRotation = false) {
		Vector3 p2t = targetPos - _myTrans.position;
		p2t.y = 0;
		var dis = p2t.magnitude;
		var moveDir = p2t.normalized;
		var keepDisMoveDir = moveDir;
		// keepDis pulls the goal back toward this body; inside keepDis the goal becomes the
		// current position. For example, dis 5 and keepDis 2 leave the goal 3 units away.
		if (keepDis > 0) {
			if (keepDis < dis) {
				targetPos += -moveDir * keepDis;
			}
			else {
				targetPos = _myTrans.position;
			}
			p2t = targetPos - _myTrans.position;
			p2t.y = 0;
			dis = p2t.magnitude;
			moveDir = p2t.normalized;
		}
		// A zero direction means nothing is left to travel. The body only turns toward the
		// original target, using keepDisMoveDir saved before the offset, and only while nearly
		// still.
		if (moveDir == Vector3.zero) {
			if (_rig.velocity.magnitude < 1 && !ignoreRotation) {
				rotateToMoveDir(keepDisMoveDir);
			}
			return true;
		}

		var deltaTime = Time.deltaTime;
		var moveDisNotLimit = maxSpd * deltaTime;
		float rotateRatio = 1;
		if (!ignoreRotation) {
			rotateRatio = rotateToMoveDir(moveDir);
			// Maps the facing ratio from 0..1 onto 0.5..1, so even facing away the body moves at
			// half speed.
			rotateRatio = 0.5f + rotateRatio * 0.5f;
		}
		var spd = rotateRatio * maxSpd;
		float accuDis = 1;
		// With deceleration, speed scales linearly over the last unit; for example, 0.4 away gives
		// 40% speed.
		if (arriveMoveType == ArriveMoveEnum.DECELERATION_STOP && dis < accuDis) {
			var ratio = dis / accuDis;
			spd *= ratio;
		}
		// Looks two frames ahead. A non-positive dot product means the target lies between here
		// and that point, so it counts as reached.
		var thisFrameEndPos = _myTrans.position + moveDir * moveDisNotLimit * 2;
		if (Vector3.Dot(targetPos - _myTrans.position, targetPos - thisFrameEndPos) <= 0) {
			if (arriveMoveType == ArriveMoveEnum.IMMDIATELY_STOP) {
				stopMoveNow();
			}
			else {
				decelerate();
			}
			return true;
		}
		else {
			// Caps speed so one frame cannot carry the body past the target.
			if (spd * deltaTime > dis) {
				spd = dis / deltaTime;
			}
			_rig.velocity = moveDir * spd;
			return false;
		}
	}

	float rotateToMoveDir(Vector3 dir) {
		looAtDirection(dir, rotateSpd);
		var cos = Vector3.Dot(_myTrans.forward, dir);
		var tDeg = 0.8f;
		// Returns 1 once forward is within cosine 0.8 of dir; otherwise it eases (1+cos)/1.8
		// cubically, so cos 0 gives about 0.17.
		if (cos <= tDeg) {
			var mapCos = (1 + cos) / (1 + tDeg);
			return cubicEaseIn(mapCos, 0, 1, 1);
		}
		return 1;
	}

	public void stopMoveNow() {
		var v = _rig.velocity;
		v.x = v.z = 0;
		_rig.velocity = v;
	}

	public void decelerate() {
        var v = _rig.velocity;
		v.x *= 0.95f;
		v.z *= 0.95f;
		_rig.velocity = v;
	}

	public void looAtTarget(Vector3 targetPos, float maxRotateSpd = 4) {
		var p2t = targetPos - _myTrans.position;
		p2t.y = 0;
		looAtDirection(p2t, maxRotateSpd);
	}

	public void looAtDirection(Vector3 dir, float maxRotateSpd = 4) {
		// RotateTowards turns by at most maxRotateSpd degrees per call.
		_myTrans.rotation = Quaternion.RotateTowards(_myTrans.rotation, Quaternion.LookRotation(dir), maxRotateSpd);
	}

	private float cubicEaseIn(float t, float b, float c, float d) {
		return c * (t /= d) * t * t + b;
	}
}
