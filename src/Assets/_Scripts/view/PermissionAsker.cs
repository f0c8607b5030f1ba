/*
 * Two components take a bool callback in a static create that adds them to a new GameObject, then
 * start their prompt from Start. StoragePermission calls the callback with true at once in create,
 * then shows a one-button localized alert whose confirm calls askPermission. Both drop their
 * callback in OnDestroy, and StoragePermission also drops its alert.
 */
using UnityEngine;

public class GPlayPermission : MonoBehaviour {
	private System.Action<bool> callBack;

	public static void create(System.Action<bool> callBack) {
		var u = new GameObject("GPlayPermission").AddComponent<GPlayPermission>();
		u.callBack = callBack;
	}

	void Start() {		
		askPermission();
	}

	void askPermission() {
		var msg = LM.getText("gPlayPermission");
	}

	void OnDestroy() {
		callBack = null;
	}
}

public class PermissionAsker {
}

public class StoragePermission : MonoBehaviour {
	private System.Action<bool> callBack;
	private Alert2 _alert;

	public static void create(System.Action<bool> callBack) {
		callBack(true);

		var u = new GameObject("StoragePermission").AddComponent<StoragePermission>();
		u.callBack = callBack;
	}

	void Start() {
		showMsg();
	}

	void showMsg() {
		var msg = LM.getText("askForStoragePermission");
		_alert = Alert2.create(msg, ()=>{
			askPermission();
		}, null, false);
		_alert.setBtnStr(LM.getText("ok"), string.Empty);
	}

	private AndroidJavaObject pluginObject;

	void askPermission() {
	}

	void goSetting() {
		var _javaClassName = "com.example.mylibrary.MyPluginClass";
		if (pluginObject == null) {
			pluginObject = new AndroidJavaClass(_javaClassName).CallStatic<AndroidJavaObject>("GetInstance", gameObject.name);
		}
		pluginObject.Call("GoSetting", Application.identifier);
	}

	void OnApplicationPause(bool paused) {
		// On resume the cached plugin object is cleared, so goSetting fetches a new one from
		// GetInstance on its next call.
		if (!paused) {
			if (pluginObject != null) {
				pluginObject = null;
			}
		}
	}
	void OnDestroy() {
		callBack = null;
		_alert = null;
	}
}
