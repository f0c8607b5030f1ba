/*
 * Builds a quit confirmation from the ui/QuitAlert resource prefab. It sets the caption from
 * LM.getText("quitGame") and the body to the given text, and shows the cancel button only when
 * haveCancelBtn is true. The ok and cancel handlers are stored on the returned alert.
 */
using System;
using UnityEngine;
using TMPro;

public class QuitAlert : Alert
{
	public static QuitAlert create(string desc,Action okHandler,Action cancelHandler,bool haveCancelBtn)
	{
		var go = Resources.Load<GameObject> ("ui/QuitAlert");
		GameObject prefab = GameObject.Instantiate (go);
		var alert = prefab.GetComponent<QuitAlert> ();

        alert.transform.Find("Panel/Caption").GetComponent<TextMeshProUGUI>().text = LM.getText("quitGame");
        alert.transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>().text = desc;
        alert.transform.Find("Panel/btns/cancelBtn").gameObject.SetActive (haveCancelBtn);
        alert.okHandler = okHandler;
        alert.cancelHandler = cancelHandler;
		return alert;
	}
}
