/*
 * Plays the career's jobs end to end through the game's own classes. Each test builds a career
 * with Career.New, moves it on by playing or skipping matches on the frame loop, and checks the
 * league data, cup state, mails and saved slot that result. A slot may be read back only after
 * Career.Saved, because saves are written on a thread. The last tests check single rules directly:
 * mail awards, energy, and knockout tie-breaks built on hand-made cup status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The career's jobs, each run through the game's own classes on the stand-in's frame loop, then the rules they rest on.
public class CareerTests
{
	/// <summary>
	/// Team ids sorted ascending, so two lists with the same members compare equal whatever order
	/// the league tables hold them in.
	/// </summary>
	static List<int> Ids(IEnumerable<TeamStatusVO> l) => l.Select(t => t.id).OrderBy(i => i).ToList();

	[Fact]
	public void ANewCareerIsSavedAndFoundAgainAfterARestart()
	{
		var vo = Career.New(45);
		// Team 45 starts in the third division; a new career has eight teams a league, one cup (id
		// 5) of sixteen, and coin equal to the contract's transfer fee.
		Assert.Equal("10015_3", vo.myLeagueIndex);
		Assert.Equal(vo.myContract.transterFee, vo.coin);
		Assert.All(vo.teamsStatus.Values, l => Assert.Equal(8, l.Count));
		Assert.Equal(new[] { 5 }, vo.cupStatus.Select(c => c.cupID));
		Assert.Equal(16, vo.cupStatus[0].teamsStatus.Count);
		Assert.True(CookieForLeague.haveDataInSlot(0));

		// One round played (2-0, one player goal) makes the state differ from a new career, so the
		// reload can be told apart from a fresh start.
		Career.Play(2, 0, playerGoals: 1);
		// Restarting before the save thread finishes would reload the state from before the round.
		Career.Saved();
		TestGame.Restart();
		// Loading by the last used name checks that the name outlives the restart; NotSame proves
		// the data was read again, not handed back from memory.
		var back = CookieForLeague.getLeagueData(CookieForLeague.lastUsedLeagueName);
		Assert.NotSame(vo, back);
		Assert.Equal(("Hunter", 45, 2, 1, 1), (back.myPlayerName, back.myTeam, back.round, back.playerGoals, back.records.Count));
		Assert.Equal(vo.myContract.salary, back.myContract.salary);
		Assert.Equal(Ids(vo.teamsStatus["10015_1"]), Ids(back.teamsStatus["10015_1"]));
		// Every team of every league has played round one, because the other matches of the round
		// are simulated along with mine.
		Assert.All(back.teamsStatus.Values.SelectMany(l => l), t => Assert.Equal(1, t.playedRound));
		Assert.Equal(vo.cupStatus[0].knokoutTeams16.Select(k => k.team), back.cupStatus[0].knokoutTeams16.Select(k => k.team));
	}

	[Fact]
	public void ALeagueRoundRecordsMyResultSimulatesTheOthersAndSaves()
	{
		var vo = Career.New(45);
		// A 3-1 win with three goals by my player is a win and a hat trick at once.
		var evo = Career.Play(3, 1, playerGoals: 3);
		Assert.True(evo.isLeague);
		Assert.Equal((2, 1), (vo.round, vo.totalWeeks));
		var rec = vo.records.Single();
		Assert.Equal((3, 3, 1, 3), (rec.points, rec.myTeamGoals, rec.opponentGoals, rec.playerGoals));
		Assert.Equal(3, vo.myTeamStatus.points);
		foreach (var league in vo.teamsStatus.Keys)
		{
			Assert.All(vo.teamsStatus[league], t => Assert.Equal(1, t.playedRound));
			// Eight teams a league make four matches a round.
			Assert.Equal(4, WorldSimulator.getMatchResults(1, league).Count);
			// A league's goals for and against balance, since each goal scored is one conceded by
			// the opponent.
			Assert.Equal(vo.teamsStatus[league].Sum(t => t.goals), vo.teamsStatus[league].Sum(t => t.beGoals));
		}
		Assert.Equal(vo.myContract.salary, vo.mails.Single(m => m.type == MailVO.CLUB_HAT_TRICK).awardCoins);
		Career.Saved();
		// Slot 0 is stored under the name NEW_LEAGUE_DATA1; the saved copy already has round 2.
		Assert.Equal(2, CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").round);
	}

	[Fact]
	public void CupRoundsGoFromTheGroupsThroughTheKnockoutsToAChampion()
	{
		var vo = Career.New(1);
		var cup = CupSimulator.getCupStatusVO(5);
		Assert.Contains(cup.teamsStatus, t => t.id == 1);
		// Every match of team 1, league or cup, is won 2-0 until the cup ends.
		while (!cup.isCupEnd)
		{
			var evo = Career.Play(2, 0);
			// The group tables are final only after the cup match that moves the round one past
			// the group rounds; every other match is skipped here.
			if (!evo.isCup || cup.round != cup.info.totalRoundsInGroupStage + 1)
				continue;
			for (int g = 0; g < cup.info.groupNumInGroupStage; g++)
			{
				var table = CupSimulator.getGroupStageTeams(g, cup, true);
				for (int i = 1; i < table.Count; i++)
				{
					var a = table[i - 1]; var b = table[i];
					// Tuples compare key by key, so one check covers points, then goal difference,
					// then goals, descending; for example (6, 3, 5) ranks above (6, 3, 4).
					Assert.True((a.points, a.goals - a.beGoals, a.goals).CompareTo((b.points, b.goals - b.beGoals, b.goals)) >= 0);
				}
				// Each group's top two are among the eight teams drawn for the knockouts.
				Assert.Equal(Ids(table.Take(2)), cup.knokoutTeams8.Where(k => table.Take(2).Any(t => t.id == k.team)).Select(k => k.team).OrderBy(i => i).ToList());
			}
			Assert.Equal(8, cup.knokoutTeams8.Count);
		}
		// Winning every match, team 1 is champion and the cup stops at round 7.
		Assert.Equal((7, 1), (cup.round, CupSimulator.getCupChampion(cup)));
		Assert.Equal(1, CupSimulator.getOrder(1, cup));
		Assert.Equal(4, cup.knokoutTeams4.Count);
		Assert.Equal(6, cup.records.Count);
		Assert.Equal(cup.info.awardGems, vo.mails.Single(m => m.type == MailVO.CUP_CHAMPION_LEAGUE).awardGems);
	}

	[Fact]
	public void RoundsWithoutMyMatchAreSimulatedToo()
	{
		var vo = Career.New(45);
		var skip = new GameObject("skip").AddComponent<SkipMatchComp>();
		bool done = false;
		Assert.True(skip.simNextMatch(() => done = true));
		Player.Frame();
		// While the first simulation runs, a second call is refused and returns false.
		Assert.False(skip.simNextMatch(() => { }));
		Career.FramesUntil(() => done);
		// The skipped match is recorded for my team with three points, and the round moves on.
		Assert.Equal((2, 3), (vo.round, vo.records.Single().points));

		Career.Play(1, 1);
		var cup = CupSimulator.getCupStatusVO(5);
		// The cup round that does not involve me is simulated: cup 5 moves to round 2 and each of
		// its teams has played once.
		new SimulateNoMeCupsBeforeRoundCommand().excute(true);
		Assert.Equal(2, cup.round);
		Assert.All(cup.teamsStatus, t => Assert.Equal(1, t.playedRound));
		Assert.True(AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex, true).isLeague);

		// the league is over, the cup's final is still to come: the rounds go by without my match
		Career.SkipUntil(() => vo.isAllSeasonEnd);
		Assert.False(cup.isCupEnd);
		// With no match of mine in the current round the encounter is null, so only SkipNoMeRound
		// can move the cup on.
		Assert.Null(AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex, true));
		done = false;
		SkipNoMeRound.create(() => done = true);
		Career.FramesUntil(() => done);
		Assert.True(cup.isCupEnd && CupSimulator.isAllCupEnd);
		Assert.NotEqual(0, CupSimulator.getCupChampion(cup));
		Assert.Equal(16, vo.round);
		Career.Saved();
		// The finished cup is saved in the slot too.
		Assert.True(CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").cupStatus[0].isCupEnd);
	}

	[Fact]
	public void TheEndOfASeasonKeepsHistoryPromotesRelegatesAndStartsTheNewYearsCups()
	{
		var vo = Career.New(45);
		Career.SkipSeason();
		// The final standings of each league are taken before handleEndOfSeason redraws the
		// divisions.
		var order = vo.teamsStatus.Keys.ToDictionary(k => k, k => StatisticsUtil.getSortedTeams(k).Select(t => t.id).ToList());
		Assert.Equal(45, order["10015_3"][0]);
		// The club's own renewal offer is accepted, so the move between divisions comes from
		// promotion, not a transfer.
		new AddTeamInvitationCommand().exucte();
		var own = vo.pendingContracts.Single(p => p.team == 45);
		new AcceptNewContractCommand().excute(own);
		int coin = vo.coin;
		Assert.Equal(0, vo.myNationalTeam);
		// Experience up to the national-team level lets the end of season call me up; before it
		// myNationalTeam is 0.
		ExpUtil.addExp(ExpUtil.getExp(vo.joinNationalTeamLv), false);
		WorldSimulator.handleEndOfSeason();
		Career.Saved();

		Assert.Equal((2, 1, 2018), (vo.season, vo.round, vo.year));
		var history = CookieForHistory.getHistory(0).Single();
		// The history keeps one entry for the finished season: season 1, team 45, first place.
		Assert.Equal((1, 45, 1), (history.season, history.team, history.teamOrder));
		// two up and two down between each pair of divisions
		Assert.Equal(order["10015_1"].Take(6).Concat(order["10015_2"].Take(2)).OrderBy(i => i), Ids(vo.teamsStatus["10015_1"]));
		// The second division gets the top division's bottom two, keeps its own third to sixth and
		// gains the third division's top two.
		Assert.Equal(order["10015_1"].Skip(6).Concat(order["10015_2"].Skip(2).Take(4)).Concat(order["10015_3"].Take(2)).OrderBy(i => i), Ids(vo.teamsStatus["10015_2"]));
		Assert.All(vo.teamsStatus.Values.SelectMany(l => l), t => Assert.Equal(0, t.playedRound));
		Assert.Equal("10015_2", vo.myLeagueIndex);
		// The accepted contract takes effect: its salary, and its transfer fee added to the coin
		// held before.
		Assert.Equal((own.contract.salary, coin + own.contract.transterFee), (vo.myContract.salary, vo.coin));
		Assert.Empty(vo.records);
		// The old cup is gone; cups 1 and 6 start for the new season.
		Assert.Equal(new[] { 1, 6 }, vo.cupStatus.Select(c => c.cupID).OrderBy(i => i));
		Assert.Equal(32, CupSimulator.getCupStatusVO(1).teamsStatus.Count);
		Assert.Equal(10015, vo.myNationalTeam);
		Assert.Contains(CupSimulator.getCupStatusVO(1).teamsStatus, t => t.id == 10015);
		Assert.Equal(2, CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1").season);
		// 2022's World Cup: the nations by ability and luck, mine among them
		vo.startYear = 2021;
		// Setting the start year and calling initCup again draws cup 1 anew; my nation is still
		// among its 32 teams.
		CupSimulator.initCup();
		Assert.Equal(32, CupSimulator.getCupStatusVO(1).teamsStatus.Count);
		Assert.Contains(CupSimulator.getCupStatusVO(1).teamsStatus, t => t.id == 10015);
	}

	[Fact]
	public void TransferOffersAreNegotiatedAndSigned()
	{
		var vo = Career.New(45);
		Career.SkipSeason();
		new AddTeamInvitationCommand().exucte();
		// At least three offers, one of them from my own club.
		Assert.True(vo.pendingContracts.Count >= 3);
		Assert.Contains(vo.pendingContracts, p => p.team == 45);
		var a = vo.pendingContracts[1];
		var b = vo.pendingContracts[2];

		// A raise of 0 or an unknown team gives 0: nothing is negotiated.
		Assert.Equal(0, NegotiateUtil.negotiate(a.team, 0, 0));
		Assert.Equal(0, NegotiateUtil.negotiate(-1, 1, 0));
		// Asking exactly up to maxSalary is accepted (1): the salary becomes maxSalary and the
		// team accepts.
		Assert.Equal(1, NegotiateUtil.negotiate(a.team, a.maxSalary - a.contract.salary, 0));
		Assert.Equal((a.maxSalary, true), (a.contract.salary, a.teamAccepted));
		int salary = b.contract.salary;
		// Asking maxSalary on top of the salary goes past the limit: 2 is a counter-offer with a
		// higher salary that can still be negotiated.
		Assert.Equal(2, NegotiateUtil.negotiate(b.team, b.maxSalary, 0));
		Assert.True(b.contract.salary > salary && b.canNegotiate);
		// Asking too much again gives 3 and closes the offer.
		Assert.Equal(3, NegotiateUtil.negotiate(b.team, b.maxSalary, 0));
		Assert.True(b.closed);

		new AcceptNewContractCommand().excute(a);
		// Once a contract is accepted, the other offers no longer negotiate.
		Assert.Equal(0, NegotiateUtil.negotiate(vo.pendingContracts[0].team, 1, 0));
		Career.Saved();
		var back = CookieForLeague.getLeagueData("NEW_LEAGUE_DATA1");
		// The accepted offer is saved as the next contract, at the negotiated salary.
		Assert.Equal((a.team, a.maxSalary), (back.nextContract.team, back.nextContract.contract.salary));
	}

	[Fact]
	public void MailRewardsAreMultiplesOfTheSalary()
	{
		var vo = Career.New(1);
		var cup = CupSimulator.getCupStatusVO(5);
		int salary = vo.myContract.salary;
		// Group matches and league matches are won 2-0 with a player goal; the first knockout
		// match is lost 0-1, which ends the cup for team 1.
		while (!CupSimulator.isCupEndForTeam(1, 5))
		{
			bool knockout = cup.round > cup.info.totalRoundsInGroupStage;
			var evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex, true);
			if (evo.isCup && knockout) Career.Play(0, 1); else Career.Play(2, 0, playerGoals: 1);
		}
		int Award(string type) => vo.mails.Single(m => m.type == type).awardCoins;
		Assert.Equal(salary, Award(MailVO.CLUB_WIN_3));
		// Five wins pay one and a half salaries, cut to an int: a salary of 1001 gives 1501.
		Assert.Equal((int)(salary * 1.5f), Award(MailVO.CLUB_WIN_5));
		Assert.Equal(salary, Award(MailVO.CLUB_POOR_PERFORMENCE));
		// Out in the first knockout round, team 1 finishes eighth.
		Assert.Equal(8, CupSimulator.getOrder(1, cup));
		// Finishing eighth pays one salary, rounded up.
		Assert.Equal(Mathf.CeilToInt(salary * 1f), Award(MailVO.CUP_END_LEAGUE));
	}

	[Fact]
	public void AMatchCostsEnergyThatComesBackOverTime()
	{
		var vo = Career.New(45);
		EnergyControler.init();
		// Starting a match takes one energy and leaves 5.
		new StartMatchCommand().excute();
		Assert.Equal(5, EnergyControler.instance.currentEnergy);
		Assert.Equal(1200, EnergyControler.instance.getTotalLeftTime());
		// 630 frames take 11 seconds off the 1200 still to wait.
		Player.Frames(630);
		Assert.Equal(1189, EnergyControler.instance.getTotalLeftTime());
		vo.energyRecoverFast = true;
		// Fast recovery with a begin time 600 seconds earlier brings the missing energy back.
		vo.energyBeginTime -= 600;
		Assert.Equal(6, EnergyControler.instance.currentEnergy);
		vo.haveNoLimitEnergyItem = true;
		// The unlimited-energy item began 86000 seconds ago, 400 short of a day, so a match costs
		// no energy.
		vo.noLimitEnergyStartTime = GMTTimer.instance.nowLocalSeconds - 86000;
		new StartMatchCommand().excute();
		Assert.Equal(6, vo.energy);
		// 60 * 500 frames outlast the item's last 400 seconds, and it runs out.
		Player.Frames(60 * 500);
		Assert.False(vo.haveNoLimitEnergyItem);
	}

	[Fact]
	public void AKnockoutTieGoesOnAggregateThenAwayGoalsThenTheLowerId()
	{
		TestGame.Fresh();
		// Team 9 is at home in round 4 and team 3 in round 5; the result is -1 when team 9 goes
		// through and 1 when team 3 does.
		int Tie(int h1, int a1, int h2, int a2, int pens = 0)
		{
			var cvo = new CupStatusVO { cupID = 5 };
			cvo.teamsStatus.Add(new TeamStatusVO { id = 9 });
			cvo.teamsStatus.Add(new TeamStatusVO { id = 3 });
			cvo.round = 4;
			new UpdateCupStatusCommand().excute(new MatchResult { team1 = 9, team2 = 3, team1Goals = h1, team2Goals = a1 }, cvo);
			cvo.round = 5;
			new UpdateCupStatusCommand().excute(new MatchResult { team1 = 3, team2 = 9, team1Goals = h2, team2Goals = a2, team2PenGoals = pens }, cvo);
			return CupSimulator.getKnockoutResultOf2Teams(9, 3, 5, cvo);
		}
		// Aggregate: team 9 scores 3 + 2 = 5 against 0 + 1 = 1.
		Assert.Equal(-1, Tie(3, 0, 1, 2));
		Assert.Equal(1, Tie(0, 1, 1, 0));
		// Aggregate 2-2; away goals decide, 1 for team 9 against 0.
		Assert.Equal(-1, Tie(1, 0, 2, 1));
		Assert.Equal(1, Tie(2, 1, 1, 0));
		// Aggregate 2-2 and away goals 1-1, so the lower id, team 3, goes through.
		Assert.Equal(1, Tie(1, 1, 1, 1));
		// Team 9 is team2 of the second leg, so its four penalty goals carry it through.
		Assert.Equal(-1, Tie(1, 1, 1, 1, pens: 4));
	}
}
