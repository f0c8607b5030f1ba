/*
 * Level-up panel for spending skill points on five skills, power, spin, drop, volly and dribble,
 * each capped at 100. refreshView shows the level, picks which skill rows to show, sets the
 * buttons and tweens the sliders. addSkill adds 5 points, moves lastAddSKillDex on through 0–4,
 * saves and refreshes. When no points remain or every skill is full, the panel blocks input and
 * closes. Closing navigates after a delay and then destroys the view. The static instance is set
 * in Awake and cleared in OnDestroy.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AssignSkillView : MonoBehaviour
{
	public static AssignSkillView instance;

	/// <summary>
	/// When set, close opens EventView instead of loading LeagueScene.
	/// </summary>
	public bool backToEventView;

	private bool _destroyed;

	/// <summary>
	/// Only the first refresh delays the slider tween, by 0.8 seconds.
	/// </summary>
	private bool _isFirstRefresh = true;

	public static AssignSkillView create()
	{
		GameObject original = Resources.Load<GameObject>("ui/league/AssignSkillView");
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
		AssignSkillView component = gameObject.GetComponent<AssignSkillView>();
		return component;
	}

	private void Awake()
	{
		AssignSkillView.instance = this;
	}

	private void Start()
	{
		this.refreshView();
		SoundManager.playSound(SoundManager.instance.assignSkill, 0.1f, 0.75f, 1f);
		AM.instance.logEvent("playerLvUp", ExpUtil.currentLevel.ToString(), null);
	}

	private void refreshView()
	{
		LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
		// lastAddSKillDex is clamped into 0–4, the range that needShow and the rotation in
		// addSkill use.
		if (currentLeagueData.lastAddSKillDex < 0)
		{
			currentLeagueData.lastAddSKillDex = 0;
		}
		if (currentLeagueData.lastAddSKillDex > 4)
		{
			currentLeagueData.lastAddSKillDex = 4;
		}
		int enableSkills = StatisticsUtil.enableSkills;
		Transform buffUI = base.transform.Find("Panel/ItemBuffUI");
		base.transform.Find("Panel/levelUp/icon/Text").GetComponent<TextMeshProUGUI>().text = ExpUtil.currentLevel.ToString();
		int shownSkills = 0;
		// Labels all five rows. Only when points remain does it set each row's visibility from
		// needShow; otherwise the rows keep their current active state.
		for (int i = 0; i < 5; i++)
		{
			buffUI.GetChild(i).GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("skill" + (i + 1));
			bool show = this.needShow(i);
			if (enableSkills > 0)
			{
				buffUI.GetChild(i).gameObject.SetActive(show);
				if (show)
				{
					shownSkills++;
				}
			}
		}
		// Tops up to two shown rows with the first hidden rows below 100, in index order. Example:
		// lastAddSKillDex=3 and dribble=100, so needShow shows only volly; this loop then adds
		// power (index 0) if it is below 100.
		for (int j = 0; j < 5; j++)
		{
			if (shownSkills >= 2 || enableSkills <= 0)
			{
				break;
			}
			if (!buffUI.GetChild(j).gameObject.activeSelf)
			{
				if (this.getSkillByDex(j) < 100)
				{
					buffUI.GetChild(j).gameObject.SetActive(true);
					shownSkills++;
				}
			}
		}
		buffUI.GetChild(0).GetComponentInChildren<Button>().interactable = (currentLeagueData.skill.power < 100 && enableSkills > 0);
		buffUI.GetChild(1).GetComponentInChildren<Button>().interactable = (currentLeagueData.skill.spin < 100 && enableSkills > 0);
		buffUI.GetChild(2).GetComponentInChildren<Button>().interactable = (currentLeagueData.skill.drop < 100 && enableSkills > 0);
		buffUI.GetChild(3).GetComponentInChildren<Button>().interactable = (currentLeagueData.skill.volly < 100 && enableSkills > 0);
		buffUI.GetChild(4).GetComponentInChildren<Button>().interactable = (currentLeagueData.skill.dribble < 100 && enableSkills > 0);
		// The tween is skipped if the view was destroyed during the delay.
		DelayCall.call(delegate
		{
			if (!this._destroyed)
			{
				this.tweenToValue(buffUI.GetChild(0).GetComponentInChildren<Slider>(), currentLeagueData.skill.power);
				this.tweenToValue(buffUI.GetChild(1).GetComponentInChildren<Slider>(), currentLeagueData.skill.spin);
				this.tweenToValue(buffUI.GetChild(2).GetComponentInChildren<Slider>(), currentLeagueData.skill.drop);
				this.tweenToValue(buffUI.GetChild(3).GetComponentInChildren<Slider>(), currentLeagueData.skill.volly);
				this.tweenToValue(buffUI.GetChild(4).GetComponentInChildren<Slider>(), currentLeagueData.skill.dribble);
			}
		}, (!this._isFirstRefresh) ? 0f : 0.8f, null);
		this._isFirstRefresh = false;
		// Once every skill is full, the first two rows are shown, the level is marked as shown,
		// input is blocked, and the panel closes after 3 seconds.
		if (StatisticsUtil.enableSkills > 0 && StatisticsUtil.isSKillFull)
		{
			buffUI.GetChild(0).gameObject.SetActive(true);
			buffUI.GetChild(1).gameObject.SetActive(true);
			CookieForLeague.currentLeagueData.lastLevelShowed = ExpUtil.currentLevel;
			base.GetComponent<GraphicRaycaster>().enabled = false;
			DelayCall.call(delegate
			{
				this.close();
			}, 3f, null);
		}
	}

	/// <summary>
	/// Maps a row index to its skill value; any index outside 0–4 gives 0.
	/// </summary>
	private int getSkillByDex(int dex)
	{
		LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
		if (dex == 0)
		{
			return currentLeagueData.skill.power;
		}
		if (dex == 1)
		{
			return currentLeagueData.skill.spin;
		}
		if (dex == 2)
		{
			return currentLeagueData.skill.drop;
		}
		if (dex == 3)
		{
			return currentLeagueData.skill.volly;
		}
		if (dex == 4)
		{
			return currentLeagueData.skill.dribble;
		}
		return 0;
	}

	/// <summary>
	/// True when dex is one of the pair (L, L+1), with 4 wrapping to 0, where L is lastAddSKillDex
	/// and values at or below 0 count as 0 and at or above 4 count as 4, and that skill is below
	/// 100. Example: L=4 selects dribble and power.
	/// </summary>
	private bool needShow(int dex)
	{
		int lastAddSKillDex = CookieForLeague.currentLeagueData.lastAddSKillDex;
		if (lastAddSKillDex <= 0)
		{
			if (dex == 0 || dex == 1)
			{
				if (this.getSkillByDex(dex) < 100)
				{
					return true;
				}
			}
		}
		if (lastAddSKillDex == 1)
		{
			if (dex == 1 || dex == 2)
			{
				if (this.getSkillByDex(dex) < 100)
				{
					return true;
				}
			}
		}
		if (lastAddSKillDex == 2)
		{
			if (dex == 2 || dex == 3)
			{
				if (this.getSkillByDex(dex) < 100)
				{
					return true;
				}
			}
		}
		if (lastAddSKillDex == 3)
		{
			if (dex == 3 || dex == 4)
			{
				if (this.getSkillByDex(dex) < 100)
				{
					return true;
				}
			}
		}
		if (lastAddSKillDex >= 4)
		{
			if (dex == 4 || dex == 0)
			{
				if (this.getSkillByDex(dex) < 100)
				{
					return true;
				}
			}
		}
		return false;
	}

	private void tweenToValue(Slider slider, int skill)
	{
		// The duration is skill/20*0.8 clamped to 0.3–0.8 s: skill 10 takes 0.4 s, and 20 or more
		// takes 0.8 s. The slider shows skill/100.
		float duration = Mathf.Clamp((float)skill / 20f * 0.8f, 0.3f, 0.8f);
		slider.GetComponent<Slider>().DOValue((float)skill / 100f, duration, false);
	}

	private void OnDestroy()
	{
		this._destroyed = true;
		AssignSkillView.instance = null;
	}

	/// <summary>
	/// Does nothing when enableSkills is 0 or less. The value is clamped after adding, so 98
	/// becomes 103 and then 100.
	/// </summary>
	public void addSkill(int dex)
	{
		int enableSkills = StatisticsUtil.enableSkills;
		if (enableSkills <= 0)
		{
			return;
		}
		int points = 5;
		bool added = false;
		LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
		if (dex == 0 && currentLeagueData.skill.power < 100)
		{
			currentLeagueData.skill.power += points;
			if (currentLeagueData.skill.power > 100)
			{
				currentLeagueData.skill.power = 100;
			}
			added = true;
		}
		if (dex == 1 && currentLeagueData.skill.spin < 100)
		{
			currentLeagueData.skill.spin += points;
			if (currentLeagueData.skill.spin > 100)
			{
				currentLeagueData.skill.spin = 100;
			}
			added = true;
		}
		if (dex == 2 && currentLeagueData.skill.drop < 100)
		{
			currentLeagueData.skill.drop += points;
			if (currentLeagueData.skill.drop > 100)
			{
				currentLeagueData.skill.drop = 100;
			}
			added = true;
		}
		if (dex == 3 && currentLeagueData.skill.volly < 100)
		{
			currentLeagueData.skill.volly += points;
			if (currentLeagueData.skill.volly > 100)
			{
				currentLeagueData.skill.volly = 100;
			}
			added = true;
		}
		if (dex == 4 && currentLeagueData.skill.dribble < 100)
		{
			currentLeagueData.skill.dribble += points;
			if (currentLeagueData.skill.dribble > 100)
			{
				currentLeagueData.skill.dribble = 100;
			}
			added = true;
		}
		if (added)
		{
			Debug.Log("add skill " + dex);
			// The rotation moves on only when points were added, wrapping from 5 to 0, so the next
			// refresh offers the following pair.
			currentLeagueData.lastAddSKillDex++;
			if (currentLeagueData.lastAddSKillDex >= 5)
			{
				currentLeagueData.lastAddSKillDex = 0;
			}
			CookieForLeague.saveCurrentLeague();
			this.refreshView();
			SoundManager.playSound(SoundManager.instance.loading, 0f, 1f, 1f);
		}
		// Checked after adding: once enableSkills is 0 or less or every skill is full, raycasts
		// are blocked against further clicks and the panel closes after 1 second.
		if (StatisticsUtil.enableSkills <= 0 || StatisticsUtil.isSKillFull)
		{
			base.GetComponent<GraphicRaycaster>().enabled = false;
			DelayCall.call(delegate
			{
				this.close();
			}, 1f, null);
		}
	}

	private void close()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
		// The panel zooms out and slidingUI runs at once. After 1 second the view is destroyed,
		// and, unless AUTO_PLAY is set, the scene changes first.
		base.transform.Find("Panel").GetComponent<UIZoomEffect>().hide(false);
		DelayCall.call(delegate
		{
			if (!GameConfig.AUTO_PLAY)
			{
				if (this.backToEventView)
				{
					EventView.create();
				}
				else
				{
					SceneManager.LoadScene("LeagueScene");
				}
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}, 1f, null);
		LeagueSession.instance.slidingUI();
	}

	/// <summary>
	/// Help text key uses the 1-based skill number, so dex 0 reads skillTuto1.
	/// </summary>
	public void showHelp(int dex)
	{
		Alert.create(LM.getText("skillTuto" + (dex + 1)), null, null, false);
	}

	public void onFaq()
	{
		SkillFaqView.create();
	}
}
