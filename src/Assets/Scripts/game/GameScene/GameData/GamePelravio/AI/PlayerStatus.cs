//the values of GameSession.lastAction
public class PlayerStatus
{
	public const int RUN_AFTER_NEW_BALL = 4;
}
