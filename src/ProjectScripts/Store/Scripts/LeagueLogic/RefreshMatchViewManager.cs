/*
 * Builds the match commentary list. Each public handler takes a MatchEventVO of one event type and
 * picks a language key from the event's action and outcome. It fills that key through
 * MatchLangConfProxy.getLang with a trigger flag, the two teams and usually a player name, and
 * addRender appends one row to listView. Start must run before any handler, because the handlers
 * read _simulator from the same GameObject to tell which side is the user's team. The pre-shot and
 * shot-result handlers also show boost effects, each only while its MatchSession flag is unset,
 * and then set it.
 */
using UnityEngine;

public class RefreshMatchViewManager : MonoBehaviour
{

	private MatchSimulator _simulator;
	public SimpleVList listView;

	void Start ()
	{
		_simulator = GetComponent<MatchSimulator>();
	}

	/// <summary>
	/// True only for events of the user's team that the user's own player triggered.
	/// </summary>
	bool getIsPlayerTrigger(MatchEventVO vo)
	{
		bool b =  true;
		return vo.attackTeam == _simulator.myTeam && vo.playerTrigger == b;
	}

	public void handleAttackEvent(MatchEventVO vo)
	{
		LeagueStatusVO lv = CookieForLeague.currentLeagueData;
		TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		// The user's player name is used for the user's own triggered action; otherwise the name
		// is the attacking team's configured player at shootPlayerDex.
		string attPlayerName = vo.attackTeam == _simulator.myTeam && vo.playerTrigger ? lv.myPlayerName : tvo.attackPlayers[vo.shootPlayerDex];
		string str = MatchLangConfProxy.instance.getLang(

		                 MatchLangConfProxy.ATTACK,

		                 getIsPlayerTrigger(vo),
		                 vo.attackTeam,
		                 vo.defenceTeam,
		                 attPlayerName
		             );
		addRender(vo, str);
	}

	public void handlePreShootEvent(MatchEventVO vo)
	{
		LeagueStatusVO lv = CookieForLeague.currentLeagueData;
		TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		// A negative shootPlayerDex is read as slot 0 here.
		int shootPlayerDex = vo.shootPlayerDex >= 0 ? vo.shootPlayerDex : 0;
		string attPlayerName = vo.attackTeam == _simulator.myTeam && vo.playerTrigger ? lv.myPlayerName : tvo.attackPlayers[shootPlayerDex];
		string str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PRE_SHOOT,

		                 getIsPlayerTrigger(vo),
		                 vo.attackTeam,
		                 vo.defenceTeam,
		                 attPlayerName
		             );
		// Set-piece, dribble and pass keys replace the generic pre-shot text; any other action
		// keeps PRE_SHOOT.
		if(vo.action == KickType.PENALTY){
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PRE_SHOOT_FOR_PENALTY,

			                 getIsPlayerTrigger(vo),
			                 vo.attackTeam,
			                 vo.defenceTeam,
			                 attPlayerName
			             );
		}else if(vo.action == KickType.FREEKICK){
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PRE_SHOOT_FOR_FREEKICK,

			                 getIsPlayerTrigger(vo),
			                 vo.attackTeam,
			                 vo.defenceTeam,
			                 attPlayerName
			             );
		}else if(vo.action == KickType.CORNOR){
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.CORNOR,

			                 getIsPlayerTrigger(vo),
			                 vo.attackTeam,
			                 vo.defenceTeam,
			                 attPlayerName
			             );
		}else if(vo.action == KickType.DRIBBLE){
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PRE_DRIBBLE,

			                 getIsPlayerTrigger(vo),
			                 vo.attackTeam,
			                 vo.defenceTeam,
			                 attPlayerName
			             );
		}else if(vo.action == KickType.PASS){
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PRE_PASS,

			                 getIsPlayerTrigger(vo),
			                 vo.attackTeam,
			                 vo.defenceTeam,
			                 attPlayerName
			             );
		}
		// The attack boost shows only on the user's team's pre-shot, with the shoe buff on, after
		// it worked this session and before it was shown; setting the flag stops later displays.
		bool showAttackBoost = vo.attackTeam == _simulator.myTeam && ShoesBuff.attackBoost && MatchSession.instance.attackBoostWorked && !MatchSession.instance.attackEffectShown;
		if (showAttackBoost)
		{
			MatchSession.instance.attackEffectShown = true;
		}
		// Positional flags: not goal, not miss, not shoot, preshot true, not shield, then the
		// boost flag.
		addRender(vo, str,false,false,false,true,false, showAttackBoost);
	}

	public void handleShootEvent(MatchEventVO vo)
	{
		LeagueStatusVO lv = CookieForLeague.currentLeagueData;
		TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		string attPlayerName = vo.attackTeam == _simulator.myTeam && vo.playerTrigger ? lv.myPlayerName : tvo.attackPlayers[vo.shootPlayerDex];
		string str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.SHOOT,

		                 getIsPlayerTrigger(vo),
		                 vo.attackTeam,
		                 vo.defenceTeam,
		                 attPlayerName
		             );
		// Penalties use their own shot text.
		if(vo.action == KickType.PENALTY){
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PENALTY_SHOOT,
				 
				 getIsPlayerTrigger(vo),
				 vo.attackTeam,
				 vo.defenceTeam,
				 attPlayerName
				 );
		}
		addRender(vo, str,false,false,true, false,false, false);
	}

	public void handleGoalEvent(MatchEventVO vo)
	{
		// An event that is not a win adds no row.
		if (vo.isWin)
		{
			string str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.GOAL,

				             getIsPlayerTrigger(vo),
				             vo.attackTeam,
				             vo.defenceTeam
							, string.Empty
			             );
			if(vo.action == KickType.PENALTY){
				str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PENALTY_GOAL,
				                                          
				                                          getIsPlayerTrigger(vo),
				                                          vo.attackTeam,
				                                          vo.defenceTeam
				                                          , string.Empty
				                                          );
			}
			addRender(vo, str, true);
		}
	}

	public void handlePassResultEvent(MatchEventVO vo)
	{
		LeagueStatusVO lv = CookieForLeague.currentLeagueData;
		TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		string attPlayerName = vo.attackTeam == _simulator.myTeam && vo.playerTrigger ? lv.myPlayerName : tvo.attackPlayers[vo.shootPlayerDex];
		string str = string.Empty;
		if (vo.isWin)
		{
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PASS_SUCESS,

				             getIsPlayerTrigger(vo),
				             vo.attackTeam,
				             vo.defenceTeam,
				attPlayerName
			             );
		}
		else
		{
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PASS_FAIL,

				             getIsPlayerTrigger(vo),
				             vo.attackTeam,
				             vo.defenceTeam,
				attPlayerName
			             );
		}
		// A failed pass is flagged as a miss row.
		addRender(vo, str,false, !vo.isWin);
	}

	public void handleDribbleResultEvent(MatchEventVO vo)
	{
		LeagueStatusVO lv = CookieForLeague.currentLeagueData;
		TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		string attPlayerName = vo.attackTeam == _simulator.myTeam && vo.playerTrigger ? lv.myPlayerName : tvo.attackPlayers[vo.shootPlayerDex];
		string str = string.Empty;
		if (vo.isWin)
		{
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.DRIBBLE_SUCESS,

				             getIsPlayerTrigger(vo),
				             vo.attackTeam,
				             vo.defenceTeam,
				attPlayerName
			             );
		}
		else
		{
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.DRIBBLE_FAIL,

				             getIsPlayerTrigger(vo),
				             vo.attackTeam,
				             vo.defenceTeam,
				attPlayerName
			             );
		}
		// A failed dribble is likewise flagged as a miss row.
		addRender(vo, str,false, !vo.isWin);
	}

	public void handleShootResultEvent(MatchEventVO vo)
	{
		LeagueStatusVO lv = CookieForLeague.currentLeagueData;
		TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(vo.attackTeam);
		int shootPlayerDex = vo.shootPlayerDex >= 0 ? vo.shootPlayerDex : 0;
		// Unlike the other handlers, this one picks the user's name from isMyPlayerGoal or
		// isMyFault rather than playerTrigger.
		string attPlayerName = vo.attackTeam == _simulator.myTeam && (vo.isMyPlayerGoal || vo.isMyFault) ? lv.myPlayerName : tvo.attackPlayers[shootPlayerDex];
		string str = string.Empty;
		if (vo.isWin)
		{
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.SHOOT_GOAL,

				             getIsPlayerTrigger(vo),
				             vo.attackTeam,
				             vo.defenceTeam,
				attPlayerName
			             );
		}
		else
		{
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.SHOOT_LOSE,

				             getIsPlayerTrigger(vo),
				             vo.attackTeam,
				             vo.defenceTeam,
				attPlayerName
			             );
			if(vo.attackTeam == _simulator.myTeam && vo.playerTrigger){
				str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PLAYER_SHOOT_LOSE,
				                                          
				                                          getIsPlayerTrigger(vo),
				                                          vo.attackTeam,
				                                          vo.defenceTeam,
				                                          attPlayerName
				                                          );
			}
			// This check runs after the player-trigger one, so a missed penalty always shows
			// PENALTY_LOSE.
			if(vo.action == KickType.PENALTY){
				str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.PENALTY_LOSE,
				                                          
				                                          getIsPlayerTrigger(vo),
				                                          vo.attackTeam,
				                                          vo.defenceTeam,
				                                          attPlayerName
				                                          );
			}
		}
		// Shield text replaces the miss text when an opponent's shot fails, the defence buff is on
		// and worked, and the shield has not yet been shown; it names the user's player.
		bool showDefenceBoost =
			!vo.isWin &&
				vo.attackTeam != _simulator.myTeam &&
				ShoesBuff.defenceBoost &&
				MatchSession.instance.defenceBoostWorked &&
				!MatchSession.instance.sheildEffectShown;
		if (showDefenceBoost)
		{
			MatchSession.instance.sheildEffectShown = true;
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.SHEILD,
				
				getIsPlayerTrigger(vo),
				vo.attackTeam,
				vo.defenceTeam,
				lv.myPlayerName
			);
		}
		addRender(vo, str,false, !vo.isWin, false, false, showDefenceBoost);
	}

    public void handleMatchStartEvent(MatchEventVO vo)
    {
        // Start texts pass the home and away teams in the attacking and defending slots.
        int lanKey = (vo.isFirstHalf ? MatchLangConfProxy.MATCH_START1 : MatchLangConfProxy.MATCH_START2);
        string str = MatchLangConfProxy.instance.getLang(lanKey,

                         getIsPlayerTrigger(vo),
                         vo.homeTeam,
                         vo.awayTeam,
                         string.Empty
                     );
        addRender(vo, str);
    }

	public void hanldeFirstHalfEndEvent(MatchEventVO vo)
	{

		string str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.FIRST_HALF_END,

			             getIsPlayerTrigger(vo),
			             vo.homeTeam,
			             vo.awayTeam,
			             string.Empty
		             );
		addRender(vo, str);
	}

	public void hanldeSecondHalfEndEvent(MatchEventVO vo)
	{
		string str = string.Empty;
		// needEXMatch on the simulator's evo picks MATCH_END; otherwise SECOND_HALF_END is used.
		if(_simulator.needEXMatch(_simulator.evo)){
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.MATCH_END,
				
				getIsPlayerTrigger(vo),
				vo.homeTeam,
				vo.awayTeam,
				string.Empty
				);
		}else{
			str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.SECOND_HALF_END,
				
				getIsPlayerTrigger(vo),
				vo.homeTeam,
				vo.awayTeam,
				string.Empty
				);
		}
		addRender(vo, str);
	}

	public void handleETStartEvent(MatchEventVO vo)
	{

		string str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.ET_START,

			             getIsPlayerTrigger(vo),
			             vo.homeTeam,
			             vo.awayTeam,
			             string.Empty
		             );
		addRender(vo, str);
	}

	public void hanldeETEndEvent(MatchEventVO vo)
	{

		string str = MatchLangConfProxy.instance.getLang(MatchLangConfProxy.ET_END,

			             getIsPlayerTrigger(vo),
			             vo.homeTeam,
			             vo.awayTeam,
			             string.Empty
		             );
		addRender(vo, str);
	}

	/// <summary>
	/// Instantiates a row from listView.renderPrefab under listView's transform without keeping
	/// world position. It passes the text and flags to the row's MatchEventRender, then scrolls the
	/// list to the bottom so the newest row is visible.
	/// </summary>
	private void addRender(MatchEventVO vo, string desc, bool isGoalEvent = false, bool isMissEvent=false, bool isShootEvent=false, bool isPreshotEvent=false, bool isShield=false, bool isAttackBoost=false)
	{
		var prefab = listView.renderPrefab;
		var o = (GameObject)Instantiate<GameObject>(prefab);
		o.transform.SetParent(listView.transform, false);
		o.GetComponent<MatchEventRender>().setData(vo,desc,isGoalEvent,isMissEvent,isShootEvent,isPreshotEvent,isShield, isAttackBoost);
		GetComponentInChildren<ScrollListToBottom>().scroll();
	}

}
