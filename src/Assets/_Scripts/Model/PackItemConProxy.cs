/*
 * Loads pack items from conf/league/pack_items once, on first access of the singleton, and keeps
 * them in a dictionary keyed by store product id. Each item carries only its product id, and its
 * name is the same localized text for every pack.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackItemConProxy
{
    private const string IosPrefix = "com.bravavel.footballlegend.inapp.";

    private static PackItemConProxy _instance;

    public PackItemConProxy ()
    {
        _dic = new Dictionary<string, PackItemVO> ();

        string textContent = Resources.Load<TextAsset> ("conf/league/pack_items").text;
        XmlParser.XMLParser parser = new XmlParser.XMLParser ();
        XmlParser.XMLNode root = parser.Parse (textContent);
        XmlParser.XMLNodeList nl = root.GetNodeList ("Items>0>item");


        int C = nl.Count;
        for (int i = 0; i < C; i++) {

            XmlParser.XMLNode node = nl [i] as XmlParser.XMLNode;

            PackItemVO vo = new PackItemVO ();



            vo.productID = string.Empty;
            // A missing product_id becomes an empty string; items with the same product id
            // overwrite each other, so only the last one is kept.
            vo.productID += node.GetValue ("product_id>0>_text");




          
            _dic [vo.productID] = vo;


        }
    }

    public static PackItemConProxy instance {
        get {
            if (_instance == null) {
                _instance = new PackItemConProxy ();
            }
            return _instance;
        }
    }

    private Dictionary<string,PackItemVO> _dic = new Dictionary<string, PackItemVO> ();

    public PackItemVO getItemVOByID (string productID)
    {
        if (!_dic.ContainsKey (productID)) {
            return null;
        }

        return _dic [productID];
    }

    public List<PackItemVO> itemList {
        get {
            List<PackItemVO> l = new List<PackItemVO> ();
            foreach (PackItemVO v in _dic.Values) {
                l.Add (v);
            }
            return l;
        }
    }

    /// <summary>
    /// Gives the same item as getItemVOByID for a non-empty id, but through a linear search over a
    /// fresh list copy; null or empty input returns null.
    /// </summary>
    public PackItemVO getItemByProductID (string id)
    {
        if (string.IsNullOrEmpty (id)) {
            return null;
        }
        var item = instance.itemList.Find (p => p.productID == id);
        return item;
    }



}

public class PackItemVO
{
  
    public string productID;

 

    public PackItemVO ()
    {
	
    }

    public string name {
        get {
           
            return LM.getText ("wc_pack");

        }


    }

  

}
