//a dive to a low ball; ballToMeAxiesDis is how far aside the ball passes
public class KeeperFlyLowAI : KeeperFlyAI
{
	public float ballToMeAxiesDis;

	protected override void Start ()
	{
		aniName = ballToMeAxiesDis > 1.5f ? "fly_low_far" : "fly_low";
		base.Start ();
	}
}
