/*
 * Derives season statistics from a history record's per-round entries. Totals are summed over all
 * rounds on each read. Ratios divide successes by attempts and return 0 when there are none.
 * Streak counters find the longest run of qualifying rounds. Award checks compare the round count
 * with the league's totalRounds, looked up by leagueIndex. Nothing is cached, so every property
 * walks the list again and reflects the record as it is when read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HistoryParser
{
	private HistroyVO vo;

	public HistoryParser (HistroyVO history)
	{
		this.vo = history;
	}

	private List<RoundRecords> roundRecords {
		get {
			return this.vo.roundRecords;
		}

	}

	public int playerGoals {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.playerGoals;
			});
			return res;
		}
	}

	public int playerMiss {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.playerMiss;
			});
			return res;
		}
	}

	public int playerAssist {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.assist;
			});
			return res;
		}
	}

	public int playerFreeKickGoals {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.freeKickGoal;
			});
			return res;
		}
	}

	public int playerFreeKickMiss {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.freeKickMiss;
			});
			return res;
		}
	}

	public float playerFreeAccuracy {
		get {
			int goals = this.playerFreeKickGoals;
			int miss = this.playerFreeKickMiss;
			if (goals + miss == 0) {
				return 0.0f;
			}
			// Example: 3 free-kick goals and 1 miss give 0.75.
			float ratio = goals * 1.0f / (goals + miss);
			return ratio;
		}
	}

	public int sucessPasses {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.passSucess;
			});
			return res;
		}
	}

	public int failPasses {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.passFail;
			});
			return res;
		}
	}

	public float dribbleSucessRatio {
		get {
			int success = this.sucessDribbles;
			int f = this.failDribbles;
			if (success + f == 0) {
				return 0.0f;
			}
			return success * 1.0f / (success + f);
		}
	}

	public int sucessDribbles {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.dribbleSuccess;
			});
			return res;
		}
	}

	public int failDribbles {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.dribbleFail;
			});
			return res;
		}
	}

	public float passSucessRatio {
		get {
			int success = this.sucessPasses;
			int f = this.failPasses;
			if (success + f == 0) {
				return 0.0f;
			}
			return success * 1.0f / (success + f);
		}
	}

	public int starManNum {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += (p.isStarMan ? 1 : 0);
			});
			return res;
		}
	}

	/// <summary>
	/// Only wins count, and the strict comparison keeps the earliest round among equal margins;
	/// returns null when no round was won.
	/// </summary>
	public RoundRecords biggestWin {
		get {
			int res = 0;
			RoundRecords r = null;
			this.roundRecords.ForEach ((p) => {
				if (p.myTeamGoals > p.opponentGoals && p.myTeamGoals - p.opponentGoals > res) {
					res = p.myTeamGoals - p.opponentGoals;
					r = p;
				}
			});
			return r;
		}
	}

	/// <summary>
	/// Mirror of biggestWin for losses; returns null when no round was lost.
	/// </summary>
	public RoundRecords biggestLose {
		get {
			int res = 0;
			RoundRecords r = null;
			this.roundRecords.ForEach ((p) => {
				if (p.myTeamGoals < p.opponentGoals && p.opponentGoals - p.myTeamGoals > res) {
					res = p.opponentGoals - p.myTeamGoals;
					r = p;
				}
			});
			return r;
		}
	}

	public bool isLeagueDone {
		get {
			// The league counts as done once the recorded rounds reach its totalRounds.
			if (this.roundRecords.Count < LeagueConfProxy.instance.getLeagueVOByIndex (this.vo.leagueIndex).totalRounds) {
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Requires a finished league and first place in the team order.
	/// </summary>
	public bool isChampion {
		get {
			if (isLeagueDone) {
				return this.vo.teamOrder <= 1;
			}
			return false;
		}
	}

	public bool isTopScorer {
		get {
			if (isLeagueDone) {
				return this.vo.scorerOrder == 1;
			}
			return false;
		}
	}

	/// <summary>
	/// Needs a full season, at least 5 free-kick goals and at least 30% accuracy. 5 goals with 10
	/// misses gives 0.33 and passes; 5 goals with 12 misses gives 0.29 and fails.
	/// </summary>
	public bool isFreeKicker {
		get {
			if (this.roundRecords.Count >= LeagueConfProxy.instance.getLeagueVOByIndex (this.vo.leagueIndex).totalRounds) {
				int goals = this.playerFreeKickGoals;
				int miss = this.playerFreeKickMiss;
				return goals >= 5 && goals * 1.0f / (goals + miss) >= 0.3f;
			}
			return false;
		}
	}

	/// <summary>
	/// True when any round recorded at least one key goal.
	/// </summary>
	public bool haveKeyGoal {
		get {
			return this.roundRecords.Find ((p) => {
				return p.keyGoals > 0;
			})
			!= null;
		}
	}

	public float playerAccurate {
		get {
			int goal = this.playerGoals;
			int miss = this.playerMiss;
			if (goal + miss == 0) {
				return 0.0f;
			}
			return goal * 1.0f / (goal + miss);
		}
	}

	/// <summary>
	/// Per-round average; 7 goals over 4 rounds gives 1.75.
	/// </summary>
	public float avergyGoals {
		get {
			if (this.roundRecords.Count == 0) {
				return 0.0f;
			}
			int goal = this.playerGoals;
			return goal * 1.0f / this.roundRecords.Count;
		}
	}

	public float avergyAssists {
		get {
			if (this.roundRecords.Count == 0) {
				return 0.0f;
			}
			int assists = this.playerAssist;
			return assists * 1.0f / this.roundRecords.Count;
		}
	}

	/// <summary>
	/// Counts rounds in which the player scored three or more goals.
	/// </summary>
	public int hatTrickNum {
		get {
			return this.roundRecords.FindAll ((p) => {
				return p.playerGoals >= 3;
			}).Count;
		}
	}

	/// <summary>
	/// Highest goals in a single round, or 0 for an empty list.
	/// </summary>
	public int mostGolas {
		get {
			int maxGolas = 0;
			this.roundRecords.ForEach ((p) => {
				if (p.playerGoals >= maxGolas) {
					maxGolas = p.playerGoals;
				}
			});
			return maxGolas;
		}
	}

	/// <summary>
	/// Longest run of consecutive rounds worth 3 points. The final Max covers a run still open at
	/// the end: points 3,3,0,3,3,3 give runs of 2 and 3, so the result is 3.
	/// </summary>
	public int consecutiveWin {
		get {
			int maxRound = 0;
			int currentRound = 0;
			this.roundRecords.ForEach (p => {
				if (p.points == 3) {
					currentRound++;
				} else {
					if (currentRound > maxRound) {
						maxRound = currentRound;
					}
					currentRound = 0;
				}
			});
			return Mathf.Max (maxRound, currentRound);
		}
	}

	/// <summary>
	/// Same streak logic, counting rounds with at least 1 point.
	/// </summary>
	public int consecutiveDrawOrWin {
		get {
			int maxRound = 0;
			int currentRound = 0;
			this.roundRecords.ForEach (p => {
				if (p.points >= 1) {
					currentRound++;
				} else {
					if (currentRound > maxRound) {
						maxRound = currentRound;
					}
					currentRound = 0;
				}
			});
			return Mathf.Max (maxRound, currentRound);
		}
	}

	/// <summary>
	/// Longest run of rounds in which the player scored.
	/// </summary>
	public int consecutiveGoal {
		get {
			int maxRound = 0;
			int currentRound = 0;
			this.roundRecords.ForEach (p => {
				if (p.playerGoals >= 1) {
					currentRound++;
				} else {
					if (currentRound > maxRound) {
						maxRound = currentRound;
					}
					currentRound = 0;
				}
			});
			return Mathf.Max (maxRound, currentRound);
		}
	}

	/// <summary>
	/// Longest run of rounds with at least one assist.
	/// </summary>
	public int consecutiveAssist {
		get {
			int maxRound = 0;
			int currentRound = 0;
			this.roundRecords.ForEach ((p) => {
				if (p.assist >= 1) {
					currentRound++;
				} else {
					if (currentRound > maxRound) {
						maxRound = currentRound;
					}
					currentRound = 0;
				}
			});
			return Mathf.Max (maxRound, currentRound);
		}
	}

	/// <summary>
	/// Requires a full season, total goals at least equal to totalRounds, and no round lacking both
	/// a goal and an assist.
	/// </summary>
	public bool isPerfectForward {
		get {
			if (this.roundRecords.Count < LeagueConfProxy.instance.getLeagueVOByIndex (this.vo.leagueIndex).totalRounds) {
				return false;
			}
			if (this.playerGoals < LeagueConfProxy.instance.getLeagueVOByIndex (this.vo.leagueIndex).totalRounds) {
				return false;
			}
			RoundRecords r = this.roundRecords.Find ((p) => {
				return p.playerGoals <= 0 && p.assist <= 0;
			});
			return r == null;
		}
	}

	/*
     * full season
     * all cups ended
     * team order == 1
     * difficulty is 3
     * all cup order == 1
     * */
	public bool isBestPlayerOfYear {
		get {
			if (this.roundRecords.Count < LeagueConfProxy.instance.getLeagueVOByIndex (this.vo.leagueIndex).totalRounds) {
				return false;
			}
			if (!CupSimulator.isAllMyCupEnd) {
				return false;
			}
			if (this.vo.teamOrder != 1) {
				return false;
			}
			if (LeagueConfProxy.instance.getLeagueVOByIndex (this.vo.leagueIndex).difficulty != 3) {
				return false;
			}
			// An empty cup record list fails, so the loop below cannot pass with nothing to check.
			if (this.vo.cupRecords.Count == 0) {
				return false;
			}
			for (int i = 0; i < this.vo.cupRecords.Count; i++) {
				if (this.vo.cupRecords [i].order != 1) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Goals for here, and goals against below, each summed over all rounds.
	/// </summary>
	public int myTeamGoals {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.myTeamGoals;
			});
			return res;
		}
	}

	public int myTeamLoseGoals {
		get {
			int res = 0;
			this.roundRecords.ForEach ((p) => {
				res += p.opponentGoals;
			});
			return res;
		}
	}
}
