/*
 * Serializable stats of one match from the player's side; LeagueStatusVO sums playerGoals and
 * assist over these.
 */
using System;

[Serializable]
public class RoundRecords
{
	public int opponentTeam;

	public int myTeam;

	public int playerGoals;

	public int playerMiss;

	public int freeKickGoal;

	public int freeKickMiss;

	public int keyGoals;

	public int assist;

	public int passSucess;

	public int passFail;

	public int dribbleSuccess;

	public int dribbleFail;

	public int round;

	public int points;

	public int myTeamGoals;

	public int opponentGoals;

	public bool isStarMan;

	/// <summary>
	/// Defaults to a home match unless set otherwise.
	/// </summary>
	public bool isHome=true;

}
