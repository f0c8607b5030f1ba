/*
 * Freezes a teammate before the shot by making its rigidbody kinematic, zeroing its velocity and
 * pausing its animation. As soon as a shot is registered, it restores the velocity captured in
 * Awake and switches to GetPassBallAI on pass levels or FriendPlayerAI otherwise. Before any
 * player shot, the teammate at index 1 asks for the ball if it is facing it.
 */
using UnityEngine;

public class FriendPlayerWaitAI : BaseAI
{
	protected Vector3 lastVel;

	public Vector3 runPos = Vector3.down;

	protected bool canUpdate = true;

	protected override void Awake ()
	{
		base.Awake();

		// Captured in Awake, before the first Update zeroes the velocity, so it can be restored on
		// release.
		lastVel = GetComponent<Rigidbody>().velocity;
	}

	void Start ()
	{
		if(GameSession.instance.isPlayerNotShooted && GameSession.instance.teamMates.IndexOf(gameObject)==1)
		{
			// A dot above 0.85 means the player faces within about 32 degrees of the ball.
			if( Vector3.Dot((transform.rotation * Vector3.forward).normalized, (_ball.transform.position - transform.position).normalized) > 0.85f)
			{
				Invoke("askBall",0.08f);
			}
		}
	}

	void askBall()
	{
		// Plays the ask once, then falls back to stand1 when it finishes.
		_ani.playAni("askBall", false, ()=>{_ani.playAni("stand1", false, null);} );
	}
	
	void Update()
	{
		if(!canUpdate)
		{
			return;
		}

		if(GameSession.instance.shooted)
		{
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<APlayer>().disableAni = false;
			_ani.paused = false;
			GetComponent<Rigidbody>().velocity = lastVel;
			resetAI();
			return;
		}

		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().velocity =  Vector3.zero;
		GetComponent<APlayer>().disableAni = true;
		_ani.paused = true; 
	}

	protected virtual void resetAI()
	{
		// Cleared first so Update does nothing more while the switch takes effect.
		canUpdate = false;

		LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);

		if(data.isPass)
		{
			setAI<GetPassBallAI>();
		}
		else
		{
			setAI<FriendPlayerAI>();
		}
	}
}
