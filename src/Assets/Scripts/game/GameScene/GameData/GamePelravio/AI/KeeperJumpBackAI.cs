using UnityEngine;

//the keeper jumps off with startVel (backwards and up, to a ball over him) and lands, then keeps the goal again
public class KeeperJumpBackAI : BaseAI
{
	public Vector3 startVel;
	protected string aniName = "jumpBack";
	float _startTime;

	protected virtual void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		_ani.playAni (aniName, false);
		GetComponent<Rigidbody> ().MovePosition (transform.position + Vector3.up * 0.05f);
		GetComponent<Rigidbody> ().velocity = startVel;
		_startTime = Time.time;
	}

	void Update ()
	{
		if (Time.time - _startTime > 0.3f && GetComponent<BaseKeeper> ().ground) {
			GetComponent<BaseKeeper> ().disableAni = false;
			setAI<KeeperAI> ();
		}
	}
}
