/// <summary>
/// Three roles: middle, defender and forward.
/// </summary>
public enum RoleEnum
{
	MIDDLE,
	DEFENDER,
	FORWARD
}
