/*
 * Loads the team table from the teams XML once, on first use of instance. Teams go into an id
 * dictionary, a list in file order, and a list of national teams. After loading, each team is
 * ranked inside its initial league by ability. getTeamVOByID returns null for an unknown id, and
 * getNationalTeam returns 0 when no national team has that nation.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamsConfigProxy
{
	private static TeamsConfigProxy _instance;
	private Dictionary<int, TeamVO> _dic = new Dictionary<int, TeamVO>();
	private List<TeamVO> _teamList = new List<TeamVO>();
	private List<TeamVO> _nationalTeamList = new List<TeamVO>();

	public TeamsConfigProxy()
	{
		XmlParser.XMLParser parser = new XmlParser.XMLParser();
		XmlParser.XMLNode root = parser.Parse(Resources.Load<TextAsset>("conf/league/teams").text);
		XmlParser.XMLNodeList list = root.GetNodeList("Teams>0>team");
		for (int i = 0; i < list.Count; i++)
		{
			XmlParser.XMLNode node = list[i] as XmlParser.XMLNode;
			TeamVO vo = new TeamVO ();
			vo.id = int.Parse(node.GetValue("id>0>_text"));
			vo.name = node.GetValue("name>0>_text");
			vo.nick = node.GetValue("nick>0>_text");
			// The invariant culture makes a decimal point parse the same under any device locale.
			vo.ability = float.Parse(node.GetValue("ability>0>_text"), System.Globalization.CultureInfo.InvariantCulture);
			vo.star = int.Parse(node.GetValue("star>0>_text"));
			vo.nationID = int.Parse(node.GetValue("nationID>0>_text"));
			vo.initLeagueIndex = node.GetValue("initLeagueIndex>0>_text") ?? ""; //a national team has none
			vo.needPlayerLevel = int.Parse(node.GetValue("needPlayerLevel>0>_text"));
			vo.kit = int.Parse(node.GetValue("kit>0>_text"));
			vo.attackPlayers = new List<string>(node.GetValue("attackPlayers>0>_text").Split('|'));
			vo.middlePlayers = new List<string>(node.GetValue("middlePlayers>0>_text").Split('|'));
			// group2018 is optional and stays 0 when the node is absent.
			if (node.GetValue("group2018>0>_text") != null) {
				vo.group2018 = int.Parse(node.GetValue("group2018>0>_text"));
			}
			// A repeated id replaces the dictionary entry, but both copies stay in _teamList.
			_dic [vo.id] = vo;
			_teamList.Add (vo);
			if (vo.isNationalTeam) {
				_nationalTeamList.Add (vo);
			}
		}
		//rank by ability inside the first league, 1 is the strongest
		_teamList.ForEach (p => {
			// Teams with no initial league keep abilityOrder 0.
			if (!string.IsNullOrEmpty (p.initLeagueIndex)) {
				// Rank is 1 plus the number of stronger teams in the same initial league, a tie
				// going to the lower id. Abilities 80 (id 3), 80 (id 5) and 70 rank 1, 2 and 3.
				p.abilityOrder = 1 + _teamList.FindAll (q => q.initLeagueIndex == p.initLeagueIndex && (q.ability > p.ability || (q.ability == p.ability && q.id < p.id))).Count;
			}
		});
	}

	public static TeamsConfigProxy instance {
		get {
			if (_instance == null) {
				_instance = new TeamsConfigProxy ();
			}
			return _instance;
		}
	}

	public TeamVO getTeamVOByID(int id)
	{
		if (!_dic.ContainsKey (id)) {
			return null;
		}
		return _dic [id];
	}

	public List<TeamVO> getTeamList()
	{
		// Callers get the cached list itself, not a copy.
		return _teamList;
	}

	public List<TeamVO> nationalTeamList {
		get {
			return _nationalTeamList;
		}
	}

	public List<TeamVO> getInitTeamsInLeague(string leagueIndex)
	{
		// Filters on initLeagueIndex and keeps file order.
		return _teamList.FindAll (p => p.initLeagueIndex == leagueIndex);
	}

	public int getNationalTeam(int nationID)
	{
		TeamVO vo = _nationalTeamList.Find (p => p.nationID == nationID);
		return vo == null ? 0 : vo.id;
	}
}

public class TeamVO
{
	public int id;
	public string name;
	public string nick;
	public float ability;
	public int abilityOrder;
	public int star;
	public int nationID;
	public string initLeagueIndex;
	public int needPlayerLevel;
	public int kit;
	public int group2018;
	public List<string> attackPlayers = new List<string>();
	public List<string> middlePlayers = new List<string>();

	//a national team has its nation's id
	public bool isNationalTeam {
		get {
			return id == nationID;
		}
	}

	/// <summary>
	/// Ability held to 0..100; for example, 104 reads as 100.
	/// </summary>
	public float clampledAblity {
		get {
			return Mathf.Clamp (ability, 0, 100);
		}
	}
}
