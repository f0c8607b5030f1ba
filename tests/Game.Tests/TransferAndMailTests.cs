/*
 * Tests the end-of-season transfers, the negotiating and signing of offers, the mail inbox with
 * its awards, and a contract's final award. The helpers build a career with Career, start the host
 * and drive views through TestGame.Run command lines. They then read texts out of the view
 * hierarchy. AtTheTransfers skips a whole season first, because offers are only made once the
 * season is over. The returned league data is the live object the views change, so later asserts
 * on it see each step.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class TransferAndMailTests
{
	/// <summary>
	/// Takes the first legacy Text under the path and falls back to TextMeshProUGUI, so rows built
	/// with either component can be read.
	/// </summary>
	static string Text(Component view, string path)
	{
		Transform t = view.transform.Find(path);
		Text[] texts = t.GetComponentsInChildren<Text>();
		return texts.Length > 0 ? texts[0].text : t.GetComponentInChildren<TextMeshProUGUI>().text;
	}

	/// <summary>
	/// Gives the team ids of the offer rows now in the scene; the tests treat index 0 as the top of
	/// the list.
	/// </summary>
	static List<int> Offers() => Object.FindObjectsOfType<ContractRenderWithOrder>().Select(r => ((PendingContractVO)r.data).team).ToList();

	// a career whose season and cups are over, on the hub (started from the title), the transfers open
	static LeagueStatusVO AtTheTransfers()
	{
		Career.New(45);
		Career.SkipSeason();
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70", "call LeagueMainView.onTranster", "frames 70");
		return CookieForLeague.currentLeagueData;
	}

	// the negotiating view on the offer shown, the salary asked that much higher; its answer
	static string Negotiate(int extraSalary)
	{
		Run("call ContractDetailView.confirmNegotiate", "frames 30");
		// The slider value is set directly and then onSliderChange is called, so the view takes
		// the value up as if the slider had been dragged.
		Object.FindObjectOfType<NegotiatingView>().salarySlider.value = extraSalary;
		Run("call NegotiatingView.onSliderChange", "call NegotiatingView.confirmNegotiate", "frames 160");
		string answer = Text(Object.FindObjectOfType<NegotiatingView>(), "Panel/nego/result/Text");
		// Closing goes back to the detail view, so Negotiate can be called again on the same or
		// the next offer.
		Run("call NegotiatingView.onClose", "frames 30");
		return answer;
	}

	[Fact]
	public void TheSeasonsOffersAreNegotiatedAndSignedAndTheNextSeasonStartsAtTheNewClub()
	{
		var vo = AtTheTransfers();
		// Before any expectation is set, my own club 45 is the first offer.
		Assert.Equal(45, Offers()[0]);

		// a club of my division that made no offer is set as expected: it offers, first in the list
		var clubs = StatisticsUtil.getTeamList("10015_3").Where(t => t.id != 45).ToList();
		// The club's star row is later addressed as TeamRenderWithStar#wish, the same index it has
		// in clubs.
		int wish = clubs.FindIndex(t => !Offers().Contains(t.id));
		Run("call ContractListView.onSet", "frames 5", "call TextRender#2.onClickRender", "frames 5",
			"call TeamRenderWithStar#" + wish + ".onClickRender", "frames 5", "call Alert.onOk", "frames 70");
		Assert.Equal(new[] { clubs[wish].id }, vo.expectTeams);
		Assert.Equal(clubs[wish].id, Offers()[0]);

		// the first offer, then the next one through the more view
		Run("call ContractRenderWithOrder.onClickRender", "frames 70", "call ContractMoreView.onNext", "frames 70");
		// After onNext the detail shows club 45 as "2/N", so the expected club is first and mine
		// second.
		Assert.Equal((45, "2/" + vo.pendingContracts.Count), (Object.FindObjectOfType<ContractDetailView>().pvo.team, Text(ContractMoreView.instance, "Panel/Text")));
		var own = vo.pendingContracts.Find(p => p.team == 45);
		// Asking exactly the gap to the ceiling is accepted; for example, with salary 100 and
		// maxSalary 150 the extra is 50, which gives 150.
		Assert.Equal("Offer accepted!", Negotiate(own.maxSalary - own.contract.salary));
		Assert.Equal("Accepted", Text(Object.FindObjectOfType<ContractDetailView>(), "Panel/Scaler/status"));
		Run("call ContractMoreView.onNext", "frames 70");
		var other = Object.FindObjectOfType<ContractDetailView>().pvo;
		// Asking 99 more of the next club first brings a new offer; asking again closes the talks
		// and hides the negotiate button.
		Assert.Equal("They made a new offer.", Negotiate(99));
		Assert.Equal("The negotiation is closed.", Negotiate(99));
		Assert.True(other.closed && !Object.FindObjectOfType<ContractDetailView>().transform.Find("Panel/Scaler/bottom/negoBtn").gameObject.activeSelf);

		// back to the accepted offer, signed; the hub's next season, after the season's mails are read
		Run("call ContractMoreView.onPrev", "frames 70", "call ContractDetailView.onOk", "frames 5", "call Alert.onOk", "frames 70");
		Assert.True(LeagueMainView.instance != null && ContractMoreView.instance == null);
		// The signed deal waits in nextContract, at maxSalary, until the next season begins.
		Assert.Equal((45, own.maxSalary), (vo.nextContract.team, vo.nextContract.contract.salary));
		Run("call LeagueMainView.onNextMatch", "frames 5");
		Assert.Equal("You have unread mail. Read it now?", Text(Alert.instance, "Panel/Text"));
		Run("call Alert.onOk", "frames 70");
		// Each mail is opened by its index so that none is left unread and the next match is no
		// longer blocked.
		for (int i = 0; i < vo.mails.Count; i++)
			Run("call MailRender#" + i + ".onClickRender");
		Run("call MailView.onBack", "frames 70", "call LeagueMainView.onNextMatch", "frames 5", "call Alert.onOk", "frames 100");
		// Season 2 starts at club 45 with the signed salary, and the offers and next contract are
		// cleared.
		Assert.Equal((2, 45, own.maxSalary), (vo.season, vo.myTeam, vo.myContract.salary));
		Assert.True(LeagueMainView.instance != null && vo.nextContract == null && vo.pendingContracts.Count == 0);
	}

	[Fact]
	public void TheInboxShowsTheMailsAndTheirAwardsAreTakenOnce()
	{
		var vo = Career.New(45);
		// Runs before the host starts, so the welcome mail is already waiting when the inbox is
		// first opened from the schedule.
		new HandleMailCommand().excute(true);
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70", "call LeagueMainView.onSchedule", "frames 70", "call MailRender.onClickRender");
		var view = Object.FindObjectOfType<MailView>();
		Assert.Equal(("Welcome gift", "Here are some gems to start your career.", "10"), (Text(view, "Panel/detail/title"), Text(view, "Panel/detail/Text"), Text(view, "Panel/detail/award/gem")));
		// Taking the award twice still gives 10 gems and disables the button.
		Run("call MailView.onGetAward", "call MailView.onGetAward");
		Assert.False(view.transform.Find("Panel/detail/award/getBtn").GetComponent<Button>().interactable);
		Run("call MailView.onBack", "frames 70");
		// Continuing from the title loaded the career, so the live data is read again.
		vo = CookieForLeague.currentLeagueData;
		Assert.Equal((10, 10), (vo.gems, int.Parse(Text(TopMainView.instance, "Panel/gem/gemTxt"))));

		// the third round's mail: boots for ten rounds
		Career.SkipUntil(() => vo.round >= 3);
		Run("call LeagueMainView.onSchedule", "frames 70", "call MailRender#0.onClickRender", "call MailView.onGetAward", "call MailView.onGetAward");
		Assert.Equal("Power Boots +10 rounds", Text(Object.FindObjectOfType<MailView>(), "Panel/detail/award/item/Text"));
		// The career is saved and then read back from slot 0, so the asserts check what was
		// written to disk.
		Career.Saved();
		var saved = CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0));
		Assert.True(saved.mails.All(m => m.readed && m.awardGot));
		Assert.Equal((10, 10), (saved.gems, saved.boughtItems.Single(b => b.itemID == 6).leftRounds));
	}

	[Fact]
	public void OnlyMyClubAndClubsOfMyDivisionOrTheNextAtMyLevelOffer()
	{
		Career.New(45);
		Host.Start();
		var warnings = new List<string>();
		Application.logMessageReceived += (m, st, t) => { if (t == LogType.Warning) warnings.Add(m); };
		Run("frames 5", "call StartPageView.onContinue", "frames 70", "call LeagueMainView.onTranster", "frames 70");
		// Before the season ends the transfers show no offers and log a warning instead.
		Assert.Empty(Offers());
		Assert.Contains("season is not end ,cant add team invitations", warnings);

		var vo = AtTheTransfers();
		Assert.True(Offers().Count > 2 && Offers().Distinct().Count() == Offers().Count);
		// Each offer is either mine or from an enabled league whose club needs no more than my
		// level and is not in degrade.
		Assert.All(Offers(), id => Assert.True(id == 45 || ContractUtil.isEnableLeague(WorldSimulator.getTeamLeagueIndex(id), false)
			&& TeamsConfigProxy.instance.getTeamVOByID(id).needPlayerLevel <= ExpUtil.currentLevel && !StatisticsUtil.isInDegrade(id)));

		// a club above my level cannot be expected; the view cancelled answers nothing
		Run("call ContractListView.onSet", "frames 5", "call TextRender#0.onClickRender", "frames 5", "call TeamRenderWithStar.onClickRender", "frames 5");
		Assert.True(Alert.instance == null);
		Run("call ChooseLeagueAndTeamView.onBack", "frames 5", "call ChooseLeagueAndTeamView.onBack", "frames 70");
		// Backing out twice closes the chooser and leaves no expected team.
		Assert.True(Object.FindObjectOfType<ChooseLeagueAndTeamView>() == null && vo.expectTeams.Count == 0);
	}

	[Fact]
	public void WithOneOpenOfferLeftThereIsNoNegotiating()
	{
		var vo = AtTheTransfers();
		// All offers but the first are closed, leaving exactly one open.
		vo.pendingContracts.Skip(1).ToList().ForEach(p => p.closed = true);
		Run("call ContractRenderWithOrder.onClickRender", "frames 70", "call ContractDetailView.confirmNegotiate", "frames 5");
		Assert.Equal("You need more than one open offer to negotiate.", Text(Alert.instance, "Panel/Text"));
		Assert.Null(Object.FindObjectOfType<NegotiatingView>());
	}

	[Fact]
	public void TheContractsFinalAwardIsPaidOnceWhenEveryExpectationIsMet()
	{
		var vo = Career.New(45);
		Career.SkipSeason();
		int coins = vo.coin;
		var easy = new ContractVO { teamOrder = 8, finalAward = 500 };
		var view = ContractResultView.create(easy);
		bool enabled = false;
		view.onBtnEnableCallBack = () => enabled = true;
		// continue is only taken once the view has enabled its button, which happens after its
		// animation frames.
		Career.FramesUntil(() => enabled);
		view.onContinue();
		// A second result view for the same met contract pays nothing more: coins rise by 500
		// once.
		ContractResultView.create(easy).onContinue();
		Assert.Equal((coins + 500, true, true), (vo.coin, vo.finishContract, vo.finalAwardGot));

		// The flag is reset so the second contract could be paid again; only the unmet goalNum of
		// 99 prevents it.
		vo.finalAwardGot = false;
		view = ContractResultView.create(new ContractVO { teamOrder = 8, goalNum = 99, finalAward = 500 });
		enabled = false;
		view.onBtnEnableCallBack = () => enabled = true;
		Career.FramesUntil(() => enabled);
		Assert.True(view.transform.Find("Panel/expection/goalNum/fail").gameObject.activeSelf);
		view.onContinue();
		Assert.Equal((coins + 500, false), (vo.coin, vo.finishContract));
	}
}
