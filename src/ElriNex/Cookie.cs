/*
 * Static accessors over PlayerPrefs for saved progress and one-time flags. Page stars are stored
 * per page and only ever raised, and a page unlocks once the page before it has a star. Each flag
 * setter writes "true" whatever value is assigned, so assigning false never clears a flag. Some
 * getters test for a non-empty string and others only for the key's presence.
 */
using UnityEngine;

public class Cookie
{
	

	public static void setPageStar(int page,int star){
		
		// A lower or equal star count is ignored, so replaying a page never lowers its best; pages
		// with no key read as 0.
		if(star>getPageStar(page)){
			PlayerPrefs.SetInt("pageStar"+page,star);
		}
	}

	public static int getPageStar(int page){
		if(PlayerPrefs.HasKey("pageStar"+page)){
			return PlayerPrefs.GetInt("pageStar"+page);
		}
		return 0;
	}
	//是否第一次开始游戏
	public static bool gameFirstStart{
		get{ 
			if (string.IsNullOrEmpty (PlayerPrefs.GetString ("gameFirstStart"))) {
				return false;
			} else {
				return true;
			}
		}
		set{
			PlayerPrefs.SetString("gameFirstStart","true");
        }
	}
    
    /// <summary>
    /// Debug builds unlock every page; otherwise page 1 is always open and page n needs at least
    /// one star on page n-1, e.g. page 3 needs getPageStar(2) &gt; 0.
    /// </summary>
    public static bool unlocked(int page){
		if(GameConfig.IS_DEBUG){
			return true;
		}
        if (page == 1)
        {
            return true;
        }
        return getPageStar(page-1)>0;
    }
	public static bool isReviewd{
		get{ 
			if (string.IsNullOrEmpty (PlayerPrefs.GetString ("PREVIEW"))) {
				return false;
			} else {
				return true;
			}
		}
		set{
			PlayerPrefs.SetString("PREVIEW","true");
        }
	}
	public static bool choosedCloth{
		get{ 
			if (string.IsNullOrEmpty (PlayerPrefs.GetString ("choosedCloth"))) {
				return false;
			} else {
				return true;
			}
		}
		set{
			PlayerPrefs.SetString("choosedCloth","true");
        }
	}

	public static bool submitScoreHint{
		get{ 
			if (string.IsNullOrEmpty (PlayerPrefs.GetString ("submitScoreHint"))) {
				return false;
			} else {
				return true;
			}
		}
		set{
			PlayerPrefs.SetString("submitScoreHint","true");
        }
	}

	public static bool cupHint{
		get{ 
			if (string.IsNullOrEmpty (PlayerPrefs.GetString ("cupHint"))) {
				return false;
			} else {
				return true;
			}
		}
		set{
			PlayerPrefs.SetString("cupHint","true");
        }
	}



	public static int langID{
		get{ 
			// GetInt returns 0 when the key has never been set, so 0 is the default language ID.
			return PlayerPrefs.GetInt("langID");
        }
		set{
			PlayerPrefs.SetInt("langID",value);
        }
	}



    /// <summary>
    /// From here the getters check only HasKey, so any stored value counts as set.
    /// </summary>
    public static bool isGPConnectedBefore { 
        get{ 
			if (PlayerPrefs.HasKey ("isGPConnectedBefore")) {
				return true;
			} else {
				return false;
			}
		}
		set{
			PlayerPrefs.SetString("isGPConnectedBefore","true");
        }
    }

	//购买提示框
	public static bool noAds { 
		get{ 
			if (PlayerPrefs.HasKey ("noAds")) {
				return true;
			} else {
				return false;
			}
		}
		set{
			PlayerPrefs.SetString("noAds","true");
        }
    }

	public static bool teamInfoHint { 
		get{ 
			if (PlayerPrefs.HasKey ("teamInfoHint")) {
				return true;
			} else {
				return false;
			}
		}
		set{
			PlayerPrefs.SetString("teamInfoHint","true");
        }
    }

	public static bool seeWCPack { 
		get{ 
			if (PlayerPrefs.HasKey ("seeWCPack")) {
				return true;
			} else {
				return false;
			}
		}
		set{
			PlayerPrefs.SetString("seeWCPack","true");
        }
    }

}
