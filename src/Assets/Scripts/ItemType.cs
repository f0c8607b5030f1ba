//the values of ItemVO.type
public class ItemType
{
	public const int SHOE = 1;
	public const int BOOST = 2;
}
