/*
 * Fills a cup-history row from a CupHistoryVO: cup and team names, the final placing, the player's
 * goals and assists with their ranks, and an icon that is tinted white only for first place.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupHistoryRender : ARender
{
    public Text nameTxt;
    public  Text orderTxt;
    public  Text goalTxt;
    public  Text assistTxt;


    public Text assistOrderTxt;
    public  Text goalOrderTxt;

    public Image icon;


    protected override void refreshView()
    {

        base.refreshView();
        CupHistoryVO vo = data as CupHistoryVO;
        nameTxt.text = CupConfProxy.instance.getCupVO(vo.cupID).name + " - " + TeamsConfigProxy.instance.getTeamVOByID(vo.team).name;
        
        orderTxt.text = LM.getText("rank_", CupSimulator.getOrderName(vo.order));

        goalTxt.GetComponent<Text>().text = LM.getText("goal")+": "+vo.playerGoals;
        assistTxt.GetComponent<Text>().text = LM.getText("assist") + ": " + vo.playerAssists;

        // A rank of zero or less means no rank, so N/A is shown instead of a number.
        goalOrderTxt.text = LM.getText("rank_", vo.goalOrder > 0 ? vo.goalOrder.ToString() : "N/A"); 
        assistOrderTxt.text = LM.getText("rank_", vo.assistOrder > 0 ? vo.assistOrder.ToString() : "N/A");

        icon.color = vo.order == 1 ? Color.white :Color.gray;


    }



}
