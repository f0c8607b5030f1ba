/*
 * Picks a goalkeeper's run or stand animation from its rigidbody speed each LateUpdate, and damps
 * its motion whenever it touches the ground while lying nearly flat.
 */
using UnityEngine;

public class BaseKeeper : APlayer
{
	private Rigidbody _playerRig;

	/// <summary>
	/// Counts stand calls since the last run; run resets it to 0, and so does a disabled animation
	/// state.
	/// </summary>
	private int _standFrame;

	protected override void Start()
	{
		base.Start();
		_isFriend = false;
		_playerRig = GetComponent<Rigidbody>();
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		stand();
	}

	public void stand()
	{
		_ani.playAni("stand");
		_standFrame++;
	}

	public void run()
	{
		_ani.playAni("run",true);
		_standFrame = 0;
	}

	public void layDown()
	{
		_ani.playAni("laydown");
	}
	
	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		foreach (ContactPoint contact in collision.contacts)
		{
			if (contact.otherCollider.gameObject.layer == groundLayer)
			{
				dontBounceKeeper();
				break;
			}
		}
	}
	
	private void OnCollisionStay(Collision collisionInfo)
	{
		foreach (ContactPoint contact in collisionInfo.contacts)
		{
			if (contact.otherCollider.gameObject.layer == groundLayer)
			{
				dontBounceKeeper();
				break;
			}
		}
	}
	
	private void dontBounceKeeper()
	{
		// An angle of 88° or more between world up and the body's up means the keeper is on its
		// side, so each ground contact keeps 90% of its spin and half of its speed.
		float v = Vector3.Angle(Vector3.up, transform.up);
		if (Mathf.Abs(v) >= 88)
		{
			_playerRig.angularVelocity *= 0.9f;
			_playerRig.velocity *= 0.5f;
		}
	}

	private void LateUpdate()
	{
		if (!disableAni)
		{
			Vector3 v = _playerRig.velocity;

			// Once standing starts, running is refused until the count passes 5, so the stand
			// animation holds for several frames even above speed 1.2.
			bool standFrameMoveFix = _standFrame > 0 && _standFrame <= 5;
			if (ground && v.magnitude > 1.2f && !standFrameMoveFix)
			{
				run();
			}
			else if (ground)
			{
				stand();
			}
		}
		else
		{
			_standFrame = 0;
		}
	}
}
