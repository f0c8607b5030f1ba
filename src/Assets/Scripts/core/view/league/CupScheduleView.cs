/*
 * Shows a cup's fixture list for one team. create loads the prefab and sets cupID before Start
 * runs. Start picks the player's team if it joined the cup and the first team in the cup if not.
 * Picking another team in ChooseTeamView calls onSelectTeam, which runs switchView: it hides the
 * rows, clears and refills the list, then re-enables input. close animates out and destroys the
 * view after one second.
 */
using System.Collections;
using System.Collections.Generic;
using TExtensionMethods;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CupScheduleView : ALeagueLeaderBoard
{

    public int cupID;

    public CupScheduleView()
    {

    }

    /// <summary>
    /// Assigning cupID right after instantiation works because Start runs later and reads it.
    /// </summary>
    public static CupScheduleView create(int cupID) {
        GameObject prefab = Resources.Load<GameObject>("ui/cup/CupScheduleView");
        GameObject win = GameObject.Instantiate<GameObject>(prefab);
        CupScheduleView view = win.GetComponent<CupScheduleView>();
        view.cupID = cupID;
        return view;
    }

    // Use this for initialization
    void Start()
    {
        CupStatusVO cupStatus = CupSimulator.getCupStatusVO(cupID); 
        // National cups use the national team. This needs CookieForLeague.currentLeagueData
        // loaded, or the access throws.
        int ourTeam = cupStatus.info.isNationalMatch?CookieForLeague.currentLeagueData.myNationalTeam:CookieForLeague.currentLeagueData.myTeam;
        if (CupSimulator.isTeamJoinedCup(ourTeam,cupStatus))
        {
            selectedTeam = ourTeam;
        }
        else {
            // Needs at least one team in the cup's teamsStatus.
            selectedTeam = cupStatus.teamsStatus[0].id;
        }
        refreshTeam();
    }

    private void onSelectTeam(TeamVO teamVO)
    {
        selectedTeam = teamVO.id;
        Debug.Log("selected team " + selectedTeam);
        StartCoroutine(switchView());
    }

    /// <summary>
    /// Input is blocked for the whole transition, about 1.66 s. Rows hide, the list is emptied, and
    /// new fixtures are filled in after a short pause.
    /// </summary>
    IEnumerator switchView()
    {
        GetComponent<GraphicRaycaster>().enabled = false;
        FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].hide();
        }
        yield return new WaitForSeconds(0.8f);
        transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = null;
        yield return new WaitForSeconds(0.06f);
        refreshTeam();
        SoundManager.playSound(SoundManager.instance.slide);
        yield return new WaitForSeconds(0.8f);
        GetComponent<GraphicRaycaster>().enabled = true;
    }

    private void refreshTeamName() {
        transform.Find("top/Image/Text").GetComponent<Text>().text = LM.getText("fixtures") + " - " + TeamsConfigProxy.instance.getTeamVOByID(selectedTeam).name;
    }
    private void refreshTeam() {
        transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getCupTeamSchedule(selectedTeam,cupID));
        refreshTeamName();
    }

    /// <summary>
    /// Offers every team in the cup, resolved from its id to a TeamVO.
    /// </summary>
    public void toggleTeamList()
    {
        List<TeamVO> res = new List<TeamVO>();

        CupStatusVO cupStatus = CupSimulator.getCupStatusVO(cupID);
        cupStatus.teamsStatus.ForEach((p =>
        {
            res.Add(TeamsConfigProxy.instance.getTeamVOByID(p.id));
        }));

        ChooseTeamView.create((p =>
        {
            GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
            // The chooser hands back the team id as a string, and int.Parse converts it. The list
            // scrolls back to the top before the switch.
            onSelectTeam(TeamsConfigProxy.instance.getTeamVOByID(int.Parse(p)));
        }), res);
    }

    public override void close()
    {
        // Input stays off because the view is destroyed one second later.
        GetComponentInParent<GraphicRaycaster>().enabled = false;
        transform.Find("top").GetComponent<UISlideEffect>().hide(SlideDirection.leftToRight, false);
        FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].hide();
        }
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
        DelayCall.call((p =>
        {
            Destroy(gameObject);
        }), 1f);
    }
}
