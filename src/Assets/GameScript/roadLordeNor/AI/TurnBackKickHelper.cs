using UnityEngine;

//over a turn-back kick the body turns round to face the kick's direction, then the helper leaves
public class TurnBackKickHelper : MonoBehaviour
{
	public Vector3 targetDir;
	float _time;

	void Update ()
	{
		Vector3 dir = targetDir;
		dir.y = 0;
		if (dir != Vector3.zero) {
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (dir), Time.deltaTime * 10);
		}
		_time += Time.deltaTime;
		if (_time >= 0.5f) {
			Destroy (this);
		}
	}
}
