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

	//the screen as the frame shows it (the callers take it at the end of a frame)
	public Texture2D getScreenShot()
	{
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		return tex;
	}

	//a picture frame's canvas over its own camera: it covers the screen, which is read as it shows
	public Texture2D getTextScreenShot(Canvas canvas, Camera cam)
	{
		return getScreenShot();
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
