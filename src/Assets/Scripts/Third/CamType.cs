//NORMAL is the default that ACam tells apart
public enum CamType
{
	NORMAL,
	FORWARD,
	LEFT_CORNOR,
	RIGHT_CORNOR,
	LEFT_SIDE,
	RIGHT_SIDE,
	BEHIND,
	FULL
}
