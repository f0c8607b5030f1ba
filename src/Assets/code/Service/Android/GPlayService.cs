using System;
using GooglePlayGames;
using UnityEngine;

//the Google Play games service of the title scene, kept over the other scenes: sign-in, leaderboards and screen shots
public class GPlayService : MonoBehaviour
{
	public static GPlayService instance;

	public Action OnConnectSuccessHandler = delegate { };
	public Action OnConnectFailHandler = delegate { };

	public bool isReady
	{
		get { return Social.localUser.authenticated; }
	}

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		if (Cookie.isGPConnectedBefore)
		{
			Authenticate();
		}
	}

	public void Authenticate()
	{
		Social.localUser.Authenticate((bool success) =>
		{
			if (success)
			{
				Cookie.isGPConnectedBefore = true;
				OnConnectSuccessHandler();
			}
			else
			{
				OnConnectFailHandler();
			}
		});
	}

	public void SubmitScore(string leaderboardID, long score, Action<bool> callBack)
	{
		Social.ReportScore(score, leaderboardID, callBack);
	}

	public void ShowLeaderBoard(string leaderboardID)
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
	}

	public Texture2D getScreenShot()
	{
		return new Texture2D(Screen.width, Screen.height);
	}

	public Texture2D getTextScreenShot(Canvas canvas, Camera cam)
	{
		return new Texture2D(Screen.width, Screen.height);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
