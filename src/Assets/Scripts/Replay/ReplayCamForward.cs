/*
 * Replay camera with zero yaw that follows targetTrans every LateUpdate: followBall sets
 * orthographicSize and pitch from the target's z, restrainBall keeps the target inside a dead
 * zone, and checkBundary then holds the visible ground within the X/Z limits. All moves go through
 * the view centre's hit on the y=0 plane and a fixed offset to the camera. The object switches
 * itself off outside a replay, and onFirstFrame forces an immediate update.
 */
using UnityEngine;

public class ReplayCamForward : ABaseCam
{
	//		references
	private float toCamDis;
	private Camera cam;
	private Transform camTran;

	public Transform targetTrans;
	private float goalTime = 0;
	private bool _isGoal = false;

	private float maxX = 38f;
	private float minX = -38f;
	private float maxZ = 63f;
	private float minZ = -21f;
	private float minSize = 12f;
	private float maxSize = 20f;
	private float minRot = 25;
	private float maxRot = 30;
	private float offsetZ = 10f;
	private Plane plane = new Plane(Vector3.up, Vector3.zero);

	private void Awake()
	{
		if (GameSession.isReplay == false)
		{
			gameObject.SetActive(false);
			return;
		}
		cam = GetComponent<Camera>();
		toCamDis = Vector3.Distance(getCamViewPortToPlanePos(0.5f, 0.5f), transform.position);
		camTran = cam.transform;
	}

	private void OnEnable()
	{
		if (GameSession.isReplay == false)
		{
			return;
		}
		// Frames the target before the first render; the handler added here is removed again in
		// OnDisable.
		LateUpdate();
		if (ReplayManager.instance != null)
		{
			ReplayManager.instance.onFirstFrame += onFirstFrame;
		}
	}

	private void OnDisable()
	{
		if (ReplayManager.instance != null)
		{
			ReplayManager.instance.onFirstFrame -= onFirstFrame;
		}
	}

	private void onFirstFrame()
	{
		LateUpdate();
	}

	/// <summary>
	/// Public, so the same follow-and-clamp step can also be run from outside.
	/// </summary>
	public void LateUpdate()
	{
		followBall();
		checkBundary();
	}

	private void followPlayer()
	{
		Vector3 goalPos = targetTrans.position;
		if (ReplayManager.data.goalMan >= 0 && ReplayManager.data.goalMan < ReplayManager.instance.friendsForReplay.Count)
		{
			goalPos = ReplayManager.instance.friendsForReplay[(int)ReplayManager.data.goalMan].transform.position;
		}
		Quaternion rotate = Quaternion.Euler(35, 0, 0);
		Vector3 dir = rotate * Vector3.forward;
		Vector3 newPos = goalPos + (-dir) * toCamDis;
		transform.rotation = Quaternion.Lerp(transform.rotation, rotate, Time.deltaTime);
		transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime);
		cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, minSize * 0.8f, Time.deltaTime);
	}

	private void followBall()
	{
		// Paused replays keep the current framing unless dragging; the boundary clamp still runs.
		if (ReplayManager.instance != null && ReplayManager.instance.paused && !ReplayManager.instance.isDraging)
		{
			return;
		}
		// At z=21 rate is 0.5, so size 16 and pitch 27.5; at maxZ (63) size is 12 and pitch 25, at
		// minZ size 20 and pitch 30.
		float rate = (targetTrans.position.z - minZ) / (maxZ - minZ);
		rate = 1 - Mathf.Clamp(rate, 0, 1);
		cam.orthographicSize = minSize + (maxSize - minSize) * rate;
		Quaternion angle = Quaternion.Euler(new Vector3(minRot + (maxRot - minRot) * rate, 0, 0));
		transform.rotation = angle;
		restrainBall();
	}

	private void restrainBall()
	{
		Vector3 centerPos = getCamViewPortToPlanePos(0.5f, 0.5f);
		Vector3 camPos = camTran.position;
		// Ground-centre-to-camera offset, valid because the rotation was set just before in
		// followBall.
		Vector3 offsetPos = camPos - centerPos;
		Quaternion camRot = camTran.rotation;
		Vector3 rota1 = camRot.eulerAngles;
		Vector3 downLeftPos = getCamViewPortToPlanePos(0, 0);
		Vector3 upperRightPos = getCamViewPortToPlanePos(1, 1);
		float camWidth = (upperRightPos.x - downLeftPos.x);
		float camHeight = (upperRightPos.z - downLeftPos.z);

		bool canMoveH = true;
		bool canMoveV = true;

		//		tweak with target pos
		Vector3 targetPos = targetTrans.position;
		targetPos.z += this.offsetZ;

		// The target may drift a fifth of the width sideways (8 units at width 40) and a quarter
		// of the height along z before the centre jumps to hold it at that edge.
		float toleranceH = camWidth / 5;
		if (centerPos.x - targetPos.x > toleranceH)
		{
			centerPos.x = toleranceH + targetPos.x;
		}
		else if (targetPos.x - centerPos.x > toleranceH)
		{
			centerPos.x = targetPos.x - toleranceH;
		}
		else
		{
			centerPos.x = targetPos.x;
			canMoveH = false;
		}
		float toleranceV = camHeight / 4;
		float offsetZ = 0;
		if (centerPos.z - targetPos.z - offsetZ > toleranceV)
		{
			centerPos.z = toleranceV + targetPos.z + offsetZ;
		}
		else if (targetPos.z + offsetZ - centerPos.z > toleranceV)
		{
			centerPos.z = targetPos.z - toleranceV + offsetZ;
		}
		else
		{
			centerPos.z = targetPos.z;
			canMoveV = false;
		}

		// During the first two replay frames the centre snaps straight onto the target.
		if (ReplayManager.instance != null && ReplayManager.instance.currentFrame <= 2)
		{
			centerPos.x = targetPos.x / 1;
			centerPos.z = targetPos.z;
			canMoveH = true;
			canMoveV = true;
		}

		Vector3 newPos = centerPos + offsetPos;
		float lerpTime = Time.deltaTime * 1f;
		bool isDraging = (ReplayManager.instance != null && ReplayManager.instance.isDraging);
		// Inside the dead zone both axes ease toward the target at twice deltaTime, except while
		// dragging.
		if (!canMoveH && !isDraging)
		{
			newPos.x = Mathf.Lerp(camPos.x, newPos.x, lerpTime * 2f);
		}
		if (!canMoveV && !isDraging)
		{
			newPos.z = Mathf.Lerp(camPos.z, newPos.z, lerpTime * 2f);
		}
		// Past doorPos.z the camera keeps its x when it is more than 13.6 units sideways from
		// doorPos.x.
		if (targetTrans.position.z > GameConfig.doorPos.z)
		{
			if (Mathf.Abs(camTran.position.x - GameConfig.doorPos.x) > 13.6f)
			{
				newPos.x = camTran.position.x;
			}
		}

		camTran.position = newPos;
	}

	private void checkBundary()
	{
		Vector3 centerPos = getCamViewPortToPlanePos(0.5f, 0.5f);
		Transform t = cam.transform;
		Vector3 camPos = t.position;
		Vector3 offsetPos = camPos - centerPos;
		Vector3 downLeftPos = getCamViewPortToPlanePos(0, 0);
		Vector3 upperRightPos = getCamViewPortToPlanePos(1, 1);
		float camWidth = (upperRightPos.x - downLeftPos.x);
		float camHeight = (upperRightPos.z - downLeftPos.z);
		// Shifts the centre so the visible rectangle stays inside minX..maxX and minZ..maxZ; when
		// it is wider than the range, the left or bottom edge wins.
		if (centerPos.x - camWidth / 2 < minX)
		{
			centerPos.x = minX + camWidth / 2;
		}
		else if (centerPos.x + camWidth / 2 > maxX)
		{
			centerPos.x = maxX - camWidth / 2;
		}
		if (centerPos.z + camHeight / 2 > maxZ)
		{
			centerPos.z = maxZ - camHeight / 2;
		}
		else if (centerPos.z - camHeight / 2 < minZ)
		{
			centerPos.z = minZ + camHeight / 2;
		}
		t.position = centerPos + offsetPos;
	}

	/// <summary>
	/// Ray from a viewport point to its hit on the y=0 plane.
	/// </summary>
	private Vector3 getCamViewPortToPlanePos(float x, float y)
	{
		Ray ray = cam.ViewportPointToRay(new Vector3(x, y, 0));
		float enter = 0.0f;
		plane.Raycast(ray, out enter);
		return ray.GetPoint(enter);
	}
}
