using System;
using System.Collections;
using UnityEngine;

public class SkipMatchComp : MonoBehaviour {
	private Action _callBack;
	private bool _busy;
	public SkipMatchComp() {
	}
	public bool simNextMatch(Action callBack) {
		if(HandleEndOfLeagueRoundThread.instance != null) {
			return false;
		}
		if(HandleEndOfCupRoundThread.instance != null) {
			return false;
		}
		if(StageLoading.instance != null) {
			return false;
		}
		if(SkipNoMeRound.instance != null) {
			return false;
		}
		if(_busy || FindObjectOfType<LeagueOrCupEndView>() != null) {
			return false;
		}
		_busy = true;
		_callBack = () => { _busy = false; if(callBack != null) callBack(); };
		StartCoroutine(handle());

		return true;
	}
	IEnumerator handle() {
		yield return null;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if(vo.isAllSeasonEnd
		   && CupSimulator.isAllCupEnd) {
			Debug.Log("All season done");
			if(_callBack != null) {
				_callBack();
			}
			yield break;
		} else {
			EncounterVO myEvo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
			if (myEvo == null) {
				Debug.Log("Skiping no me round " + vo.round);
				SkipNoMeRound.create(() => {
					Debug.Log("skiped to round " + vo.round);
					if (_callBack != null) {
						_callBack();
					}
				});
				yield break;
			} else {
				CupStatusVO nextCup = CupEncounterUtil.getNextCup(vo.round);
				if(nextCup != null
				   && myEvo.cupID != nextCup.cupID
				   && CupEncounterUtil.getEncounterVO(CupSimulator.getMyTeamByCup(nextCup), nextCup.round, nextCup) == null) {
					Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!+++++++++++++++++++++skip no user cup " + nextCup.cupID + "    round:" + nextCup.round);
					CupSimulator.handleRestTeamsResults(nextCup.round, nextCup.cupID);
					CupSimulator.handleEndOfRound(nextCup);
					if(_callBack != null) {
						_callBack();
					}
					yield break;
				} else if(!myEvo.isLeague) {
					CupStatusVO cupStatusVO = CupSimulator.getCupStatusVO(myEvo.cupID);
					Debug.Log("+++++++++++++++++++++++cup " + myEvo.cupID + " " + myEvo.team1 + " v " + myEvo.team2 + "      round:" + cupStatusVO.round + "    " + CupSimulator.getRoundName(cupStatusVO, cupStatusVO.round, false));
					this.simMyNextCupRound();
					int myTeam = CupConfProxy.instance.getCupVO(myEvo.cupID).isNationalMatch ? vo.myNationalTeam : vo.myTeam;
					if(CupSimulator.isCupEndForTeam(myTeam, myEvo.cupID)) {
						CupStatusVO cupStatus = CupSimulator.getCupStatusVO(myEvo.cupID);
						Debug.Log("****** my cup " + CupConfProxy.instance.getCupVO(myEvo.cupID).name + " is end");
						showEndView(myEvo);
					}
					if(_callBack != null) {
						_callBack();
					}
					yield break;
				} else {
					simMyNextLeague(myEvo);
				}
			}
		}
	}

	private void simMyNextLeague(EncounterVO evo) {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		MatchResult result = QuickSimulateMatchUtil.getResult(evo.team1, evo.team2, true);
		result.team1Goals = UnityEngine.Random.Range(0, 2);
		result.team2Goals = UnityEngine.Random.Range(0, 2);
		if(vo.myTeam == result.team1) {
			result.team1Goals += 3;
		} else {
			result.team2Goals += 3;
		}
		result.playerAssist = UnityEngine.Random.Range(0, 2);
		result.playerGoals = UnityEngine.Random.Range(0, 2);
		HandleEndOfLeagueRoundThread.run(result, vo.round, () => {
			Debug.Log("Round end " + (vo.round - 1) + "  <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
			if(WorldSimulator.isMySeasonEnd) {
				showEndView(evo);
			}
			if(_callBack != null) {
				_callBack();
			}
		});
	}
	//my league's last round or the end of my cup run, played without a match view: its end screen
	private void showEndView(EncounterVO evo) {
		if(GameConfig.AUTO_PLAY) {
			return;
		}
		LeagueSession.instance.evo = evo;
		LeagueOrCupEndView.create();
	}
	private void simMyNextCupRound() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		EncounterVO evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
		CupStatusVO cup = CupSimulator.getCupStatusVO(evo.cupID);
		int myTeam = cup.info.isNationalMatch ? CookieForLeague.currentLeagueData.myNationalTeam : CookieForLeague.currentLeagueData.myTeam;
		if(evo != null) {
			MatchResult result = new MatchResult();
			result.team1 = evo.team1;
			result.team2 = evo.team2;
			result.team1Goals = UnityEngine.Random.Range(0, 4);
			result.team2Goals = UnityEngine.Random.Range(0, 4);
			if(result.team1 == myTeam) {
				result.team1Goals = UnityEngine.Random.Range(2, 4);
				result.team2Goals = UnityEngine.Random.Range(0, 2);
			}
			if(result.team2 == myTeam) {
				result.team2Goals = UnityEngine.Random.Range(2, 4);
				result.team1Goals = UnityEngine.Random.Range(0, 2);
			}
			result.playerAssist = UnityEngine.Random.Range(0, 2);
			result.playerGoals = UnityEngine.Random.Range(0, 2);
			CupSimulator.handleMyResult(result, cup);
		}
		simLeftCupRound(evo.cupID);
	}
	private void simLeftCupRound(int cupID) {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		CupStatusVO cup = CupSimulator.getCupStatusVO(cupID);
		CupSimulator.handleRestTeamsResults(cup.round, cupID);
		CupSimulator.handleEndOfRound(cup, false);
	}
}
