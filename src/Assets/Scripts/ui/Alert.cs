/*
 * A modal dialog built from the ui/Alert prefab. create fills in the message, hides the cancel
 * button when asked and stores the two callbacks. Start fades the panel in only when
 * Time.timeScale is exactly 1; at any other scale the panel keeps the prefab's alpha. The ok
 * button, the cancel button or the Escape key runs the matching callback and destroys the dialog.
 * instance points at the last dialog that started, until that dialog is destroyed.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Alert : MonoBehaviour
{
	public static Alert instance;
	public Action okHandler;
	public Action cancelHandler;
	/// <summary>
	/// Lets only the first of ok, cancel or Escape run a handler. Destroy only takes effect at the
	/// end of the frame, so a second input could otherwise get through first.
	/// </summary>
	private bool _closed;

	public static Alert create(string desc, Action okHandler = null, Action cancelHandler = null, bool haveCancelBtn = true)
	{
		var go = Resources.Load<GameObject>("ui/Alert");
		GameObject prefab = GameObject.Instantiate(go);
		var alert = prefab.GetComponent<Alert>();

		alert.transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>().text = desc;
		alert.transform.Find("Panel/btns/cancelBtn").gameObject.SetActive(haveCancelBtn);
		alert.okHandler = okHandler;
		alert.cancelHandler = cancelHandler;
		return alert;
	}

	void Start()
	{
		instance = this;
		if (Time.timeScale == 1)
		{
			transform.Find("Panel").GetComponent<CanvasGroup>().alpha = 0;
			show();
		}
	}

	public void show()
	{
		transform.Find("Panel").GetComponent<CanvasGroup>().DOFade(1, 0.3f);
	}

	public void onOk()
	{
		if (_closed)
			return;
		_closed = true;
		if (okHandler != null) {
			okHandler();
		}
		Destroy(gameObject);
	}

	public void onCancel()
	{
		if (_closed)
			return;
		_closed = true;
		if (cancelHandler != null) {
			cancelHandler();
		}
		Destroy(gameObject);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			onCancel();
		}
	}

	void OnDestroy()
	{
		// The dialog clears instance only if no newer dialog has taken its place.
		if (instance == this)
			instance = null;
	}
}
