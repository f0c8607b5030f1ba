/*
 * create stores a gems cost, and Start fills in the team names and the round: the cup's round for
 * a cup fixture, otherwise the league's. The gems cost shows only when it is above 0, and the
 * energy counter only without the unlimited item. Ok and cancel both close by zooming out and
 * flagging the session as sliding. They then open the next view after hideDuration through
 * DelayCall, and _isHide blocks a second press during that time.
 */
using UnityEngine;
using TMPro;

//the next match before it is played: the teams, the round, what it costs (an energy, or an event's gems); ok starts it
//(energy spent, boosts taken) in the live match view, and with no energy left the energy view opens instead
public class ConfirmNextMatchView : MonoBehaviour
{
	private int costGems;
	private bool _isHide;
	private float hideDuration = 0.8f;

	public static ConfirmNextMatchView create(int costGems = 0)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ConfirmNextMatchView");
		GameObject go = Instantiate(prefab) as GameObject;
		ConfirmNextMatchView view = go.GetComponent<ConfirmNextMatchView>();
		view.costGems = costGems;
		return view;
	}

	void Start()
	{
		EncounterVO evo = LeagueSession.instance.evo;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		transform.Find("Panel/team1Txt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).name;
		transform.Find("Panel/team2Txt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).name;
		int round = evo.isCup ? CupSimulator.getCupStatusVO(evo.cupID).round : vo.round;
		transform.Find("Panel/roundTxt").GetComponent<TextMeshProUGUI>().text = evo.getName(round);
		transform.Find("Panel/cost/gems").gameObject.SetActive(costGems > 0);
		transform.Find("Panel/cost/gems/Text").GetComponent<TextMeshProUGUI>().text = "-" + costGems;
		transform.Find("Panel/cost/energy").gameObject.SetActive(!vo.haveNoLimitEnergyItem);
		transform.Find("Panel/cost/energy/Text").GetComponent<TextMeshProUGUI>().text = EnergyControler.instance.currentEnergy + "/" + EnergyControler.MAX_ENERGY;
	}

	public void onOk()
	{
		if (_isHide)
			return;
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		// With the unlimited item, energy is not checked. At 0 energy or below, AddEnergyView
		// opens and this view stays open.
		if (!CookieForLeague.currentLeagueData.haveNoLimitEnergyItem && EnergyControler.instance.currentEnergy <= 0)
		{
			AddEnergyView.create();
			return;
		}
		new StartMatchCommand().excute();
		if (costGems > 0)
		{
			// Gems are charged only after StartMatchCommand has run, and onEnergyChange is raised
			// on every start.
			GemsUtil.changeGems(-costGems);
			LeagueSession.instance.onGemChange();
		}
		LeagueSession.instance.onEnergyChange();
		// evo is read now, so the match view gets this fixture even if the session's evo changes
		// during the 0.8 s delay.
		EncounterVO evo = LeagueSession.instance.evo;
		DelayCall.call(delegate (object p) {
			MatchSimulateView.create(evo);
		}, hideDuration);
		close();
	}

	public void onCancel()
	{
		if (_isHide)
			return;
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		// isEvent is read before closing; the delayed call reopens EventView for an event fixture
		// and the hub otherwise.
		bool isEvent = LeagueSession.instance.evo.isEvent;
		DelayCall.call(delegate (object p) {
			if (isEvent)
				EventView.create();
			else
				LeagueMainView.create();
		}, hideDuration);
		close();
	}

	void close()
	{
		_isHide = true;
		// hide() destroys the whole view root after the zoom, because destroyView defaults to
		// true.
		GetComponentInChildren<UIZoomEffect>().hide();
		LeagueSession.instance.slidingUI();
	}
}
