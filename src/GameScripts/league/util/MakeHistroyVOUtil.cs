/// <summary>
/// Builds a season history snapshot from the live league state. It copies the player's identity and
/// season figures along with StatisticsUtil's current assist, scorer and team orders, so it should
/// be called while those orders still describe this season. A CupHistoryVO is added for each cup
/// the player's team joined.
/// </summary>
public class MakeHistroyVOUtil
{
	public static HistroyVO make(LeagueStatusVO statusVO){
		HistroyVO hv=new HistroyVO();

		// The list is new, but the RoundRecords in it are the same objects as in statusVO.records.
		hv.roundRecords=new System.Collections.Generic.List<RoundRecords>();
		statusVO.records.ForEach(p=>{
			hv.roundRecords.Add(p);
		});
		hv.team=statusVO.myTeam;
		hv.leagueIndex=statusVO.myLeagueIndex;
		hv.season=statusVO.season;
		hv.diffculty=statusVO.difficulty;
		hv.playerName=statusVO.myPlayerName;
		hv.assistOrder=StatisticsUtil.assistOrder;
		hv.scorerOrder=StatisticsUtil.scorerOrder;
		hv.teamOrder=StatisticsUtil.teamOrder;
		hv.bestTrainGoals=statusVO.bestTrainGoals;
		hv.finishContract=statusVO.finishContract;
		hv.year=statusVO.year;
		hv.age=statusVO.age;
		// This reads myTeamStatus, which needs teamsStatus to hold an entry for myLeagueIndex.
		hv.points=statusVO.myTeamStatus.points;

		statusVO.cupStatus.ForEach(p=>{
			int teamID=CupSimulator.getMyTeamByCup(p);
			if(CupSimulator.isTeamJoinedCup(teamID,p)){
				var cp=new CupHistoryVO();
				cp.cupID=p.cupID;
				cp.order=CupSimulator.getOrder(teamID,p);
				cp.playerGoals=p.playerGoals;
				cp.playerAssists=p.playerAssists;
				cp.team=teamID;
				cp.assistOrder=CupSimulator.assistOrder(p.cupID,teamID);
				cp.goalOrder=CupSimulator.scorerOrder(p.cupID,teamID);
				// Played rounds equal the number of records kept for that cup.
				cp.playedRounds=p.records.Count;
				hv.cupRecords.Add(cp);
			}
		});

		return hv;
	}
}
