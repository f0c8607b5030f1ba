/*
 * Runs a one-time Academy tutorial overlay. A PlayerPrefs key marks it as seen on its first start,
 * and the overlay destroys itself once the pointer is dragged more than 30 pixels while the button
 * is held.
 */
using UnityEngine;

public class BullEyeTuto : MonoBehaviour {
	private bool _isDown;
	private string key = "bulleye_tuto";
	private Vector3 _startPos = Vector3.zero;

	void Start () {
		if (GameSession.mode != GameMode.ACADEMY) {
			Destroy (this.gameObject);
			return;
		}

		if (PlayerPrefs.HasKey (key)) {
			Destroy (this.gameObject);
			return;
		} else {
			PlayerPrefs.SetInt(key, 1);
		}
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			_startPos = Input.mousePosition;
			_isDown = true;
		}
		else if (Input.GetMouseButtonUp (0)) {
			_isDown = false;
        }

	    if (_isDown && Vector3.Distance (_startPos, Input.mousePosition) > 30) {
			Destroy (this.gameObject);
		}
	}
}
