/*
 * League and cup picker. create loads it from Resources and stores the callback and starting tab.
 * Start then applies the tab through onSwitchTab, which styles the buttons, scrolls to the top and
 * fills the list. A selection is reported through the callback, as (index, 0) for a league or
 * (empty string, id) for a cup, and then close drops the callback and zooms the view out.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChooseCupOrLeagueView : MonoBehaviour
{
	public TextMeshProUGUI leagueLabel;
	public TextMeshProUGUI cupLabel;
	public Color activeColor;
	public Color inactiveColor;
	private Action<string, int> callBack;
	private int tabIndex;
    public Button leagueBtn;
    public Button cupBtn;

	public static ChooseCupOrLeagueView create(Action<string, int> callBack, int tabIndex = 0)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseCupOrLeagueView");
		GameObject obj = Instantiate(prefab) as GameObject;
		ChooseCupOrLeagueView ret = obj.GetComponent<ChooseCupOrLeagueView>();
		ret.tabIndex = tabIndex;
		ret.callBack = callBack;
		return ret;
	}

	public void onSwitchTab(int tab)
	{
		tabIndex = tab; 
        // The selected tab's button is disabled and its label gets inactiveColor. For example, tab
        // 1 leaves leagueBtn clickable in activeColor and disables cupBtn.
        leagueBtn.interactable = tabIndex != 0;
        cupBtn.interactable = tabIndex != 1;
		leagueLabel.color = tabIndex != 0 ? activeColor : inactiveColor;
		cupLabel.color = tabIndex != 1 ? activeColor : inactiveColor;
		GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
		refreshView();
		SoundManager.playSound(SoundManager.instance.tab);
	}

	void Start()
	{
		onSwitchTab(tabIndex);
	}

	/// <summary>
	/// Tab values other than 0 or 1 leave the list empty.
	/// </summary>
	private void refreshView()
	{
		List<object> l = new List<object>();
		if (tabIndex == 1)
		{
			l.AddRange(DataProviderUtil.getDataProvier(CupConfProxy.instance.cupList));
		}

		if (tabIndex == 0)
		{
			l.AddRange(DataProviderUtil.getDataProvier(LeagueConfProxy.instance.getLeagueVOList()));
		}

		GetComponentInChildren<SimpleVList>().dataProvider = l;
	}

	public void onSelectCup(int cupID)
    {
		if (callBack != null) {
			callBack (string.Empty, cupID);
		}
		SoundManager.playSound(SoundManager.instance.selectSomething);
		close();
    }

	public void onSelectLeague(string leagueIndex)
    {
		if (callBack != null) {
			callBack (leagueIndex, 0);
		}
		SoundManager.playSound(SoundManager.instance.selectSomething);
		close();
    }

	public void onCancel()
	{
		close ();
	}

	void close()
	{
		// Cleared first, so a second selection during the hide animation reports nothing.
		callBack = null;
		GetComponentInChildren<UIZoomEffect>().hide(true);
		SoundManager.playSound(SoundManager.instance.btnClickSound);
	}
}
