/*
 * Showing waits 1.15 s. A hide before then cancels the pending show and sets a flag that makes
 * onShown do nothing. The base hide runs only once shown. Showing enables the parent's vertical
 * layout and disables its LayoutElement.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistroyRenderEffect:FBSocreRenderEffect
{

	bool _hide;
	bool _shown;
	protected override void Start()
	{
		Invoke("show", 1.15f);
	}

	protected override void onShown()
	{
		if (_hide)
			return;
		base.onShown();
		_shown = true;
		transform.parent.GetComponent<VerticalLayoutGroup>().enabled = true;
		transform.parent.GetComponent<LayoutElement>().enabled = false;

	}

	public override void hide()
	{
		CancelInvoke("show");
		_hide = true;
		if (_shown)
			base.hide();
	}

	public bool hided
	{
		get { return _hide; }
	}

}
