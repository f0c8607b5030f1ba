//the values of GameSession.lastAction
public class GameAction
{
	public const int Pass = (int)GameSession.BALL_ACTION.VOLLY;
}
