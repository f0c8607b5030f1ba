/*
 * One fixture from the schedule config, stored as 1-based positions in a league's team list.
 */
using UnityEngine;

public class EncounterConfVO
{
	public int team1Index;
	public int team2Index;
}
