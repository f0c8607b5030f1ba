/*
 * Shows the shop with one list per tab. onSwitchTab shows one panel and its selected marker and
 * fills that list from the matching config proxy. Start also subscribes to item adds and expiries
 * and tells LeagueSession the shop is showing; OnDestroy undoes both. close slides the panels out
 * and tells the session. After hideDuration it destroys the view and may reload LeagueScene. While
 * canOnlyBuyCoinOrGem is set, only the money tab is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

//the shop: shoes (tab 0), boosts (tab 1), gems and coins (tab 2) and the other items (tab 3); the views under it hide while it shows
public class ItemView : MonoBehaviour {
	public static ItemView instance;

	public bool gemFirst;
	public bool isBackToSkillView;
	public bool isBackToReplayView;
	public bool isBackToEventView;
	public bool canOnlyBuyCoinOrGem;

	/// <summary>
	/// The index in lists is the tab number; the tab markers tab0 to tab3 follow the same order.
	/// </summary>
	static readonly string[] lists = { "Panel/shoes", "Panel/boosts", "Panel/money", "Panel/others" };
	int _tab;
	bool _closing;
	bool _destroyed;
	float hideDuration = 0.5f;

	/// <summary>
	/// The stored tab is applied in Start through onSwitchTab.
	/// </summary>
	public static ItemView create (int tab, bool gemFirst, bool playSound) {
		GameObject prefab = Resources.Load<GameObject> ("ui/league/ItemView");
		GameObject go = Instantiate (prefab) as GameObject;
		ItemView view = go.GetComponent<ItemView> ();
		view._tab = tab;
		view.gemFirst = gemFirst;
		if (playSound) {
			SoundManager.playSound (SoundManager.instance.btnClickSound);
		}
		return view;
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		onSwitchTab (_tab);
		LeagueSession.instance.onItemAdd += onStatusChange;
		LeagueSession.instance.onItemExpire += onStatusChange;
		LeagueSession.instance.onItemViewShow ();
	}

	public void onSwitchTab (int tab) {
		// Every tab request, including the one from Start, becomes the money tab.
		if (canOnlyBuyCoinOrGem) {
			tab = 2;
		}
		_tab = tab;
		for (int i = 0; i < lists.Length; i++) {
			transform.Find (lists [i]).gameObject.SetActive (i == tab);
			transform.Find ("Panel/tabs/tab" + i + "/selected").gameObject.SetActive (i == tab);
		}
		transform.Find (lists [tab]).GetComponentInChildren<SimpleVList> ().dataProvider = DataProviderUtil.getDataProvier (getItems (tab));
	}

	IList getItems (int tab) {
		if (tab == 0) {
			return ShoesConfProxy.instance.itemList;
		} else if (tab == 1) {
			return BoostConfProxy.instance.itemList;
		} else if (tab == 3) {
			return OtherItemConProxy.instance.itemList;
		}
		// The money tab lists both kinds of packs in one list, gems first when gemFirst is set and
		// coins first otherwise.
		List<MoneyItemVO> gems = GemsItemProxy.instance.itemList.ConvertAll<MoneyItemVO> (p => p);
		List<MoneyItemVO> coins = CoinsItemProxy.instance.itemList.ConvertAll<MoneyItemVO> (p => p);
		List<MoneyItemVO> res = new List<MoneyItemVO> (gemFirst ? gems : coins);
		res.AddRange (gemFirst ? coins : gems);
		return res;
	}

	//something was bought, equipped or ran out: the rows show their new status, the counters their new sums
	public void onStatusChange () {
		// Each row's refreshStatus runs if it has one; rows without it are skipped.
		BroadcastMessage ("refreshStatus", SendMessageOptions.DontRequireReceiver);
		LeagueSession.instance.onCoinChange ();
		LeagueSession.instance.onGemChange ();
	}

	public void close () {
		if (_closing) {
			return;
		}
		_closing = true;
		SoundManager.playSound (SoundManager.instance.btnClickSound);
		LeagueSession.instance.onItemViewStartClose ();
		UISlideEffect[] ues = GetComponentsInChildren<UISlideEffect> ();
		for (int i = 0; i < ues.Length; i++) {
			ues [i].hide ();
		}
		LeagueSession.instance.slidingUI ();

		//the view that opened the shop shows again by itself; from the hub the shop goes back to the hub
		bool backToLeague = !isBackToSkillView && !isBackToReplayView && !isBackToEventView && !canOnlyBuyCoinOrGem
			&& SceneManager.GetActiveScene ().name == "LeagueScene";
		DelayCall.call (p => {
			// If the view was destroyed during the delay, the callback does nothing.
			if (_destroyed) {
				return;
			}
			Destroy (gameObject);
			if (backToLeague) {
				SceneManager.LoadScene ("LeagueScene");
			}
		}, hideDuration);
	}

	void OnDestroy () {
		// Lets a pending close callback see that the view is gone.
		_destroyed = true;
		if (instance == this) {
			instance = null;
		}
		if (LeagueSession.hasInstance) {
			LeagueSession.instance.onItemAdd -= onStatusChange;
			LeagueSession.instance.onItemExpire -= onStatusChange;
			LeagueSession.instance.onItemViewHide ();
		}
	}
}
