using System;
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
    int num1 = 0;
    int num2;
    if (this.nowLeagueLV == 1)
    {
      num1 = 1900;
      num2 = 2800;
    }
    else if (this.nowLeagueLV == 2)
    {
      num1 = 1100;
      num2 = 1800;
    }
    else
    {
      num1 = 800;
      num2 = 1000;
    }
    int num3 = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow));
    this.vo.finalAward = UnityEngine.Mathf.RoundToInt(num3 * 0.8f);
  }

  private void setGoalAssistAward()
  {
    int num1 = 0;
    int num2;
    if (this.nowLeagueLV == 1)
    {
      num1 = 10;
      num2 = 15;
    }
    else if (this.nowLeagueLV == 2)
    {
      num1 = 6;
      num2 = 10;
    }
    else
    {
      num1 = 4;
      num2 = 6;
    }
    int num3 = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow));
    this.vo.goalAward = num3 * 2;
    this.vo.assitAward = num3;
  }

  private void setTransferFee()
  {
    int num1 = 0;
    int num2;
    if (this.nowLeagueLV == 1)
    {
      num1 = 1200;
      num2 = 2000;
    }
    else if (this.nowLeagueLV == 2)
    {
      num1 = 650;
      num2 = 1200;
    }
    else
    {
      num1 = 400;
      num2 = 600;
    }
    int num3 = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow));
    this.vo.transterFee = num3;
  }

  private void setSalary()
  {
    int num1 = 0;
    int num2;
    if (this.nowLeagueLV == 1)
    {
      num1 = 35;
      num2 = 45;
    }
    else if (this.nowLeagueLV == 2)
    {
      num1 = 25;
      num2 = 35;
    }
    else
    {
      num1 = 15;
      num2 = 25;
    }
    int num3 = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow));
    this.vo.salary = num3;
  }

  private void setGoalRatio()
  {
    float num1 = 0.45f;
    float num2 = 0.65f;
    float num3 = UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow);
    this.vo.goalRatio = num3;
  }

  private void setPassRatio()
  {
    float num1 = 0.4f;
    float num2 = 0.7f;
    float num3 = UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow);
    this.vo.passRatio = num3;
  }

  private void setGoalNum()
  {
    float num1 = 1f;
    float num2 = 1.65f;
    int num3 = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow) * this.totalRounds);
    this.vo.goalNum = num3;
  }

  private void setAssitNum()
  {
    float num1 = 0.15f;
    float num2 = 0.3f;
    int num3 = UnityEngine.Mathf.RoundToInt(UnityEngine.Mathf.Lerp(num2, num1, this.myOrderPercentNow) * this.totalRounds);
    this.vo.assistNum = num3;
  }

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

  private bool isTeamWillJoinCupInNextSeason(int team)
  {
    LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
    string initLeagueIndex = this.teamVO.initLeagueIndex;
    int teamOrder1 = 0;
    List<int> cups = new List<int>();
    if (currentLeagueData != null && currentLeagueData.isAllSeasonEnd)
    {
      teamOrder1 = StatisticsUtil.getTeamOrder(team, null);
      currentLeagueData.cupStatus.ForEach(p => cups.Add(p.cupID));
    }
    else
    {
      List<TeamVO> initTeamsInLeague = TeamsConfigProxy.instance.getInitTeamsInLeague(initLeagueIndex);
      initTeamsInLeague.Sort((p1, p2) => p1.ability > p2.ability ? -1 : (p1.ability < p2.ability ? 1 : 0));
      int num = initTeamsInLeague.FindIndex(p => p.id == this.teamVO.id);
      teamOrder1 = num + 1;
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
        if (!(q.leagueDex == initLeagueIndex) || teamOrder1 < q.minOrder || teamOrder1 > q.maxOrder)
          return;
        willJoin = true;
      });
    });
    return willJoin;
  }

  private bool isUpTeam => this.orgLeagueLV > this.nowLeagueLV;

  private bool isDownTeam => this.orgLeagueLV < this.nowLeagueLV;
}
