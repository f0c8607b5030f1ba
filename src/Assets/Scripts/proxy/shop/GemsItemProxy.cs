/*
 * The gem shop items are built once, on the first read of instance, by parsing the
 * conf/league/gems text resource as XML. Each item node gives id, num, productID and hot. Items
 * are keyed by id, so a repeated id keeps the last node read. itemList returns a new list on each
 * read.
 */
using UnityEngine;
using System.Collections.Generic;
using XmlParser;

public class GemsItemProxy
{

    private static GemsItemProxy _instance;
    private Dictionary<int, GemsItemVO> _dic =
      new Dictionary<int, GemsItemVO>();

    public GemsItemProxy()
    {
        _dic = new Dictionary<int, GemsItemVO>();

        string content = Resources.Load<TextAsset>("conf/league/gems").text;
        XMLParser parser = new XMLParser();
        XMLNode rootNode = parser.Parse(content);
        XMLNodeList itemList = rootNode.GetNodeList("Items>0>item");
        int j = itemList.Count;

        for (int i = 0; i < j; i++)
        {
            XMLNode node = itemList[i] as XMLNode;
            GemsItemVO vo = new GemsItemVO();
            // A missing or non-numeric value throws here, which leaves _instance null, so the next
            // read of instance tries again.
            vo.id = int.Parse(node.GetValue("id>0>_text"));
            vo.num = int.Parse(node.GetValue("num>0>_text"));
            vo.productID = node.GetValue("productID>0>_text");
            // Any value other than 1, such as 0 or 2, reads as not hot.
            vo.hot = int.Parse(node.GetValue("hot>0>_text")) == 1;
            _dic[vo.id] = vo;
        }
    }

    public static GemsItemProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GemsItemProxy();
            }
            return _instance;
        }
    }

    public List<GemsItemVO> itemList
    {
        get
        {
            List<GemsItemVO> res = new List<GemsItemVO>();
            // The order is the dictionary's enumeration order, not a sort by id.
            foreach (GemsItemVO vo in _dic.Values)
            {
                res.Add(vo);
            }
            return res;
        }
    }
}
