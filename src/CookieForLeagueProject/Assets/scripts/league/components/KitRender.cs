/*
 * Shows one kit number as its icon from kits/ and sends that number upward to onChooseKit on
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

//a kit in ChooseKitView's list
public class KitRender : ARender
{
	protected override void refreshView()
	{
		base.refreshView();
		transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("kits/" + (int)data);
	}

	public override void onClickRender()
	{
		base.onClickRender();
		SendMessageUpwards("onChooseKit", (int)data);
	}
}
