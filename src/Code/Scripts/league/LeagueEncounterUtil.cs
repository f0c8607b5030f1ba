/*
 * Builds and caches each league's round-by-round fixture list, then maps fixtures to team ids.
 * initEncounterConf parses the XML schedule for the league's team count once per league index and
 * appends the extra legs. getEncounterList maps the 1-based positions through the current league's
 * team status list. getEncounterVO and getOpponentTeam search that list for one team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeagueEncounterUtil
{
	/// <summary>
	/// Rounds per league index; each round is a list of fixtures.
	/// </summary>
	static Dictionary<string, List<List<EncounterConfVO>>> _dic;
	
	public static void initEncounterConf(string leagueIndex)
	{
		if (_dic == null)
		{
			_dic = new Dictionary<string, List<List<EncounterConfVO>>>();
		}
		// The key is added before parsing, so any later call for the same league returns at once.
		if (!_dic.ContainsKey(leagueIndex))
			_dic[leagueIndex] = new List<List<EncounterConfVO>>();
		else
			return;
		
		
		int teams = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).teamNum;
		var textAsset = Resources.Load<TextAsset>("conf/league/encounters_" + teams);
		if (textAsset == null)
		{
			Debug.LogError("cant find conf/league/encounters_" + teams);
		}
		var file = textAsset.text;
		//读取xml配置
		XmlParser.XMLParser parser = new XmlParser.XMLParser();
		var root = parser.Parse(file);
		// Each R node is a round whose tN children hold "a#b" text; "3#7" gives team1Index 3 and
		// team2Index 7.
		var rounds = root.GetNodeList("Rounds>0>R");
		for (int k = 0, cnt = rounds.Count; k < cnt; k++)
		{
			XmlParser.XMLNode node = rounds[k] as XmlParser.XMLNode;
			List<EncounterConfVO> round = new List<EncounterConfVO>();
			// Reads t1 to t(teams/2), so 20 teams give 10 fixtures per round.
			for (int i = 1; i <= teams/2; i++)
			{
				var text = node.GetValue("t" + i + ">0>_text");
				var arr = text.Split('#');
				EncounterConfVO vo = new EncounterConfVO();
				vo.team1Index = Convert.ToInt32(arr[0]);
				vo.team2Index = Convert.ToInt32(arr[1]);
				round.Add(vo);
			}
			_dic[leagueIndex].Add(round);
		}

		// For each extra leg k from 2 to counterNum, d = i - teams runs from 0 to teams-2. That
		// copies the first teams-1 rounds in order and appends them. Even legs swap home and away;
		// for 20 teams, leg 2 appends rounds 0 to 18 reversed.
		for (int k = 2; k <= LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).counterNum; k++)
		{
			for (int i = teams; i <= (teams - 1) * 2; i++)
			{
				int d = i - (teams - 1) - 1;
				var list = _dic[leagueIndex][d];
				List<EncounterConfVO> temp2 = new List<EncounterConfVO>();
				list.ForEach(p =>
				{
					EncounterConfVO temp = new EncounterConfVO();
					if ((k) % 2 == 0)
					{
						temp.team1Index = p.team2Index;
						temp.team2Index = p.team1Index;
					}
					else
					{
						temp.team1Index = p.team1Index;
						temp.team2Index = p.team2Index;
					}
					temp2.Add(temp);
				});
			
				_dic[leagueIndex].Add(temp2);
			}
		}
		if (Application.isEditor)
			checkIsAnyError(_dic[leagueIndex], leagueIndex);
	}

	

	/// <summary>
	/// Round is 1-based; a round past the stored count gives an empty list.
	/// </summary>
	public static List<EncounterVO> getEncounterList(int round, string leagueIndex)
	{
		initEncounterConf(leagueIndex);
		var statusVO = CookieForLeague.currentLeagueData;
		if (round > _dic[leagueIndex].Count)
			return new List<EncounterVO>();
		var ecList = _dic[leagueIndex][round - 1];

		List<EncounterVO> res = new List<EncounterVO>();
		ecList.ForEach(p =>
		{
			EncounterVO tmp = new EncounterVO();
			var statusList = statusVO.teamsStatus[leagueIndex];
			// The position picks from the team status list, so fixtures follow that list's order.
			tmp.team1 = statusList[p.team1Index - 1].id;
			tmp.team2 = statusList[p.team2Index - 1].id;
			tmp.leagueIndex = leagueIndex;
			res.Add(tmp);
		});
		return res;
	}

	public static int getOpponentTeam(int team, int round, string leagueIndex)
	{
		var encounterVO = getEncounterVO(team,round,leagueIndex);
		if (encounterVO == null)
			return 0;
		// Returns 0 when the round has no fixtures or the team plays in none.
		return team == encounterVO.team1 ? encounterVO.team2 : encounterVO.team1;
	}

	

	public static EncounterVO getEncounterVO(int team, int round, string leagueIndex)
	{
		List<EncounterVO> list = getEncounterList(round, leagueIndex);
		if (list.Count <= 0)
			return null;
		// Returns the first fixture containing the team, or null.
		EncounterVO res = list.Find(p => p.team1 == team || p.team2 == team);
		return res;
	}

	/// <summary>
	/// Editor-only check that logs when a round lacks teamNum/2 fixtures, a team meets itself or a
	/// position appears twice in one round.
	/// </summary>
	private static void checkIsAnyError(List<List<EncounterConfVO>> list, string leagueIndex)
	{
		var vo = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex);
		for (int i = 0; i < list.Count; i++)
		{
			var ls = list[i];
			if (ls.Count != vo.teamNum / 2)
			{
				UnityEngine.Debug.LogError("error");
			}

			List<int> teams = new List<int>();
			ls.ForEach(p =>
			{
				if (p.team1Index == p.team2Index)
				{
					UnityEngine.Debug.LogError("error");
				}
				if (teams.IndexOf(p.team1Index) >= 0)
				{
					UnityEngine.Debug.LogError("error");
				}
				if (teams.IndexOf(p.team2Index) >= 0)
				{
					UnityEngine.Debug.LogError("error");
				}
				teams.Add(p.team1Index);
				teams.Add(p.team2Index);
			});
		}
	}
}
