/*
 * Hides its GameObject once the play service connects: at once if the service is missing or
 * already ready, otherwise on the connect event, unsubscribing on connect or destroy.
 */
using UnityEngine;

public class HideWhenGPlayReady : MonoBehaviour
{
	private bool _destroyed;

	private void Start ()
	{
		if (GPlayService.instance != null && !GPlayService.instance.isReady) {
			GPlayService.instance.OnConnectSuccessHandler += this.onConnect;
		} else {
			this.gameObject.SetActive (false);
		}
	}

	private void onConnect ()
	{
		if (this._destroyed) {
			return;
		}
		this.gameObject.SetActive (false);
		GPlayService.instance.OnConnectSuccessHandler -= this.onConnect;
	}

	private void OnDestroy ()
	{
		this._destroyed = true;
		if (GPlayService.instance != null) {
			GPlayService.instance.OnConnectSuccessHandler -= this.onConnect;
		}
	}
}
