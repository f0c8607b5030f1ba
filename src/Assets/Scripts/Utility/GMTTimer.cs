/*
 * Both start values are fixed once, when the shared instance is built: seconds since 1970 minus
 * the seconds already run since startup. Adding realtimeSinceStartup later therefore gives the
 * current time. The server clock counts from UTC and the local one from local time, so the two
 * differ by the machine's time zone offset.
 */
using System;
using UnityEngine;

//the game's clock: the server time is this machine's clock at the start, then runs with the frames
public class GMTTimer
{
	public static DateTime initDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	public static GMTTimer instance = new GMTTimer();

	private double _startServerSeconds;
	private double _startLocalSeconds;

	public GMTTimer()
	{
		_startServerSeconds = (DateTime.UtcNow - initDate).TotalSeconds - Time.realtimeSinceStartup;
		_startLocalSeconds = (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds - Time.realtimeSinceStartup;
	}

	public bool isReady
	{
		get { return true; }
	}

	public double nowServerSeconds
	{
		get { return _startServerSeconds + Time.realtimeSinceStartup; }
	}

	public double nowLocalSeconds
	{
		get { return _startLocalSeconds + Time.realtimeSinceStartup; }
	}

	public DateTime nowServerTime
	{
		get { return initDate.AddSeconds(nowServerSeconds); }
	}

	public int localStartTimeMinutes()
	{
		// Truncates toward zero, so a start of 5459 local seconds gives 90 minutes.
		return (int)(_startLocalSeconds / 60);
	}

	public void getTime(Action<DateTime> callBack)
	{
		// The callback runs at once, before getTime returns.
		callBack(nowServerTime);
	}
}
