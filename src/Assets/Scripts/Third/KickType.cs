//the numbers of kickType in leveldata
public enum KickType
{
	NORMAL = 0,
	CORNOR = 1,
	SLIDELINE = 2,
	FREEKICK = 3,
	PENALTY = 4,
	PASS = 5,
	DRIBBLE = 6,
	STRAIGHT = 7,
	SHOOT = 8
}
