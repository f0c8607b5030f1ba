/*
 * Serializable league or cup table row for one team, with AI player goal and assist lists and
 * compact results.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TeamStatusVO
{
	public int id;

	public int goals;

	public int beGoals;

	public int win;

	public int lose;

	public int draw;

	public int playedRound;

	public string leagueIndex;

	public int cupID;

	public List<int> aiPlayerGoals=new List<int>();

	public List<int> aiPlayerAssits=new List<int>();

	public List<SimpleRoundRecords> simpleRoundRecords=new List<SimpleRoundRecords>();

	public int points{
		get{
			// Three points per win and one per draw; for example, 10 wins and 4 draws give 34.
			return win*3+draw;
			}
	}
}
