/*
 * Drives a flying tackle. Start launches the body with vel and plays the flyTacle clip. Update
 * freezes the rigidbody and the animation while the session's shooted flag is false, and restores
 * the saved velocity once the flag is true. The first ground contact after 0.1 s plays the drop
 * clip, and when that clip ends reset runs 0.15 s later and hands control to EnemeyPlayerAI.
 */
using UnityEngine;

public class FlyTacleAI : BaseAI
{
	private float _startTime;
	private bool _isFly = true;
	private bool _isStagger = false;
	private bool _paused = false;
	private Vector3 lastVel;
	public Vector3 vel;
	
	override protected void Awake ()
	{
		base.Awake ();
		GameSession.instance.flyTacled = true;
	}

	void Start ()
	{
		_startTime = Time.time;
		GetComponent<BasePlayer> ().disableAni = true;
		GetComponent<Rigidbody> ().velocity = vel;
		_ani.playAni ("flyTacle", false);
	}

	void Update ()
	{
		if (!GameSession.instance.shooted && !_paused) {
			// The velocity is saved before the body goes kinematic, so resuming can put back the
			// exact motion.
			lastVel = GetComponent<Rigidbody> ().velocity;
			GetComponent<Rigidbody> ().isKinematic = true;
			GetComponent<Rigidbody> ().velocity = Vector3.zero;
			_ani.paused = true;
			_paused = true;
			return;
		} else if (GameSession.instance.shooted && _paused) {
			GetComponent<Rigidbody> ().isKinematic = false;
			_ani.paused = false;
			_paused = false;
			GetComponent<Rigidbody> ().velocity = lastVel;
		}

		// The 0.1 s guard stops a body still touching the ground at launch from ending the flight
		// at once.
		if (_isFly && GetComponent<BasePlayer> ().ground && Time.time - _startTime > 0.1f) {
			_isFly = false;
			stagger ();
		}
	}

	void stagger ()
	{
		_isStagger = true;
		// A slow landing is pushed to 3 units/s along the facing, so the drop always slides
		// forward.
		if (GetComponent<Rigidbody> ().velocity.magnitude < 3) {
			GetComponent<Rigidbody> ().velocity = 3 * transform.forward;
		}
		_ani.playAni ("flyTacleDrop", false, onAllEnd);
		
	}

	void onAllEnd ()
	{

		GetComponent<BasePlayer> ().disableAni = false;
		Invoke ("reset", 0.15f);
	}

	void reset ()
	{
		GetComponent<BasePlayer> ().disableAni = false;
		setAI<EnemeyPlayerAI> ();
	}

	void FiexdUpdate ()
	{
		if (_isFly) {
			GetComponent<Rigidbody> ().velocity += Vector3.down * 0.2f;
		}
	}
}
