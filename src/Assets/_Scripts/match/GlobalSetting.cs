//the player's team's ability in the simulated match is multiplied by this (1: as the team's data says)
public class GlobalSetting
{
	public static float myAbilityMultiper = 1;
}
