/// <summary>
/// Four values, numbered 0 to 3, with RANDOM listed after the three fixed ones.
/// </summary>
public enum ForwardCamType
{
	MIDDLE,
	LEFT,
	RIGHT,
	RANDOM
}
