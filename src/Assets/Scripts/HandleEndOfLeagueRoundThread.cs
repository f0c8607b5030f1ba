/*
 * Runs the end-of-round league simulation on a background thread while a Unity component waits for
 * it on the main thread. run creates one host GameObject and refuses a second request while an
 * instance exists. Start loads encounter configs, optionally shows the loading view and starts the
 * worker. Update polls the done flag; onDone advances the round, runs the mail command, optionally
 * saves and destroys the object. OnDestroy clears the static instance, aborts an unfinished worker
 * and then invokes the callback.
 */
using System;
using System.Threading;
using TinyJson;
using UnityEngine;

public class HandleEndOfLeagueRoundThread:MonoBehaviour
{
	public static HandleEndOfLeagueRoundThread instance;
	float _startTime;
	public MatchResult myResult;
	public int round;
	public Action callBack;
	Thread pThread;
	/// <summary>
	/// Set by the worker thread when both simulation steps finish and read by Update on the main
	/// thread.
	/// </summary>
	bool _isDone;
	public bool showLoading=true;
	public bool saveNow=true;
	public static void run(MatchResult myResult, int round, Action callBack,bool showLoading=true,bool saveNow=true)
	{
		if (instance != null)
		{
			Debug.LogError("there have been a HandleEndOfLeagueRoundThread running");
			return;
		}
		var p = new GameObject("HandleEndOfLeagueRoundThread").AddComponent<HandleEndOfLeagueRoundThread>();
		instance = p;
		p.callBack = callBack;
		p.myResult = myResult;
		p.round = round;
		p.showLoading = showLoading;
		p.saveNow = saveNow;
        
	}

	// Use this for initialization
	void Start()
	{
		if (showLoading)
			AsynLoadingView.create();
		// Encounter configs are loaded through Resources.Load, which Unity allows only on the main
		// thread, so they are prepared here before the worker starts.
		var list = LeagueConfProxy.instance.getLeagueIndexList();
		foreach (var i in list)
		{
			LeagueEncounterUtil.initEncounterConf(i);
		}
		_startTime=Time.realtimeSinceStartup;
		pThread = new Thread(calThread);
		// A background thread does not keep the process alive on quit.
		pThread.IsBackground = true;
		pThread.Start();
		
	}
	
	void calThread()
	{
		WorldSimulator.handleMyResult(myResult, round);
		WorldSimulator.handleRestTeamsResults(round);
		_isDone = true;
	}
	
	
	
	
	
	
	
	// Update is called once per frame
	void Update()
	{
		if (_isDone)
		{
			onDone();
			
		}
	}

	void onDone()
	{
		var data = CookieForLeague.currentLeagueData;
		if (data == null)
			return;
		// Increments the field and stores the result in the league data, so round 5 becomes 6 in
		// both.
		data.round = round += 1;
		data.totalWeeks++;
        new HandleMailCommand().excute(false);
        if (saveNow)
			CookieForLeague.saveCurrentLeague(true);
		Destroy(gameObject);
		AsynLoadingView.close();
		
	}


	void abortThread()
	{
		if (pThread != null && pThread.IsAlive && !_isDone)
		{
			try
			{
				pThread.Abort();
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}
	}

	/// <summary>
	/// Runs on any destruction, finished or not, so the callback always fires once the object goes
	/// away.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
		abortThread();
		if (callBack!= null)
			callBack();
	}
}
