using UnityEngine;
using System.Collections;

public class DebugLeague : MonoBehaviour
{

    public MailHint mhint;

    public void debugSkipMarch()
    {
        if (HandleEndOfLeagueRoundThread.instance != null) {
            return;
        }

        if (StageLoading.instance != null) {
            return;
        }


        if (SkipNoMeRound.instance != null) {
            return;
        }


        LeagueStatusVO my = CookieForLeague.currentLeagueData;

        if (my.isAllSeasonEnd && CupSimulator.isAllCupEnd && my.finalAwardGot == false)
        {
            LateBound.call("ContractResultView", "create", my.myContract); // ContractResultView.create(my.myContract), late-bound until it is written (transfers)
            return;
        }
        

        AsynLoadingView.create();


        bool res = GetComponent<SkipMatchComp>().simNextMatch(() =>
        {
            new SimulateNoMeCupsBeforeRoundCommand().excute(false);

            GetComponent<LeagueMainView>().refreshView();

            AsynLoadingView.close();
        });
        if(!res)
        {
            Debug.LogWarning("too fast");
        }
        

    }

    public void debugAddCoin()
    {
        CoinUtil.changeCoin(100,true);
    }

    Coroutine _skipAllCor;


    bool _destroyed = false;

    public void debugSkipAllMarch()
    {
        if (_skipAllCor != null)
        {
            StopCoroutine(_skipAllCor);
            _skipAllCor = null;
            return;
        }

        _skipAllCor = StartCoroutine(skipAllMarchTick());
    }

    IEnumerator skipAllMarchTick()
    {
        while (true)
        {
            yield return null;

            LeagueStatusVO vo = CookieForLeague.currentLeagueData;

            if (vo == null) {
                break;
            }

            if (vo.round > totalRounds)
            {
                _skipAllCor = null;
                yield break;
            }

            debugSkipMarch();
        }
    }

  
    int totalRounds {

        get {
            LeagueStatusVO my = CookieForLeague.currentLeagueData;
           return LeagueConfProxy.instance.getLeagueVOByIndex(my.myTeamStatus.leagueIndex).totalRounds;
        }
    }

    

    public void showContracts()
    {
        InitApplication.isBrzil = true;


    }

    public void onAddExp()
    {
        ExpUtil.addExp(500,true);
    }

    public void onAddGem()
    {
        GemsUtil.changeGems(100, false);
    }

    public void onAddEnergy()
    {
        EnergyControler.instance.costOneEnergy(true);
    }


    void OnDestroy() {

        _destroyed = true;
    }


}
