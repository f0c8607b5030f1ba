/*
 * List item renderer for a TeamVO. It shows the team's name with its league position, the required
 * player level coloured by whether the player meets it, and its star rating. Clicking a locked
 * team shakes the level text and plays an error sound. Clicking an unlocked team under a parent
 * that implements IChooseLeagueOrTeam highlights the item and opens a confirm alert. Confirming
 * passes the team id to that parent; cancelling clears the highlight.
 */
using UnityEngine;
using String = System.String;
using Action = System.Action;
using DG.Tweening;
using TMPro;

public class TeamRenderWithStar : ARender
{
    /// <summary>
    /// Resting position of the level text. It is captured in refreshView and restored before each
    /// shake, so repeated shakes do not leave the text offset.
    /// </summary>
    private Vector3 txtOrgPos;

    public Color goodColor;
    public Color badColor;

    #region ARender interface

    protected override void onSetData()
    {
        refreshView();
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        transform.Find("Panel/selected").gameObject.SetActive(false);
    }


    public override void onClickRender()
    {
        base.onClickRender();

        TeamVO tvo = data as TeamVO;
        if (ExpUtil.currentLevel < tvo.needPlayerLevel)
        {
            transform.Find("Panel/statusTxt").transform.localPosition = txtOrgPos;
            transform.Find("Panel/statusTxt").DOShakePosition(0.5f);
            SoundManager.playSound(SoundManager.instance.error);
            return;
        }

        if (GetComponentInParent<IChooseLeagueOrTeam>() != null)
        {
            transform.Find("Panel/selected").gameObject.SetActive(true);
            Alert.create(LM.getText("confirmSetTeam", TeamsConfigProxy.instance.getTeamVOByID((data as TeamVO).id).name), confirmChoose, () =>
            {
                transform.Find("Panel/selected").gameObject.SetActive(false);
            });
        }

        // Reached on every unlocked click, including when there is no chooser parent.
        SoundManager.playSound(SoundManager.instance.selectSomething);
    }

    private void confirmChoose()
    {
        GetComponentInParent<IChooseLeagueOrTeam>().onSelectTeamOrLeague((data as TeamVO).id.ToString());
    }

    protected override void refreshView()
    {
        base.refreshView();

        txtOrgPos = transform.Find("Panel/statusTxt").transform.localPosition;

        TeamVO tvo = data as TeamVO;
        string index = WorldSimulator.getTeamLeagueIndex(tvo.id);
        var teamList = StatisticsUtil.getSortedTeams(index);
        // The position comes from the sorted team list of the league the team belongs to, shown as
        // the name followed by the position in brackets, for example (3).
        transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>().text = tvo.name + " (" + StatisticsUtil.getTeamOrder(tvo.id, teamList) + ")";
        transform.Find("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("needLV", tvo.needPlayerLevel);
        transform.Find("Panel/statusTxt").GetComponent<TextMeshProUGUI>().color = ExpUtil.currentLevel >= tvo.needPlayerLevel ? goodColor : badColor;


        transform.GetComponentInChildren<TeamStarBar>().star = tvo.star;

    }

    private void csj()
    {
        transform.Find("Panel/selected").gameObject.SetActive(false);
    }
}
