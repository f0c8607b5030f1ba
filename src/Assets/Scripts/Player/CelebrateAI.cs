/*
 * Goal celebration: the ball holder runs with the goal animation to a spot near the goal and then
 * knee-slides, while a click on the holder knocks a moving player over with an impulse. Update
 * calls goalRun every frame before it checks input. Once _canMove is false or a slide starts,
 * goalRun stops steering. FixedUpdate then keeps a sliding body upright and re-applies the slide
 * pose on each physics step.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CelebrateAI : BaseAI
{

	private float celebrateTime;
	private Vector3 celebratePos;
	private bool _isSlide;
	private bool _canMove = true;
	


	// Use this for initialization
	void Start()
	{
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		CamType type = LevelManager.instance.getDataByLevel(GameSession.level).camType;
		if (type != CamType.LEFT_CORNOR && type != CamType.RIGHT_CORNOR)
		{
			// Non-corner cameras: x is random within 50 of the goal, and z is 30 ahead if the goal
			// is more than 15 ahead, else 30 back. For example, player z 10 and goal z 20 give z
			// -20. A result within 6 units moves 10 further back.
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

	// Update is called once per frame
	void Update()
	{
		goalRun();
		if (_canMove && !_isSlide)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit[] hits = Physics.RaycastAll(ray);
				for (int i = 0; i < hits.Length; i++)
				{
					BasePlayer bp = hits[i].collider.GetComponentInParent<BasePlayer>();
					// The hit is compared with the ball holder, not with this object, so one click
					// on the holder makes every celebrating player that can still move react.
					if (bp != null && bp.gameObject == GameSession.instance.HoldingBallTeamMate)
					{
						Debug.LogWarning("CLCIK PLAYER");
						_canMove = false;
						_ani.playAni("stand1");

						GetComponent<BasePlayer>().disableAni = true;

						// Rotation is unfrozen so the torque can tip the body over; _canMove set
						// to false keeps goalRun from steering it afterwards.
						GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
						
						GetComponent<Rigidbody>().MovePosition(transform.position + Vector3.up * 0.1f);

						GetComponent<Rigidbody>().AddForce(transform.forward * 10 + Vector3.up * 10,ForceMode.Impulse);
						GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(130,0,0),ForceMode.Impulse);
						GetComponent<Collider>().material.dynamicFriction = 0.2f;
						
						GetComponent<SimpleShadow>().isCapsule = true;
					}
				}
			}
		}
	}

	private void goalRun()
	{
		const float speed = 5f;
		Vector3 targetPos = Vector3.zero;
		float moveSpeed = speed;
		if (_canMove && GameSession.instance.HoldingBallTeamMate == gameObject && !_isSlide)
		{
			GetComponent<BasePlayer>().goalRun();
			targetPos = celebratePos;
			moveSpeed = speed;

			//moveto 目标后，slide
			//超时时扑倒
			if (Time.time - celebrateTime > 1.8f || Vector3.SqrMagnitude(transform.position-celebratePos)<8)
			{
				_canMove = false;
				slide();
			}
		}

		// For players other than the holder, targetPos stays Vector3.zero, so they run toward the
		// world origin at speed 5.
		if (_canMove && !_isSlide)
		{
			Vector3 pos = targetPos - transform.position;
			transform.rotation = Quaternion.LookRotation(pos);
			pos.y = 0;
			pos = pos.normalized;
			transform.GetComponent<Rigidbody>().velocity = pos * moveSpeed;
		}
		
	}

	private void slide()
	{
		GetComponent<BasePlayer>().slide();
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
		                                        RigidbodyConstraints.FreezeRotationZ;
		// Lower friction than the 0.2 used for the knockdown lets the slide carry farther.
		GetComponent<Collider>().material.dynamicFriction = 0.1f;
		_isSlide = true;
	}

	private void FixedUpdate()
	{
		if (_isSlide)
		{
			Vector3 v = transform.rotation.eulerAngles;
			v.x = 0;
		
			transform.rotation = Quaternion.Euler(v);
		
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			
			GetComponent<BasePlayer>().slide();
		}
	}
}
