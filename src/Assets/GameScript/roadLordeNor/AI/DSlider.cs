using System;
using UnityEngine;
using UnityEngine.UI;

//the dribble's timing bar over the dribbler: a cursor runs along it and the player taps; a tap in the good part
//(goodRatio of the bar, round its middle) passes the defender, a tap outside it or none before the cursor's end fails.
//Every defender passed makes the cursor faster; slowRatio slows it.
public class DSlider : MonoBehaviour
{
	public float goodRatio = 0.1f;
	public float slowRatio = 0.5f;
	Transform _player;
	int _passedNum;
	Action<bool> _onDone;
	float _value;
	bool _done;

	public static DSlider create (Transform player, int passedNum, Action<bool> onDone)
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/DSlider");
		DSlider ds = GameObject.Instantiate (prefab).GetComponent<DSlider> ();
		ds._player = player;
		ds._passedNum = passedNum;
		ds._onDone = onDone;
		return ds;
	}

	float speed {
		get {
			return (1 + _passedNum * 0.25f) * (1 - slowRatio * 0.5f);
		}
	}

	void Update ()
	{
		if (_done) {
			return;
		}
		transform.position = _player.position + Vector3.up * 2.5f;
		_value += Time.deltaTime * speed;
		GetComponentInChildren<Slider> ().value = Mathf.Min (1, _value);
		if (Input.GetMouseButtonDown (0)) {
			end (Mathf.Abs (_value - 0.5f) <= goodRatio / 2);
		} else if (_value >= 1) {
			end (false);
		}
	}

	void end (bool passed)
	{
		_done = true;
		Destroy (gameObject);
		_onDone (passed);
	}
}
