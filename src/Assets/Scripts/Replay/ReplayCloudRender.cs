/*
 * Renders one cloud replay entry. refreshView fills the owner, formatted date, title and like
 * count from its ReplayItem and starts a delayed icon download. Clicking asks the parent
 * ReplayCloudView to play the item's url, and selection tints the Panel child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Amazon.DynamoDBv2.Model;

public class ReplayCloudRender : ARender
{
	public TextMeshProUGUI nameTxt;
	public TextMeshProUGUI timeTxt;
	public TextMeshProUGUI descTxt;
	public Image icon;
	public TextMeshProUGUI likeTxt;

	void Start()
	{

	}

	protected override void refreshView()
	{
		base.refreshView ();
		var item = data as ReplayItem;
		nameTxt.text = item.owner;
		timeTxt.text = date;
		descTxt.text = item.title;

		var url = item.ownerIcon ;
		if (Application.isEditor) {
			url = "https://timgsa.baidu.com/timg?image&quality=80&size=b9999_10000&sec=1514647460753&di=4b6dfb7542ae072ab2b2264dee7145ab&imgtype=0&src=http%3A%2F%2Fwww.xp510.com%2Fuploadfile%2F2014%2F0825%2F20140825103653131.png" ;
		}
		if (!string.IsNullOrEmpty(url)) {
			StartCoroutine (loadIcon (url));
		}
		likeTxt.text = item.like.ToString ();
	}

	IEnumerator loadIcon(string url)
	{
		// Downloads are staggered by render order at 1 s plus 0.25 s per row, so row 4 waits 2 s.
		yield return new WaitForSeconds (1f + this.renderOrder * 0.25f);
		var www = new WWW (url);
		yield return www;
		// On error the icon is left unchanged; on success it fades in from transparent over 0.5 s.
		if (string.IsNullOrEmpty (www.error)) {
			var texture = www.texture;
			icon.sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), Vector2.zero);
			icon.color = new Color (1, 1, 1, 0);
			icon.DOFade (1, 0.5f);
		}
	}

	public override void onClickRender()
	{
		Debug.Log ("Render Click");
		var item = this.data as ReplayItem;
		GetComponentInParent<ReplayCloudView> ().playReplay (item.url);
	}


	/// <summary>
	/// item.time counts seconds after the parsed base date: 0 gives an empty string, and 86400
	/// gives the day after the base date.
	/// </summary>
	public string date {
		get{
			var item = this.data as ReplayItem;

			double time = item.time;
			if (time == 0) {
				return string.Empty;
			}

			DateTime start = DateTime.Parse ("1970-1-1");

			start = start.AddSeconds (time);
			return start.ToString ("MM/dd/yyyy");
		}
	}

	public override void onSelect ()
	{
		base.onSelect ();
		transform.Find ("Panel").GetComponent<Image> ().color = new Color (0.5882353f ,1, 0.67058825f, 1);

	}

	public override void onDisSelect ()
	{
		base.onDisSelect ();
		transform.Find ("Panel").GetComponent<Image> ().color = Color.white ;
	}

}
