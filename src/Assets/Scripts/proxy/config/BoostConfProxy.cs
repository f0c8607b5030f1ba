/*
 * Lazily built singleton that parses the boost XML from Resources on first access. Each item node
 * becomes a BoostVO keyed by id. getItemVOByID returns null for unknown ids, and itemList builds a
 * fresh list on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using XmlParser;

public class BoostConfProxy
{

    private static BoostConfProxy _instance;
    

    private Dictionary<int, ItemVO> _dic = new Dictionary<int, ItemVO>();

    public BoostConfProxy()
    {
        _dic = new Dictionary<int, ItemVO>();
        
        string content = Resources.Load<TextAsset>("conf/league/boost").text;
        XMLParser parser = new XMLParser();
        XMLNode rootNode = parser.Parse(content);
        // Selects every item element under the first Items node.
        XMLNodeList itemList = rootNode.GetNodeList("Items>0>item");
        int j = itemList.Count;
        for (int i = 0; i < j; i++)
        {
            XMLNode node = itemList[i] as XMLNode;
            BoostVO vo = new BoostVO();

            // A non-numeric value makes int.Parse throw. The constructor then fails, _instance
            // stays null, and the next access to instance tries again.
            vo.id = int.Parse(node.GetValue("id>0>_text"));
            vo.coins = int.Parse(node.GetValue("coin>0>_text"));
            vo.gems = int.Parse(node.GetValue("gems>0>_text"));
            vo.totalRounds = int.Parse(node.GetValue("rounds>0>_text"));
            // Invariant culture, so a value like 1.5 parses the same on devices whose locale uses
            // a comma decimal separator.
            vo.expBoost = float.Parse(node.GetValue("expBoost>0>_text"), System.Globalization.CultureInfo.InvariantCulture);
            vo.freeEnergyRound = int.Parse(node.GetValue("freeEnergyRound>0>_text"));
            vo.addSalary = int.Parse(node.GetValue("addSalary>0>_text"));
            vo.addGoalAward = int.Parse(node.GetValue("addGoalAward>0>_text"));
            vo.addAssistAward = int.Parse(node.GetValue("addAssistAward>0>_text"));
            vo.useType = int.Parse(node.GetValue("useType>0>_text"));
            // A repeated id overwrites the earlier entry.
            _dic[vo.id] = vo;
        }
    }

    public static BoostConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BoostConfProxy();
            }
            return _instance;
        }
    }

    public ItemVO getItemVOByID(int id)
    {
        if (!_dic.ContainsKey(id)) {
            return null;
        }

        return _dic[id];
    }
    /// <summary>
    /// A new list each call, so changing it leaves the dictionary untouched. Order follows
    /// dictionary enumeration.
    /// </summary>
    public List<ItemVO> itemList
    {
        get {
            List<ItemVO> res = new List<ItemVO>();
            foreach (ItemVO vo in _dic.Values) {
                res.Add(vo);
            }
            return res;
        }
    }
}
