/*
 * Chooses an outfield player's animation from its rigidbody state each LateUpdate and offers
 * one-shot poses (ball control, celebrations, disappointment). Those poses set disableAni so
 * LateUpdate stops overriding them. The _running flag keeps the looped run animation from
 * restarting every frame, and every stand-type call clears it. Ball triggers sit under the child
 * "triggers" and are switched on or off as a group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasePlayer : APlayer
{
	private Transform _myTrans;

	public BallTrigger[] triggers;
	
	private GameObject _triggersObj;

	private Rigidbody _playerRig;

	public bool keepAlert;

	private bool _running;
	
	private Coroutine _cor;

	private Coroutine checkRunAniEndCor;
	
	private bool _playingRunninAni;
	
	/// <summary>
	/// Start picks a value from 1 to 4 (the integer upper bound is exclusive), which selects
	/// stand1–stand4.
	/// </summary>
	public int standDex = 1;
	

	protected override void Awake()
	{
		base.Awake();
		_triggersObj = transform.Find("triggers").gameObject;
		triggers = _triggersObj.GetComponentsInChildren<BallTrigger>();
		_myTrans = transform;
	}

	public override bool isFriend
	{
		get { return _isFriend; }
		set
		{
			_isFriend = value;
			// Team membership also moves the object to the "friend" or "enemey" layer.
			gameObject.layer = value ? LayerMask.NameToLayer("friend") : LayerMask.NameToLayer("enemey");
		}
	}

	protected override void Start()
	{
		base.Start();
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
		                                        RigidbodyConstraints.FreezeRotationZ;
		
		standDex = UnityEngine.Random.Range(1, 5);

		_playerRig = GetComponent<Rigidbody>();
	}

	public void toogleBallTriggers(bool value)
	{
		_triggersObj.gameObject.SetActive(value);
	}

	private void LateUpdate()
	{
		if (!disableAni)
		{
			Vector3 v = _playerRig.velocity;
			_lastPos = _myTrans.position;
			// On the ground above speed 1.2 it runs; in the air and rising faster than 1 it jumps;
			// on the ground and slower it stands. In the air and falling, it keeps its current
			// animation.
			if (ground && v.magnitude > 1.2f)
			{
				run();
			}
			else if (!ground)
			{
				if (v.y > 1)
				{
					jump();
				}
			}
			else
			{
				stand();
			}
		}
		else
		{
			_running = false;
		}
	}

	private Vector3 _lastPos = new Vector3();
	
	public virtual void run()
	{
		
		if (_running)
			return;
		_running = true;

		if(!_playingRunninAni)
			_ani.playAni("run",true);
		if(checkRunAniEndCor!=null)
			StopCoroutine(checkRunAniEndCor);
		checkRunAniEndCor = StartCoroutine(checkRunAniEnd());
	}

	private IEnumerator checkRunAniEnd()
	{
		yield return new WaitForSeconds(0.15f);
		_playingRunninAni = false;
	}

	/// <summary>
	/// Shares the _running guard with run, so once either has set it the other does nothing until a
	/// stand-type call clears it.
	/// </summary>
	public void goalRun()
	{
		if (_running)
			return;
		_ani.playAni("goal",true);
		_running = true;
	}


	public virtual void stand()
	{
		if (keepAlert)
		{
			alert();
		}
		else
		{
			_ani.playAni("stand"+standDex);
		}
		
		_running = false;
	}
	
	public virtual void alert()
	{
		_ani.playAni("alert");
		_running = false;
	}

	public void getup()
	{
		_ani.playAni("getup",false);
		_running = false;
	}

	public virtual void jump()
	{
		_ani.playAni("jump");
		_running = false;
	}

	public void stopBall(TouchPoint p,Quaternion q)
	{
		if (_ani == null)
		{
			return;
		}

		if (p == TouchPoint.LOW)
		{
			_ani.playAni("stopBall_low");
		}
		else if (p == TouchPoint.MIDDLE)
		{
			_ani.playAni("stopBall_middle");
		}
		else if (p == TouchPoint.HIGH)
		{
			_ani.playAni("stopBall_tall");
			// Only the high and top poses take the given rotation; the low and middle poses keep
			// the current facing.
			transform.rotation = q;
		}
		else if (p == TouchPoint.TOP)
		{
			_ani.playAni("stopBall_top");
			transform.rotation = q;
		}
		
		disableAni = true;
	}
	
	public void sad()
	{
		canRotate = false;
		_ani.playAni("sad");
		disableAni = true;
	}
	
	public void slide()
	{
		canRotate = false;
		_ani.playAni("kneeSlide");
		disableAni = true;
	}

	public void disapoint()
	{
		// A player already in a scripted pose keeps it.
		if (disableAni)
			return;
		canRotate = false;
		// The roll lies between 0 and 1. At 0.25 or above (about three times in four) it plays
		// disapoint1–6, or disapoint1–4 for a friend.
		if (UnityEngine.Random.Range(1f, 0) >= 0.25f)
		{
			int r = UnityEngine.Random.Range(1, 7);
			if (isFriend)
			{
				r = UnityEngine.Random.Range(1, 5);
			}
			_ani.playAni("disapoint"+r);
		}
		else
		{
			stand();
		}
	
		
		disableAni = true;
	}
	
	public void walk()
	{
		_ani.playAni("walk",true);
		disableAni = true;
	}

	public void happy()
	{
		canRotate = false;
		_ani.playAni("happy",true);
		disableAni = true;
	}

	public void selfGoal()
	{
		canRotate = false;
		_ani.playAni("selfgoal");
		disableAni = true;
	}

	//没射中门

	public void noGoal()
	{
		canRotate = false;
		_ani.playAni("nogoal");
		disableAni = true;
	}
}
