/*
 * Intro popup that pauses the game by setting timeScale to 0 on Awake; close restores timeScale 1
 * and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BullEyeIntroView : MonoBehaviour {
	void Awake() {
		Time.timeScale = 0;
	}
	
	public static BullEyeIntroView create() {
		var prefab = Resources.Load<GameObject>("ui/BullEyeIntroView");
		var newView = GameObject.Instantiate(prefab);
		return newView.GetComponent<BullEyeIntroView>();
	}
	
	public void close() {
		Time.timeScale = 1;
		GameObject.Destroy(this.gameObject);
	}
}
