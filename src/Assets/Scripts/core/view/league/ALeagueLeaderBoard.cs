using UnityEngine;

// The base of the league and cup tables and schedules: the team whose rows are marked, and the tabs' switches.
public class ALeagueLeaderBoard : MonoBehaviour
{
	public int selectedTeam;

	public virtual void close()
	{
	}

	public virtual void switchLeague(string leagueIndex)
	{
	}

	public virtual void swichCup(int cupID)
	{
	}
}
