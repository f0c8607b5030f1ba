/*
 * ends one cup round: run() builds a lone holder object, refusing while another exists; its Start
 * shows an optional loading view and starts a background thread that records my result into the
 * cup's status and works out the round's other results. Update, on the main thread, sees _isDone
 * and ends the round, passing saveNow on, then destroys the holder and closes the loading view;
 * OnDestroy frees instance and calls callBack.
 */
using System;
using System.Threading;
using UnityEngine;

//the cup twin of HandleEndOfLeagueRoundThread: my result and the other matches of the cup round on a thread, then the end of the round
public class HandleEndOfCupRoundThread : MonoBehaviour
{
	public static HandleEndOfCupRoundThread instance;
	public MatchResult myResult;
	public int cupID;
	public int round;
	public Action callBack;
	Thread pThread;
	bool _isDone;
	public bool showLoading = true;
	public bool saveNow = true;

	public static void run(MatchResult myResult, int cupID, int round, Action callBack, bool showLoading = true, bool saveNow = true)
	{
		if (instance != null)
		{
			Debug.LogError("there have been a HandleEndOfCupRoundThread running");
			return;
		}
		// Unity calls Start before the holder's first Update, so the thread starts only after
		// run() has set every field
		var p = new GameObject("HandleEndOfCupRoundThread").AddComponent<HandleEndOfCupRoundThread>();
		instance = p;
		p.callBack = callBack;
		p.myResult = myResult;
		p.cupID = cupID;
		p.round = round;
		p.showLoading = showLoading;
		p.saveNow = saveNow;
	}

	void Start()
	{
		if (showLoading)
			AsynLoadingView.create();
		pThread = new Thread(calThread);
		pThread.IsBackground = true;
		pThread.Start();
	}

	void calThread()
	{
		CupSimulator.handleMyResult(myResult, CupSimulator.getCupStatusVO(cupID));
		CupSimulator.handleRestTeamsResults(round, cupID);
		_isDone = true;
	}

	void Update()
	{
		if (_isDone)
		{
			onDone();
		}
	}

	void onDone()
	{
		_isDone = false;
		if (CookieForLeague.currentLeagueData == null)
			return;
		CupSimulator.handleEndOfRound(CupSimulator.getCupStatusVO(cupID), saveNow);
		Destroy(gameObject);
		AsynLoadingView.close();
	}

	void OnDestroy()
	{
		instance = null;
		if (callBack != null)
			callBack();
	}
}
