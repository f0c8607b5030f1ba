/*
 * Loads every cup definition from the XML resource conf/league/cups into CupVO objects when the
 * lazily built singleton is first used, and keeps them in an id lookup and an ordered list. Each
 * parsed cup is checked against its own bracket rules, and a failed check is only logged with
 * Debug.LogError, so loading continues. CupVO turns maxTeams, homeAwayRound and have3rdMatch into
 * the round counts and team counts used by the schedule code. CupEncounterUtil builds each round's
 * pairings from a CupStatusVO: four-team groups in the group stage, then pairs within each
 * knockout group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CupConfProxy {
	private static CupConfProxy _instance;
	private Dictionary<int, CupVO> _dic = new Dictionary<int, CupVO> ();
	private List<CupVO> _cupList = new List<CupVO> ();

	public CupConfProxy () {

		_dic = new Dictionary<int, CupVO>();
		// Resources.Load returns null for a missing asset, so ta.text fails here before any cup is
		// read.
		TextAsset ta = Resources.Load<TextAsset>("conf/league/cups"); 
		XmlParser.XMLParser p = new XmlParser.XMLParser ();
		XmlParser.XMLNode node = p.Parse (ta.text);
		XmlParser.XMLNodeList cupList = node.GetNodeList("Cups>0>cup");
		for(int i = 0, length = cupList.Count; i < length; i++) {
			XmlParser.XMLNode n = cupList[i] as XmlParser.XMLNode;
			CupVO vo = new CupVO ();
			vo.name = n.GetValue ("name>0>_text");
			vo.id = int.Parse(n.GetValue ("id>0>_text"));
			vo.homeAwayRound = int.Parse (n.GetValue ("homeAwayRound>0>_text")) == 1;
			vo.isNationalMatch = int.Parse (n.GetValue ("nationalMatch>0>_text")) == 1;
			vo.startYear = int.Parse (n.GetValue ("startYear>0>_text"));
			vo.intervalYear = int.Parse (n.GetValue ("intervalYear>0>_text"));
			vo.difficulty = int.Parse (n.GetValue ("difficulty>0>_text"));
			vo.maxTeams = int.Parse (n.GetValue ("maxTeams>0>_text"));
			vo.zone = int.Parse (n.GetValue ("zone>0>_text"));
			vo.awardGems = int.Parse (n.GetValue ("awardGems>0>_text"));
			// The checks below that call totalRounds depend on maxTeams, homeAwayRound and
			// have3rdMatch already being set above.
			vo.have3rdMatch = int.Parse (n.GetValue ("have3rdMatch>0>_text")) == 1;
			//team
			int maxCount = 0;
			if(!vo.isNationalMatch) {
				// Expected format is league#min_max entries joined by '|'. Each entry is split on
				// '#' and then on '_', so an entry without both separators throws.
				string[] arr = n.GetValue("teams>0>_text").Split(new char[]{'|'});
				foreach(string str in arr) {
					CupTeamInfoVO teamInfo = new CupTeamInfoVO();
					teamInfo.leagueDex = str.Split(new char[]{'#'})[0]; 
					string s = str.Split(new char[]{'#'})[1];
					teamInfo.minOrder = int.Parse(s.Split(new char[]{'_'})[0]);
					teamInfo.maxOrder = int.Parse(s.Split(new char[]{'_'})[1]);
					if(teamInfo.minOrder > teamInfo.maxOrder) {
						Debug.LogError("cup error");
					}
					// Adds up the inclusive order ranges, e.g. "A#1_10|B#3_8" gives 10 + 6 = 16
					// possible entrants, which must be at least maxTeams.
					maxCount += teamInfo.maxOrder - teamInfo.minOrder + 1;
					vo.teams.Add(teamInfo);
				}
			}
			if(!vo.isNationalMatch && maxCount < vo.maxTeams) {
				Debug.LogError("cup error " + vo.id);
			}
			string roundsStr = n.GetValue ("roundsArr>0>_text");
			// A value without '|' is skipped and leaves roundsArr empty.
			if (roundsStr.Contains ("|")) {
				string[] roundArr = roundsStr.Split (new char[] { '|' });
				for (int j = 0; j < roundArr.Length; j++) {
					vo.roundsArr.Add (int.Parse (roundArr [j]));
				}
				if(vo.roundsArr.Count > 0 && vo.roundsArr.Count != vo.totalRounds) {
					Debug.LogError("wrrong rounds in cup");
				}
			}
			// Home-and-away groups are only allowed in 32-team cups, and such cups may not have a
			// third-place match.
			if (vo.maxTeams != 32 && vo.homeAwayRound) {
				Debug.LogError("cup error");
			}
			if (vo.homeAwayRound && vo.have3rdMatch) {
				Debug.LogError("cup error");
			}
			// A duplicate id replaces the earlier entry in the dictionary, but both entries stay
			// in _cupList.
			_dic [vo.id] = vo;
			_cupList.Add (vo);
		}
	}

	/// <summary>
	/// Built on first access and reused after that, so the XML is parsed only once.
	/// </summary>
	public static CupConfProxy instance {
		get {
			if(_instance == null) {
				_instance = new CupConfProxy ();
			}
			return _instance;
		}
	}

	public CupVO getCupVO(int cupID) {
		// The Dictionary indexer throws KeyNotFoundException for an id that is not loaded.
		return _dic [cupID];
	}

	public List<CupVO> cupList { get { return _cupList; } }


	public CupVO getCupByLeague(string leagueDex) {
		// Returns the first cup in load order that lists leagueDex among its team sources, or null
		// if none does.
		return cupList.Find(p => p.teams.Find(q => q.leagueDex == leagueDex) != null);
	}

}


public class CupVO {
	public int id;
	public string name;
	public bool homeAwayRound;
	public bool isNationalMatch;
	public int startYear;
	public int difficulty;
	public int zone;
	public bool have3rdMatch;
	public int awardGems;
	public int maxTeams = 32;
	public readonly int teamNumPerGroup = 4;

	/// <summary>
	/// Gap in years between editions of the cup; it stays 1 unless the XML sets it.
	/// </summary>
	public int intervalYear = 1;//默认1年是1次

	public List<CupTeamInfoVO> teams = new List<CupTeamInfoVO>();

	public List<int> roundsArr = new List<int> ();

	//根据联赛名称判断teamID是否可以参加, 资格赛和联赛都用这个方法
	public bool canJoin(string leagueIndex, int order) {
		// Only the first entry for the league is checked, and minOrder and maxOrder are both
		// inclusive, so order 3 with range 3_8 can join.
		CupTeamInfoVO vo = teams.Find(p => p.leagueDex == leagueIndex);
		if (vo == null) {
			return false;
		}
		if (order > vo.maxOrder) {
			return false;
		}
		if (order < vo.minOrder) {
			return false;
		}
		return true;
	}

	public int totalRoundsInGroupStage {
		get {
			// A four-team group plays each opponent once (3 rounds) or twice (6 rounds).
			return homeAwayRound ? 6 : 3;
		}
	}

	public int totalRounds {
		get {
			// 32 teams: 13 rounds (6 group + 7 knockout) with home and away, otherwise 8 (3 + 5).
			// Other sizes: 3 group rounds plus 3 knockout rounds, plus one more when have3rdMatch
			// is set.
			if (maxTeams == 32) {
				return homeAwayRound ? 13 : 8;
			} else {
				return have3rdMatch ? 7 : 6;
			}
		}
	}

	//代表决赛圈的各个轮次是不是输定晋级
	public bool isMustWinOrLoseRound(int round) {
		// With 32 teams and single legs these are rounds 4 to 8. With home and away they are 8,
		// 10, 12 and 13: the later round of each two-round knockout tie, plus round 13.
		if (maxTeams == 32) {
			List<int> arr = new List<int>{ 4, 5, 6, 7, 8 };
			if (homeAwayRound) {
				arr = new List<int>{ 8, 10, 12, 13 };
			}
			return arr.IndexOf (round) >= 0;
		} else {
			return round > totalRoundsInGroupStage;
		}
	}

	//某一轮多少队收到影响，没有考虑承接上一轮
	public int getTeamNumInRound(int round) {
		// Example for 32 teams with single legs: rounds 1-3 give 32, round 4 gives 16, round 5
		// gives 8, round 6 gives 4, rounds 7 and 8 give 2, and round 9 or later gives 1.
		if (maxTeams == 32) {
			if (homeAwayRound) {
				if(round <= totalRoundsInGroupStage) {
					return maxTeams;
				} else if (round <=8) {
					return maxTeams / 2;
				} else if (round <= 10) {
					return maxTeams / 4;
				} else if (round <= 12) {
					return maxTeams / 8;
				} else if (round <=13) {
					return maxTeams / 16;
				} else {
					return 1;//final
				}

			} else {
				if(round <= totalRoundsInGroupStage) {
					return maxTeams;
				} else if (round <=4) {
					return maxTeams / 2;
				} else if (round <= 5) {
					return maxTeams / 4;
				} else if (round <= 6) {
					return maxTeams / 8;
				} else if (round <=7) {
					return maxTeams / 16;
				} else if (round <= 8) {
					return maxTeams / 16;
				} else {
					return 1;//final
				}
			}
		} else {
			// Example for 16 teams with have3rdMatch: rounds 1-3 give 16, round 4 gives 8, round 5
			// gives 4, rounds 6 and 7 give 2, and round 8 gives 1.
			if(round <= totalRoundsInGroupStage) {
				return maxTeams;
			} else if (round <=4) {
				return maxTeams / 2;
			} else if (round <=5) {
				return maxTeams / 4;
			} else if (have3rdMatch){
				if(round <= 6) {
					return maxTeams / 8;
				} else if (round <= 7) {
					return maxTeams / 8;
				} else {
					return 1;//final
				}
			} else if(round <= 6) {
				return maxTeams / 8;
			} else {
				return 1;//final
			}
		}
	}
	

	public int groupNumInGroupStage {
		get {
			// Integer division by 4, e.g. 32 teams make 8 groups.
			return maxTeams / teamNumPerGroup;
		}
	}

	public bool isCupEnd(int round) {
		// True once the round is past the last scheduled round, e.g. round 9 in a 32-team
		// single-leg cup.
		return getTeamNumInRound(round) <= 1;
	}



	public bool isWC {
		get {
			return isNationalMatch && zone == 0;
		}
	}

	public int maxLeagueRound {
		get {
			// Last entry of roundsArr; this throws when roundsArr is empty.
			return roundsArr [roundsArr.Count - 1];
		}
	}

}

public class CupTeamInfoVO {
	public string leagueDex;
	public int maxOrder;
	public int minOrder;
}



public class CupEncounterUtil {


	//返回会合信息，分淘汰赛赛程表， 和小组赛赛程表
	public static List<EncounterVO> getEncounterList(int cupRound, CupStatusVO cvo) {
		List<EncounterVO> res = new List<EncounterVO>();
		// A finished cup yields an empty list, and callers read that as "no match".
		if (cvo.info.isCupEnd (cupRound)) {
			return res;
		}

		if (cupRound > cvo.info.totalRoundsInGroupStage) {

			//直接，顺序分组，进去的顺序就是会合顺序，每个分组签表里面
			List<KnokoutTeam> res0 = CupSimulator.getTeamsInRound (cupRound, cvo);
			// Teams are paired with the other team that has the same group value, so each knockout
			// group needs a second team or the Find below returns null. A team already in a
			// pairing is skipped, which keeps each tie from being added twice.
			for (int i = 0; i < res0.Count; i++) {
				if(res.Find (p=>p.team1 == res0[i].team || p.team2 == res0[i].team) != null) {
					continue;
				}
				EncounterVO evo = new EncounterVO ();
				evo.cupID = cvo.cupID;
				evo.group = res0[i].group;
				evo.team1 = res0[i].team;
				evo.team2 = res0.Find(p=>p.group == res0[i].group && p.team != evo.team1).team;
				res.Add (evo);
				// evo is already in res, so swapping here still changes the stored pairing. Every
				// knockout round after the first has team1 and team2 reversed.
				if (!CupSimulator.isFirstRoundInKnouts (cupRound, cvo)) {
					int tmp = evo.team1;
					evo.team1 = evo.team2;
					evo.team2 = tmp;
				}
			}
			return res;
		}

		for (int group = 0; group < cvo.info.groupNumInGroupStage; group++) {
			getEncounterVOInGroup (cupRound, cvo, group).ForEach (p => res.Add (p));
		}
		return res;
	}
	//group with 4 member
	private static List<EncounterVO> getEncounterVOInGroup(int round, CupStatusVO cvo, int group) {
		// Expects four teams. Rounds 1-3 pair every two teams once, and rounds 4-6 repeat those
		// pairings with team1 and team2 swapped. Any other round yields an empty list.
		List<EncounterVO> list = new List<EncounterVO> ();
		List<TeamStatusVO> teams = CupSimulator.getTeamsOfGroup (group, cvo);

		if (round == 1) {// 1,4          3, 2
			EncounterVO vo0 = new EncounterVO();
			vo0.team1 = teams[0].id;
			vo0.team2 = teams[3].id;

			EncounterVO vo1 = new EncounterVO();
			vo1.team1 = teams[1].id;
			vo1.team2 = teams[2].id;
			vo0.group = vo1.group = group;
			list.Add (vo0);
			list.Add (vo1);
		}
		if (round == 2) {
			EncounterVO vo0 = new EncounterVO();
			vo0.team2 = teams[0].id;
			vo0.team1 = teams[1].id;

			EncounterVO vo1 = new EncounterVO();
			vo1.team2 = teams[2].id;
			vo1.team1 = teams[3].id;
			vo0.group = vo1.group = group;
			list.Add (vo0);
			list.Add (vo1);
		}
		if (round == 3) {
			EncounterVO vo0 = new EncounterVO();
			vo0.team2 = teams[0].id;
			vo0.team1 = teams[2].id;

			EncounterVO vo1 = new EncounterVO();
			vo1.team2 = teams[1].id;
			vo1.team1 = teams[3].id;
			vo0.group = vo1.group = group;
			list.Add (vo0);
			list.Add (vo1);
		}
		if (round == 4) {
			EncounterVO vo0 = new EncounterVO();
			vo0.team2 = teams[0].id;
			vo0.team1 = teams[3].id;

			EncounterVO vo1 = new EncounterVO();
			vo1.team2 = teams[1].id;
			vo1.team1 = teams[2].id;
			vo0.group = vo1.group = group;
			list.Add (vo0);
			list.Add (vo1);
		}
		if (round == 5) {
			EncounterVO vo0 = new EncounterVO();
			vo0.team1 = teams[0].id;
			vo0.team2 = teams[1].id;

			EncounterVO vo1 = new EncounterVO();
			vo1.team1 = teams[2].id;
			vo1.team2 = teams[3].id;
			vo0.group = vo1.group = group;
			list.Add (vo0);
			list.Add (vo1);
		}
		if (round == 6) {
			EncounterVO vo0 = new EncounterVO();
			vo0.team1 = teams[0].id;
			vo0.team2 = teams[2].id;

			EncounterVO vo1 = new EncounterVO();
			vo1.team1 = teams[1].id;
			vo1.team2 = teams[3].id;
			vo0.group = vo1.group = group;
			list.Add (vo0);
			list.Add (vo1);
		}

		list.ForEach (p => p.cupID = cvo.cupID);
		return list;
	}


	public static int getOpponentTeam(int team, int round, CupStatusVO cvo) {
		EncounterVO vo = getEncounterVO (team, round, cvo);
		// 0 means the team has no match in that round.
		if (vo == null) {
			return 0;
		}
		return team == vo.team1 ? vo.team2 : vo.team1;
	}


	public static EncounterVO getEncounterVO(int team, int cupRound, CupStatusVO cvo) {
		List<EncounterVO> vos =  getEncounterList (cupRound, cvo);
		if (vos.Count <= 0) {
			return null;
		}
		// The whole round list is rebuilt on each call, and the result is null if the team is not
		// paired.
		EncounterVO vo = vos.Find (p => p.team1 == team || p.team2 == team);
		return vo;
	}

	//us only
	public static EncounterVO getNextEncounter(int team, CupStatusVO vo) {
		EncounterVO evo = CupEncounterUtil.getEncounterVO (team, vo.round, vo);
		// When have3rdMatch is set and the team has no match in the current round, the next round
		// is searched instead.
		if (evo == null && vo.info.have3rdMatch) {
			evo = CupEncounterUtil.getEncounterVO (team, vo.round + 1, vo);
		}
		return evo;
	}

	public static CupStatusVO getNextCup(int leagueRound) {
		// Returns the first cup whose current round matches the cup round for leagueRound and that
		// has at least one match to play, or null.
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus) {
			int round = CupSimulator.getCupRoundByLeagueRound(leagueRound, cvo.info);
			if (cvo.round != round) {
				continue;
			}
			List<EncounterVO> vos = getEncounterList (round, cvo);
			if (vos.Count > 0) {
				return cvo;
			}
		}
		return null;
	}

}
