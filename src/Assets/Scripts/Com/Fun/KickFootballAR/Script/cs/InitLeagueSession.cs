/// <summary>
/// Static league-setup choices: teamID is set when a contract is chosen, and myNation is read
/// there.
/// </summary>
public class InitLeagueSession
{
	public static int teamID;
	public static int myNation;
	public static string playerName;
}
