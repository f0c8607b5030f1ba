/*
 * Draws one list item for a pending contract with the same status rules as ContractRender and adds
 * ranking information. The league name comes from WorldSimulator.getTeamLeagueIndex for the team,
 * and the team's order from StatisticsUtil is appended in brackets. The flag comes from the nation
 * of the team's initial league. Up and down markers show whether StatisticsUtil reports the team
 * as moving up or down. Clicks are forwarded to the parent views without tinting the item.
 */
using TMPro;
using UnityEngine;

public class ContractRenderWithOrder : ARender
{
    public Color acceptedColor;
    public Color newContractColor;
    public Color closedColor;

    //
    // Instance Methods
    //
    public override void onClickRender()
    {
        base.onClickRender();
        this.SendMessageUpwards("onChooseContract",data as PendingContractVO,SendMessageOptions.DontRequireReceiver);
    }

    protected override void refreshView()
    {
        base.refreshView();

        PendingContractVO pvo = data as PendingContractVO;

        // For example, this gives "League - Team (3)" when getTeamOrder returns 3.
        transform.GetComponentInChildren<TextMeshProUGUI>().text = LeagueConfProxy.instance.getLeagueVOByIndex(WorldSimulator.getTeamLeagueIndex(pvo.team)).name + " - " + TeamsConfigProxy.instance.getTeamVOByID(pvo.team).name+" ("+StatisticsUtil.getTeamOrder(pvo.team)+")";
        transform.GetComponentInChildren<TeamStarBar>().star = TeamsConfigProxy.instance.getTeamVOByID(pvo.team).star;

        transform.Find("status").gameObject.SetActive(true);

        // The closed check comes first, so a contract that is both closed and accepted shows as
        // closed.
        if (pvo.closed) {

            transform.Find("status/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("contract_closed");
            transform.Find("status/Text").GetComponent<TextMeshProUGUI>().color = closedColor;
        }
        else if (pvo.teamAccepted) {
            transform.Find("status/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("contract_accepted");
            transform.Find("status/Text").GetComponent<TextMeshProUGUI>().color = acceptedColor;
        }
        else if ((pvo.contract.transterFee > pvo.orgTransferFee && pvo.orgTransferFee !=0) || (pvo.contract.salary > pvo.orgSalary && pvo.orgSalary != 0)) {

            // Counts as raised only when the original fee or salary is non-zero; a zero original
            // never shows this status.
            transform.Find("status/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("contract_nego");
            transform.Find("status/Text").GetComponent<TextMeshProUGUI>().color = newContractColor;
        }
        else {
            transform.Find("status").gameObject.SetActive(false);
        }

        // The flag follows the nation of the league at initLeagueIndex, not the team's own
        // nationID or its current league.
        string iconPath = NationConfProxy.instance.getNationByID(LeagueConfProxy.instance.getLeagueVOByIndex(TeamsConfigProxy.instance.getTeamVOByID(pvo.team).initLeagueIndex).nationID).icon;

        transform.Find("flag").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>(iconPath);

        // The up and down markers are set separately, so each one reflects only its own
        // StatisticsUtil check.
        transform.Find("up").gameObject.SetActive(StatisticsUtil.isInUpgrade(pvo.team));
        transform.Find("down").gameObject.SetActive(StatisticsUtil.isInDegrade(pvo.team));

    }
}
