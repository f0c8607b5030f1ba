/*
 * A base record for shop items holds price, duration and use fields plus type constants. Its
 * virtual name, icon, type and single-use flag default to null, null, 0 and false.
 */
using TExtensionMethods;
using UnityEngine;

public class ItemVO
{
	public const int SHOES = 1;
	public const int BOOST = 2;
	public const int PACK = 3;
	public int id;
	public string productID;
	public int gems;
	public int coins;
	public int totalRounds;
	public double totalSeconds;
	public int useType;
	public virtual string name { get { return null; } }
	public virtual string icon { get { return null; } }
	public virtual int type { get { return 0; } }
	public virtual bool canUseOnlyOne { get { return false; } }

}
