/*
 * Schedules and clears local notifications through an Android Java plugin; on other platforms both
 * methods return without doing anything. The plugin object comes from the static GetInstance call
 * and is cached in pluginObject.
 */
using UnityEngine;

public class LocalNotificationManager
{
	const string className = "com.welvatix.plugin.mynotificationlib.TSNotificationManager";
	static AndroidJavaObject pluginObject =  null;

     public static void setNotification(int id, string title,string content,int delaySec)
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if ( pluginObject == null )
		{
			pluginObject = new AndroidJavaClass(className).CallStatic<AndroidJavaObject>("GetInstance","LocalNotificationManagerUnity");  
		}
		// The plugin receives title, content, id and delay, which differs from this method's
		// parameter order.
		pluginObject.Call("addNotification", title, content, id, delaySec);
	}

	public static void clearAll()
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if ( pluginObject == null )
		{
			pluginObject = new AndroidJavaClass(className).CallStatic<AndroidJavaObject>("GetInstance","LocalNotificationManagerUnity");  
		}
		pluginObject.Call("clearAllNotifications");
	}
}
