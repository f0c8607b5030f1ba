using UnityEngine;

//a goal outside the league: the team-mate stops and cheers where he is
public class SmallCelebrateAI : BaseAI
{
	void Start ()
	{
		GetComponent<BasePlayer> ().happy ();
	}

	void FixedUpdate ()
	{
		if (GetComponent<BasePlayer> ().ground) {
			Rigidbody rig = GetComponent<Rigidbody> ();
			rig.velocity = new Vector3 (rig.velocity.x * 0.9f, rig.velocity.y, rig.velocity.z * 0.9f);
		}
	}
}
