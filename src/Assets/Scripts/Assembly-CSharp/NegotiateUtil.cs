/*
 * Applies a player's requested raises to a pending offer, lets the club respond, saves the league
 * and returns a code. The code is 0 for no change or an invalid request, 1 for accepted, 2 for a
 * counter-offer, and 3 for rejected and closed.
 */
using System;

public class NegotiateUtil
{
  /// <summary>
  /// Returns 0 without saving when the team has no offer, a next-season contract is already chosen,
  /// or the offer is closed or not negotiable. Otherwise the requested amounts are stored first,
  /// because clubRespond reads them from the offer.
  /// </summary>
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
    int respond = NegotiateUtil.clubRespond(pendingContractVo);
    CookieForLeague.saveCurrentLeague(true);
    return respond;
  }

  private static int clubRespond(PendingContractVO vo)
  {
    int respond = 0;
    // A request with no extra amounts changes nothing, but negotiate still saves afterwards.
    if (vo.extraTransterFee == 0 && vo.extraSalary == 0)
      return respond;
    LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
    int orgSalary = vo.orgSalary;
    int orgTransferFee = vo.orgTransferFee;
    if (vo.team == currentLeagueData.myTeamStatus.id)
    {
      orgSalary = currentLeagueData.myContract.salary;
      orgTransferFee = currentLeagueData.myContract.transterFee;
    }
    // If both totals are within the club's maximums, the extras are merged into the contract and
    // negotiation ends.
    bool salaryInReach = vo.extraSalary + vo.contract.salary <= vo.maxSalary;
    bool transferFeeInReach = vo.extraTransterFee + vo.contract.transterFee <= vo.maxTransferFee;
    if (salaryInReach && transferFeeInReach)
    {
      vo.contract.transterFee += vo.extraTransterFee;
      vo.contract.salary += vo.extraSalary;
      vo.extraSalary = vo.extraTransterFee = 0;
      vo.canNegotiate = false;
      vo.teamAccepted = true;
      respond = 1;
    }
    else if ((salaryInReach || transferFeeInReach) && vo.negotiateRounds < 1)
    {
      if (!salaryInReach)
      {
        vo.contract.salary += Math.Max(1, (int) ((vo.maxSalary - vo.contract.salary) * UnityEngine.Random.Range(0.3f, 1f)));
        if (vo.contract.salary > vo.maxSalary + 1)
          vo.contract.salary = vo.maxSalary + 1;
      }
      else if (!transferFeeInReach)
      {
        vo.contract.transterFee += Math.Max(1, (int) ((vo.maxTransferFee - vo.contract.transterFee) * UnityEngine.Random.Range(0.3f, 1f)));
        if (vo.contract.transterFee > vo.maxTransferFee + 1)
          vo.contract.transterFee = vo.maxTransferFee + 1;
      }
      vo.extraSalary = vo.extraTransterFee = 0;
      vo.closed = false;
      vo.canNegotiate = true;
      ++vo.negotiateRounds;
      respond = 2;
    }
    else
    {
      // Both totals out of reach, or a partial request after the first round, closes the offer.
      respond = 3;
      vo.closed = true;
      vo.canNegotiate = false;
    }
    return respond;
  }
}
