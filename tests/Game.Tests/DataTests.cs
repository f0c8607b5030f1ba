/*
 * Checks the shipped game data through the proxies that read it: the number of entries in each
 * file, the links between teams, nations, leagues and cups, and a text for every key in each
 * language. The language loops change LM.CURRENT_LANG and set it back to 1 at their end, so the
 * tests that follow read the same language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game data under src/Resources, read through the game's own proxies.
public class DataTests
{
	[Fact]
	public void EveryFileLoadsThroughItsProxy()
	{
		// A career comes first: mail and news texts read the current league data.
		Career.New(1);
		Assert.Equal(75, TeamsConfigProxy.instance.getTeamList().Count);
		Assert.Equal(35, TeamsConfigProxy.instance.nationalTeamList.Count);
		Assert.Equal(35, NationConfProxy.instance.getNationList().Count);
		Assert.Equal(5, LeagueConfProxy.instance.getLeagueIndexList().Count);
		Assert.Equal(5, CupConfProxy.instance.cupList.Count);
		// Level data has no proxy here, so its nodes are counted by tag.
		Assert.Equal(5, Regex.Matches(Resources.Load<TextAsset>("leveldata").text, "<LevelDataNode>").Count);
		Assert.NotEmpty(ShoesConfProxy.instance.itemList);
		Assert.NotEmpty(BoostConfProxy.instance.itemList);
		Assert.NotEmpty(CoinsItemProxy.instance.itemList);
		Assert.NotEmpty(GemsItemProxy.instance.itemList);
		Assert.NotEmpty(OtherItemConProxy.instance.itemList);
		Assert.NotNull(PackItemConProxy.instance.getItemVOByID("wc_pack"));
		Assert.All(ItemConfProxy.instance.allProducts, p => Assert.False(string.IsNullOrEmpty(p)));
		EventConfProxy.instance.initData(Resources.Load<TextAsset>("conf/events/events").text);
		Assert.Equal(2, EventConfProxy.instance.getEventList().Count);

		var vo = CookieForLeague.currentLeagueData;
		// The next encounter is set as the league hub sets it, for the texts that read it.
		LeagueSession.instance.evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex, true);
		// Every public static field of MailVO is a mail type string.
		var mailTypes = typeof(MailVO).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (string)f.GetValue(null)).ToList();
		var news = typeof(NewsLangConfig).GetMethod("getStrByID", BindingFlags.NonPublic | BindingFlags.Instance);
		// News ids 1 to 29 and 100 to 125, all but 121.
		var newsIDs = Enumerable.Range(1, 29).Concat(Enumerable.Range(100, 26).Where(i => i != 121));
		for (int lang = 0; lang < LM.LANG_ARR.Length; lang++)
		{
			LM.CURRENT_LANG = lang;
			Assert.All(mailTypes, t => Assert.False(string.IsNullOrEmpty(MailConfProxy.instance.getMailTitleByType(t)), t));
			// The match texts and the news are loaded again for the language just set.
			MatchLangConfProxy.instance.setSource();
			for (int type = 0; type <= MatchLangConfProxy.MATCH_END; type++)
				Assert.False(string.IsNullOrEmpty(MatchLangConfProxy.instance.getLang(type, true, 1, 2, "Hunter")));
			NewsLangConfig.instance.reset();
			Assert.All(newsIDs, id => Assert.NotNull(news.Invoke(NewsLangConfig.instance, new object[] { id, vo })));
		}
		LM.CURRENT_LANG = 1;
	}

	[Fact]
	public void TheFilesAgreeWithEachOther()
	{
		TestGame.Fresh();
		var errors = new List<string>();
		// Errors logged while checking are collected, so an empty list means the check found
		// nothing.
		Application.logMessageReceived += (m, st, t) => { if (t == LogType.Error) errors.Add(m); };
		typeof(LeagueConfProxy).GetMethod("checkIsAnyError", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(LeagueConfProxy.instance, null);
		Assert.Empty(errors);
		foreach (var team in TeamsConfigProxy.instance.getTeamList())
		{
			if (team.isNationalTeam)
				Assert.Equal(team.id, NationConfProxy.instance.getNationByID(team.nationID).id);
			else
				Assert.NotNull(LeagueConfProxy.instance.getLeagueVOByIndex(team.initLeagueIndex));
		}
		foreach (var league in LeagueConfProxy.instance.getLeagueVOList())
			Assert.NotNull(Resources.Load<TextAsset>("conf/league/encounters_" + league.teamNum));
		foreach (var cup in CupConfProxy.instance.cupList)
		{
			Assert.Equal(cup.totalRounds, cup.roundsArr.Count);
			Assert.All(cup.teams, t => Assert.NotNull(LeagueConfProxy.instance.getLeagueVOByIndex(t.leagueDex)));
			// A club cup's leagues must offer enough places to fill it: order ranges 1-8 and 1-8
			// give 16.
			Assert.True(cup.isNationalMatch || cup.teams.Sum(t => t.maxOrder - t.minOrder + 1) >= cup.maxTeams);
		}
		Assert.Equal(32, TeamsConfigProxy.instance.nationalTeamList.Count(t => t.group2018 != 0));
	}

	[Fact]
	public void EveryTextKeyOfTheCodeHasATextInEachLanguage()
	{
		TestGame.Fresh();
		// The source folder, reached from the test build's output folder.
		string src = Path.Combine(AppContext.BaseDirectory, "../../../../../src");
		// Only keys written as a string literal first argument are found.
		var keys = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), @"LM\.getText\s*\(\s*""([^""]+)""\s*[,)]").Select(m => m.Groups[1].Value))
			.Distinct().ToList();
		Assert.True(keys.Count > 150);
		for (int lang = 0; lang < LM.LANG_ARR.Length; lang++)
		{
			LM.CURRENT_LANG = lang;
			// A text starting with "UD-" counts as missing.
			var missing = keys.Where(k => string.IsNullOrEmpty(LM.getText(k)) || LM.getText(k).StartsWith("UD-")).ToList();
			Assert.True(missing.Count == 0, LM.LANG_ARR[lang] + ": " + string.Join(" ", missing));
		}
		LM.CURRENT_LANG = 1;
	}
}
