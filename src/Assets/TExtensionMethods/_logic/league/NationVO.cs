/*
 * Holds one nation's config values; icon prefixes the flag name with the flags/ folder.
 */
using UnityEngine;



public class NationVO
{
	public int id;
	public string name;
	public string nick;
	public int zone;

	public string flag;
	public int order = 1;

	public string icon {
		get {
			return "flags/" + flag;
		}
	}
}
