/*
 * Loads nation records from the conf/league/nations text asset once, when the lazily created
 * singleton is first used, and serves them by id or as a list. The constructor parses each Nation
 * node's id, zone, name, nick, flag and order into a NationVO and stores it under its id, so a
 * repeated id keeps the last record read. A malformed number makes int.Parse throw during
 * construction. The list is built from the dictionary on first request and then reused.
 */
using System.Collections.Generic;
using XmlParser;
using UnityEngine;

public class NationConfProxy
{
	private static NationConfProxy _instance;
	private Dictionary<int, NationVO> _dic = new Dictionary<int, NationVO> ();
	private List<NationVO> _nationList;

	public NationConfProxy ()
	{
		_dic = new Dictionary<int, NationVO> ();
		string data = Resources.Load<TextAsset> ("conf/league/nations").text;
		XMLParser parser = new XMLParser ();
		XMLNode xn = parser.Parse (data);
		XMLNodeList xnList = xn.GetNodeList ("Nations>0>Nation");
		foreach (XMLNode node in xnList) {
			NationVO vo = new NationVO ();
			vo.id = int.Parse (node.GetValue ("id>0>_text"));
			vo.zone = int.Parse (node.GetValue ("zone>0>_text"));
			vo.name = node.GetValue ("name>0>_text");
			vo.nick = node.GetValue ("nick>0>_text");
			vo.flag = node.GetValue ("flag>0>_text");

			vo.order = int.Parse (node.GetValue ("order>0>_text"));

			_dic [vo.id] = vo;
		}
	}

	public static NationConfProxy instance {
		get {
			if (_instance == null)
				_instance = new NationConfProxy ();
			return _instance;
		}
	}

	private Dictionary<int, NationVO> dic {
		get { return _dic; }
	}

	public List<NationVO> getNationList ()
	{
		if (_nationList == null) {
			_nationList = new List<NationVO> ();
			foreach (NationVO vo in dic.Values) {
				_nationList.Add (vo);
			}
		}

		return _nationList;
	}

	public NationVO getNationByID (int id)
	{
		// An unknown id returns null instead of throwing.
		if (_dic.ContainsKey (id))
			return _dic [id];
		return null;
	}
}
