/*
 * Fills the player's pending contract offers once a season has ended. exucte returns early if a
 * next contract is already chosen, rounds remain, or offers already exist; otherwise it adds an
 * offer from the player's own team and several from random eligible teams, then saves the league.
 * addContract builds each offer through ContractGenerator and sets ceilings on salary and transfer
 * fee.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AddTeamInvitationCommand
{

    public void exucte()
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        if (statusVO.nextContract != null)
        {
            return;
        }

        if (statusVO.round <= totalRounds)
        {
            Debug.LogWarning("season is not end ,cant add team invitations");
            return;
        }

        if (statusVO.pendingContracts.Count > 0)
        {
            Debug.LogWarning("the teams have been inited");
            return;
        }

        addOwnTeamContract(statusVO);

        // Random attempts are 5 plus (5 - scorerOrder) when scorerOrder is positive, never below
        // 5: scorerOrder 1 gives 9, 3 gives 7, 0 or 8 gives 5. Fewer offers may result, since
        // degrading teams and duplicates are skipped.
        int scorerOrder = StatisticsUtil.scorerOrder;
        int randomTeamContractNum = 5;
        if (scorerOrder > 0)
        {
            randomTeamContractNum += 5 - scorerOrder;
        }
        if (randomTeamContractNum < 5)
        {
            randomTeamContractNum = 5;
        }
        for (int i = 0; i < randomTeamContractNum; i++)
        {
            addRandomTeamContract(statusVO);
        }
        CookieForLeague.saveCurrentLeague(true);
    }

    private void addOwnTeamContract(LeagueStatusVO statusVO)
    {
        addContract(statusVO, TeamsConfigProxy.instance.getTeamVOByID(statusVO.myTeam));
    }

    private void addRandomTeamContract(LeagueStatusVO statusVO)
    {
        List<TeamVO> canInviteTeams = ContractUtil.getEnableTeams();
        // Sorted by needPlayerLevel, highest first, and the pick is random among the first ten, so
        // offers lean toward the most demanding eligible teams.
        canInviteTeams.Sort((p1, p2) =>{
            if(p1.needPlayerLevel > p2.needPlayerLevel){
                return -1;
            }
            if(p1.needPlayerLevel < p2.needPlayerLevel){
                return 1;
            }
            return 0;
        });
        if (canInviteTeams.Count > 0)
        {
            TeamVO team = canInviteTeams[ UnityEngine.Random.Range(0, Mathf.Min(10, canInviteTeams.Count)) ];
            if (!StatisticsUtil.isInDegrade(team.id, null))
            {
                addContract(statusVO, team);
            }
        }
        else
        {
            Debug.LogWarning("NO TEAM CAN INVITE YOU");
        }
    }

    public void addContract(LeagueStatusVO statusVO, TeamVO t)
    {
        if (statusVO.pendingContracts.Find(q => q.team == t.id) != null)
        {
            return;
        }
        PendingContractVO p1 = new PendingContractVO();
        p1.team = t.id;
        string l1 = WorldSimulator.getTeamLeagueIndex(t.id);
        // The offer is priced for the league the team will be in next: its upper league if
        // promoted, its lower league if relegated.
        if (StatisticsUtil.isInUpgrade(t.id, null))
        {
            l1 = LeagueConfProxy.instance.getLeagueVOByIndex(l1).upLeagueIndex;
        }
        else if (StatisticsUtil.isInDegrade(t.id, null))
        {
            l1 = LeagueConfProxy.instance.getLeagueVOByIndex(l1).downLeagueIndex;
        }

        p1.contract = new ContractGenerator().generate(t.id, l1);
        // Level-based extras are added before the originals are recorded; at level 25 salary gains
        // 2 and transfer fee 12.
        p1.contract.salary += getExtraSalary(statusVO);
        p1.contract.transterFee += getExtraTransferFee(statusVO);
        p1.orgSalary = p1.contract.salary;
        p1.orgTransferFee = p1.contract.transterFee;
        p1.maxSalary = Mathf.CeilToInt(UnityEngine.Random.Range(1.0f, 1.25f) * p1.orgSalary);
        // The salary ceiling is at least 2 above the offer: with orgSalary 4 and a draw of 1.1,
        // ceil(4.4) is 5, raised to 6.
        if (p1.maxSalary < 2 + p1.orgSalary)
        {
            p1.maxSalary = 2 + p1.orgSalary;
        }
        p1.maxTransferFee = Mathf.CeilToInt(UnityEngine.Random.Range(1.0f, 1.5f) * p1.orgTransferFee);
        statusVO.pendingContracts.Add(p1);
    }
    
    private int totalRounds
    {
        get
        {
            return LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).totalRounds;
        }
    }

    private int getExtraTransferFee(LeagueStatusVO statusVO)
    {
        return ExpUtil.currentLevel / 2;
    }

    private int getExtraSalary(LeagueStatusVO statusVO)
    {
        return ExpUtil.currentLevel / 10;
    }
        
}
