/*
 * Static kit numbers for the user's team (1) and the opponent (2).
 */
using UnityEngine;

public class LeagueClothesSession
{
	public static int myKit = 1;
	public static int enemeyKit = 2;
}
