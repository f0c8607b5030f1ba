/*
 * Takes a player briefly out of physical play: one frame after start it plays the avoid animation,
 * turns off its collider and freezes its rigidbody, then restores physics and hands control to
 * EnemeyPlayerAI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvoidBallAI : BaseAI
{
	private float _startTime;
	
	private float duration = 1;

	private IEnumerator Start()
	{
		_startTime = Time.time;
		yield return null;
		duration = UnityEngine.Random.Range(0.5f,0.8f);
		GetComponent<BasePlayer>().disableAni = true;
		_ani.playAni("avoidBall");
		GetComponent<Collider>().enabled = false;
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}

	private void Update()
	{
		// Expiry of the random 0.5–0.8 s is not enough; the player stays frozen until the shot is
		// live.
		if (Time.time - _startTime >= duration)
		{
			if (GameSession.instance.shooted)
			{
				reset();
			}
			
		}

	}

	private void reset()
	{
		GetComponent<Collider>().enabled = true;
		GetComponent<Rigidbody>().isKinematic = false;
		setAI<EnemeyPlayerAI>();
	}
}
