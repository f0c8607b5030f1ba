using TMPro;
using UnityEngine.UI;

//a row of ChooseCupOrLeagueView: a league, or a cup (a cup that is not played this season cannot be chosen)
public class CupOrLeagueRender : ARender
{
	protected override void refreshView()
	{
		base.refreshView();
		CupVO cup = data as CupVO;
		GetComponentInChildren<TextMeshProUGUI>().text = cup != null ? cup.name : (data as LeagueVO).name;
		GetComponentInChildren<Button>().interactable = cup == null || CupSimulator.getCupStatusVO(cup.id) != null;
	}

	public override void onClickRender()
	{
		base.onClickRender();
		CupVO cup = data as CupVO;
		if (cup == null) {
			GetComponentInParent<ChooseCupOrLeagueView>().onSelectLeague((data as LeagueVO).index);
		} else if (CupSimulator.getCupStatusVO(cup.id) != null) {
			GetComponentInParent<ChooseCupOrLeagueView>().onSelectCup(cup.id);
		}
	}
}
