/*
 * Serializable result of one event match, keyed by string id.
 */
using System;

[Serializable]
public class EventMatchResultVO{
	public string id;
	public int team1Goals;
	public int team2Goals;
	public int myTeam;
}
