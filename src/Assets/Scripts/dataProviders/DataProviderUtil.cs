using System.Collections;
using System.Collections.Generic;

public static class DataProviderUtil
{
	// The items of a list as a SimpleVList's dataProvider (null stays null: the list clears).
	public static List<object> getDataProvier(IList list)
	{
		if (list == null)
		{
			return null;
		}
		List<object> ret = new List<object>();
		foreach (object o in list)
		{
			ret.Add(o);
		}
		return ret;
	}
}
