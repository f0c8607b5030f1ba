using UnityEngine;

//a touch of the dribble: a ball seen rolling from where it starts to targetPos in time; with updateRealBallPos the
//real ball goes along with it; gone when it arrives
public class FakeDribblingBall : MonoBehaviour
{
	public Vector3 targetPos;
	public float time = 1;
	public bool updateRealBallPos;
	Vector3 _startPos;
	float _passed;

	void Start ()
	{
		_startPos = transform.position;
	}

	void Update ()
	{
		_passed += Time.deltaTime;
		float t = Mathf.Min (1, _passed / Mathf.Max (0.01f, time));
		float eased = 1 - (1 - t) * (1 - t);
		Vector3 pos = Vector3.Lerp (_startPos, targetPos, eased);
		pos.y = Mathf.Lerp (_startPos.y, targetPos.y, t);
		transform.position = pos;
		if (updateRealBallPos) {
			KickSceneObjects.ball.transform.position = pos;
		}
		if (t >= 1) {
			Destroy (gameObject);
		}
	}
}
