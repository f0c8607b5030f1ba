/*
 * Serializable compact match result, with penalty goals for each side and a home flag.
 */
using System;

[Serializable]
public class SimpleRoundRecords
{
	public int opponentTeam;

	public int myTeam;

	public int myTeamGoals;

	public int opponentGoals;

	public int round;

	public int myPenGoals;

	public int opponentPenGoals;

	public bool isHome=true;
}
