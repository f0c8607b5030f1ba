/*
 * Marker that follows a target object 2.75 units above it and is turned to face the active camera
 * only around the vertical axis. It pops in with an OutBack scale tween. Once power and direction
 * are selected, it shrinks and destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class AvoidBallTarget : MonoBehaviour
{
	public Transform targetTrans;

	private Transform _myTrans;

	private bool _end;

	public static AvoidBallTarget create(GameObject target)
	{
		GameObject original = Resources.Load<GameObject>("prefabs/AvoidBallTarget");
		GameObject gameObject = Object.Instantiate<GameObject>(original);
		AvoidBallTarget component = gameObject.GetComponent<AvoidBallTarget>();
		component.targetTrans = target.transform;
		return component;
	}

	private void Start()
	{
		this._myTrans = base.transform;
		// Runs Update once so the marker is already placed before its first frame.
		this.Update();
		base.transform.localScale = Vector3.one * 0.02f;
		base.transform.DOScale(1f, 1f).SetEase(Ease.OutBack);
	}

	private void Update()
	{
		this._myTrans.position = this.targetTrans.position + Vector3.up * 2.75f;
		Vector3 vector = -InitScene.instance.enableCam.transform.forward;
		// Zeroing y keeps the marker upright whatever the camera's tilt.
		vector.y = 0f;
		this._myTrans.forward = vector.normalized;
		if (!this._end && GameSession.instance.powerAndDirSelected)
		{
			// _end makes the shrink-and-destroy tween start only once.
			this._end = true;
			base.transform.DOScale(0.01f, 0.5f).SetEase(Ease.InBack).OnComplete(delegate
			{
				Object.Destroy(base.gameObject);
			});
		}
	}

	private void bpn()
	{
		Object.Destroy(base.gameObject);
	}
}
