//the codes of ReplayEventData.type, as ReplayManager.handleEvent reads them
public partial class ReplayEventData
{
	public enum TYPE
	{
		goal = 1,
		lose = 2,
		playSound = 3,
		getBallEffect = 4,
		kickBallEffect = 5,
		HIT_BULL_EYE = 6,
		startShowBallSuperPower = 7,
		stopShowBallSuperPower = 8
	}
}
