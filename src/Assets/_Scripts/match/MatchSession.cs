//the state of one simulated match: which once-a-match buffs and effects have been used
public class MatchSession
{
	public static MatchSession instance;

	public bool hadFreeKick;
	public bool moreTeammateBuffWorked;
	public bool keeperLoseBuffWorked;
	public bool defenderLoseBuffWorked;
	public bool attackBoostWorked;
	public bool defenceBoostWorked;
	public bool attackEffectShown;
	public bool sheildEffectShown;

	public static void init()
	{
		instance = new MatchSession();
	}

	public static void destroy()
	{
		instance = null;
	}
}
