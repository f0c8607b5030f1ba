/*
 * Serializable player-made team: id, name, kit, and two lists of player names.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CustomTeamVO
{
	public int teamID;
	public string name;
	public int kit;
	public List<string> attackPlayers=new List<string>();
	public List<string> middlePlayers=new List<string>();
}
