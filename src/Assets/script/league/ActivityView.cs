/*
 * A coroutine redraws the view every second from the league data. Each activity's ready mark and
 * remaining-time text come from leftSeconds, and the daily button is clickable only once its time
 * is up. The coin kick and the daily award need the server clock; without it, the connect view
 * opens. Opening the events replaces this view, and closing it reloads LeagueScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

//the hub's activities: the coin kick and the daily award (each once a day), and the events
public class ActivityView : MonoBehaviour
{
	public static ActivityView create ()
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/league/ActivityView");
		GameObject go = Instantiate (prefab) as GameObject;
		return go.GetComponent<ActivityView> ();
	}

	void Start ()
	{
		StartCoroutine (tick ());
	}

	IEnumerator tick ()
	{
		// This loop ends when the object is destroyed, since Unity stops a destroyed object's
		// coroutines.
		while (true) {
			refreshView ();
			yield return new WaitForSeconds (1);
		}
	}

	public void refreshView ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		showTime (transform.Find ("Panel/coinKick"), leftSeconds (vo.lastTrainTime));
		double dailyLeft = leftSeconds (vo.lastGotDailyAwardTime);
		showTime (transform.Find ("Panel/daily"), dailyLeft);
		transform.Find ("Panel/daily/Button").GetComponent<Button> ().interactable = dailyLeft <= 0;
	}

	void showTime (Transform t, double left)
	{
		t.Find ("ready").gameObject.SetActive (left <= 0);
		// The (long) cast drops fractions, so 3599.7 seconds shows as 3599.
		t.Find ("timeTxt").GetComponent<TextMeshProUGUI> ().text = left > 0 ? LM.getText ("leftTime", TimeUtil.GetTimeString ((long)left)) : "";
	}

	//seconds until it comes back, 24 hours after it was last taken
	double leftSeconds (double lastTime)
	{
		// Taken 3600 s ago, this leaves one day minus 3600 s. After more than a day it goes
		// negative, which counts as ready.
		return TimeUtil.SECONDS_IN_DAY - (GMTTimer.instance.nowServerSeconds - lastTime);
	}

	//once a day the coin kick pays coins for goals, in between it is a practice
	public void onCoinKick ()
	{
		if (!GMTTimer.instance.isReady) {
			ConnectInternetView.create ();
			return;
		}
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		// Taking a paid kick stamps the time and saves at once, so leaving the kick partway still
		// uses up that day's pay.
		bool paid = leftSeconds (vo.lastTrainTime) <= 0;
		LeagueSession.instance.isPracticeForCoinKick = !paid;
		if (paid) {
			vo.lastTrainTime = GMTTimer.instance.nowServerSeconds;
			CookieForLeague.saveCurrentLeague ();
		}
		SoundManager.playSound (SoundManager.instance.btnClickSound);
		new StartAcademyCommand ().excute ();
	}

	public void onDailyAward ()
	{
		if (!GMTTimer.instance.isReady) {
			ConnectInternetView.create ();
			return;
		}
		// This repeats the button's own check, in case the handler is reached while the time is
		// still running.
		if (leftSeconds (CookieForLeague.currentLeagueData.lastGotDailyAwardTime) > 0) {
			return;
		}
		SoundManager.playSound (SoundManager.instance.btnClickSound);
		DailyAwardView.create ();
	}

	public void onEvent ()
	{
		SoundManager.playSound (SoundManager.instance.btnClickSound);
		EventView.create ();
		Destroy (gameObject);
	}

	public void onClose ()
	{
		SoundManager.playSound (SoundManager.instance.btnClickSound);
		Destroy (gameObject);
		SceneManager.LoadScene ("LeagueScene");
	}
}
