/*
 * After a round, checks the current league state and appends reward or notice mails to its mail
 * list, at most one of each type. excute loads the save slot's history into a field, runs the
 * checks in a fixed order, and saves when asked. Most club checks require the current encounter to
 * be a league match and derive coin rewards from the contract salary. Streak values are recomputed
 * from the newest match records each time they are read.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandleMailCommand
{
	/// <summary>
	/// excute loads this before any check runs; the free gem and shoe mails are sent only while it
	/// is empty.
	/// </summary>
	List<HistroyVO> histroy;

	public void excute(bool saveNow)
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		histroy = CookieForHistory.getHistory(lvo.saveSlotID);
        
        sendJoinWCCondition();
		sendJoinNationalTeam();
		sendMailForFreeGems();
		sendMailForFreeShoes();
		sendMailForReview();
		sendMailForHalfChampion();
		sendMailForTopScorerInOwnTeam();
		sendMailForHatTrick();

		sendMailForWin3();
		sendMailForWin5();
		sendMailForWin10();
		sendMailForStarMan5();
		sendMailForStarMan10();
		sendMailForStarMan20();
		sendMailForLose3();
		sendMailForLose5();

		sendMailForPoorPerformance();
		sendMailForGoodPerformance();
		sendMailForGreatPerformance();
		sendMailForAmazingPerformance();
		sendMailForPerfectPerformance();

		sendMailForBestPlayerOfYear();
		sendMailForLeagueCupChampion();
		sendMailForNationCupChampion();
		sendMailForEndOfCup();

		// Without saveNow, the new mails exist only in the in-memory league data until something
		// else saves it.
		if (saveNow)
		{
			CookieForLeague.saveCurrentLeague(true);
		}
	}

	/// <summary>
	/// Queues every mail type in one pass; sendMail still skips any type that is already in the
	/// list.
	/// </summary>
	void sendAll()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		sendMail(MailVO.FREE_GEMS,				0,		0,		10);
		sendMail(MailVO.FREE_SHOES,				0,		1);
		sendMail(MailVO.FREE_ENERGY);
		sendMail(MailVO.JOIN_WC_CONDITION);
		sendMail(MailVO.JOIN_NATIONAL_TEAM);
		sendMail(MailVO.CUP_CHAMPION_LEAGUE);
		sendMail(MailVO.CUP_CHAMPION_NATION);
		sendMail(MailVO.CUP_END_NATION, 10);
		sendMail(MailVO.CUP_END_LEAGUE, 10);
		sendMail(MailVO.BEST_PLAYER, 10);

		sendMail(MailVO.CLUB_HALF_CHAMPION,		lvo.myContract.salary);
		sendMail(MailVO.CLUB_OWN_SCORER,		lvo.myContract.salary);
		sendMail(MailVO.CLUB_HAT_TRICK,			lvo.myContract.salary);
		sendMail(MailVO.CLUB_WIN_3,				(int)(lvo.myContract.salary * 1f		));
		sendMail(MailVO.CLUB_WIN_5,				(int)(lvo.myContract.salary * 1.5f		));
		sendMail(MailVO.CLUB_WIN_10,			(int)(lvo.myContract.salary * 2f		));

		sendMail(MailVO.CLUB_POOR_PERFORMENCE,	Mathf.RoundToInt(lvo.myContract.salary * 1f	));
		sendMail(MailVO.CLUB_GOOD_PERFORMENCE,	Mathf.RoundToInt(lvo.myContract.salary * 1.2f	));
		sendMail(MailVO.CLUB_GREAT_PERFORMENCE,	Mathf.RoundToInt(lvo.myContract.salary * 1.5f	));
		sendMail(MailVO.CLUB_AMAZING_PERFORMENCE,	Mathf.RoundToInt(lvo.myContract.salary * 1.8f	));
		sendMail(MailVO.CLUB_PERFECT_PERFORMENCE,	Mathf.RoundToInt(lvo.myContract.salary * 2f	));

		sendMail(MailVO.CLUB_STAR_MAN_5,		Mathf.RoundToInt(lvo.myContract.salary * 1		));
		sendMail(MailVO.CLUB_STAR_MAN_10,		Mathf.RoundToInt(lvo.myContract.salary * 1.5f	));
		sendMail(MailVO.CLUB_STAR_MAN_20,		Mathf.RoundToInt(lvo.myContract.salary * 2		));
	}
	
	void sendJoinWCCondition()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		// Only players without a national team get this mail; it passes itemID 200 and a freeRound
		// of 5 instead of the default 10.
		if (lvo.myNationalTeam != 0) return;

		if(lvo.year == 2017 && lvo.round >= 8)
		{
			sendMail(MailVO.JOIN_WC_CONDITION, 0, 200, 0, 5);
		}
	}

	void sendJoinNationalTeam()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		if (lvo.myNationalTeam == 0) return;
			
		// Sent only when the national team has joined a cup marked as a national match.
		CupStatusVO cvo = CupSimulator.getAllJoinedCups(lvo.myNationalTeam).
			Find(p => p.info.isNationalMatch == true);
		if(cvo != null)
		{
			sendMail(MailVO.JOIN_NATIONAL_TEAM);
		}
	}

	void sendMailForFreeGems()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Round 1 of season 0 or 1, with no history.
		if (lvo.season <= 1 && lvo.round == 1 && histroy.Count == 0)
		{
			sendMail(MailVO.FREE_GEMS, 0, 0, 10);
		}
	}

	void sendMailForFreeShoes()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(lvo.round == 3 && histroy.Count == 0)
		{
			sendMail(MailVO.FREE_SHOES, 0, 6);
		}
	}

	void sendMailForFreeEnergy()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		// Only when energy is 0 or below during season 0 or 1.
		if(lvo.energy <= 0 && lvo.season <= 1)
		{
			sendMail(MailVO.FREE_ENERGY);
		}
	}

	void sendMailForReview()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Requires 50 or more coins, 3 or more energy, round 6 or later, and no earlier review
		// mail.
		if ( lvo.coin >= 50 && lvo.energy >= 3 && lvo.round >= 6 && !Cookie.isReviewd)
		{
			int num = 0;
			// Walks back from the newest record: a win where the player scored or assisted adds
			// one, and any other record resets the count to 0 and stops the walk. For example, a
			// newest win with a goal followed by a win with an assist gives 2 and sends the mail,
			// while a newest draw gives 0.
			for (int i = lvo.records.Count - 1; i >= 0; i--)
			{
				if(lvo.records[i].myTeamGoals > lvo.records[i].opponentGoals)
				{
					if (lvo.records[i].playerGoals > 0 || lvo.records[i].assist > 0)
					{
						num++;
						if (num >= 2) break;
						else continue;
					}
				}
				 
				num = 0;//if not continused
				break;
			}
			if (num >= 2)
			{
				sendMail(MailVO.REVIEW, 300, 0, 0);
				// Setting the cookie flag stops this check from passing again.
				Cookie.isReviewd = true;
			}
		}
	}

	void sendMailForExpectTeam()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Only while StatisticsUtil reports the transfer window as open for this round.
		if (StatisticsUtil.isTransferOpen(lvo.round))
		{
			sendMail(MailVO.SET_EXPECT_TEAM);
		}
	}

	void sendMailForHalfChampion()
	{
		if (!isLeague)return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Uses integer division, so 38 rounds give round 19 and 37 rounds give 18. Only exactly
		// that round counts, and only if the player's team tops the sorted table.
		if(lvo.round != LeagueConfProxy.instance.getLeagueVOByIndex(lvo.myLeagueIndex).totalRounds / 2)
		{
			return;
		}

		if (StatisticsUtil.getSortedTeams(lvo.myLeagueIndex)[0].id == lvo.myTeam)
		{
			sendMail(MailVO.CLUB_HALF_CHAMPION, lvo.myContract.salary);
		}
	}

	void sendMailForTopScorerInOwnTeam()
	{
		if (!isLeague) return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Applies from five rounds past the midpoint onwards, for example from round 24 of 38.
		if (lvo.round < LeagueConfProxy.instance.getLeagueVOByIndex(lvo.myLeagueIndex).totalRounds / 2 + 5)
		{
			return;
		}

		if (StatisticsUtil.isTopScorerInTeam)
		{
			sendMail(MailVO.CLUB_OWN_SCORER, lvo.myContract.salary);
		}
	}

	void sendMailForHatTrick()
	{
		if (!isLeague)return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Needs 3 or more player goals in the newest record.
		if(lvo.records.Count > 0 && lvo.records[lvo.records.Count - 1].playerGoals >= 3)
		{
			sendMail(MailVO.CLUB_HAT_TRICK, lvo.myContract.salary);
		}
	}

	void sendMailForWin3()
	{
		if (!isLeague) return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// The test is equality, not at-least, so the mail fires in the round the streak reaches
		// exactly 3; the type check in sendMail stops later repeats.
		if(continuseWinNum == 3)
		{
			sendMail(MailVO.CLUB_WIN_3, (int)(lvo.myContract.salary * 1f));
		}
	}

	void sendMailForWin5()
	{
		if (!isLeague) return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(continuseWinNum == 5)
		{
			sendMail(MailVO.CLUB_WIN_5, (int)(lvo.myContract.salary * 1.5f));
		}
	}

	void sendMailForWin10()
	{
		if (!isLeague) return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(continuseWinNum == 10)
		{
			sendMail(MailVO.CLUB_WIN_10, (int)(lvo.myContract.salary * 2f));
		}
	}

	void sendMailForLose3()
	{
		if (!isLeague) return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Losing streaks count only when teamOrder is above 3.
		if(continuseLoseNum == 3 && StatisticsUtil.teamOrder > 3)
		{
			sendMail(MailVO.CLUB_LOSE_3);
		}
	}

	void sendMailForLose5()
	{
		if (!isLeague) return;

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(continuseLoseNum == 5 && StatisticsUtil.teamOrder > 3)
		{
			sendMail(MailVO.CLUB_LOSE_5);
		}
	}

	void sendMailForPoorPerformance()
	{
        if (!isLeague) return;

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// The tiers 3, 6, 10, 15 and 20 read the same two streaks, so a 20-match goal streak has
		// passed every lower tier. Each tier's type is sent only once, at 1 to 2 times the salary
		// rounded to the nearest integer; for example, a salary of 25 at 1.2 gives 30.
		if(continuseGoalNum >= 3 || continuseAssistNum >= 3)
		{
			sendMail(MailVO.CLUB_POOR_PERFORMENCE, Mathf.RoundToInt(lvo.myContract.salary * 1f));
		}
	}

	void sendMailForGoodPerformance()
	{
        if (!isLeague) return;

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(continuseGoalNum >= 6 || continuseAssistNum >= 6)
		{
			sendMail(MailVO.CLUB_GOOD_PERFORMENCE, Mathf.RoundToInt(lvo.myContract.salary * 1.2f));
		}
	}

	void sendMailForGreatPerformance()
	{
        if (!isLeague) return;

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(continuseGoalNum >= 10 || continuseAssistNum >= 10)
		{
			sendMail(MailVO.CLUB_GREAT_PERFORMENCE, Mathf.RoundToInt(lvo.myContract.salary * 1.5f));
		}
	}

	void sendMailForAmazingPerformance()
	{
        if (!isLeague) return;

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(continuseGoalNum >= 15 || continuseAssistNum >= 15)
		{
			sendMail(MailVO.CLUB_AMAZING_PERFORMENCE, Mathf.RoundToInt(lvo.myContract.salary * 1.8f));
		}
	}

	void sendMailForPerfectPerformance()
	{
        if (!isLeague) return;

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(continuseGoalNum >= 20 || continuseAssistNum >= 20)
		{
			sendMail(MailVO.CLUB_PERFECT_PERFORMENCE, Mathf.RoundToInt(lvo.myContract.salary * 2f));
		}
	}

	void sendMailForStarMan5()
	{
        if (!isLeague) return;

       LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// starManNum counts all star-man records, not a streak, so the mail goes out when the
		// total equals 5.
		if(starManNum == 5)
		{
			sendMail(MailVO.CLUB_STAR_MAN_5, Mathf.RoundToInt(lvo.myContract.salary * 1));
		}
	}

	void sendMailForStarMan10()
	{
        if (!isLeague) return;

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(starManNum == 10)
		{
			sendMail(MailVO.CLUB_STAR_MAN_10, Mathf.RoundToInt(lvo.myContract.salary * 1.5f));
		}
	}

	void sendMailForStarMan20()
	{
        if (!isLeague) return;

        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		if(starManNum == 20)
		{
			sendMail(MailVO.CLUB_STAR_MAN_20, Mathf.RoundToInt(lvo.myContract.salary * 2));
		}
	}

	void sendMailForBestPlayerOfYear()
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;

		// Runs only after the whole season ends. A history entry is built from the live data so
		// that HistoryParser can decide best player of the year, and the reward is five times the
		// salary.
		if(!lvo.isAllSeasonEnd)
		{
			return;
		}

		HistroyVO vo = MakeHistroyVOUtil.make(lvo);

		if(new HistoryParser(vo).isBestPlayerOfYear)
		{
			sendMail(MailVO.BEST_PLAYER, (int)(Mathf.RoundToInt(lvo.myContract.salary * 5)));
		}
	}

	void sendMailForLeagueCupChampion()
	{
		// Cup mails require the current encounter to be a cup; with no encounter, nothing is sent.
		EncounterVO evoo = LeagueSession.instance.evo;
		if (evoo == null)
		{
			return;
		}
		if (!evoo.isCup)
		{
			return;
		}

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		List<CupStatusVO> cvoList = CupSimulator.getAllJoinedCups(lvo.myTeam);

		// Only the first joined cup is checked; its gem award goes in the gems argument, with no
		// coins.
		if(cvoList.Count > 0 && 
			CupSimulator.getCupChampion(cvoList[0]) == lvo.myTeam)
		{
			sendMail(MailVO.CUP_CHAMPION_LEAGUE, 0, 0, (int)cvoList[0].info.awardGems);
		}
	}

	void sendMailForNationCupChampion()
	{
		EncounterVO evoo = LeagueSession.instance.evo;
		if (evoo == null)
		{
			return;
		}
		if (!evoo.isCup)
		{
			return;
		}

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		List<CupStatusVO> cvoList = CupSimulator.getAllJoinedCups(lvo.myNationalTeam);

		if (cvoList.Count > 0 &&
			CupSimulator.getCupChampion(cvoList[0]) == lvo.myNationalTeam)
		{
			sendMail(MailVO.CUP_CHAMPION_NATION, 0, 0, (int)cvoList[0].info.awardGems);
		}
	}

	void sendMailForEndOfCup()
	{
		EncounterVO evoo = LeagueSession.instance.evo;
		if (evoo == null)
		{
			return;
		}
		if (!evoo.isCup || CupSimulator.getCupStatusVO(evoo.cupID) == null)
		{
			return;
		}

		CupStatusVO cvo = CupSimulator.getCupStatusVO(evoo.cupID);
		int myTeam = CupSimulator.getMyTeamByCup(cvo);
		// Sent when the cup is over for the team without it winning. National and club cups use
		// separate types, so each is sent once.
		if (CupSimulator.isCupEndForTeam(myTeam, evoo.cupID) && 
			CupSimulator.getCupChampion(cvo) != myTeam)
		{
			if (cvo.info.isNationalMatch)
			{
				sendMail(MailVO.CUP_END_NATION, getCupEndAward(cvo, myTeam));
			}
			else
			{
				sendMail(MailVO.CUP_END_LEAGUE, getCupEndAward(cvo, myTeam));
			}
		}
	}

	int getCupEndAward(CupStatusVO cvo, int myTeam)
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		// Orders 2, 3, 4, 8 and 16 map to 4, 3, 2, 1 and 0.8 times the salary, rounded up, and any
		// other order gets half. With a salary of 25, order 16 gives 20 and order 32 gives
		// ceil(12.5) = 13.
		int order = CupSimulator.getOrder(myTeam, cvo);

		if (order == 2)
		{
			return Mathf.CeilToInt(lvo.myContract.salary * 4f);
		}
		if (order == 3)
		{
			return Mathf.CeilToInt(lvo.myContract.salary * 3f);
		}
		if (order == 4)
		{
			return Mathf.CeilToInt(lvo.myContract.salary * 2f);
		}
		if (order == 8)
		{
			return Mathf.CeilToInt(lvo.myContract.salary * 1f);
		}
		if (order == 16)
		{
			return Mathf.CeilToInt(lvo.myContract.salary * 0.8f);
		}
		return Mathf.CeilToInt(lvo.myContract.salary * 0.5f);
	}

	/// <summary>
	/// Counts the trailing run of 3-point records for the player's team, newest first, and stops at
	/// the first other record, so an empty list or a newest draw gives 0. Points of 3, 0, 3, 3 from
	/// oldest to newest give 2.
	/// </summary>
	int continuseWinNum
	{
		get
		{
			LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
			List<RoundRecords> list = lvo.records;
			int num = 0;

			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].points == 3 && list[i].myTeam == lvo.myTeam)
				{
					num++;
				}
				else
				{
					break;
				}
			}
			return num;
		}
	}

	int continuseLoseNum
	{
		get
		{
			LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
			List<RoundRecords> list = lvo.records;
			int num = 0;

			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].points == 0 && list[i].myTeam == lvo.myTeam)
				{
					num++;
				}
				else
				{
					break;
				}
			}
			return num;
		}
	}

	int continuseGoalNum
	{
		get
		{
			LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
			List<RoundRecords> list = lvo.records;
			int num = 0;

			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].playerGoals > 0 && list[i].myTeam == lvo.myTeam)
				{
					num++;
				}
				else
				{
					break;
				}
			}
			return num;
		}
	}

	int continuseAssistNum
	{
		get
		{
			LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
			List<RoundRecords> list = lvo.records;
			int num = 0;

			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].assist > 0 && list[i].myTeam == lvo.myTeam)
				{
					num++;
				}
				else
				{
					break;
				}
			}
			return num;
		}
	}

	/// <summary>
	/// Uses the same backward scan, counting matches with neither a goal nor an assist.
	/// </summary>
	int continuseNoGoalAndAssitNum
	{
		get
		{
			LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
			List<RoundRecords> list = lvo.records;
			int num = 0;

			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].playerGoals == 0 && list[i].assist == 0 && list[i].myTeam == lvo.myTeam)
				{
					num++;
				}
				else
				{
					break;
				}
			}
			return num;
		}
	}

	int starManNum
	{
		get
		{
			int num = 0;
			LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
			List<RoundRecords> list = lvo.records;

			list.ForEach((RoundRecords p) => {
				if (p.isStarMan)
				{
					num++;
				}
			});

			return num;
		}
	}

	bool isSentBefore(string type)
	{
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		// A type counts as sent if any mail in the list has it, whatever its round.
		return lvo.mails.Find(p => p.type == type) != null;
	}

	/// <summary>
	/// freeRound defaults to 10, and startRound records the round in which the mail was created.
	/// </summary>
	void sendMail(string type, int coin = 0, int itemID = 0, int gemNum = 0, int freeRound = 10)
	{
		if(isSentBefore(type))
		{
			return;
		}

		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		MailVO mvo = new MailVO();
		mvo.type = type;
		mvo.awardCoins = coin;
		mvo.itemID = itemID;
		mvo.awardGems = gemNum;
		mvo.team = lvo.myTeam;
		// The id is the list length before the mail is added, so ids follow insertion order from
		// 0.
		mvo.id = lvo.mails.Count;
		mvo.startRound = lvo.round;
		mvo.freeRound = freeRound;

		lvo.mails.Add(mvo);
	}

	/// <summary>
	/// False when no encounter is active or when it is not a league match; the cup checks test
	/// evo.isCup instead.
	/// </summary>
	bool isLeague
	{
		get
		{
			EncounterVO evo = LeagueSession.instance.evo;
			if (evo == null) return false;
			if (!evo.isLeague) return false;

			return true;
		}

	}
}
