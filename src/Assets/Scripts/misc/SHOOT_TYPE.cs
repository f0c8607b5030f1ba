/// <summary>
/// Three shot kinds, numbered 0 to 2 in the order declared.
/// </summary>
public enum SHOOT_TYPE
{
	NORMAL,
	HEAD,
	HEEL
}
