/*
 * Holds the event configuration in a lazily created singleton. initData parses XML event nodes
 * into EventVO objects and keeps the valid ones in a list and in an id-keyed dictionary. It then
 * marks the proxy as inited, after which getEventList and getEventVO serve lookups. Each kept
 * event's end date is turned into seconds by strToSeconds. EventVO.suggestLv derives a recommended
 * level from the event's two teams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventConfProxy
{
	private static EventConfProxy _instance;
	private bool _inited = false;
	private List<EventVO> _eventList = new List<EventVO>();
	private Dictionary<string,EventVO> _dic = new Dictionary<string, EventVO>();
	public string eventDate;
	public string eventEndDate;
	private double _endSeconds;
	public EventConfProxy()
	{
	}

	public static EventConfProxy instance {
		get {
			if (_instance == null) {
				_instance = new EventConfProxy ();
			}
			return _instance;
		}
	}

	public bool inited {
		get {
			return _inited;
	
		}
	}

	public void initData(string xmlText)
	{
		// New collections are made on each call, so a list returned earlier by getEventList keeps
		// the old events.
		_dic = new Dictionary<string, EventVO> ();
		_eventList = new List<EventVO> ();
		XmlParser.XMLParser xmlManager = new XmlParser.XMLParser();
		XmlParser.XMLNode root = xmlManager.Parse(xmlText);
		XmlParser.XMLNodeList list = root.GetNodeList("Events>0>event");
		for(int i=0;i<list.Count;i++)
		{
			XmlParser.XMLNode xnode =list[i] as XmlParser.XMLNode;
			EventVO vo = new EventVO ();
			if (xnode.GetValue ("name>0>_text") != null) {
				vo.name = xnode.GetValue ("name>0>_text");

			}

			if (xnode.GetValue ("id>0>_text") != null) {
				vo.id = xnode.GetValue ("id>0>_text");
			}
			if (xnode.GetValue ("endDate>0>_text") != null) {
				vo.endDate = xnode.GetValue ("endDate>0>_text");
			}
			if (xnode.GetValue ("team1>0>_text") != null) {
				// int.Parse throws on non-numeric text, which ends the parse before _inited is
				// set.
				vo.team1 = int.Parse(xnode.GetValue ("team1>0>_text"));
			}
			if (xnode.GetValue ("team2>0>_text") != null) {
				vo.team2 = int.Parse(xnode.GetValue ("team2>0>_text"));
			}
			if (xnode.GetValue ("award>0>_text") != null) {
				vo.awardCoins = int.Parse(xnode.GetValue ("award>0>_text"));
			}
			if (xnode.GetValue ("cost>0>_text") != null) {
				vo.costGems = int.Parse(xnode.GetValue ("cost>0>_text"));
			}
			
			if (xnode.GetValue ("haveET>0>_text") != null) {
				vo.haveET = int.Parse(xnode.GetValue ("haveET>0>_text"))==1;
			}
			if (xnode.GetValue ("exp>0>_text") != null) {
				vo.exp = int.Parse(xnode.GetValue ("exp>0>_text"));
			}
			// An event is dropped if its id, endDate or name is missing or if a team id is 0. It
			// is also dropped if coins and exp are both 0, or if either team is unknown to
			// TeamsConfigProxy.
			if (string.IsNullOrEmpty(vo.id) || string.IsNullOrEmpty (vo.endDate) ||vo.team1==0 || vo.team2==0 ||string.IsNullOrEmpty( vo.name)) {

				continue;
			}
			if( vo.awardCoins==0 && vo.exp ==0) {
				continue;
			}
			if (TeamsConfigProxy.instance.getTeamVOByID (vo.team1) == null
				|| TeamsConfigProxy.instance.getTeamVOByID (vo.team2) == null) {
				continue;
			}
			vo.endSeconds = strToSeconds (vo.endDate);
			// Rewards are capped at 3000 coins and 500 exp.
			if (vo.awardCoins > 3000) {
				vo.awardCoins = 3000;
			}
			if (vo.exp > 500) {
				vo.exp = 500;
			}
			// A repeated id replaces the dictionary entry, but both copies stay in the list.
			_dic [vo.id] = vo;
			_eventList.Add (vo);
		}
		// This is set even when no event survives, so inited does not imply a non-empty list.
		_inited = true;
	}

	public List<EventVO> getEventList()
	{
		return _eventList;
	}

	public EventVO getEventVO(string eventID)
	{
		if (!_dic.ContainsKey (eventID)) {
			return null;
		}
		return _dic [eventID];
	}

	public double strToSeconds(string endDateStr){
		// Expects three dot-separated numbers read as year, month and day. Adding 24 hours gives
		// the midnight that ends that day, measured in seconds from GMTTimer.initDate. Any other
		// shape returns 0.
		string[] sdateArr1 = endDateStr.Split('.');
		if (sdateArr1.Length == 3) {
			DateTime time =  new DateTime(int.Parse(sdateArr1[0]),int.Parse(sdateArr1[1]),int.Parse(sdateArr1[2]));
			time = time +  new TimeSpan(24,0,0);
			TimeSpan ts=time- GMTTimer.initDate;
			double sec=ts.TotalSeconds;
			return sec;
		}
		return 0;
	}
}



public class EventVO
{
	public string id;

	public int costGems = 2;
	public string name;
	public int team1;
	public int team2;
	public string endDate;
	public int awardCoins;
	public bool haveET;
	public int exp;
	public double endSeconds;

	public EventVO ()
	{

	}

	public int suggestLv{
		get{
			// This assumes getTeamVOByID returns non-null; initData keeps only events whose two
			// teams resolve.
			float a1 =  TeamsConfigProxy.instance.getTeamVOByID (team1).clampledAblity;
			float a2 =  TeamsConfigProxy.instance.getTeamVOByID (team2).clampledAblity;
			// The weaker team's clamped ability picks the level. For example, 72 and 55 give a
			// minimum of 55, which maps to 20. Anything below 40 gives 10.
			float min = Mathf.Min (a1, a2);
			if (min >= 80)
				return 35;
			else if (min >= 70)
				return 30;
			else if (min >= 60)
				return 25;
			else if (min >= 50)
				return 20;
			else if (min >= 40) {
				return 15;
			} else if (min >= 30) {
				return 10;
			} else {
				return 10;
			}
		}
	}
}
