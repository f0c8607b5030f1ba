/*
 * Serializable save data for one cup: team status, knockout team lists per stage size, the current
 * round and per-round records. info reads the static config by cupID each time it is accessed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CupStatusVO
{
	public int cupID;
	public int replacedNationalTeam;
	public List<TeamStatusVO> teamsStatus = new List<TeamStatusVO>();
	public List<KnokoutTeam> knokoutTeams32 = new List<KnokoutTeam>();
	public List<KnokoutTeam> knokoutTeams16 = new List<KnokoutTeam>();
	public List<KnokoutTeam> knokoutTeams8 = new List<KnokoutTeam>();
	public List<KnokoutTeam> knokoutTeams4= new List<KnokoutTeam>();
	public List<KnokoutTeam> knokoutTeams2 = new List<KnokoutTeam>();
	public List<KnokoutTeam> knokoutTeams1 = new List<KnokoutTeam>();
	public int round = 1;
	public List<RoundRecords> records = new List<RoundRecords>();
	public CupStatusVO()
	{
		
	}
	public CupVO info
	{
		get
		{
			return CupConfProxy.instance.getCupVO(cupID);
		}
	}
	/// <summary>
	/// Sums goals over all round records; it is 0 when there are none.
	/// </summary>
	public int playerGoals
	{
		get
		{
			int res = 0;
			records.ForEach(p => 
			{
				res += p.playerGoals;
			});
			return res;
		}
	}
	public int playerAssists
	{
		get
		{
			int res = 0;
			records.ForEach(p => 
			{
				res += p.assist;
			});
			return res;
		}
	}
	public bool isCupEnd
	{
		get
		{
			// True once round passes the last round; with totalRounds 10 it becomes true at 11.
			return round >= (info.totalRounds + 1);
		}
	}
}
[System.Serializable]
public class KnokoutTeam
{
	public int team;
	public int group;
	public bool done;
	public KnokoutTeam()
	{
	}
}
