/// <summary>
/// Pairs a text key with its string.
/// </summary>
public class LangVO
{
	public string key;
	public string str;
}
