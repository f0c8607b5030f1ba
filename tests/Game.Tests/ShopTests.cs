/*
 * Drives the shop, energy, replay-slot, purchase and activity screens through the host's text
 * commands on a fresh team-45 career, then checks the career data, log lines and shown text after
 * each step. Start builds the career and the hub screen. Run sends command lines to the host and
 * returns their output. Saved waits for the save thread, and Dispose calls it, so each test's
 * writes finish before xUnit moves on. Prices are read from the drops below the starting 486
 * coins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The shop, energy, replay slots, purchases and activities, run from the host on a new career; then their rules.
public class ShopTests : IDisposable
{

	// a new career (team 45: 486 coins, no gems, full energy, a league of difficulty 1) on the host, as the hub would hold it
	static LeagueStatusVO Start()
	{
		// The tests read and change this object directly, and the screens' commands see those
		// changes, as setting vo.gems = 10 in the energy test shows.
		var vo = Career.New(45);
		// the store that an earlier test's Purchaser set up (a new process starts without it)
		typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Host.Start();
		// After two frames of startup, the sound manager, energy control and top view are set up
		// by command, before any test opens its own view.
		Run("frames 2", "add SoundManager", "call EnergyControler.init", "call TopMainView.create");
		return vo;
	}

	// the saves on their thread are written (a loaded machine may take more frames than Career.Saved waits); one still
	// running would write into the next test's data folder
	static void Saved() => Career.FramesUntil(() => SaveLeagueThread.instance == null, 100000);
	public void Dispose() => Saved();

	/// <summary>
	/// Each line goes to Host.Run in order and the outputs are joined with newlines. A batch ending
	/// in "show" therefore returns the shown tree after the earlier steps, and the tests search
	/// that text with Contains.
	/// </summary>
	static string Run(params string[] lines) => string.Join("\n", lines.Select(Host.Run));

	static List<string> Logs()
	{
		// The list fills with each message logged after this call, so the billing lines are caught
		// only because Logs runs before the purchase.
		var logs = new List<string>();
		Application.logMessageReceived += (m, s, t) => logs.Add(m);
		return logs;
	}

	[Fact]
	public void ShoesAreBoughtWithCoinsThenUnequippedAndEquipped()
	{
		var vo = Start();
		// Tab 0 lists shoes, and the first pair costs 350 coins: 486 - 350 = 136. The bought shoes
		// go straight into use as item 1.
		Run("call ItemView.create 0 False True", "frames 5", "call ItemRender.onClickBuy");
		Assert.Equal((136, 1), (vo.coin, vo.usingItems.Single().itemID));
		Saved();
		// The shown tree names the toggle button by its label, so its text tells whether the shoes
		// are equipped.
		Assert.Contains("toggleBtn: [button] \"Unequip\"", Run("show"));
		Run("call ItemRender.onToggleUsing", "frames 1");
		Assert.Empty(vo.usingItems);
		Assert.Contains("toggleBtn: [button] \"Equip\"", Run("show"));
		Saved();
		Run("call ItemRender.onToggleUsing");
		Assert.Single(vo.usingItems);
	}

	[Fact]
	public void ABoostIsBoughtFromItsDetailView()
	{
		var vo = Start();
		// Tab 1 holds the boosts. Clicking a render opens its detail view, whose text shows the
		// first boost's effect.
		Run("call ItemView.create 1 False True", "frames 5", "call ItemRender.onClickRender", "frames 2");
		Assert.Contains("\"+5 coins of salary per round\"", Run("show"));
		Run("call BoostDetailView.onClickBuy", "frames 2");
		// The boost costs 400 coins (486 - 400 = 86) and goes into use as item 101. Buying also
		// closes the detail view.
		Assert.Equal((86, 101), (vo.coin, vo.usingItems.Single().itemID));
		Assert.DoesNotContain("BoostDetailView", Run("show"));
	}

	[Fact]
	public void TooFewCoinsShowsTheAlertThenTheCoinTab()
	{
		var vo = Start();
		Run("call ItemView.create 0 False True", "frames 5", "call ItemRender.onClickBuy");
		Saved();
		// After the shoes leave 136 coins, the first boost's 400-coin price is out of reach, so
		// buying opens the alert and takes nothing.
		Run("call ItemView.onSwitchTab 1", "frames 2", "call ItemRender.onClickBuy", "frames 2");
		Assert.Contains("\"Not enough coins. Get more?\"", Run("show"));
		Assert.Equal(136, vo.coin);
		// Accepting the alert switches the shop to its money list of coin packs and hides the
		// boosts panel.
		string shop = Run("call Alert.onOk", "frames 2", "show");
		Assert.Contains("Panel/money/MoneyItemRender(Clone)/Panel/nameTxt: \"1000 coins\"", shop);
		Assert.DoesNotContain("Panel/boosts/", shop);
	}

	[Fact]
	public void AnItemRunsOutAfterItsRounds()
	{
		var vo = Start();
		Run("call ItemView.create 1 False True", "frames 5", "call ItemRender.onClickBuy", "frames 2");
		// Item 101 lasts five rounds and each excute False counts one round, so four rounds leave
		// the "1 rounds left" text.
		for (int i = 0; i < 4; i++) Run("call UpdateUsingItemCommand.excute False");
		Assert.Contains("\"1 rounds left\"", Run("call ItemView.onSwitchTab 1", "frames 1", "show"));
		// The fifth round removes the item from boughtItems, and its render goes back to showing
		// its full duration.
		Run("call UpdateUsingItemCommand.excute False", "frames 1");
		Assert.Empty(vo.boughtItems);
		Assert.Contains("statusTxt: \"Lasts 5 rounds\"", Run("show").Split('\n').First(l => l.Contains("statusTxt")));
	}

	[Fact]
	public void AGemsPackAndTheWorldCupPackAreNotPaidAndTheGameSaysSo()
	{
		var vo = Start();
		var logs = Logs();
		// Tab 2 opens on the gem packs. Unpaid, the billing logs "not paid" and the
		// connect-internet view opens.
		Run("call ItemView.create 2 True True", "frames 5", "call MoneyItemRender.onClickBuy", "frames 2");
		Assert.Contains("billing: gems_30 not paid", logs);
		Assert.Contains("ConnectInternetView(Clone)", Run("show"));
		Run("call ConnectInternetView.hide", "frames 30", "call PackView.create", "frames 2");
		Assert.Contains("\"Gems + 250\"", Run("show"));
		Run("call PackView.buy", "frames 2");
		Assert.Contains("billing: wc_pack not paid", logs);
		// Neither product changed the career: gems, the 486 coins, the bought list and the no-ads
		// flag keep their start values.
		Assert.Equal((0, 486, 0, false), (vo.gems, vo.coin, vo.boughtItems.Count, Cookie.noAds));
	}

	[Fact]
	public void EnergyIsSpentRestoredBoughtFilledAndFreelyFilled()
	{
		var vo = Start();
		// From a full 6, three match starts leave 3. Moving energyBeginTime 1200 seconds back lets
		// the clock restore one, so current energy reads 4.
		Run("call StartMatchCommand.excute", "call StartMatchCommand.excute", "call StartMatchCommand.excute");
		vo.energyBeginTime -= 1200;
		Assert.Equal(4, EnergyControler.instance.currentEnergy);
		Run("call AddEnergyView.create", "frames 2", "call AddEnergyView.onAdd1");
		// One energy bought with coins costs 50 here (486 - 50 = 436), and the shown coin text
		// follows.
		Assert.Equal((5, 436), (vo.energy, vo.coin));
		Assert.Contains("coin/coinTxt: \"436\"", Run("show"));
		Run("call AddEnergyView.onAddFull", "frames 2");
		// Filling up costs gems, and with none the gems alert opens instead.
		Assert.Contains("\"Not enough gems. Get more?\"", Run("show"));
		vo.gems = 10;
		Run("call Alert.onCancel", "call AddEnergyView.onAddFull", "frames 40");
		// With 10 gems the fill costs one (10 - 1 = 9), sets energy to the full 6 and closes the
		// view within its frames.
		Assert.Equal((6, 9), (vo.energy, vo.gems));
		Assert.DoesNotContain("AddEnergyView", Run("show"));
		vo.energy = 0;
		Run("call AddEnergyView.create", "frames 2", "call AddEnergyView.onAddFree", "call AddEnergyView.onAddFree");
		// The free fill works from 0 energy and sets gotFreeEnergy. The second onAddFree still
		// leaves energy at 6.
		Assert.Equal((6, true), (vo.energy, vo.gotFreeEnergy));
	}

	[Fact]
	public void WithFewCoinsARewardedAdGivesOneEnergy()
	{
		var vo = Start();
		vo.energy = 2;
		vo.coin = 50;
		// Fifty coins, two energy and an ad last watched the week before are the conditions under
		// which the ad button shows here.
		vo.lastWatchADWeek = vo.totalWeeks - 1;
		Run("call AddEnergyView.create", "frames 2");
		Assert.True(GameObject.Find("AddEnergyView(Clone)/Panel/content/ad").activeInHierarchy);
		// the ad stand-in reports it watched
		Run("call AddEnergyView.onAd", "frames 40");
		// The ad adds one energy (2 to 3), stamps this week in lastWatchADWeek and leaves the 50
		// coins alone.
		Assert.Equal((3, vo.totalWeeks, 50), (vo.energy, vo.lastWatchADWeek, vo.coin));
		Assert.DoesNotContain("AddEnergyView", Run("show"));
	}

	[Fact]
	public void MoreReplaySlotsAreBoughtWithCoins()
	{
		var vo = Start();
		vo.coin = 5100;
		Run("call AddReplaySlotsView.create", "frames 2", "call AddReplaySlotsView.add5", "call AddReplaySlotsView.add5", "frames 2");
		// From 5100 coins, the two add5 calls leave 10 slots and 100 coins, and the coin alert is
		// up afterwards.
		Assert.Equal((10, 100), (vo.maxReplays, vo.coin));
		Assert.Contains("\"Not enough coins. Get more?\"", Run("show"));
		vo.maxReplays = 240;
		Run("call Alert.onCancel", "call AddReplaySlotsView.add20", "frames 2");
		// At 240 slots, 20 more would pass the 250 cap, so add20 shows the maximum message.
		Assert.Contains("\"You already have the maximum of 250 replay slots.\"", Run("show"));
	}

	[Fact]
	public void TheActivitiesLeadToTheDailyAwardAndTheCoinKickOnceADay()
	{
		var vo = Start();
		Run("call ActivityView.create", "frames 2", "call ActivityView.onDailyAward", "frames 2");
		Assert.Contains("DailyAwardView(Clone)/Panel/coin/coinTxt: \"100 coins\"", Run("show"));
		Run("call DailyAwardView.onGet", "frames 2", "call ActivityView.onDailyAward", "frames 70");
		// The daily award is 100 coins: 486 + 100 = 586, counted as one award. The second
		// onDailyAward on the same day opens no view.
		Assert.Equal((586, 1), (vo.coin, vo.getDailyAwardNum));
		string shown = Run("show");
		Assert.DoesNotContain("DailyAwardView", shown);
		// The daily button then counts down from 23:59 and is not interactable.
		Assert.Contains("daily/timeTxt: \"23:59:", shown);
		Assert.Contains("daily/Button: [button, not interactable]", shown);

		// Moving the last award time back one day makes the award available again.
		vo.lastGotDailyAwardTime -= TimeUtil.SECONDS_IN_DAY;
		Assert.Contains("DailyAwardView", Run("call ActivityView.onDailyAward", "frames 2", "show"));

		Run("call ActivityView.onCoinKick");
		Assert.False(LeagueSession.instance.isPracticeForCoinKick);
		Assert.True(vo.lastTrainTime > 0);
		Run("call ActivityView.onCoinKick");
		// The first coin kick stamps lastTrainTime and is not practice. A second one soon after is
		// practice.
		Assert.True(LeagueSession.instance.isPracticeForCoinKick);
	}

	[Fact]
	public void TheShopOpensOnItsTabHidesTheViewsUnderItAndGoesBackWhereItCameFrom()
	{
		Start();
		int shown = 0, hidden = 0, loads = 0;
		LeagueSession.instance.onItemViewShow += () => shown++;
		LeagueSession.instance.onItemViewHide += () => hidden++;
		SceneManager.LoadScene("LeagueScene");
		Player.Frame();
		// The sceneLoaded handler is added after LeagueScene loads, so only scenes loaded by the
		// shop's close are counted.
		SceneManager.sceneLoaded += (s, m) => loads++;

		// in a match only coins and gems, coins first unless gems are asked for
		var view = ItemView.create(0, false, true);
		view.canOnlyBuyCoinOrGem = true;
		Player.Frame();
		view.onSwitchTab(1);
		var money = view.transform.Find("Panel/money");
		// Tab 1 shows only the money panel, with coins in its first render.
		Assert.True(money.gameObject.activeSelf && !view.transform.Find("Panel/boosts").gameObject.activeSelf);
		Assert.IsType<CoinItemVO>(money.GetComponent<SimpleVList>().getRender(0).data);
		view.gemFirst = true;
		view.onSwitchTab(2);
		// With gemFirst set, tab 2 puts gems first.
		Assert.IsType<GemsItemVO>(money.GetComponent<SimpleVList>().getRender(0).data);
		view.close();
		Player.Frames(40);
		Assert.True(ItemView.instance == null);
		// Closing clears ItemView.instance after the frames. This time the close loaded no scene.
		Assert.Equal((1, 1, 0), (shown, hidden, loads));

		// from the hub it goes back to the hub
		ItemView.create(0, false, true);
		// Opened again, the shoes list has one render per configured shoe. This close loads one
		// scene, which makes two shows, two hides and one load.
		Player.Frame();
		Assert.Equal(ShoesConfProxy.instance.itemList.Count, ItemView.instance.transform.Find("Panel/shoes").GetComponent<SimpleVList>().getRenderNum());
		ItemView.instance.close();
		Player.Frames(40);
		Assert.Equal((2, 2, 1), (shown, hidden, loads));
	}

	[Fact]
	public void APurchaseGrantsNothingUnpaidAndOnceWhenATestPaysIt()
	{
		var vo = Start();
		Run("call ItemView.create 2 True True", "frames 5", "call MoneyItemRender.onClickBuy", "frames 2");
		Assert.Equal(0, vo.gems);
		// The finally block resets the static flag, so a failing step cannot leave later tests
		// with paid purchases.
		StandInBilling.testPaysPurchases = true;
		try
		{
			Run("call MoneyItemRender.onClickBuy", "frames 2", "call PackView.create", "frames 2", "call PackView.buy", "frames 10");
		}
		finally
		{
			StandInBilling.testPaysPurchases = false;
		}
		// The gems are 30 + 250 = 280, the two paid products' amounts, and the pack adds 15000
		// coins. The earlier unpaid click added nothing.
		Assert.Equal((280, 486 + 15000), (vo.gems, vo.coin));
		// The pack also puts items 12, 16, 17 and 202 into use and turns on no-ads and fast energy
		// recovery.
		Assert.Equal(new[] { 12, 16, 17, 202 }, vo.usingItems.Select(i => i.itemID).OrderBy(i => i));
		Assert.True(Cookie.noAds && vo.energyRecoverFast);
	}

	[Fact]
	public void APaidProductGrantsWhatItsIdStandsFor()
	{
		var vo = Career.New(45);
		// The command maps each product id straight to its grant, without the host or the billing.
		new HandlePurchaseSuccessCommand().excute("no_energy_limit");
		new HandlePurchaseSuccessCommand().excute("shoes_free_rewind");
		new HandlePurchaseSuccessCommand().excute("gems_100");
		Assert.True(vo.haveNoLimitEnergyItem);
		// The start time is compared to 3 decimal places against the timer's current local
		// seconds.
		Assert.Equal(GMTTimer.instance.nowLocalSeconds, vo.noLimitEnergyStartTime, 3);
		Assert.Equal((19, 100), (vo.usingItems.Single().itemID, vo.gems));
	}

	[Fact]
	public void EnergyCostsMoreCoinsInHarderLeagues()
	{
		var vo = Start();
		vo.energy = 2;
		Run("call AddEnergyView.create", "frames 2");
		// The price of one energy follows the league index: 50, 100 and 150 coins for 10015_3, _2
		// and _1.
		foreach (var (league, price) in new[] { ("10015_3", 50), ("10015_2", 100), ("10015_1", 150) })
		{
			vo.myLeagueIndex = league;
			int coins = vo.coin;
			Run("call AddEnergyView.onAdd1");
			Assert.Equal(coins - price, vo.coin);
			// Energy is reset to 2 on each pass, so every purchase has room.
			vo.energy = 2;
		}
	}

	[Fact]
	public void OnlyOneItemOfAUseTypeIsInUse()
	{
		var vo = Career.New(45);
		foreach (int id in new[] { 101, 102, 201, 1, 2 })
		{
			vo.addItem(id);
			vo.addUsingItem(id);
		}
		// Using 102 displaces 101, while 201, 1 and 2 keep their places. That leaves four items in
		// use out of five bought.
		Assert.Equal(new[] { 1, 2, 102, 201 }, vo.usingItems.Select(i => i.itemID).OrderBy(i => i));
		Assert.Equal(5, vo.boughtItems.Count);
	}

	[Fact]
	public void ItemsRunOutByRoundsOrByTime()
	{
		var vo = Career.New(45);
		int expired = 0;
		LeagueSession.instance.onItemExpire += () => expired++;
		vo.addItem(101);
		vo.addUsingItem(101);
		vo.addFreeItem(13, 0);
		vo.addUsingItem(13);
		// Item 101 runs by rounds. Item 13, given free, runs by time: a day of 86400 seconds, or
		// 86399 if a second ticks by.
		Assert.InRange(vo.boughtItems.Single(i => i.itemID == 13).leftTime, 86399, 86400);
		// a round a frame apart (an item used again at the same time is one whose clock went back)
		for (int i = 0; i < 4; i++, Player.Frame()) new UpdateUsingItemCommand().excute(false);
		// After four rounds, 101 (boughtItems[0], added first) has one round left, both items are
		// in use and nothing has expired.
		Assert.Equal((1, 2, 0), (vo.boughtItems[0].leftRounds, vo.usingItems.Count, expired));
		new UpdateUsingItemCommand().excute(false);
		Player.Frame();
		// The fifth round expires 101 and fires onItemExpire once.
		Assert.Equal((13, 1), (vo.usingItems.Single().itemID, expired));

		// Moving 13's start back a day uses up its time on the next update, which empties the
		// bought list and fires a second expire event.
		vo.boughtItems.Single().startTime -= TimeUtil.SECONDS_IN_DAY;
		new UpdateUsingItemCommand().excute(false);
		Assert.Equal((0, 2), (vo.boughtItems.Count, expired));
	}
}
