/*
 * Tests whether two segments cross in the XZ plane, ignoring y: bounding boxes must overlap, then
 * cross products check that each segment straddles the other's line; touching endpoints count as
 * crossing.
 */
using UnityEngine;

public class SegmentIntersetctUtil
{
	private static float mult(Vector3 a, Vector3 b, Vector3 c)
	{
		return (a.x - c.x) * (b.z - c.z) - (b.x - c.x) * (a.z - c.z);
	}

	public static bool intersect(Vector3 aa, Vector3 bb, Vector3 cc, Vector3 dd)
	{

		if (Mathf.Max(aa.x, bb.x) < Mathf.Min(cc.x, dd.x))
		{
			return false;
		}

		if (Mathf.Max(aa.z, bb.z) < Mathf.Min(cc.z, dd.z))
		{
			return false;
		}

		if (Mathf.Max(cc.x, dd.x) < Mathf.Min(aa.x, bb.x))
		{
			return false;
		}

		if (Mathf.Max(cc.z, dd.z) < Mathf.Min(aa.z, bb.z))
		{
			return false;
		}

		if (mult(cc, bb, aa) * mult(bb, dd, aa) < 0)
		{
			return false;
		}

		if (mult(aa, dd, cc) * mult(dd, bb, cc) < 0)
		{
			return false;
		}

		return true;
	}
}
