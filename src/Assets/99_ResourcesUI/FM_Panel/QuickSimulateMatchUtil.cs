/*
 * Simulates a match result without play. In each of six rounds it picks the attacking side by a
 * possession share derived from team ability, rolls whether that attack scores, and rolls scorer
 * and assister slots. Score-gap rules limit runaway scores, and the cup and no-draw options adjust
 * the final tally. All randomness comes from a shared pool of 300 floats that initRandom fills and
 * getRandomValue reads in a cycle. initRandom must therefore run before getResult, and each result
 * depends on how many draws earlier calls consumed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class QuickSimulateMatchUtil 
{
    /// <summary>
    /// Next position to read in the pool; it wraps to 0 after ranNum draws.
    /// </summary>
    static int _index = 0;
    static List<float> randomList = new List<float>();
    static bool _inited = false;
    const int ranNum = 300;

	// returns match results from team1's perpsective
    public static MatchResult getResult(int team1, int team2, bool canDraw = true, bool isCup = false)
    {
        MatchResult result = new MatchResult();
        result.team1 = team1;
        result.team2 = team2;

        float team1Ability = TeamsConfigProxy.instance.getTeamVOByID(team1).ability;
        float team2Ability = TeamsConfigProxy.instance.getTeamVOByID(team2).ability;
        // Worked example: abilities 60 and 40 give historyF 32 and calculated strengths 92 and 72.
        float historyF = (team1Ability + team2Ability) * 0.32f;

        int relatMatchNum = 6;
        float team1Calculate = team1Ability + historyF;

        float team2Calculate = team2Ability + historyF;
        float winRate = 5;
        float team1WinCalc = team1Calculate;
        float team2WinCalc = team2Calculate;
        // The stronger side's weight grows by five times the gap: 92 vs 72 becomes 192 vs 72.
        if(team1Calculate > team2Calculate)
        {
            team1WinCalc += winRate * (team1Calculate - team2Calculate);
        } else if(team1Calculate < team2Calculate)
        {
            team2WinCalc += winRate * (team2Calculate - team1Calculate);
        }
        // Possession share comes from the unamplified strengths: 92 / 164 ≈ 0.56 for team1.
        float team1Chance = team1Calculate / (team1Calculate + team2Calculate);
        float ickRate = 1;

        // Per-attack scoring chance comes from the amplified weights: 192 / 264 ≈ 0.73 for team1
        // and ≈ 0.27 for team2, and the two always sum to 1.
        float team1IckRate = team1WinCalc / (team1WinCalc + team2WinCalc);
        float team2IckRate = team2WinCalc / (team1WinCalc + team2WinCalc);

        for (int i = 0; i < relatMatchNum; i++)
        {
            int tempTeam;
            // getRandomValue(0, 100) truncates to an int, so dividing by 100 gives a value in
            // hundredths.
            float randomTeam = getRandomValue(0, 100)/100.0f;
            if (randomTeam <= team1Chance)
            {
                tempTeam = team1;
            }
            else
            {
                tempTeam = team2;
            }
            if (tempTeam == team1)
            {
                ickRate = team1IckRate;
            }
            else
            {
                ickRate = team2IckRate;
            }

            int scorePlayerDex = -1;
            int assistPlayerDex = -1;
            bool isScore =  getRandomValue(0, 100)/100.0f <= ickRate;
            if (isScore)
            {
                // Scorer slot: a roll below 30 credits no player, 30–84 credits slot 0, and 85 or
                // more credits slot 1.
                float goalRandom = getRandomValue(0, 100);
                float noGoalPlayerRate = 30.0f;
                if (goalRandom < noGoalPlayerRate)
                {
                    scorePlayerDex = -1;

                }
                else if (goalRandom < 85.0f)
                {
                    scorePlayerDex = 0;
                }
                else
                {
                    scorePlayerDex = 1;

                }
            }

            // An assist is rolled only when a scorer slot was credited: 70% slot 0, otherwise slot
            // 1.
            if (isScore && scorePlayerDex >= 0)
            {
                float assistRandom = getRandomValue(0, 100);
                if (assistRandom < 70)
                {
                    assistPlayerDex = 0;
                }
                else
                {
                    assistPlayerDex = 1;
                }
            }
            if (isScore)
            {

                if (tempTeam == team1)
                {
                    int deltaScore = result.team1Goals - result.team2Goals;
                    // rateFlag blocks the goal when team1 leads by 2 or more and is not more than
                    // 20% stronger than team2 in raw ability.
                    bool rateFlag = team1Ability <= team2Ability * 1.2f && !(deltaScore < 2) ;

                    // Otherwise a lead under 3 always allows the goal; from 3 up the goal needs a
                    // roll of at least the lead, e.g. a lead of 4 passes on a roll of 4, 5 or 6.
                    if (!rateFlag && 
                        (( deltaScore >= 3 && getRandomValue(1, 7) >= deltaScore) || deltaScore < 3))
                    {

                        if (scorePlayerDex >= 0)
                            result.team1GoalPlayers.Add(scorePlayerDex);
                        if (assistPlayerDex >= 0)
                            result.team1AssitsPlayers.Add(assistPlayerDex);
                        result.team1Goals++;
                    }
                }
                else
                {
                    int deltaScore = result.team2Goals - result.team1Goals;
                    // Mirror rule for team2: team1Ability ≥ team2Ability / 1.2 means team2 is at
                    // most 20% stronger.
                    bool rateFlag = team1Ability >= team2Ability / 1.2f && !(deltaScore < 2) ;


                    if (!rateFlag && 
                        ((deltaScore >= 3 && getRandomValue(1, 7) >= deltaScore) || deltaScore < 3))

                    {
                        if (scorePlayerDex >= 0)
                            result.team2GoalPlayers.Add(scorePlayerDex);
                        if (assistPlayerDex >= 0)
                            result.team2AssitsPlayers.Add(assistPlayerDex);
                        result.team2Goals++;
                    }
                }
            }
        }
        // Cup adjustment on calculated strength: a gap of 8 or more adds a goal to the stronger
        // side, and 15 or more also removes one from the weaker side if it has any. The
        // goal-player lists are left unchanged.
        if (isCup)
        {
            if (team1Calculate >= team2Calculate + 8)
            {
                result.team1Goals++;
            }
            if (team1Calculate >= team2Calculate + 15 && result.team2Goals > 0)
            {
                result.team2Goals--;
            }
            if (team2Calculate >= team1Calculate + 8)
            {
                result.team2Goals++;
            }
            if (team2Calculate >= team1Calculate + 15 && result.team1Goals > 0)
            {
                result.team1Goals--;
            }
        }
        // On a tie, the side with higher calculated strength gets one extra goal credited to slot
        // 0; equal strengths give it to team2.
        if (!canDraw)
        {
            if (result.team1Goals == result.team2Goals)
            {
                if (team1Calculate > team2Calculate)
                {
                    result.team1Goals++;
                    result.team1GoalPlayers.Add(0);
                }
                else
                {
                    result.team2Goals++;
                    result.team2GoalPlayers.Add(0);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Maps the next pooled float r to (int)(iDown + r * (iUp - iDown)), e.g. r = 0.437 with (0,
    /// 100) gives 43.
    /// </summary>
    static int getRandomValue(int iDown, int iUp)
    {
        if (!_inited) {
            Debug.LogError("Random not inited");

        }
        if(_index >= ranNum)
        {
            _index = 0;
        }
        int value = (int)(iDown + randomList[_index] * (iUp - iDown) );
        _index++;
        return value;
    }

    /// <summary>
    /// Resets the cursor and refills the pool with 300 new values, so later results follow a fresh
    /// sequence.
    /// </summary>
    public static void initRandom()
    {
        _inited = true;
        _index = 0;
        randomList.Clear();
        for (int i = 0; i < ranNum; i++) {
            randomList.Add(UnityEngine.Random.Range(0.0f, 1.0f));

        }
    }
	
}
