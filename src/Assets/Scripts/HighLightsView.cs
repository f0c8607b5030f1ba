/*
 * A popup shows one match's replay list and a per-player table of goals and assists. create
 * instantiates the prefab and sets replays and result, which Start then uses. Start binds the
 * replay list, builds the table and subscribes to sceneLoaded. That handler lets the view survive
 * the replay scene hidden and show again only in LeagueScene. OnDestroy removes the subscription.
 */
using System.Collections.Generic;
using TinyJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HighLightsView : MonoBehaviour
{
    [SerializeField]
    private Image _backImg;
    [SerializeField]
    private RectTransform _panelImg;
    [SerializeField]
    private RectTransform _topScroll;
    [SerializeField]
    private SimpleVList _topVList;
    [SerializeField]
    private RectTransform _botScroll;
    
    bool _isExpanded;
    public MatchResult result;
    public List<LeagueReplayData> replays = new List<LeagueReplayData>();

    public static HighLightsView create(List<LeagueReplayData> replays, MatchResult result)
    {
        var o = Resources.Load<GameObject>("ui/league/HighLightsView");
        var go = Instantiate(o);
        var p = go.GetComponent<HighLightsView>();
        p.replays = replays;
        p.result = result;
        return p;
    }

	void Start()
	{
		transform.Find("Panel/mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(replays);
		setPlayerInfo();
		SceneManager.sceneLoaded += onSceneLoaded;
	}

    /// <summary>
    /// Builds one row per player, keyed by name and team, in order of first appearance: team1 rows
    /// first, then team2. The user's player, when on a team and with any goal or assist, gets one
    /// row with totals from the result. Each entry in a goal list is an index into that team's
    /// attackPlayers. Each entry in an assist list is an index into middlePlayers. Each entry adds
    /// one to a matching row or creates it. For example, team1GoalPlayers [0,0,2] gives
    /// attackPlayers[0] two goals and attackPlayers[2] one.
    /// </summary>
    void setPlayerInfo()
    {
	    var login = CookieForLeague.currentLeagueData;
        List<PlayerGoalAndAssitData> res=new List<PlayerGoalAndAssitData>();
	    var evo = LeagueSession.instance.evo;
	    
        // The user's row is added before the config lists, so a config name equal to myPlayerName
        // on the same team adds to that row.
        if (result.team1 == evo.myTeam)
        {
            if(result.playerGoals>0||result.playerAssist>0)
            {
                var p = new PlayerGoalAndAssitData();
                res.Add(p);
                p.team = evo.myTeam;
                p.name = login.myPlayerName;
                p.goals = result.playerGoals;
                p.assist = result.playerAssist;
            }
        }
        result.team1GoalPlayers.ForEach(p =>
        {
	        var n = TeamsConfigProxy.instance.getTeamVOByID(result.team1);
	        var name = n.attackPlayers[p];
	        var r = res.Find(u => u.name == name && u.team == result.team1);
	        
	        if (r == null)
	        {
		        r = new PlayerGoalAndAssitData();
		        res.Add(r);
		        r.team = result.team1;
		        r.name = name;
	        }
	        r.goals++;
        });
        result.team1AssitsPlayers.ForEach(p => 
	    {
		    var n = TeamsConfigProxy.instance.getTeamVOByID(result.team1);
		    var name = n.middlePlayers[p];
		    var r = res.Find(u => u.name == name && u.team == result.team1);
	        
		    if (r== null)
		    {
			    r = new PlayerGoalAndAssitData();
			    res.Add(r);
			    r.team = result.team1;
			    r.name = name;
		    }
		    r.assist++;
	    });
	    if (result.team2 == evo.myTeam)
	    {
		    if(result.playerGoals>0||result.playerAssist>0)
		    {
			    var p = new PlayerGoalAndAssitData();
			    res.Add(p);
			    p.team = evo.myTeam;
			    p.name = login.myPlayerName;
			    p.goals = result.playerGoals;
			    p.assist = result.playerAssist;
		    }
	    }
	    result.team2GoalPlayers.ForEach(p =>
	    {
		    var n = TeamsConfigProxy.instance.getTeamVOByID(result.team2);
		    var name = n.attackPlayers[p];
		    var r = res.Find(u => u.name == name && u.team == result.team2);
	        
		    if (r== null)
		    {
			    r = new PlayerGoalAndAssitData();
			    res.Add(r);
			    r.team = result.team2;
			    r.name = name;
		    }
		    r.goals++;
	    });
	    result.team2AssitsPlayers.ForEach(p => 
	    {
		    var n = TeamsConfigProxy.instance.getTeamVOByID(result.team2);
		    var name = n.middlePlayers[p];
		    var r = res.Find(u => u.name == name && u.team == result.team2);
	        
		    if (r== null)
		    {
			    r = new PlayerGoalAndAssitData();
			    res.Add(r);
			    r.team = result.team2;
			    r.name = name;
		    }
		    r.assist++;
	    });
        
	    
	    _topVList.dataProvider = DataProviderUtil.getDataProvier(res);
        
    }

    /// <summary>
    /// Shows the canvas only in LeagueScene and hides it in every other scene, including the replay
    /// scene.
    /// </summary>
    void onSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
	    if (arg0.name == "LeagueScene")
	    {
		    GetComponent<Canvas>().enabled=true;
	    }
	    else
	    {
		    GetComponent<Canvas>().enabled=false;
	    }
    }

    /// <summary>
    /// Only starts the zoom-out hide; destroying the object is left to the effect.
    /// </summary>
    public void close()
    {
	    SoundManager.playSound(SoundManager.instance.btnClickSound);
        GetComponentInChildren<UIZoomEffect>().hide();
    }

    void OnDestroy()
    {
	    SceneManager.sceneLoaded -= onSceneLoaded;
    }

    /// <summary>
    /// Hides the top scroll area and the back image.
    /// </summary>
    void atk()
    {
	    _topScroll.gameObject.SetActive(false);
	    _backImg.gameObject.SetActive(false);
    }
    
}

/// <summary>
/// One table row; team holds the team id used for matching and display.
/// </summary>
public class PlayerGoalAndAssitData
{
	public string name;
	public int goals;
	public int assist;
	public int team;
}
