/*
 * Wraps a replay with a status, which addReplay sets to 0 for a miss and 1 otherwise.
 */
using UnityEngine;

public class LeagueReplayData
{
	public ReplayData replay;
	public string playerName;
	public int status;

	public LeagueReplayData ()
	{
	}
}
