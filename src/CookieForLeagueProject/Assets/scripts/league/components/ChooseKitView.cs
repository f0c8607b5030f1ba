using System.Collections.Generic;
using UnityEngine;

//the player picks his team's kit for the next match among the kits of the tour but the opponent's; a club's kit is kept in the career
public class ChooseKitView : MonoBehaviour
{
	public ChooseKitViewType type;
	public System.Action onClose;

	public static ChooseKitView create(ChooseKitViewType type)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseKitView");
		GameObject go = Instantiate(prefab) as GameObject;
		ChooseKitView view = go.GetComponent<ChooseKitView>();
		view.type = type;
		return view;
	}

	void Start()
	{
		bool national = type == ChooseKitViewType.nationalTour;
		List<int> kits = new List<int>();
		TeamsConfigProxy.instance.getTeamList().ForEach(p => {
			if (p.isNationalTeam == national && p.kit > 0 && p.kit != LeagueClothesSession.enemeyKit && !kits.Contains(p.kit))
				kits.Add(p.kit);
		});
		kits.Sort();
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(kits);
	}

	public void onChooseKit(int kit)
	{
		SoundManager.playSound(SoundManager.instance.selectSomething);
		LeagueClothesSession.myKit = kit;
		//the pick goes through the kits' clash rules at once: a clashing opponent changes his
		LeagueKitsView kitsView = FindObjectOfType<LeagueKitsView>();
		if (kitsView != null)
			kitsView.setKit();
		if (type == ChooseKitViewType.clubTour)
		{
			CookieForLeague.currentLeagueData.customTeamVO.kit = kit;
			CookieForLeague.saveCurrentLeague();
		}
		close();
	}

	public void close()
	{
		if (onClose != null)
			onClose();
		onClose = null;
		Destroy(gameObject);
	}
}
