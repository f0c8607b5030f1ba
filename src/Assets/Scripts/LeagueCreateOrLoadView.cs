/*
 * A menu starts a new league, loads a saved slot or continues the last league. Start sets league
 * mode and fills in the continue button. Each action slides the panels out and blocks input. After
 * hideDuration it opens the next view and destroys itself; close returns to StartScene instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class LeagueCreateOrLoadView : MonoBehaviour
{
	public LeagueCreateOrLoadView()
	{
	}

	public static LeagueCreateOrLoadView create()
	{
		GameObject o = Resources.Load<GameObject>("ui/league/LeagueCreateOrLoadView");
		GameObject go = Object.Instantiate(o);
		LeagueCreateOrLoadView p = go.GetComponent<LeagueCreateOrLoadView>();
		return p;
	}

	/// <summary>
	/// Seconds to wait for the slide-out before switching views.
	/// </summary>
	float hideDuration = 1f;

	private void Start()
	{
		GameSession.mode = GameMode.LEAGUE;
		// Without a last used league, continue is hidden and load is disabled.
		if (string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName))
		{
			transform.Find("Panel/continueBtn").GetComponent<Button>().interactable = false;
			transform.Find("Panel/loadBtn").GetComponent<Button>().interactable = false;
			transform.Find("Panel/continueBtn").gameObject.SetActive(false);
		}
		else
		{
			LeagueStatusVO statusVO = CookieForLeague.getLeagueData(CookieForLeague.lastUsedLeagueName);
			if (statusVO != null)
			{
				TeamVO team = TeamsConfigProxy.instance.getTeamVOByID(statusVO.myTeam);
				if (team != null)
				{
					// The round is clamped to the league's totalRounds, so round 39 in a 38-round
					// league shows 38; a retired player's text is replaced by the retired label.
					transform.Find("Panel/continueBtn/infoTxt").GetComponent<Text>()
						.text = statusVO.myPlayerName + "  " +
								LM.getText("roundAndSeasonInfo", statusVO.season,
									Mathf.Min(statusVO.round, LeagueConfProxy.instance.getLeagueVOByIndex(statusVO.myTeamStatus.leagueIndex).totalRounds));
					if (statusVO.retired)
						transform.Find("Panel/continueBtn/infoTxt").GetComponent<Text>().text =
							LM.getText("retired");
				}
			}
		}
	}

	public void onNew()
	{
		DelayCall.call(p =>
		{
			new StartChallengeCommand().excute(1);
			Destroy(this.gameObject);
		}, hideDuration);
		hide(SlideDirection.leftToRight);
	}

	public void onLoad()
	{
		DelayCall.call(p =>
		{
			ChooseDataSlotView.create(true);
			Destroy(this.gameObject);
		}, hideDuration);
		hide(SlideDirection.leftToRight);
	}

	public void onContinue()
	{
		// Continue does nothing when no league was last used.
		if (string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName))
			return;
		DelayCall.call(p =>
		{
			CookieForLeague.setCurrentLeauge(CookieForLeague.lastUsedLeagueName);
			LeagueMainView.create();
			Destroy(this.gameObject);
		}, hideDuration);
		hide(SlideDirection.leftToRight);
	}

	public void hide(SlideDirection dir)
	{
		var p = GetComponentsInChildren<UISlideEffect>();
		for (int i = 0; i < p.Length; i++)
		{
			// Bottom-to-top effects hide with their own direction; all others slide in the given
			// direction.
			if (p[i].showEffect != SlideDirection.bottomToTop)
			{
				p[i].hide(dir, false);
			}
			else
				p[i].hide(false);
		}
		// Turning off raycasting blocks further clicks while the delayed switch is pending.
		GetComponentInParent<GraphicRaycaster>().enabled = false;
	}

	public void close()
	{
		hide(SlideDirection.rightToLeft);
		DelayCall.call(p =>
		{
			Destroy(gameObject);
			SceneManager.LoadScene("StartScene");
		}, hideDuration);
	}
}
