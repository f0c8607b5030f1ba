/*
 * Alert built from a Resources prefab. create fills in the caption and description, shows or hides
 * the cancel button, and stores the callbacks. OK and cancel each run their callback and then
 * destroy the alert. Escape acts as cancel.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class CaptionAlert : Alert
{
	public Action okHandler;
	public Action cancelHandler;
	public static Alert instance;
	private CanvasGroup _canvasGroup;

	public static CaptionAlert create(string caption, string desc, Action okHandler, Action cancelHandler, bool haveCancelBtn)
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/CaptionAlert");
		GameObject obj = Instantiate (prefab) as GameObject;

		CaptionAlert ret = obj.GetComponent<CaptionAlert> ();
		ret.transform.Find("Panel/Label").GetComponent<TextMeshProUGUI>().text = caption;
		ret.transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>().text = desc;
		ret.transform.Find ("Panel/btns/cancelBtn").gameObject.SetActive (haveCancelBtn);

		ret.okHandler = okHandler;
        ret.cancelHandler = cancelHandler;

        return ret;
	}

	public void onOk()
	{
		if (okHandler != null) {
			okHandler ();
		}

		Destroy (gameObject);
	}

	public void onCancel()
	{
		if (cancelHandler != null) {
			cancelHandler ();
		}
        Destroy(gameObject);
		
	}

	void OnDestroy()
	{
		cancelHandler = null;
		okHandler = null;

		instance = null;
	}

	// Use this for initialization
	void Start () {
		// Only at normal time scale does the alert register as the static instance and run show.
		// Otherwise the panel's alpha is left untouched.
		if (Time.timeScale == 1)
		{
			instance = this;

			_canvasGroup = transform.Find("Panel").GetComponent<CanvasGroup>();
			_canvasGroup.alpha = 0;
			show();
		}
	}
	
	// Update is called once per frame
	void Update () {
        // Escape cancels even when the cancel button was hidden, and plays the click sound.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            onCancel();
            SoundManager.playSound(SoundManager.instance.btnClickSound);
        }
    }
}
