/*
 * Shows the result of an event match and records it as the view starts. Start takes the result
 * passed to create and the encounter taken from LeagueSession, then fills the texts. It adds an
 * EventMatchResultVO to the league's finishedEvents, credits coins and exp on a win, and saves.
 * onOk zooms the panel out. After 0.8 s it raises the coin and exp change events, then opens skill
 * assignment or the event view.
 */
using UnityEngine;
using TMPro;

//the end of an event match: the score, and for a win the event's coins and exp; the event is done and is not offered again
public class EventMatchResultView : MonoBehaviour
{
    public static EventMatchResultView instance;

    private MatchResult result;
    private EncounterVO evo;
    private bool _hiding;

    public static EventMatchResultView create(MatchResult result)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/EventMatchResultView");
        GameObject viewObj = Instantiate(prefab);
        EventMatchResultView view = viewObj.GetComponent<EventMatchResultView>();
        view.result = result;
        // The encounter is read at creation, not at Start.
        view.evo = LeagueSession.instance.evo;
        return view;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        EventVO e = evo.eventVO;
        bool win = result.isWin(evo.myTeam);
        transform.Find("Panel/title").GetComponent<TextMeshProUGUI>().text = e.name;
        transform.Find("Panel/team1Txt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(result.team1).name;
        transform.Find("Panel/team2Txt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(result.team2).name;
        transform.Find("Panel/scoreTxt").GetComponent<TextMeshProUGUI>().text = result.team1Goals + " - " + result.team2Goals;
        // A loss shows 0 for both coins and exp.
        transform.Find("Panel/award/coin/Text").GetComponent<TextMeshProUGUI>().text = (win ? e.awardCoins : 0).ToString();
        transform.Find("Panel/award/exp/Text").GetComponent<TextMeshProUGUI>().text = (win ? e.exp : 0).ToString();

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        EventMatchResultVO rvo = new EventMatchResultVO();
        rvo.id = e.id;
        rvo.team1Goals = result.team1Goals;
        rvo.team2Goals = result.team2Goals;
        rvo.myTeam = evo.myTeam;
        vo.finishedEvents.Add(rvo);
        if (win)
        {
            // The coin and exp change events are raised later, in onOk's delayed call.
            CoinUtil.changeCoin(e.awardCoins, false);
            ExpUtil.addExp(e.exp, false);
        }
        // One save covers the new record and any credits.
        CookieForLeague.saveCurrentLeague();
        SoundManager.playSound(win ? SoundManager.instance.cheerSound : SoundManager.instance.disappointSound);
    }

    public void onOk()
    {
        // Stops a second tap from scheduling the next view twice.
        if (_hiding)
        {
            return;
        }
        _hiding = true;
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        GetComponentInChildren<UIZoomEffect>().hide(true);
        DelayCall.call(p =>
        {
            LeagueSession.instance.onCoinChange();
            LeagueSession.instance.onExpChange();
            // Skill assignment comes first when skills are enabled and either a skill is not full
            // or a level was reached that the league has not shown yet. For example,
            // lastLevelShowed 4 with currentLevel 5 opens it even with every skill full.
            if (StatisticsUtil.enableSkills > 0 && (!StatisticsUtil.isSKillFull || CookieForLeague.currentLeagueData.lastLevelShowed < ExpUtil.currentLevel))
            {
                AssignSkillView.create().backToEventView = true;
            }
            else
            {
                EventView.create();
            }
        }, 0.8f);
        LeagueSession.instance.slidingUI();
    }

    void OnDestroy()
    {
        instance = null;
    }
}
