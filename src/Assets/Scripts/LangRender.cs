/*
 * A language list item whose data is a language id. It shows the localized name, an icon by id and
 * a selected marker for the current language; a click sends onChooseLang upwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LangRender : ARender {
	public Sprite[] iconArr;
	protected override void refreshView()
	{
		base.refreshView();
		refresh();
	}

	public void refresh()
	{
		int langID = (int)data;
		GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("lang" + langID);
		// Ids outside iconArr leave the prefab's existing sprite.
		if (langID >= 0 && langID < iconArr.Length)
		{
			transform.Find("icon").GetComponent<Image>().sprite = iconArr[langID];
		}
		if (LM.CURRENT_LANG == langID)
		{
			transform.Find("selectedImg").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("selectedImg").gameObject.SetActive(false);
		}
	}
	public override void onClickRender()
	{
		base.onClickRender();
		SendMessageUpwards("onChooseLang", (int)data);
	}
}
