//NORMAL is the default that ACam tells apart: the camera behind the ball, which the level data calls FORWARD
public enum CamType
{
	NORMAL,
	FORWARD = NORMAL,
	LEFT_CORNOR,
	RIGHT_CORNOR,
	LEFT_SIDE,
	RIGHT_SIDE,
	BEHIND,
	FULL
}
