/// <summary>
/// Adds nothing, so it dives with the inherited fly_middle pose.
/// </summary>
public class KeeperFlyMiddleAI : KeeperFlyAI
{
}
