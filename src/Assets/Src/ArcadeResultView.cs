/*
 * Result panel for an arcade run, made from a resource prefab, that raises the stored best
 * training goals, shows the score and the coin award, and routes to the menu, a new run, the
 * leaderboard or a reward ad. Start works out the coins, except in practice mode, and credits them
 * after one second, while refreshCoin counts the label up to _coins. onAd credits a fixed bonus
 * and adds it to _coins, so the count-up goes on from the shown value and OnDestroy's hint reports
 * the total. _destroyed stops the ad callback from acting after the view is gone.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ArcadeResultView : MonoBehaviour
{
	/// <summary>
	/// Bonus credited for each reward ad watched from this panel.
	/// </summary>
	private const int watchAdAwardCoins = 100;

	/// <summary>
	/// Coins this screen has awarded; refreshCoin tweens the label to it, and OnDestroy reports it
	/// in a hint.
	/// </summary>
	private int _coins;

	private bool _destroyed;

	public static ArcadeResultView create()
	{
		GameObject original = Resources.Load<GameObject>("ui/ArcadeResultView");
		GameObject gameObject = Object.Instantiate<GameObject>(original);
		return gameObject.GetComponent<ArcadeResultView>();
	}

	private void Start()
	{
		LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
		// Only ever raises the stored best, so a weaker run leaves it unchanged.
		if (currentLeagueData.bestTrainGoals < GameSession.goalNum)
		{
			currentLeagueData.bestTrainGoals = GameSession.goalNum;
		}
		base.transform.Find("Panel/coin/coinTxt").GetComponent<TextMeshProUGUI>().text = _coins.ToString();
		base.transform.Find("Panel/top/scoreTxt").GetComponent<TextMeshProUGUI>().text = GameSession.goalNum.ToString();
		bool haveRewardAds = ShowAwardADCommand.haveRewardAds;
		if (!haveRewardAds)
		{
			base.transform.Find("Panel/coin/video").gameObject.SetActive(false);
		}
		if (GameSession.goalNum == 0)
		{
			base.transform.Find("Panel/btns/uploadBtn").gameObject.SetActive(false);
		}
		if (!LeagueSession.instance.isPracticeForCoinKick)
		{
			_coins = CalCoinKickUtil.getCoinByGoals(GameSession.goalNum);
			refreshCoin(0.85f);
			// The coins are credited after one second, while the label count-up starts after 0.85
			// seconds.
			DelayCall.call(delegate
			{
				CoinUtil.changeCoin(_coins, true);
				LeagueSession.instance.onCoinChange();
			}, 1f, null);
			base.transform.Find("Panel/practiceHint").gameObject.SetActive(false);
		}
		else
		{
			// In practice mode nothing is awarded, so the coin row is hidden and OnDestroy shows
			// no hint.
			_coins = 0;
			base.transform.Find("Panel/coin").gameObject.SetActive(false);
			base.transform.Find("Panel/practiceHint").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Starts from whatever number the label shows (0 if it does not parse) and tweens an integer
	/// to _coins. The duration is _coins/30 clamped to 0.2–0.6 s: 12 coins take 0.4 s, and 100
	/// coins take 0.6 s.
	/// </summary>
	private void refreshCoin(float delay = 0f)
	{
		TextMeshProUGUI coinTxt = base.transform.Find("Panel/coin/coinTxt").GetComponent<TextMeshProUGUI>();
		int num = 0;
		int.TryParse(coinTxt.text, out num);
		float duration = Mathf.Clamp((float)_coins / 30f, 0.2f, 0.6f);
		Tweener T = DOTween.To(() => num, delegate(int p)
		{
			num = p;
			coinTxt.text = num.ToString();
		}, _coins, duration).SetDelay(delay);
		// During the first 40% of the tween, every fourth update plays a sound whose pitch rises
		// by 0.0001 per update.
		if (_coins > 0)
		{
			int pitchIndex = 0;
			T.OnUpdate(delegate
			{
				if (T != null && T.ElapsedPercentage() < 0.4f)
				{
					int previousIndex = pitchIndex;
					pitchIndex = previousIndex + 1;
					if (previousIndex % 4 == 0)
					{
						SoundManager.playSound(SoundManager.instance.woong, 0f, 0.8f, 1f + 0.0001f * (float)pitchIndex);
					}
				}
			});
		}
	}

	public void onMenu()
	{
		hide();
		SceneManager.LoadScene("LeagueScene");
	}

	/// <summary>
	/// The button is disabled before submitting so the score cannot be sent twice at once;
	/// onSetScore enables it again only on failure.
	/// </summary>
	public void uploadScore()
	{
		if (GPlayService.instance == null)
		{
			Debug.LogWarning("Google play service is not exists");
			return;
		}
		if (!GPlayService.instance.isReady)
		{
			ConnectGPlayAlert.create();
			return;
		}
		base.transform.Find("Panel/btns/uploadBtn").GetComponent<Button>().interactable = false;
		GPlayService.instance.SubmitScore("ARC_CAN_BE_ANY_STING", GameSession.goalNum, delegate(bool p)
		{
			onSetScore(p);
		});
	}

	private void onSetScore(bool sucess)
	{
		if (sucess)
		{
			GameHint.create(LM.getText("scoreUploadSucess"), Color.green);
			base.transform.Find("Panel/btns/uploadBtn").GetComponent<Button>().interactable = false;
		}
		else
		{
			GameHint.create(LM.getText("scoreUploadFail"), Color.red);
			base.transform.Find("Panel/btns/uploadBtn").GetComponent<Button>().interactable = true;
		}
	}

	public void showLeaderboard()
	{
		if (GPlayService.instance == null)
		{
			Debug.LogWarning("Google play service is not exists");
			return;
		}
		if (!GPlayService.instance.isReady)
		{
			ConnectGPlayAlert.create();
			return;
		}
		GPlayService.instance.ShowLeaderBoard("ARC_CAN_BE_ANY_STING");
	}

	public void onAd()
	{
		bool haveRewardAds = ShowAwardADCommand.haveRewardAds;
		if (!haveRewardAds)
		{
			Alert.create(LM.getText("noAdsForNow"), null, null, false);
			return;
		}
		base.transform.Find("Panel/coin/video").gameObject.SetActive(false);
		// The bonus is credited only if the view still exists when the ad finishes, and the label
		// then counts on from its current value.
		new ShowAwardADCommand().excute(delegate
		{
			if (!_destroyed)
			{
				CoinUtil.changeCoin(watchAdAwardCoins, true);
				LeagueSession.instance.onCoinChange();
				_coins += watchAdAwardCoins;
				refreshCoin(0.15f);
			}
		}, 0.5f);
	}

	public void share()
	{
	}

	private void OnDestroy()
	{
		if (_coins > 0)
		{
			GameHint.create(LM.getText("coinsadd_", new object[]
			{
				_coins
			}), Color.yellow);
		}
		_destroyed = true;
	}

	private void hide()
	{
		Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Resets lives before reloading the kick scene for a new run.
	/// </summary>
	public void onContinue()
	{
		GameSession.resetLife();
		SceneManager.LoadScene("KickScene");
	}
}
