/*
 * Outcome of a player-controlled attack; onPlayerOprateDone copies its fields onto the current
 * event.
 */
using UnityEngine;

public class PlayerControlResultVO
{
	public bool isWin;
	public bool isGoal;
	public bool isAssist;
	public bool isMyFault;
	public int passNum;

	public PlayerControlResultVO ()
	{
	}

	public PlayerControlResultVO (bool goal, bool assist)
	{
		isGoal = goal;
		isAssist = assist;
	}
}
