/*
 * Builds a ContractVO offer from a team, scaling each figure by the team's ability rank within its
 * starting league and by the level of the league it now plays in. generate resets the shared
 * fields and computes a rank fraction, from 0 for the best team to 1 for the worst. It then calls
 * each set method in turn, and each one reads those fields. Lerp(max, min, fraction) gives the
 * best teams the highest fees, awards and targets. Level 1 pays most, so a team now in a
 * lower-numbered league than it started in counts as up, and one in a higher-numbered league
 * counts as down.
 */
using System.Collections.Generic;

public class ContractGenerator
{
  private ContractVO vo;

  private TeamVO teamVO;

  private int nowLeagueLV;

  private int orgLeagueLV;

  private int myOrder;

  private int totalTeamNum;

  private int totalRounds;

  private float myOrderPercent;

  private float myOrderPercentNow;


  /// <summary>
  /// Both the current league index and the team's starting index must hold an integer level after
  /// an underscore, since that part is parsed. Example: rank 5 of 21 teams gives (5-1)/20 = 0.2. A
  /// team that moved up is then treated as 0.7, and one that moved down as 0, the best rank.
  /// </summary>
  public ContractVO generate(int teamID, string nowLeagueIndex)
  {
    this.vo = new ContractVO();
    this.teamVO = TeamsConfigProxy.instance.getTeamVOByID(teamID);
    this.nowLeagueLV = int.Parse(nowLeagueIndex.Split('_')[1]);
    this.orgLeagueLV = int.Parse(this.teamVO.initLeagueIndex.Split('_')[1]);
    this.totalTeamNum = LeagueConfProxy.instance.getLeagueVOByIndex(this.teamVO.initLeagueIndex).teamNum;
    this.totalRounds = LeagueConfProxy.instance.getLeagueVOByIndex(nowLeagueIndex).totalRounds;
    this.myOrder = this.teamVO.abilityOrder;
    if (this.myOrder < 0)
      UnityEngine.Debug.LogError("error in ContractGenerator !");
    this.myOrderPercent = UnityEngine.Mathf.Clamp01((this.myOrder - 1f) / (this.totalTeamNum - 1));
    this.myOrderPercentNow = this.myOrderPercent;
    if (this.isUpTeam)
      this.myOrderPercentNow = 0.7f;
    if (this.isDownTeam)
      this.myOrderPercentNow = 0.0f;
    this.setTeamOrder();
    this.setTransferFee();
    this.setSalary();
    this.setGoalRatio();
    this.setGoalNum();
    this.setAssitNum();
    this.setPassRatio();
    this.setGoalAssistAward();
    this.setFinalAward();
    return this.vo;
  }

  private void setFinalAward()
  {
    int min;
    int max;
    if (this.nowLeagueLV == 1)
    {
      min = 1900;
      max = 2800;
    }
    else if (this.nowLeagueLV == 2)
    {
      min = 1100;
      max = 1800;
    }
    else
    {
      min = 800;
      max = 1000;
    }
    // Example at level 1 with fraction 0.2: Lerp(2800, 1900, 0.2) = 2620, and 2620 times 0.8 gives
    // 2096.
    int award = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow));
    this.vo.finalAward = UnityEngine.Mathf.RoundToInt(award * 0.8f);
  }

  private void setGoalAssistAward()
  {
    int min;
    int max;
    if (this.nowLeagueLV == 1)
    {
      min = 10;
      max = 15;
    }
    else if (this.nowLeagueLV == 2)
    {
      min = 6;
      max = 10;
    }
    else
    {
      min = 4;
      max = 6;
    }
    int award = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow));
    // The goal bonus is twice the assist bonus. At level 2 with fraction 0.5 the base is 8, so the
    // goal bonus is 16 and the assist bonus 8.
    this.vo.goalAward = award * 2;
    this.vo.assitAward = award;
  }

  private void setTransferFee()
  {
    int min;
    int max;
    if (this.nowLeagueLV == 1)
    {
      min = 1200;
      max = 2000;
    }
    else if (this.nowLeagueLV == 2)
    {
      min = 650;
      max = 1200;
    }
    else
    {
      min = 400;
      max = 600;
    }
    // Example at level 1 with fraction 0.2: Lerp(2000, 1200, 0.2) = 1840.
    this.vo.transterFee = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow));
  }

  private void setSalary()
  {
    int min;
    int max;
    if (this.nowLeagueLV == 1)
    {
      min = 35;
      max = 45;
    }
    else if (this.nowLeagueLV == 2)
    {
      min = 25;
      max = 35;
    }
    else
    {
      min = 15;
      max = 25;
    }
    this.vo.salary = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow));
  }

  private void setGoalRatio()
  {
    float min = 0.45f;
    float max = 0.65f;
    this.vo.goalRatio = UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow);
  }

  private void setPassRatio()
  {
    float min = 0.4f;
    float max = 0.7f;
    this.vo.passRatio = UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow);
  }

  private void setGoalNum()
  {
    float min = 1f;
    float max = 1.65f;
    // A per-round rate is scaled by the current league's round count. Fraction 0.2 gives 1.52, and
    // 1.52 times 38 rounds rounds to 58.
    this.vo.goalNum = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow) * this.totalRounds);
  }

  private void setAssitNum()
  {
    float min = 0.15f;
    float max = 0.3f;
    this.vo.assistNum = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(max, min, this.myOrderPercentNow) * this.totalRounds);
  }

  /// <summary>
  /// Up teams get -1 and down teams get 3, and neither ever gets a cupOrder. For other teams, ranks
  /// 1 to 3 map to 1 and ranks 4 to 6 map to 3, while other ranks stay as they are. Any result
  /// above totalTeamNum minus 5 becomes -1, as for rank 16 of 20. cupOrder is set only for teams
  /// expected in a cup next season, using ability thresholds of 90, 87, 85 and 83, each paired with
  /// a teamOrder limit.
  /// </summary>
  private void setTeamOrder()
  {
    if (this.isUpTeam)
      this.vo.teamOrder = -1;
    else if (this.isDownTeam)
    {
      this.vo.teamOrder = 3;
    }
    else
    {
      this.vo.teamOrder = this.myOrder;
      if (this.vo.teamOrder <= 3)
        this.vo.teamOrder = 1;
      else if (this.vo.teamOrder <= 6)
        this.vo.teamOrder = 3;
      if (this.vo.teamOrder > this.totalTeamNum - 5)
        this.vo.teamOrder = -1;
      if (!this.isTeamWillJoinCupInNextSeason(this.teamVO.id))
        return;
      if (this.teamVO.ability >= 90.0 && this.vo.teamOrder <= 3)
        this.vo.cupOrder = 1;
      else if (this.teamVO.ability >= 87.0 && this.vo.teamOrder <= 3)
        this.vo.cupOrder = 4;
      else if (this.teamVO.ability >= 85.0 && this.vo.teamOrder <= 4)
        this.vo.cupOrder = 8;
      else
      {
        if (this.teamVO.ability < 83.0 || this.vo.teamOrder > 5)
          return;
        this.vo.cupOrder = 16;
      }
    }
  }

  /// <summary>
  /// After all seasons end, this uses the team's actual standing and the cups in the league status.
  /// Otherwise it ranks the starting league's teams by ability, highest first, to get a 1-based
  /// order, and checks every configured cup. National cups are skipped. The result is true if any
  /// cup slot for this league has a minOrder to maxOrder range that holds the order.
  /// </summary>
  private bool isTeamWillJoinCupInNextSeason(int team)
  {
    LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
    string initLeagueIndex = this.teamVO.initLeagueIndex;
    int teamOrder = 0;
    List<int> cups = new List<int>();
    if (currentLeagueData != null && currentLeagueData.isAllSeasonEnd)
    {
      teamOrder = StatisticsUtil.getTeamOrder(team, null);
      currentLeagueData.cupStatus.ForEach(p => cups.Add(p.cupID));
    }
    else
    {
      List<TeamVO> initTeamsInLeague = TeamsConfigProxy.instance.getInitTeamsInLeague(initLeagueIndex);
      initTeamsInLeague.Sort((p1, p2) => p1.ability > p2.ability ? -1 : (p1.ability < p2.ability ? 1 : 0));
      teamOrder = initTeamsInLeague.FindIndex(p => p.id == this.teamVO.id) + 1;
      CupConfProxy.instance.cupList.ForEach(p => cups.Add(p.id));
    }
    bool willJoin = false;
    cups.ForEach(p =>
    {
      CupVO cupVo = CupConfProxy.instance.getCupVO(p);
      if (cupVo.isNationalMatch)
        return;
      cupVo.teams.ForEach(q =>
      {
        if (!(q.leagueDex == initLeagueIndex) || teamOrder < q.minOrder || teamOrder > q.maxOrder)
          return;
        willJoin = true;
      });
    });
    return willJoin;
  }

  private bool isUpTeam => this.orgLeagueLV > this.nowLeagueLV;

  private bool isDownTeam => this.orgLeagueLV < this.nowLeagueLV;
}
