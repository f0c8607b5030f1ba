/*
 * Fills one group table row by row; data holds the cup id and renderOrder selects both the group
 * and its title name. Each row shows the team name, flag, points, games played, win/draw/loss
 * record and goals, and the player's team is highlighted. The row's TeamVO is stored on the row
 * render for click handling.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CupGroupRender : ARender {
	protected override void refreshView ()
	{
		base.refreshView ();
		int cupID = (int)data;
		int renderOrder = this.renderOrder;
		CupStatusVO cvo = CupSimulator.getCupStatusVO (cupID);
		int me = CupSimulator.getMyTeamByCup (cvo);
		transform.Find ("Panel/title/Text").GetComponent<Text>().text = LM.getText ("group_", CupSimulator.teamGroupNames[renderOrder]);
		List<TeamStatusVO> teams = CupSimulator.getGroupStageTeams (renderOrder, cvo, true);
		ARender[] arss = GetComponentsInChildren<ARender> ();
		for (int i = 0; i < teams.Count; i++) {
			// Rows are found by name Panel/t0, Panel/t1 and so on, so the prefab needs one row for
			// each team returned.
			TeamVO vo = TeamsConfigProxy.instance.getTeamVOByID (teams[i].id);
			Transform trans = transform.Find ("Panel/t" + i);
			trans.Find ("info/Panel/nameTxt").GetComponent<Text>().text = vo.name;
			// National teams show their flag, so the name is left-aligned with a padding of 50;
			// other teams hide the flag and center the name.
			if (vo.isNationalTeam) {
				trans.Find("info/Panel/flag").GetComponent<Image>().sprite = Resources.Load<Sprite>(NationConfProxy.instance.getNationByID(vo.nationID).icon);
				trans.Find("info/Panel/flag").gameObject.SetActive(true);
				trans.Find("info/Panel").GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleLeft;
				trans.Find("info/Panel").GetComponent<HorizontalLayoutGroup>().padding.left = 50;
			} else {
				trans.Find("info/Panel/flag").gameObject.SetActive(false);
				trans.Find("info/Panel").GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
				trans.Find("info/Panel").GetComponent<HorizontalLayoutGroup>().padding.left = 0;
			}
			trans.Find ("ptsTxt").GetComponent<Text>().text = teams[i].points.ToString();
			// Games played are inferred from the cup round and capped at the group-stage length,
			// e.g. round 2 shows 1, and round 5 of a 3-round group stage shows 3.
			trans.Find ("pTxt").GetComponent<Text>().text = Mathf.Min(cvo.round - 1, cvo.info.totalRoundsInGroupStage).ToString();
			trans.Find ("wTxt").GetComponent<Text>().text = teams[i].win.ToString();
			trans.Find ("dTxt").GetComponent<Text>().text = teams[i].draw.ToString();
			trans.Find ("lTxt").GetComponent<Text>().text = teams[i].lose.ToString();
			trans.Find ("gfTxt").GetComponent<Text>().text = teams[i].goals.ToString();
			trans.Find ("gaTxt").GetComponent<Text>().text = teams[i].beGoals.ToString();
			trans.GetComponent<Image>().color = teams[i].id == me ? new Color(0.18039216f, 0.9137255f,0,1) : Color.white;
			trans.GetComponent<ARender>().data = vo;

		}
	}
}
