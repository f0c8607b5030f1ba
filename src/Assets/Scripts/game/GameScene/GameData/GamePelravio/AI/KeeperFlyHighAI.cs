/// <summary>
/// A KeeperFlyAI dive posed with fly_high, set before base.Start plays it.
/// </summary>
public class KeeperFlyHighAI : KeeperFlyAI
{
	protected override void Start ()
	{
		aniName = "fly_high";
		base.Start ();
	}
}
