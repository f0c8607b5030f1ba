/*
 * Brakes a player's horizontal sliding by a random per-frame factor. Once it is on the ground and
 * nearly still, it plays a goal-miss or disappointment reaction once and disables itself.
 */
using UnityEngine;

public class FriendPlayerSadAI : BaseAI
{
	private float _dcc = 0.9f;
	
	void Start()
	{
		// For example, 0.9 leaves about 35% of the horizontal speed after 10 frames, since 0.9^10
		// is about 0.35; the decay is per frame, not per second.
		_dcc = UnityEngine.Random.Range(0.85f, 0.98f);
	}

	void Update()
	{
		Rigidbody rig = GetComponent<Rigidbody>();
		Vector3 vel = rig.velocity;

		vel.x *= _dcc;
		vel.z *= _dcc;
		rig.velocity = vel;

		if(GetComponent<BasePlayer>().ground)
		{
			// A squared speed under 0.1 means under about 0.32 units per second.
			if(rig.velocity.sqrMagnitude < 0.1f)
			{
				sad();
				
				enabled = false;
			}
		}
	}

	void sad()
	{
		// The player who last hit the ball gets noGoal; any other gets disapoint with a random
		// clip.
		if(GameSession.instance.lastHitBallPlayer == gameObject)
		{
			GetComponent<BasePlayer>().noGoal();
		}
		else
		{
			GetComponent<BasePlayer>().disapoint();
			// Integer Random.Range excludes the upper bound, so the clips are disapoint1 to
			// disapoint4.
			int idx = UnityEngine.Random.Range(1, 5);
			_ani.playAni("disapoint" + idx, false, null);
		}
	}
}
