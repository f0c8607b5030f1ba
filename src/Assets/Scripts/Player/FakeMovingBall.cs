using UnityEngine;

//the pass that comes to the volley: a ball seen flying in an arc from where it starts to targetPos (the real ball's
//spot) in the level's ballComeTime, gone when it arrives
public class FakeMovingBall : MonoBehaviour
{
	public Vector3 targetPos;
	Vector3 _startPos;
	float _time;
	float _passed;

	void Start ()
	{
		_startPos = transform.position;
		_time = Mathf.Max (0.1f, LevelManager.instance.getDataByLevel (GameSession.level).ballComeTime);
	}

	void Update ()
	{
		_passed += Time.deltaTime;
		float t = Mathf.Min (1, _passed / _time);
		transform.position = Vector3.Lerp (_startPos, targetPos, t) + Vector3.up * (4 * t * (1 - t));
		if (t >= 1) {
			Destroy (gameObject);
		}
	}
}
