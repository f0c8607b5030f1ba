using System;

public class NegotiateUtil
{
  public static int negotiate(int team, int addSalary, int addtransterFee)
  {
    LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
    PendingContractVO pendingContractVo = currentLeagueData.pendingContracts.Find(p => p.team == team);
    if (pendingContractVo == null)
    {
      UnityEngine.Debug.LogWarning("there is no contract from " + team);
      return 0;
    }
    if (currentLeagueData.nextContract != null)
    {
      UnityEngine.Debug.LogWarning("You have accepted a contract " + team);
      return 0;
    }
    if (pendingContractVo.closed || !pendingContractVo.canNegotiate)
    {
      UnityEngine.Debug.LogWarning("the contract is closed or can't be negotiate " + team);
      return 0;
    }
    pendingContractVo.extraSalary = addSalary;
    pendingContractVo.extraTransterFee = addtransterFee;
    UnityEngine.Debug.Log("NegotiateCommand " + pendingContractVo.team + "  " + pendingContractVo.extraSalary + "  " + pendingContractVo.extraTransterFee);
    int num = NegotiateUtil.clubRespond(pendingContractVo);
    CookieForLeague.saveCurrentLeague(true);
    return num;
  }

  private static int clubRespond(PendingContractVO vo)
  {
    int num = 0;
    if (vo.extraTransterFee == 0 && vo.extraSalary == 0)
      return num;
    LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
    int orgSalary = vo.orgSalary;
    int orgTransferFee = vo.orgTransferFee;
    if (vo.team == currentLeagueData.myTeamStatus.id)
    {
      orgSalary = currentLeagueData.myContract.salary;
      orgTransferFee = currentLeagueData.myContract.transterFee;
    }
    bool flag1 = vo.extraSalary + vo.contract.salary <= vo.maxSalary;
    bool flag2 = vo.extraTransterFee + vo.contract.transterFee <= vo.maxTransferFee;
    if (flag1 && flag2)
    {
      vo.contract.transterFee += vo.extraTransterFee;
      vo.contract.salary += vo.extraSalary;
      vo.extraSalary = vo.extraTransterFee = 0;
      vo.canNegotiate = false;
      vo.teamAccepted = true;
      num = 1;
    }
    else if ((flag1 || flag2) && vo.negotiateRounds < 1)
    {
      if (!flag1)
      {
        vo.contract.salary += Math.Max(1, (int) ((vo.maxSalary - vo.contract.salary) * UnityEngine.Random.Range(0.3f, 1f)));
        if (vo.contract.salary > vo.maxSalary + 1)
          vo.contract.salary = vo.maxSalary + 1;
      }
      else if (!flag2)
      {
        vo.contract.transterFee += Math.Max(1, (int) ((vo.maxTransferFee - vo.contract.transterFee) * UnityEngine.Random.Range(0.3f, 1f)));
        if (vo.contract.transterFee > vo.maxTransferFee + 1)
          vo.contract.transterFee = vo.maxTransferFee + 1;
      }
      vo.extraSalary = vo.extraTransterFee = 0;
      vo.closed = false;
      vo.canNegotiate = true;
      ++vo.negotiateRounds;
      num = 2;
    }
    else
    {
      num = 3;
      vo.closed = true;
      vo.canNegotiate = false;
    }
    return num;
  }
}
