/*
 * Fills a goals-and-assists list row. It hides the icon and writes the team name, three spaces and
 * then a localized line. The template is picked by which of the two counts are positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHighLightsRender : ARender {
	
	void Start () {
        var data = this.data as PlayerGoalAndAssitData;
        transform.Find("icon").gameObject.SetActive(false);
        if (data.goals > 0 && data.assist > 0) {
            transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(data.team).name + "   " + LM.getText("playerGA_ga", data.name, data.goals, data.assist);
        }
        else if (data.goals > 0) {
            transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(data.team).name + "   " + LM.getText("playerGA_g", data.name, data.goals);
        }
        else {
            // Also reached when both counts are zero, which shows the assists-only text.
            transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(data.team).name + "   " + LM.getText("playerGA_a", data.name, data.assist);
        }
    }
}
