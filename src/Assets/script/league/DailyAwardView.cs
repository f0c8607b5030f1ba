/*
 * Start sets the award at 100 times the difficulty of the player's league and shows it, so
 * difficulty 3 gives 300 coins. onGet pays only if a full day has passed on the server clock since
 * the last claim. It then stamps the claim time, counts the claim, adds the coins, raises
 * onCoinChange, shows a yellow hint and closes. instance points at the open view until it is
 * destroyed.
 */
using UnityEngine;
using TMPro;

//the daily award: coins by the league's difficulty, once every 24 hours
public class DailyAwardView : MonoBehaviour
{
	public static DailyAwardView instance;
	private int _coins;

	public static DailyAwardView create ()
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/league/DailyAwardView");
		GameObject go = Instantiate (prefab) as GameObject;
		return go.GetComponent<DailyAwardView> ();
	}

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		_coins = 100 * LeagueConfProxy.instance.getLeagueVOByIndex (vo.myLeagueIndex).difficulty;
		transform.Find ("Panel/coin/coinTxt").GetComponent<TextMeshProUGUI> ().text = LM.getText ("coinsadd_", _coins);
	}

	public void onGet ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// The second of two quick presses sees the new stamp and returns, so the award cannot be
		// paid twice.
		if (GMTTimer.instance.nowServerSeconds - vo.lastGotDailyAwardTime < TimeUtil.SECONDS_IN_DAY) {
			return;
		}
		vo.lastGotDailyAwardTime = GMTTimer.instance.nowServerSeconds;
		vo.getDailyAwardNum++;
		CoinUtil.changeCoin (_coins, true);
		LeagueSession.instance.onCoinChange ();
		SoundManager.playSound (SoundManager.instance.coin);
		GameHint.create (LM.getText ("coinsadd_", _coins), Color.yellow);
		close ();
	}

	public void close ()
	{
		Destroy (gameObject);
	}

	void OnDestroy ()
	{
		if (instance == this) {
			instance = null;
		}
	}
}
