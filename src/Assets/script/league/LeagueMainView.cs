/*
 * Drives the league hub screen: it shows the player's next match, season stats and the buttons
 * that lead to every other league screen. Awake keeps one live instance and sets up energy and the
 * top bar only for that first one. Start marks the session as league mode, runs the pre-round cup
 * simulation, then fills the view. Each navigation handler queues its target view for hideDuration
 * seconds later and calls onClose, so the next screen appears as this one finishes hiding. The
 * shared _isHide flag stops a second handler from running once closing has begun.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameLogic;
using DG.Tweening;
using TMPro;

public class LeagueMainView: MonoBehaviour
{
	/// <summary>
	/// Set by the first instance's Awake and cleared in OnDestroy only when it still points at that
	/// object.
	/// </summary>
	public static LeagueMainView instance;
	public Button transferBtn;
	public Button startBtnBig;
	public List<Sprite> buffIcons = new List<Sprite> ();
	public LeagueKitsView kitView;

	[SerializeField]
	private Slider expirienceSlider;

	/// <summary>
	/// Set only by onClose and never cleared, since the object is destroyed soon after; every
	/// handler returns early while it is true.
	/// </summary>
	private bool _isHide;
	/// <summary>
	/// Seconds the hide effects run before onClose destroys the object; handlers delay the next
	/// view by the same amount.
	/// </summary>
	private float hideDuration = 0.96f;
	public static LeagueMainView create(){
		GameObject prefab = Resources.Load<GameObject> ("ui/league/LeagueMainView");
		GameObject go = Instantiate (prefab) as GameObject;
		LeagueMainView view = go.GetComponent<LeagueMainView> ();
		return view;
	}

	void Awake ()
	{
		// A second copy destroys itself here, and its OnDestroy leaves the live instance in place.
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			EnergyControler.init();
			TopMainView.create();
		}
	}

	void Start ()
	{
		GameSession.mode = GameMode.LEAGUE;
		// Runs before refreshView, so the first fill reads data only after this command has
		// executed.
		new SimulateNoMeCupsBeforeRoundCommand ().excute (true);
		refreshView ();
	}

	public void refreshView ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		Transform panelTransform = transform.Find ("Panel/nextMatch/info");
		// The encounter for the player's team in the current round; null means the team has no
		// match this round.
		EncounterVO nextMatch = AllEncounterUtil.getEncounterVO (vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
		if (nextMatch != null) {
			kitView.setKit ();
			panelTransform.Find ("t1/team1Txt").GetComponent<Text> ().text = TeamsConfigProxy.instance.getTeamVOByID (nextMatch.team1).name;
			panelTransform.Find ("t2/team2Txt").GetComponent<Text> ().text = TeamsConfigProxy.instance.getTeamVOByID (nextMatch.team2).name;
			// League matches label both teams with their table order; cup matches clear those
			// labels and fill them again only during the group stage.
			if (nextMatch.isLeague) {
				panelTransform.Find ("t1/posTxt").GetComponent<Text> ().text = LM.getText ("order") + ":" + StatisticsUtil.getTeamOrder (nextMatch.team1);
				panelTransform.Find ("t2/posTxt").GetComponent<Text> ().text = LM.getText ("order") + ":" + StatisticsUtil.getTeamOrder (nextMatch.team2);
				panelTransform.Find ("Panel/timeTxt").GetComponent<Text> ().text = LeagueConfProxy.instance.getLeagueVOByIndex (nextMatch.leagueIndex).name + " " + LM.getText ("round_", vo.round);
			} else {
				panelTransform.Find ("t1/posTxt").GetComponent<Text> ().text = "";
				panelTransform.Find ("t2/posTxt").GetComponent<Text> ().text = "";
				CupStatusVO cvo = CupSimulator.getCupStatusVO (nextMatch.cupID);
				panelTransform.Find ("Panel/timeTxt").GetComponent<Text> ().text = CupConfProxy.instance.getCupVO (cvo.cupID).name + " " + CupSimulator.getRoundName (cvo, cvo.round, false);
				// In the second leg of a knockout tie, each team name gets the goals from the last
				// recorded round, chosen by whether that team was rr.myTeam. For example, if
				// rr.myTeam is team2 and the record is 2 to 1 for it, team1 shows " (1)" and team2
				// shows " (2)". simpleRoundRecords must not be empty here.
				if (CupSimulator.isSecondRoundInKnouts(cvo.round,cvo)) {
					TeamStatusVO tvo = CupSimulator.myTeamStatus (nextMatch.cupID);
					SimpleRoundRecords rr = tvo.simpleRoundRecords [tvo.simpleRoundRecords.Count - 1];
					panelTransform.Find ("t1/team1Txt").GetComponent<Text> ().text += " (" + (nextMatch.team1 == rr.myTeam ? rr.myTeamGoals : rr.opponentGoals) + ")";
					panelTransform.Find ("t2/team2Txt").GetComponent<Text> ().text += " (" + (nextMatch.team2 == rr.myTeam ? rr.myTeamGoals : rr.opponentGoals) + ")";
				} else {
					// Rounds up to totalRoundsInGroupStage count as group-stage rounds.
					if (cvo.round <= cvo.info.totalRoundsInGroupStage) {
						panelTransform.Find ("t1/posTxt").GetComponent<Text> ().text = LM.getText ("order") + ":" + CupSimulator.getTeamOrderInGroupStage (nextMatch.team1, cvo);
						panelTransform.Find ("t2/posTxt").GetComponent<Text> ().text = LM.getText ("order") + ":" + CupSimulator.getTeamOrderInGroupStage (nextMatch.team2, cvo);
					}
				}
			}
			panelTransform.gameObject.SetActive (true);
		} else {

			// With no match and everything finished, the start button shows only if a next
			// contract exists, otherwise the transfer button. If cups or the season are still
			// running, SkipNoMeRound gets refreshView as its callback, so the view fills again
			// after the skip.
			if (CupSimulator.isAllCupEnd && vo.isAllSeasonEnd) {
				panelTransform.gameObject.SetActive (false);
				startBtnBig.gameObject.SetActive(vo.nextContract != null);
				transferBtn.gameObject.SetActive(vo.nextContract == null);
			} else {
				SkipNoMeRound.create (refreshView);
			}
		}

		if (CupSimulator.isAllCupEnd && vo.isAllSeasonEnd 
			&& vo.nextContract != null) {
			startBtnBig.GetComponentInChildren<TextMeshProUGUI> ().text = LM.getText ("nextSeason");
		}
		// Retirement overrides the button and panel state set above. onNextMatch then opens
		// RetireView instead of a match.
		if (vo.retired) {
			panelTransform.gameObject.SetActive (false);
			transferBtn.gameObject.SetActive (false);
			startBtnBig.gameObject.SetActive (true);
			startBtnBig.GetComponentInChildren<TextMeshProUGUI> ().text = LM.getText ("retired");
		}

		Transform topTransform = transform.Find ("Panel/top/Panel");
		topTransform.Find ("Name").GetComponent<TextMeshProUGUI> ().text = LM.getText ("name_", vo.myPlayerName);
		topTransform.Find ("Level/levelTxt").GetComponent<Text> ().text = ExpUtil.currentLevel.ToString();
		expirienceSlider.value = ExpUtil.getProgressToNextLevel();
		topTransform.Find ("Assists").GetComponent<TextMeshProUGUI> ().text = LM.getText ("assists_", vo.playerAssists);
		topTransform.Find ("Goals").GetComponent<TextMeshProUGUI>  ().text = LM.getText ("goals_", vo.playerGoals);
		topTransform.Find ("team/teamTxt").GetComponent<TextMeshProUGUI> ().text = TeamsConfigProxy.instance.getTeamVOByID (vo.myTeam).name + " " + LeagueConfProxy.instance.getLeagueVOByIndex (vo.myLeagueIndex).name + " " + vo.year;
		int star = TeamsConfigProxy.instance.getTeamVOByID (vo.myTeam).star;
		topTransform.GetComponentInChildren<TeamStarBar>().star = star;

		// The else branch resets the scales so that a repeated refreshView on the same object does
		// not keep a stale scale.
		if (UnityUIUtil.IsWideScreen ()) {
			panelTransform.localScale = new Vector3 (1.2f, 1f, 1f);
            Transform _buttonsTransform = transform.Find("Panel/btns");
            _buttonsTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            panelTransform.localScale = Vector3.one;
            Transform _buttonsTransform = transform.Find("Panel/btns");
            _buttonsTransform.localScale = Vector3.one;
        }
	}

	/// <summary>
	/// Same pattern as the other handlers: schedule the view, then start hiding.
	/// </summary>
	public void onMore ()
	{
		if (_isHide)
			return;
		DelayCall.call (delegate(object p) {
			MoreView.create ();
		}, hideDuration, null);
		onClose ();
	}

	public void onSchedule ()
	{
		if (_isHide)
			return;
		DelayCall.call (delegate(object p) {
			MailView.create ();
		}, hideDuration, null);
		onClose ();
	}

	public void onScorer ()
	{
		if (_isHide)
			return;
		DelayCall.call (delegate(object p) {
			ItemView.create (0, false, true);
		}, hideDuration, null);
		onClose ();
	}

	public void onLeaderBoard ()
	{
		if (_isHide)
			return;
		DelayCall.call (delegate(object p) {
			LeagueAndCupInfoView.create ();
		}, hideDuration, null);
		onClose ();
	}

	public void onCoinKick ()
	{
		if (_isHide)
			return;
		DelayCall.call (delegate(object p) {
			ActivityView.create ();
		}, hideDuration, null);
		onClose ();
	}

	public void onTranster ()
	{
		if (_isHide)
			return;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		onClose ();
		DelayCall.call (delegate(object p) {
			ContractListView.create ();
		}, hideDuration, null);
	}

	/// <summary>
	/// If any mail is unread before a match, MailHintView lets the player read mail through
	/// onSchedule or continue anyway. Without a next match the mail check is skipped.
	/// </summary>
	public void onNextMatch ()
	{
		if (_isHide)
			return;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo.retired) {
			RetireView.create ();
			return;
		}
		EncounterVO nextMatch = AllEncounterUtil.getEncounterVO (vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
		if (nextMatch != null) {
			if (vo.mails.Find (delegate(MailVO p) {
				return !p.readed;
			}) != null) {

				MailHintView.create(() => {
					onSchedule();
				},()=>{
					confirmStartNextMatch();
				});
				return;
			}
		}
		confirmStartNextMatch ();


	}

	/// <summary>
	/// Once the season and every cup have ended, the start button leads to the next season instead
	/// of a match. The encounter is looked up again inside the delayed callback and placed in
	/// LeagueSession for ConfirmNextMatchView.
	/// </summary>
	void confirmStartNextMatch() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        if (vo.isAllSeasonEnd && CupSimulator.isAllCupEnd)
        {
            onNextSeason();
			return;
		}

		onClose ();
		DelayCall.call (delegate(object p ) {
			EncounterVO nextMatch = AllEncounterUtil.getEncounterVO (vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
			LeagueSession.instance.evo = nextMatch;
            ConfirmNextMatchView.create();
		}, hideDuration, null);
	}

	/// <summary>
	/// Unread mail blocks the season change with an alert that leads to the schedule. On confirm,
	/// the 1.5 s delay is longer than hideDuration, so this object is destroyed and instance
	/// cleared before the new view's Awake runs the singleton check.
	/// </summary>
	void onNextSeason() {
		if (_isHide)
			return;
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo.mails.Find (delegate(MailVO p) {
			return !p.readed;
		}) != null) {
			Alert.create (LM.getText ("haveUnreadMail"), () => {
				onSchedule ();
			});
			return;
		}
		Alert.create(LM.getText("confirmNextSeason_"), ()=>{
			WorldSimulator.handleEndOfSeason();
			DelayCall.call(delegate(object p) 
				{
					create();
				}, 1.5f, null);
			onClose();
		}, null, true);
	}

	public void onReplay ()
	{
		if (_isHide)
			return;
		DelayCall.call (delegate(object p) {
			ReplayView.create ();
		}, hideDuration, null);
		onClose ();
	}

	public void onQuit ()
	{
		if (_isHide)
			return;
		// The view starts hiding before the quit command runs, and the start scene loads only
		// after the hide duration.
		QuitAlert.create (LM.getText ("quitConfirmAlert"), () => {
			onClose ();
			new QuitLeagueCommand ().excute ();
			DelayCall.call (delegate(object p) {
				SceneManager.LoadScene ("StartScene");
			}, hideDuration, null);
		}, null, true);
	}

	/// <summary>
	/// Turning off the GraphicRaycaster blocks further clicks right away. Every slide and zoom
	/// effect in the children is hidden, and the object is destroyed once they finish.
	/// </summary>
	public void onClose ()
	{
		_isHide = true;
		GetComponent<UnityEngine.UI.GraphicRaycaster> ().enabled = false;
		UISlideEffect[] ues = GetComponentsInChildren<UISlideEffect> ();
		for (int i = 0; i < ues.Length; i++) {
			ues [i].hide ();
		}
		UIZoomEffect[] uzs = GetComponentsInChildren<UIZoomEffect> ();
		for (int i = 0; i < uzs.Length; i++) {
			uzs [i].hide ();
		}
		DelayCall.call (delegate(object p) {
			Destroy (gameObject);
		}, hideDuration, null);
		LeagueSession.instance.slidingUI ();
	}

	/// <summary>
	/// Clearing instance only when it matches keeps a destroyed duplicate from wiping the live
	/// reference.
	/// </summary>
	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}


	int totalRounds {
		get {
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			LeagueVO leagueVO = LeagueConfProxy.instance.getLeagueVOByIndex (vo.myTeamStatus.leagueIndex);;
			return leagueVO.totalRounds;
		}
	}

	/// <summary>
	/// Expects a next match to exist; true opens team1 and false opens team2.
	/// </summary>
	public void onTeamInfo(bool homeTeam) {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		EncounterVO nextMatch = AllEncounterUtil.getEncounterVO (vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
		TeamInfoView.create (homeTeam ? nextMatch.team1 : nextMatch.team2, nextMatch.leagueIndex,nextMatch.cupID);
	}
}
