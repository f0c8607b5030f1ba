using UnityEngine;

//a defender slides along the ground at the ball (spdRatio of his top speed), stops, gets up and defends again;
//like every defender he freezes while the ball waits for the player's next control
public class SlideTacleAI : BaseAI
{
	public float spdRatio = 0.8f;
	float _startTime;
	bool _stopped;
	Vector3 _lastVel;
	bool _paused;

	void Start ()
	{
		GameSession.instance.slideTacled = true;
		GetComponent<BasePlayer> ().disableAni = true;
		_ani.playAni ("slideTacle", false);
		GetComponent<Rigidbody> ().velocity = transform.forward * GetComponent<APlayer> ().maxSpd * spdRatio * 1.5f;
		_startTime = Time.time;
	}

	void FixedUpdate ()
	{
		Rigidbody rig = GetComponent<Rigidbody> ();
		if (!GameSession.instance.shooted) {
			if (!_paused) {
				_paused = true;
				_lastVel = rig.velocity;
				rig.velocity = Vector3.zero;
			}
			return;
		}
		if (_paused) {
			_paused = false;
			rig.velocity = _lastVel;
		}
		if (_stopped) {
			return;
		}
		rig.velocity *= 0.95f;
		if (Time.time - _startTime > 0.3f && rig.velocity.sqrMagnitude < 0.5f) {
			_stopped = true;
			delayTo (getUp, 0.4f);
		}
	}

	void getUp ()
	{
		GetComponent<BasePlayer> ().disableAni = false;
		setAI<EnemeyPlayerAI> ().reactTimeMultiper = 0;
	}
}
