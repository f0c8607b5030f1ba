/*
 * Fills the prefab's texts from the EventVO in the inherited data field, reading team names
 * through TeamsConfigProxy. The played state is not kept here: result looks the event up by id
 * among the league data's finished events on each read. A one-second repeat drives refreshTime,
 * and both the expiry report and play go to the EventView found above this object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//an event of the list: its match, the coins and exp it pays, the gems it costs, the level it suggests and the time left.
//the player picks the side he plays for; a played event shows its score instead, and one that runs out leaves the list
public class EventRender : ARender
{
    void Start()
    {
        // Called by name, first after one second and then every second; refreshView calls
        // refreshTime itself so the text is right before then.
        InvokeRepeating("refreshTime", 1, 1);
    }

    protected override void refreshView()
    {
        base.refreshView();
        EventVO e = data as EventVO;
        transform.Find("Panel/nameTxt").GetComponent<TextMeshProUGUI>().text = e.name;
        transform.Find("Panel/team1/Text").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(e.team1).name;
        transform.Find("Panel/team2/Text").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(e.team2).name;
        transform.Find("Panel/award/coin/Text").GetComponent<TextMeshProUGUI>().text = e.awardCoins.ToString();
        transform.Find("Panel/award/exp/Text").GetComponent<TextMeshProUGUI>().text = e.exp.ToString();
        transform.Find("Panel/cost/Text").GetComponent<TextMeshProUGUI>().text = e.costGems.ToString();
        transform.Find("Panel/lv/Text").GetComponent<TextMeshProUGUI>().text = e.suggestLv.ToString();

        // Read once into a local, since each read of result searches the finished list again.
        EventMatchResultVO played = result;
        transform.Find("Panel/team1").GetComponent<Button>().interactable = played == null;
        transform.Find("Panel/team2").GetComponent<Button>().interactable = played == null;
        transform.Find("Panel/result").gameObject.SetActive(played != null);
        if (played != null)
        {
            transform.Find("Panel/result/Text").GetComponent<TextMeshProUGUI>().text = played.team1Goals + " - " + played.team2Goals;
        }
        refreshTime();
    }

    EventMatchResultVO result
    {
        get
        {
            EventVO e = data as EventVO;
            return CookieForLeague.currentLeagueData.finishedEvents.Find(p => p.id == e.id);
        }
    }

    void refreshTime()
    {
        EventVO e = data as EventVO;
        // Seconds left: an end of 5000 and a now of 4940.5 give 59.5, shown as 59 after the cast
        // to long.
        double left = e.endSeconds - GMTTimer.instance.nowServerSeconds;
        transform.Find("Panel/timeTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("leftTime", TimeUtil.GetTimeString((long)left));
        // Stops the repeat so the parent is not told again on later seconds.
        if (left <= 0)
        {
            CancelInvoke("refreshTime");
            GetComponentInParent<EventView>().onEventOutOfDate();
        }
    }

    //1: for team1, 2: for team2
    public void play(int side)
    {
        EventVO e = data as EventVO;
        if (result != null)
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        EncounterVO evo = new EncounterVO();
        evo.team1 = e.team1;
        evo.team2 = e.team2;
        evo.eventVO = e;
        // Any side other than 1 means team2.
        evo.myEventTeam = side == 1 ? e.team1 : e.team2;
        GetComponentInParent<EventView>().startEventMatch(evo, e);
    }
}
