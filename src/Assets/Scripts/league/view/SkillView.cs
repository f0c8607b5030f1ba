using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class SkillView : MonoBehaviour {
	private bool backToMoreView;
	private bool valueChanged;
	private bool _destroyed;
	private bool _isFirstRefresh = true;
	public SkillView() {
	}

	public static SkillView create(bool backToMoreView) {
		GameObject prefab = Resources.Load<GameObject>("ui/league/SKillView");
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		SkillView com = go.GetComponent<SkillView>();
		com.backToMoreView = backToMoreView;
		return com;
	}
	private void Start() {
		if(!this.backToMoreView
		   && TopMainView.instance != null) {
			Destroy(TopMainView.instance.gameObject);
		}
		refreshView();
		LeagueSession.instance.onItemViewShow += onItemViewShow;
		LeagueSession.instance.onItemViewHide += onItemViewHide;
	}
	private void refreshView() {
		transform.Find("bottom").gameObject.SetActive(backToMoreView);
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		int enableSkills = StatisticsUtil.enableSkills;
		transform.Find("Panel/title/nameTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("skill").ToUpper() + " " + Mathf.RoundToInt(statusVO.skill.total / 5f) + "/" + GameConfig.MAX_SKILL_POINTS / 5;
		Transform itemBuffUI = transform.Find("Panel/ItemBuffUI");
		bool havePower = false;
		bool haveSpin = false;
		bool haveDrop = false;
		bool haveVolly = false;
		bool haveDribble = false;
		CookieForLeague.currentLeagueData.usingItems.ForEach(p => {
			ShoesVO sv = ItemConfProxy.instance.getItemVOByID(p.itemID) as ShoesVO;
			if(sv != null
			   && sv.power) {
				havePower = true;
			}
			if(sv != null
			   && sv.spin) {
				haveSpin = true;
			}
			if(sv != null
			   && sv.drop) {
				haveDrop = true;
			}
			if(sv != null
			   && sv.volly) {
				haveVolly = true;
			}
			if(sv != null
			   && sv.dribble) {
				haveDribble = true;
			}
		});
		valueChanged = false;
		DelayCall.call(p => {
			if(!_destroyed) {
				tweenToValue(itemBuffUI.GetChild(0).Find("Slider2").GetComponentInChildren<Slider>(), havePower ? 100 : 0);
				tweenToValue(itemBuffUI.GetChild(1).Find("Slider2").GetComponentInChildren<Slider>(), haveSpin ? 100 : 0);
				tweenToValue(itemBuffUI.GetChild(2).Find("Slider2").GetComponentInChildren<Slider>(), haveDrop ? 100 : 0);
				tweenToValue(itemBuffUI.GetChild(3).Find("Slider2").GetComponentInChildren<Slider>(), haveVolly ? 100 : 0);
				tweenToValue(itemBuffUI.GetChild(4).Find("Slider2").GetComponentInChildren<Slider>(), haveDribble ? 100 : 0);
				tweenToValue(itemBuffUI.GetChild(0).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.power);
				tweenToValue(itemBuffUI.GetChild(1).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.spin);
				tweenToValue(itemBuffUI.GetChild(2).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.drop);
				tweenToValue(itemBuffUI.GetChild(3).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.volly);
				tweenToValue(itemBuffUI.GetChild(4).Find("Slider").GetComponentInChildren<Slider>(), statusVO.skill.dribble);
				if(valueChanged) {
					SoundManager.playSound(SoundManager.instance.loading);
				}
			}
		}, _isFirstRefresh ? 0.8f : 0.35f);
		_isFirstRefresh = false;
		itemBuffUI.GetChild(0).Find("add/icon").gameObject.SetActive(havePower);
		itemBuffUI.GetChild(1).Find("add/icon").gameObject.SetActive(haveSpin);
		itemBuffUI.GetChild(2).Find("add/icon").gameObject.SetActive(haveDrop);
		itemBuffUI.GetChild(3).Find("add/icon").gameObject.SetActive(haveVolly);
		itemBuffUI.GetChild(4).Find("add/icon").gameObject.SetActive(haveDribble);
		itemBuffUI.GetChild(0).Find("add/noItem").gameObject.SetActive(!havePower);
		itemBuffUI.GetChild(1).Find("add/noItem").gameObject.SetActive(!haveSpin);
		itemBuffUI.GetChild(2).Find("add/noItem").gameObject.SetActive(!haveDrop);
		itemBuffUI.GetChild(3).Find("add/noItem").gameObject.SetActive(!haveVolly);
		itemBuffUI.GetChild(4).Find("add/noItem").gameObject.SetActive(!haveDribble);
	}
	private void tweenToValue(Slider slider, int skill) {
		if(Mathf.Abs(slider.GetComponent<Slider>().value - skill / 100f) >= 0.005f) {
			valueChanged = true;
		}
		float duration = Mathf.Clamp(skill / 20f * 0.8f, 0.3f, 0.8f);
		slider.GetComponent<Slider>().DOValue(skill / 100f, duration);
	}
	public void close() {
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		transform.Find("Panel").GetComponent<UIZoomEffect>().hide(false);
		transform.Find("bottom").GetComponent<UISlideEffect>().hide(false);
		DelayCall.call(p => {
			if(this.backToMoreView) {
				MoreView.create();
			} else {
				SceneManager.LoadScene("LeagueScene");
			}
			Destroy(this.gameObject);
		}, 1f);
		LeagueSession.instance.slidingUI();
	}
	private void OnDestroy() {
		LeagueSession.instance.onItemViewShow -= onItemViewShow;
		LeagueSession.instance.onItemViewHide -= onItemViewHide;
		_destroyed = true;
	}
	private void onItemViewShow() {
		GetComponent<Canvas>().enabled = false;
		ItemView.instance.isBackToSkillView = true;
	}
	private void onItemViewHide() {
		GetComponent<Canvas>().enabled = true;
		GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<CanvasGroup>().DOFade(1, 0.5f);
		refreshView();
	}

	public void showHelp(int dex) {
	}
	public void onFaq() {
		SkillFaqView.create();
	}
	public void addItem(int dex) {
		Debug.Log(dex);
		ItemView itemView = ItemView.create(0, false, true);
		itemView.isBackToSkillView = true;
	}
}
