using UnityEngine;

public class GameConfig
{
	public static bool IS_DEBUG = false;
	public static bool AUTO_PLAY = false;
	public static int FRAME_RATE = 60;
	//five skills of at most 100 each
	public static int MAX_SKILL_POINTS = 500;
	public static bool useDynamicShadow = false;
	//the centre of the goal line: a pitch of 105 x 68 around the origin (the replay cameras stop 2.5 behind it)
	public static Vector3 doorPos = new Vector3(0, 0, 52.5f);

	public class Ads
	{
		public static string AdMobAndroidBannerAdUnitId = "banner";
	}
}
