/*
 * Renders one schedule row: the week, both team nicknames, the player's own goals and assists when
 * his team played, and the score tinted by the result. The tint is judged from the team selected
 * in the parent leaderboard.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;

public class LeagueScheduleRender : ARender {

	public Color winColor;
	public Color loseColor;
	public Color drawColor;

	protected override void refreshView() {
		base.refreshView ();
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		ScheduleVO v = data as ScheduleVO;
		transform.Find ("Panel/roundTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("week_", v.round.ToString());
		Transform t = transform.Find ("Panel/info");
		transform.Find ("Panel/Panel/vsTxt").GetComponent<TextMeshProUGUI> ().text = TeamsConfigProxy.instance.getTeamVOByID (v.team1).nick + " - " + TeamsConfigProxy.instance.getTeamVOByID (v.team2).nick;
		if (v.isLeague) {
			// Records are indexed by round minus one, and the Count check keeps that index in
			// range. Round 5 needs at least 5 records and reads records[4].
			transform.Find ("Panel/Panel/goalTxt").gameObject.SetActive ((v.isDone && (v.team1 == vo.myTeam || v.team2 == vo.myTeam)) && !(vo.records.Count < v.round));
			if (transform.Find ("Panel/Panel/goalTxt").gameObject.activeSelf) {
				transform.Find ("Panel/Panel/goalTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("myGoalAndAssit", vo.records [v.round - 1].playerGoals, vo.records [v.round - 1].assist);
			}
		} else {
			CupStatusVO cvo = CupSimulator.getCupStatusVO (v.cupID);
			int myTeam = CupSimulator.getMyTeamByCup (cvo);
			// Cup rows use the cup's own team for the player and index the cup's records by
			// cupRound.
			transform.Find ("Panel/Panel/goalTxt").gameObject.SetActive ((v.isDone && (v.team1 == myTeam || v.team2 == myTeam)) && !(cvo.records.Count < v.cupRound));
			if (transform.Find ("Panel/Panel/goalTxt").gameObject.activeSelf) {
				transform.Find ("Panel/Panel/goalTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("myGoalAndAssit", cvo.records [v.cupRound - 1].playerGoals, cvo.records [v.cupRound - 1].assist);
			}
		}
		if (v.isDone) {
			transform.Find ("Panel/scoreInfo/scoreTxt").GetComponent<TextMeshProUGUI>().text = v.team1Goals + " - " + v.team2Goals;

			// The colour starts as a win. It becomes a loss if the selected team's side scored
			// fewer, and a draw overrides both. Any team other than team1 is treated as team2. For
			// example, with the selected team as team2 and a 1-3 score, 1 > 3 is false, so it
			// stays a win.
			int selectTeam = base.GetComponentInParent<ALeagueLeaderBoard> ().selectedTeam;
			Color c = winColor;
			if (v.team1 == selectTeam) {
				if (v.team1Goals < v.team2Goals) {
					c = loseColor;
				}
			} else {
				if (v.team1Goals > v.team2Goals) {
					c = loseColor;
				} 
			}
			if (v.team2Goals == v.team1Goals) {
				c = drawColor;
			}
			transform.Find ("Panel/scoreInfo").GetComponent<Image> ().color = c;
		} else {
			transform.Find ("Panel/scoreInfo/scoreTxt").GetComponent<TextMeshProUGUI>().text = string.Empty;
			// Unplayed matches get a fully transparent background.
			transform.Find ("Panel/scoreInfo").GetComponent<Image> ().color = new Color(1,1,1,0);
		}
	}

}
