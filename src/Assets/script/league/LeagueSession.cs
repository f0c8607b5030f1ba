using System;
using UnityEngine;
using UnityEngine.SceneManagement;

//the career's session while the league runs: the current fixture, the boosts of the match and the events the views listen to.
//It is LeagueScene's singleton: when that scene opens it shows the hub of the running career, the career's start when there is
//none, and nothing while a match is still being played (the match's view survives the scene load).
public class LeagueSession : MonoBehaviour
{
	private static LeagueSession _instance;

	public static LeagueSession instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("LeagueSession");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<LeagueSession>();
			}
			return _instance;
		}
	}

	public static bool hasInstance
	{
		get { return _instance != null; }
	}

	public EncounterVO evo { get; set; }
	public BoostVO expBoost = new BoostVO();
	public BoostVO coinBoost = new BoostVO();
	public bool isPracticeForCoinKick;
	public bool showAwardAD;
	public bool needSave;
	public bool isSlideUI;
	public int randomValue;

	public Action onItemViewShow = delegate { };
	public Action onItemViewHide = delegate { };
	public Action onItemViewStartClose = delegate { };
	public Action onItemAdd = delegate { };
	public Action onItemExpire = delegate { };
	public Action onBuyPack = delegate { };
	public Action onCoinChange = delegate { };
	public Action onGemChange = delegate { };
	public Action onExpChange = delegate { };
	public Action onEnergyChange = delegate { };
	public Action onReplaySlotChange = delegate { };

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		SceneManager.sceneLoaded += onSceneLoaded;
		randomValue = UnityEngine.Random.Range(0, 1000);
	}

	void onSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name != "LeagueScene" || MatchSession.instance != null || ReplayView.instance != null || ReplayCloudView.instance != null)
		{
			return;
		}
		if (CookieForLeague.currentLeagueData != null)
		{
			LeagueMainView.create();
		}
		else
		{
			LeagueTutoView.create();
		}
	}

	//a view slides in or out: other views wait until it is done
	public void slidingUI()
	{
		isSlideUI = true;
		CancelInvoke("slidingDone");
		Invoke("slidingDone", 1f);
	}

	void slidingDone()
	{
		isSlideUI = false;
	}

	void LateUpdate()
	{
		if (needSave)
		{
			needSave = false;
			CookieForLeague.saveCurrentLeague();
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
			SceneManager.sceneLoaded -= onSceneLoaded;
		}
	}
}
