/*
 * Celebration in which the player runs to a spot near the goal, then jumps with a half turn and
 * lands. Update steers toward the spot until 0.65 s have passed or the player is within about 2.83
 * units (squared distance 8). jump() then lifts it, and Update waits for the landing to play the
 * drop animation. After that it does nothing.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CeleAI1 : BaseAI
{
	private float _startTime;

	private Vector3 celebratePos;

	private float celebrateTime;

	private bool _jumping;

	private bool _done;

	// Use this for initialization
	void Start()
	{
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		CamType type = LevelManager.instance.getDataByLevel(GameSession.level).camType;
		if (type != CamType.LEFT_CORNOR && type != CamType.RIGHT_CORNOR)
		{
			// Non-corner cameras: x is random within 50 of the goal. z is set 30 units toward the
			// goal if the goal is more than 15 ahead, else 30 back; for example, player z 0 and
			// goal z 40 give z 30.
			celebratePos = _door.transform.position + new Vector3(UnityEngine.Random.Range(-50f, 50f), 0,0);
			if (_door.transform.position.z - transform.position.z > 15)
			{
				celebratePos.z = transform.position.z + 30;
			}
			else
			{
				celebratePos.z = transform.position.z - 30;
			}
			if (Vector3.Distance(celebratePos,transform.position) < 6)
			{
				celebratePos.z -= 10;
			}
		}
		else
		{
			
			celebratePos = _door.transform.position + new Vector3(0f, 0,UnityEngine.Random.Range(0, -50f));
		}
		celebratePos.y = 0;
		celebrateTime = Time.time;
	}

	private void goalRun()
	{
		const float speed = 5f;
		Vector3 targetPos = Vector3.zero;
		float moveSpeed = speed;

		// Called every frame, but BasePlayer.run returns early while already running, so the run
		// animation does not restart.
		GetComponent<BasePlayer>().run();
		targetPos = celebratePos;
		moveSpeed = speed;
		

		if (Time.time - celebrateTime > 0.65f || Vector3.SqrMagnitude(transform.position-celebratePos)<8)
		{
			jump();
		}
		else
		{
			Vector3 pos = targetPos - transform.position;
			transform.rotation = Quaternion.LookRotation(pos);
			pos.y = 0;
			pos = pos.normalized;
			transform.GetComponent<Rigidbody>().velocity = pos * moveSpeed;
		}
	}

	private void jump()
	{
		_jumping = true;
		_startTime = Time.time;
		_ani.playAni("cele1");
		GetComponent<BasePlayer>().disableAni = true;
		
		var v1 = GetComponent<Rigidbody>().velocity;

		v1 *= 0.3f;
		// Keeps 30% of the run speed horizontally and sets a fixed upward speed of 4.99; the 180°
		// turn is tweened over 0.35 s.
		v1.y = 4.99f;
			
		GetComponent<Rigidbody>().velocity = v1;
			
		transform.DORotate(transform.rotation.eulerAngles + new Vector3(0, 180f, 0f), 0.35f);
		
		GetComponent<Rigidbody>().MovePosition(transform.position + Vector3.up * 0.1f);
	}
	

	private void Update()
	{
		if (_done)
			return;
		if (!_jumping)
		{
			goalRun();
		}

		if (_jumping)
		{
			if (GetComponent<BasePlayer>().ground &&
			    Time.time - _startTime > 0.1f)
			{
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				_ani.playAni("cele1_drop");
				_done = true;
			}
		}
	}
}
