/*
 * Serializable record of an owned item; the item's configuration is looked up by itemID on every
 * access.
 */
using System;

[Serializable]
public class BoughtItemVO
{
	public int itemID;

	public ItemVO item{
		get{
			return ItemConfProxy.instance.getItemVOByID(itemID);
		}
	}

	public double lastUseSeconds;

	public int usedRounds;

	public int totalUsedRounds;

	public int leftRounds{
		get{
			return item.totalRounds-usedRounds;
		}
	}


	/// <summary>
	/// Round expiry is checked first, so an item with both totalRounds and totalSeconds above zero
	/// expires only by rounds. For example, totalRounds 5 and usedRounds 5 give leftRounds 0, so
	/// the item is expired; with both totals at zero it never expires.
	/// </summary>
	public bool expired{
		get{			
			if(useRoundsExpire){
				return leftRounds<=0;
			}

			if(useTimeExpire){
				return leftTime<=0;

			}
			return false;
		}
	}

	public double startTime;

	public double leftTime{
		get{
			// Example: totalSeconds 3600 and a start 1000s ago leave 2600s.
			return item.totalSeconds-(GMTTimer.instance.nowLocalSeconds-startTime);
		}
	}

	public bool useTimeExpire{
		get{
			return item.totalSeconds>0;
		}
	}


	public bool useRoundsExpire{
		get{
			return item.totalRounds>0;
		}
	}
}
