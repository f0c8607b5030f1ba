/*
 * The same dialog as Alert, loaded from the ui/Alert2 prefab, but with no fade-in, no Escape key
 * and no static instance. setBtnStr can relabel both buttons. Ok and cancel each run their
 * callback, when one is set, and then destroy the dialog.
 */
using System;
using UnityEngine;
using TMPro;

public class Alert2 : MonoBehaviour
{
	public Action okHandler;
	public Action cancelHandler;

	/// <summary>
	/// Unlike Alert.create, all four arguments are required here; a null handler is simply skipped
	/// when its button is pressed.
	/// </summary>
	public static Alert2 create(string desc, Action okHandler, Action cancelHandler, bool haveCancelBtn)
	{
		var go = Resources.Load<GameObject>("ui/Alert2");
		GameObject prefab = GameObject.Instantiate(go);
		var alert = prefab.GetComponent<Alert2>();

		alert.transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>().text = desc;
		alert.transform.Find("Panel/btns/cancelBtn").gameObject.SetActive(haveCancelBtn);
		alert.okHandler = okHandler;
		alert.cancelHandler = cancelHandler;
		return alert;
	}

	/// <summary>
	/// This works right after create, because Find searches the copy that create instantiated.
	/// </summary>
	public void setBtnStr(string okStr, string cancelStr)
	{
		transform.Find("Panel/btns/okBtn/Text").GetComponent<TextMeshProUGUI>().text = okStr;
		transform.Find("Panel/btns/cancelBtn/Text").GetComponent<TextMeshProUGUI>().text = cancelStr;
	}

	public void onOk()
	{
		if (okHandler != null) {
			okHandler();
		}
		Destroy(gameObject);
	}

	public void onCancel()
	{
		if (cancelHandler != null) {
			cancelHandler();
		}
		Destroy(gameObject);
	}
}
