/*
 * Advances the cup rounds that the player's team does not play at the current league round. For
 * each cup whose round matches the cup round mapped from the league round, it looks for an
 * encounter that contains the player's team. If there is none, it resolves the other teams'
 * results and ends that cup round. The league is saved only when saveNow is set and at least one
 * cup changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimulateNoMeCupsBeforeRoundCommand
{

    public SimulateNoMeCupsBeforeRoundCommand()
    {

    }

    public void excute(bool saveNow)
    {
        bool changed = false;
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        vo.cupStatus.ForEach((p) =>
        {
            int cupsLeagueRound = CupSimulator.getCupRoundByLeagueRound(vo.round, p.info);
            // Zero means no cup round is tied to this league round.
            if (cupsLeagueRound != 0 && p.round == cupsLeagueRound)
            {
                List<EncounterVO> vos = CupEncounterUtil.getEncounterList(cupsLeagueRound, p);
                int myTeam = CupSimulator.getMyTeamByCup(p);
                EncounterVO myVo = vos.Find((q) => 
                {
                    return q.team1 == myTeam || q.team2 == myTeam;
                });

                if (myVo == null)
                {
                    CupSimulator.handleRestTeamsResults(cupsLeagueRound , p.cupID);
                    CupSimulator.handleEndOfRound(p , false);
                    changed = true;
                }
            }
        });

        if (saveNow && changed)
        {
            CookieForLeague.saveCurrentLeague();
        }
    }
}
