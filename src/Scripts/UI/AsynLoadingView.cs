/*
 * Loading overlay of which create makes at most one while the static reference is set, returning
 * null otherwise. close flags the current overlay and clears the reference. Update then starts the
 * slide-out only once at least one second has passed since Awake, so the overlay stays up at least
 * that long.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsynLoadingView : MonoBehaviour
{
	private static AsynLoadingView instance;

	private bool needDestroy;

	private bool _hiding;

	private float _startTime;

	public static AsynLoadingView create()
	{
		if (AsynLoadingView.instance != null)
		{
			return null;
		}
		GameObject original = Resources.Load<GameObject>("ui/league/AsynLoadingView");
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
		AsynLoadingView component = gameObject.GetComponent<AsynLoadingView>();
		return component;
	}

	private void Awake()
	{
		AsynLoadingView.instance = this;
		this._startTime = Time.time;
	}

	private void Update()
	{
		if (!this._hiding && this.needDestroy)
		{
			if (Time.time - this._startTime >= 1f)
			{
				this.hide();
			}
		}
	}

	private void hide()
	{
		// _hiding makes the slide-out start only once.
		if (this._hiding)
		{
			return;
		}
		base.GetComponentInChildren<UISlideEffect>().hide(true);
		this._hiding = true;
	}

	public static void close()
	{
		if (AsynLoadingView.instance != null)
		{
			AsynLoadingView.instance.needDestroy = true;
		}
		// The reference is cleared at once, so a new overlay can be created while the old one is
		// still sliding out.
		AsynLoadingView.instance = null;
	}
}
