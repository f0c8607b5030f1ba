/// <summary>
/// Five named values, numbered 0 to 4 in the order declared.
/// </summary>
public enum BallDropPointType
{
	FRIST,
	SECOND,
	BOUNCE_HEAD,
	FIRST_HIGH,
	BOUNCE_GROUND
}
