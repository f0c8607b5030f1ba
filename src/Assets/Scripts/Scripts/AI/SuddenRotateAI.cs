using UnityEngine;

//a defender chasing the dribbler turns on the spot to newDir, then chases again
public class SuddenRotateAI : BaseAI
{
	public Vector3 newDir;

	void Start ()
	{
		GetComponent<BasePlayer> ().disableAni = true;
		_ani.playAni ("suddenRotate", false);
		GetComponent<Rigidbody> ().velocity *= 0.3f;
		delayTo (resume, 0.3f);
	}

	void Update ()
	{
		Vector3 dir = newDir;
		dir.y = 0;
		if (dir != Vector3.zero) {
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (dir), Time.deltaTime * 10);
		}
	}

	void resume ()
	{
		GetComponent<BasePlayer> ().disableAni = false;
		setAI<EnemeyPlayerAI> ().reactTimeMultiper = 0;
	}
}
