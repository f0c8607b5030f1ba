/*
 * Editor-only shortcuts that end the current simulated match with a forced outcome. Each skip
 * method takes the MatchSimulator result and writes goals so the player's team wins, loses or
 * draws. realSkip then fills in player stats, stores the result back, forces the simulator to end
 * and triggers the view's continue step.
 */
using UnityEngine;
using System;

public class SKipMatch : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Outside the editor the component turns itself off as soon as it starts.
        if(!Application.isEditor)
        {
            enabled = false;
        }
    }

    public void skipWin()
    {
        MatchResult matchRes = GetComponent<MatchSimulator>().result;
        // Integer Random.Range excludes its upper bound, so the winner scores 2 to 4 and the loser
        // 0 or 1, which means the player's side always wins.
        if(matchRes.team1 == GetComponent<MatchSimulator>().myTeam)
        {
            matchRes.team1Goals = UnityEngine.Random.Range(2, 5);
            matchRes.team2Goals = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            matchRes.team2Goals = UnityEngine.Random.Range(2, 5);
            matchRes.team1Goals = UnityEngine.Random.Range(0, 2);
        }
        realSkip(matchRes);
    }

    public void skipLose()
    {
        // Mirror of skipWin: the ranges are swapped, so the opponent always ends with more goals.
        MatchResult matchRes = GetComponent<MatchSimulator>().result;
        if (matchRes.team1 == GetComponent<MatchSimulator>().myTeam)
        {
            matchRes.team2Goals = UnityEngine.Random.Range(2, 5);
            matchRes.team1Goals = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            matchRes.team1Goals = UnityEngine.Random.Range(2, 5);
            matchRes.team2Goals = UnityEngine.Random.Range(0, 2);
        }
        realSkip(matchRes);
    }

    public void skipDraw()
    {
        MatchResult matchRes = GetComponent<MatchSimulator>().result;
        // Both sides get the same score from 0 to 3.
        int randomScore = UnityEngine.Random.Range(0, 4);
        matchRes.team1Goals = randomScore;
        matchRes.team2Goals = randomScore;

        realSkip(matchRes);
    }


    public void skipToLastMinutes()
    {
        GetComponent<MatchSimulator>().DebugToEndOfMatch();
    }

    private void realSkip(MatchResult res)
    {
        // playerGoals is always 2, whatever team goals were set above. Assists range 0 to 5, and
        // dribble and pass counts range 0 to 2.
        res.playerAssist = UnityEngine.Random.Range(0, 6);
        res.playerGoals = 2;
        res.dribbleSucess = UnityEngine.Random.Range(0, 3);
        res.passSucess = UnityEngine.Random.Range(0, 3);
        // The result is stored on the simulator before forceEnd and onContinue run, and the
        // continue button is shown between them.
        GetComponent<MatchSimulator>().result = res;
        GetComponent<MatchSimulator>().forceEnd();
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        GetComponent<MatchSimulateView>().onContinue();
    }
}
