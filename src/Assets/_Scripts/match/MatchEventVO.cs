/*
 * Describes one simulated match event: which team attacks, the kick type, its minute and half, and
 * the outcome flags set while it plays. The constructor draws a random kick type, which callers
 * may overwrite.
 */
using System;
using UnityEngine;

public class MatchEventVO
{
	public bool needIngore;
	public int time;
	public int attackTeam;
	public bool playerTrigger;
	public KickType action;
	public bool isEndEvent;
	public bool isStartEvent;
	public bool isWin;
	public bool isMyPlayerAssist;
	public bool isMyPlayerGoal;
	public bool isMyFault;
	public int passNum = 0;
	public int shootPlayerDex;
	public int assitPlayerDex;
	public bool isFirstHalf;
	public int homeTeam;
	public int awayTeam;
	public int myTeam;
	public bool fromPassOrDribble;
	public bool isGoalAttempt;
	public bool isExtraTime;

	public MatchEventVO ()
	{
		// One roll in [0, 100) sets the odds: below 2 gives PENALTY (2%), below 12 FREEKICK (10%),
		// below 20 SLIDELINE (8%), below 25 CORNOR (5%), and the rest NORMAL (75%).
		float ran = UnityEngine.Random.Range (0f, 100f);
		if (ran < 2) {
			action = KickType.PENALTY;
		} else if (ran < 12) {
			action = KickType.FREEKICK;
		} else if (ran < 20) {
			action = KickType.SLIDELINE;
		} else if (ran < 25) {
			action = KickType.CORNOR;
		} else {
			action = KickType.NORMAL;
		}

	}

	public int defenceTeam{
		get{
			return attackTeam == homeTeam ? awayTeam : homeTeam;
		}
	}

	public bool isPass{
		get{
			return action == KickType.PASS;
		}
	}

	public bool isDribble{
		get{
			return action == KickType.DRIBBLE;
		}
	}

	/// <summary>
	/// Turns the minute within a period into match time. Extra time takes precedence over the half
	/// flag: minute 10 gives 10 in the first half, 55 in the second half and 100 in extra time.
	/// </summary>
	public int fullTime{
		get{
			if(isExtraTime)
			{
				return 90 + time;
			}
			if(isFirstHalf)
			{
				return time;
			}else{
				return 45 + time;
			}

		}
	}
}
