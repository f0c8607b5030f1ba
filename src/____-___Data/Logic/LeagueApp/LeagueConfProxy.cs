/*
 * Loads the league definitions from an XML text asset once, when instance is first read. They are
 * kept in a dictionary keyed by league index, along with the highest difficulty and round count
 * seen. Leagues link to each other through upLeagueIndex and downLeagueIndex, which promotion and
 * relegation follow; checkIsAnyError checks those links and the round counts against each other.
 */
using System.Collections.Generic;
using System;
using XmlParser;
using UnityEngine;

public class LeagueVO
{
    
    public int nationID;
    

    /// <summary>
    /// The part before the first underscore must parse as an int, and it becomes nationID.
    /// </summary>
    public string index;

    
    public int teamNum;
    
    /// <summary>
    /// Number of teams that move up at season end; it must equal the upper league's downTeamNum.
    /// These defaults are overwritten when the XML is parsed.
    /// </summary>
    public int upTeamNum = 3;
    
    public int downTeamNum = 3;
    public string downLeagueIndex;
    public string upLeagueIndex;
    
    public int counterNum = 2;

    
    public int totalRounds;
 
    /// <summary>
    /// Valid range is 1 to 3. Tier 3 is the top and its upLeagueIndex is its own index; tier 1 is
    /// the bottom and its downLeagueIndex is its own index.
    /// </summary>
    public int difficulty;

    public string name;

}

/// <summary>
/// 信息读取并不存
/// </summary>
class LeagueConfProxy
{
    private static LeagueConfProxy _instance;
    public LeagueConfProxy()
    {
        _dic = new Dictionary<string, LeagueVO>();
        string xml = Resources.Load<TextAsset>("conf/league/leagues").text;
        XMLParser pr = new XMLParser();
        var node = pr.Parse(xml);
        var nodeList = node.GetNodeList("Leagues>0>league");
        for (var j = 0; j < nodeList.Count; j++)
        {
            XMLNode n = nodeList[j] as XMLNode;
            var vo = new LeagueVO();

            vo.name = n.GetValue("name>0>_text");

            vo.index = n.GetValue("index>0>_text");

            // int.Parse throws if the prefix or any numeric node is not an integer, so one bad
            // entry stops the whole load.
            vo.nationID = int.Parse(vo.index.Split('_')[0]);
            
            vo.upLeagueIndex = n.GetValue("upLeagueIndex>0>_text");
            
            vo.downLeagueIndex = n.GetValue("downLeagueIndex>0>_text");

            vo.teamNum = int.Parse(n.GetValue("teamNum>0>_text"));

            vo.upTeamNum = int.Parse(n.GetValue("upTeamNum>0>_text"));

            vo.downTeamNum = int.Parse(n.GetValue("downTeamNum>0>_text"));

            vo.totalRounds = int.Parse(n.GetValue("totalRounds>0>_text"));

            vo.difficulty = int.Parse(n.GetValue("difficulty>0>_text"));

            vo.counterNum = int.Parse(n.GetValue("counterNum>0>_text"));

            if (vo.difficulty> _maxDifficulty)
            {
                _maxDifficulty = vo.difficulty;
            }

            if (vo.totalRounds > _maxRounds)
            {
                _maxRounds = vo.totalRounds;
            }


            // A repeated index replaces the earlier entry.
            _dic[vo.index] = vo;

		    // Too few teams is only logged; the league is still kept.
		    if (vo.teamNum<8)
		    {
			    Debug.LogError("league too little teams");
		    }
		
        }

    }

    public static LeagueConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LeagueConfProxy();
            }
            return _instance;
        }
    }


    private Dictionary<string, LeagueVO> _dic = new Dictionary<string, LeagueVO>();
    /// <summary>
    /// Returns null for an unknown index instead of throwing.
    /// </summary>
    public LeagueVO getLeagueVOByIndex(string leagueIndex)
    {

        if (_dic.ContainsKey(leagueIndex))
        {
            return _dic[leagueIndex];
        }
        return null;
    }

    private List<string> _leagueList;
    public List<string> getLeagueIndexList()
    {
        // Both lists are built on the first call and reused afterwards, which holds because the
        // dictionary is filled only in the constructor.
        if (_leagueList == null)
        {
            _leagueList = new List<string>(); 
            foreach (LeagueVO vo in _dic.Values)
            {
                _leagueList.Add(vo.index);
            }
        }
        return _leagueList;
    }

    private List<LeagueVO> _leagueVOList;
    public List<LeagueVO> getLeagueVOList()
    {
        if (_leagueVOList == null)
        {
            _leagueVOList = new List<LeagueVO>();
            foreach (var vo in _dic.Values)
            {
                _leagueVOList.Add(vo);
            }
        }
        return _leagueVOList;
    }

    private int _maxDifficulty;
    public int maxDifficulty
    {
        get
        {
            return _maxDifficulty;
        }
    }

    private int _maxRounds;
    public int maxRounds
    {
        get
        {
            return _maxRounds;
        }
    }


    void checkIsAnyError()
    {


        var list = getLeagueVOList();
        list.ForEach(delegate (LeagueVO p)
        {

            // Round-robin check. With an even count, for example 20 teams and counterNum 2,
            // totalRounds must be 19 × 2 = 38. With an odd count, for example 19 teams, it must be
            // 19 × 2 = 38.
            if (p.teamNum % 2 == 0)
            {
                if (p.totalRounds != (p.teamNum - 1) * p.counterNum)
                {
                    Debug.LogError("error"+p.index);
                }
            }else
            {
                if (p.totalRounds != (p.teamNum) * p.counterNum)
                {
                    Debug.LogError("error" + p.index);
                }
            }

            if ( p. difficulty>3 || p. difficulty <1)
            {
                Debug.LogError("error");
            }

            if (p.difficulty == 3)
            {
                if (p.index != p.upLeagueIndex)
                {
                    Debug.LogError("error");
                }

                if (p.upTeamNum != 0 || p.downTeamNum==0)
                {
                    Debug.LogError("error");
                }
            }

            if (p.difficulty == 1)
            {
                if (p.index != p.downLeagueIndex )
                {
                    Debug.LogError("error");
                }
            }

            // A league that is not its own upper league must send up as many teams as the league
            // above sends down.
            if (p.index != p.upLeagueIndex)
            {
                if (p.upTeamNum != getLeagueVOByIndex(p.upLeagueIndex).downTeamNum)
                {
                    Debug.LogError("error");
                }
            }

            if (p.index != p.downLeagueIndex)
            {
                if (p.downTeamNum != getLeagueVOByIndex(p.downLeagueIndex).upTeamNum)
                {
                    Debug.LogError("error");
                }
            }


        });
    }
}
