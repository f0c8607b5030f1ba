/*
 * Saves and loads a List<HistroyVO> for each save slot as a serialized string stored under
 * HISTORY_PREFIX_ followed by the slot index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CookieForHistory
{
	
	static string HISTORY_PREFIX = "HISTORY_PREFIX_";
	public static List<HistroyVO> getHistory(int slotDex){
		string st = PlayerPrefs.GetString (HISTORY_PREFIX + slotDex);
		if (string.IsNullOrEmpty (st)) {
			// A missing or empty entry yields a new empty list rather than null.
			return new List<HistroyVO>();
		}
		
		return  SeralizeUtil.DeserializeObject(st, typeof(List<HistroyVO>))  as List<HistroyVO> ;
		 
	}
	public static void setHistory(int slotDex,List<HistroyVO> list){
		string history = SeralizeUtil.SerializeObject(list, typeof(List<HistroyVO>)) ;
		PlayerPrefs.SetString(HISTORY_PREFIX + slotDex, history);
    }

	public static void delete(int slotDex){
		PlayerPrefs.DeleteKey(HISTORY_PREFIX + slotDex);
    }
}
