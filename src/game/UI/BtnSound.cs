/*
 * Plays the click sound whenever the Button on the same object is clicked, and removes that
 * listener again when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSound : MonoBehaviour {
	Button btn;
	void Start() {
		btn = GetComponent<Button>();
		if(btn != null) btn.onClick.AddListener(onClick);
	}

	void onClick() {
		if (SoundManager.instance != null)
		SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
	}

	void OnDestroy() {
		if (btn != null){
			btn.onClick.RemoveListener(onClick);
		}
	}

}
