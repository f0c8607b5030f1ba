/*
 * Lazily built singleton that parses the coin pack XML from Resources into CoinItemVO entries
 * keyed by id. Lookups return null for unknown ids. itemList copies the entries into a new list on
 * each call.
 */
using UnityEngine;
using System.Collections.Generic;
using XmlParser;

public class CoinsItemProxy
{

    private static CoinsItemProxy _instance;
    private Dictionary<int, CoinItemVO> _dic =
      new Dictionary<int, CoinItemVO>();

    public CoinsItemProxy()
    {
        _dic = new Dictionary<int, CoinItemVO>();

        string content = Resources.Load<TextAsset>("conf/league/coins").text;
        XMLParser parser = new XMLParser();
        XMLNode rootNode = parser.Parse(content);
        XMLNodeList itemList = rootNode.GetNodeList("Items>0>item");
        int j = itemList.Count;

        for (int i = 0; i < j; i++)
        {
            XMLNode node = itemList[i] as XMLNode;
            CoinItemVO vo = new CoinItemVO();
            // A non-numeric value makes int.Parse throw, so the constructor fails and instance
            // retries on next access.
            vo.id = int.Parse(node.GetValue("id>0>_text"));
            vo.num = int.Parse(node.GetValue("num>0>_text"));
            vo.costGems = int.Parse(node.GetValue("gems>0>_text"));
            // Only the value 1 marks a pack as hot. 0 or 2 both give false.
            vo.hot = int.Parse(node.GetValue("hot>0>_text")) == 1;
            // A repeated id keeps the later entry.
            _dic[vo.id] = vo;
        }
    }

    public static CoinsItemProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CoinsItemProxy();
            }
            return _instance;
        }
    }

    public CoinItemVO getCoinVOByID(int id)
    {
        if (!_dic.ContainsKey(id))
        {
            return null;
        }

        return _dic[id];
    }
    public List<CoinItemVO> itemList
    {
        get
        {
            List<CoinItemVO> res = new List<CoinItemVO>();
            foreach (CoinItemVO vo in _dic.Values)
            {
                res.Add(vo);
            }
            return res;
        }
    }
}
