using System;
using UnityEngine;

//the career's session while the league runs: the current fixture, the boosts of the match and the events the views listen to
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
		randomValue = UnityEngine.Random.Range(0, 1000);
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
		}
	}
}
