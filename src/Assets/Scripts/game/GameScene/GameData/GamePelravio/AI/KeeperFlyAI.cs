using UnityEngine;

//the keeper's dive: KeeperAI gave him the speed and the spin; he flies with the dive's pose until he lies on the
//ground, gets up and keeps the goal again
public class KeeperFlyAI : BaseAI
{
	protected string aniName = "fly_middle";
	float _startTime;
	float _landTime;

	protected virtual void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		_ani.playAni (aniName, false);
		_startTime = Time.time;
	}

	void Update ()
	{
		if (Time.time - _startTime < 0.2f || !GetComponent<BaseKeeper> ().ground) {
			return;
		}
		if (_landTime == 0) {
			_landTime = Time.time;
			GetComponent<BaseKeeper> ().layDown ();
		}
		Rigidbody rig = GetComponent<Rigidbody> ();
		rig.velocity *= 0.85f;
		rig.angularVelocity *= 0.85f;
		if (Time.time - _landTime >= 0.8f) {
			transform.rotation = Quaternion.LookRotation (Vector3.back);
			GetComponent<BaseKeeper> ().disableAni = false;
			setAI<KeeperAI> ();
		}
	}
}
