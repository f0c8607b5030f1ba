/*
 * Loads the extra purchasable items from conf/league/other_items once, when the singleton is first
 * read, and keeps them in a dictionary keyed by item id. Lookups go by id through the dictionary,
 * or by store product id through a linear search of a fresh list copy. OtherItemVO turns its
 * boolean flags into a display name, description and icon path, checking the flags in a fixed
 * order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OtherItemConProxy
{

    public const string prefix = "";

    private static OtherItemConProxy _instance;

    public OtherItemConProxy ()
    {
        // Replaces the dictionary made by the field initializer, which has already run when the
        // constructor body starts.
        _dic = new Dictionary<int, OtherItemVO> ();

        string textContent = Resources.Load<TextAsset> ("conf/league/other_items").text;
        XmlParser.XMLParser parser = new XmlParser.XMLParser ();
        XmlParser.XMLNode root = parser.Parse (textContent);
        XmlParser.XMLNodeList nl = root.GetNodeList ("Items>0>item");


        int C = nl.Count;
        for (int i = 0; i < C; i++) {

            XmlParser.XMLNode node = nl [i] as XmlParser.XMLNode;

            OtherItemVO vo = new OtherItemVO ();
            // id, coin and gems are required: int.Parse throws when one of them is missing or not
            // a whole number, which stops the whole load.
            vo.id = int.Parse (node.GetValue ("id>0>_text"));
            vo.coins = int.Parse (node.GetValue ("coin>0>_text"));
            vo.gems = int.Parse (node.GetValue ("gems>0>_text"));
            vo.productID = String.Empty;
            vo.productID = string.Empty;
            // Appending the value to an empty string turns a missing productID into an empty
            // string instead of null.
            vo.productID += node.GetValue ("productID>0>_text");


            // Optional flags are read only when present and are true only for the value 1; absent
            // tags leave the default false.
            if (null != node.GetValue ("canUnEquip>0>_text")) {
                vo.canUnEquip = int.Parse (node.GetValue ("canUnEquip>0>_text")) == 1;
            }

            if (null != node.GetValue ("noAds>0>_text")) {
                vo.noAds = int.Parse (node.GetValue ("noAds>0>_text")) == 1;
            }

            if (null != node.GetValue ("noEnergyLimit>0>_text")) {
                vo.noEnergyLimit = int.Parse (node.GetValue ("noEnergyLimit>0>_text")) == 1;
            }

            if (null != node.GetValue ("energyRecoverFast>0>_text")) {
                vo.energyRecoverFast = int.Parse (node.GetValue ("energyRecoverFast>0>_text")) == 1;
            }

            if (null != node.GetValue ("cele1>0>_text")) {
                vo.cele1 = int.Parse (node.GetValue ("cele1>0>_text")) == 1;
            }

          
            // A repeated id overwrites the earlier item.
            _dic [vo.id] = vo;


        }
    }

    public static OtherItemConProxy instance {
        get {
            if (_instance == null) {
                _instance = new OtherItemConProxy ();
            }
            return _instance;
        }
    }

    private Dictionary<int,OtherItemVO> _dic = new Dictionary<int, OtherItemVO> ();

    public OtherItemVO getItemVOByID (int id)
    {
        if (!_dic.ContainsKey (id)) {
            return null;
        }

        return _dic [id];
    }

    /// <summary>
    /// Builds a new list on every read, so callers can change it without touching the dictionary;
    /// its order follows the dictionary's enumeration.
    /// </summary>
    public List<OtherItemVO> itemList {
        get {
            List<OtherItemVO> l = new List<OtherItemVO> ();
            foreach (OtherItemVO v in _dic.Values) {
                l.Add (v);
            }
            return l;
        }
    }

    /// <summary>
    /// Returns the first item whose productID equals id, or null; null or empty input returns null
    /// at once, so items without a product id are never matched.
    /// </summary>
    public OtherItemVO getItemByProductID (string id)
    {
        if (string.IsNullOrEmpty (id)) {
            return null;
        }
        var item = instance.itemList.Find (p => p.productID == id);
        return item;
    }



}

public class OtherItemVO
{
    public bool noAds;
    public bool noEnergyLimit;
    public bool energyRecoverFast;
    public bool cele1;

    public int id;
    public int coins;
    public int gems;

    public string productID;


    public bool canUnEquip;

    public OtherItemVO ()
    {
	
    }

    /// <summary>
    /// Flags are checked in the order noAds, noEnergyLimit, energyRecoverFast, cele1, and the first
    /// true one decides; with none set the name is empty.
    /// </summary>
    public string name {
        get {
            if (noAds) {
                // The buff texts hold a title and a description separated by '|': name takes the
                // part before it and desc the part after, so the text must contain that separator.
                return LM.getText ("buff_noAds").Split (new char[]{ '|' }) [0];

            }

            if (noEnergyLimit) {
                return LM.getText ("buff_noEnergyLimit").Split (new char[]{ '|' }) [0];

            }
            if (energyRecoverFast) {
                return LM.getText ("energyRevFastTitle");

            }
            if (cele1) {
                return LM.getText ("cele1");

            }
            return string.Empty;
        }


    }

    public string desc {
        get {
            if (noAds) {
                return LM.getText ("buff_noAds").Split (new char[]{ '|' }) [1];

            }

            if (noEnergyLimit) {
                return LM.getText ("buff_noEnergyLimit").Split (new char[]{ '|' }) [1];

            }

            if (energyRecoverFast) {
                return LM.getText ("energyRevFast");

            }

            // cele1 uses the same text for name and description.
            if (cele1) {
                return LM.getText ("cele1");

            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Returns a resource path under buffs/ for the first true flag, in the same order as name.
    /// </summary>
    public string icon {
        get {
            if (noAds) {
                return "buffs/noAds";

            }

            if (noEnergyLimit) {
                return "buffs/noEnergyLimit";

            }

            if (energyRecoverFast) {
                return "buffs/energyRecoverFast";

            }

            if (cele1) {
                return "buffs/cele1";

            }

            return string.Empty;
        }
    }

}
