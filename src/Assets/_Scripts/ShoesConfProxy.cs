/*
 * A lazily built catalogue of shoe items, read from the conf/league/shoes XML text resource. The
 * constructor parses every Items>0>item node into a ShoesVO keyed by id. It treats id, coin, gems,
 * rounds, totalSeconds and enabled as required, and reads each effect flag only when its tag
 * exists, where 1 means true. instance creates the single object on first access, so the file is
 * parsed once. getItemVOByID looks up an item by id, and itemList returns the enabled items.
 */
using XmlParser;
using System.Collections.Generic;
using UnityEngine;

public class ShoesConfProxy
{
    private static ShoesConfProxy _instance;
    /// <summary>
    /// Keyed by item id.
    /// </summary>
    private Dictionary<int, ShoesVO> _dic = new Dictionary<int, ShoesVO>();

    public ShoesConfProxy()
    {
        _dic = new Dictionary<int, ShoesVO>();

        // Parsing runs on first access to instance; a missing resource throws here.
        string cfg = Resources.Load<TextAsset>("conf/league/shoes").text;
        XMLParser parser = new XMLParser();
        XMLNode xmlNode = parser.Parse(cfg);
        XMLNodeList items = xmlNode.GetNodeList("Items>0>item");
        var len = items.Count;
        for (int i = 0; i < len; i++)
        {
            XMLNode itemNode = items[i] as XMLNode;


            ShoesVO vo = new ShoesVO();

            // Required fields go straight to int.Parse, so a missing or non-numeric tag throws and
            // stops loading of the whole catalogue.
            vo.id = int.Parse(itemNode.GetValue("id>0>_text"));
            vo.coins = int.Parse(itemNode.GetValue("coin>0>_text"));
            vo.gems = int.Parse(itemNode.GetValue("gems>0>_text"));
            vo.totalRounds = int.Parse(itemNode.GetValue("rounds>0>_text"));
            // InvariantCulture makes a point the decimal separator on every device locale.
            vo.totalSeconds = double.Parse(itemNode.GetValue("totalSeconds>0>_text"), System.Globalization.CultureInfo.InvariantCulture);
            // Any value other than 1, such as 0 or 2, leaves the shoe disabled.
            vo.enabled = int.Parse(itemNode.GetValue("enabled>0>_text")) == 1 ? true : false;

            // Optional tags: when absent, the field keeps its default (null here, false for the
            // flags below); when present, only 1 sets a flag true.
            if (itemNode.GetValue("productID>0>_text") != null)
            {
                vo.productID = itemNode.GetValue("productID>0>_text");
            }

            if (itemNode.GetValue("dribble>0>_text") != null)
            {
                vo.dribble = int.Parse(itemNode.GetValue("dribble>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("drop>0>_text") != null)
            {
                vo.drop = int.Parse(itemNode.GetValue("drop>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("power>0>_text") != null)
            {
                vo.power = int.Parse(itemNode.GetValue("power>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("spin>0>_text") != null)
            {
                vo.spin = int.Parse(itemNode.GetValue("spin>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("volly>0>_text") != null)
            {
                vo.volly = int.Parse(itemNode.GetValue("volly>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("canAim>0>_text") != null)
            {
                vo.canAim = int.Parse(itemNode.GetValue("canAim>0>_text")) == 1 ? true : false;
            }
            if (itemNode.GetValue("keeperLoseBall>0>_text") != null)
            {
                vo.keeperLoseBall = int.Parse(itemNode.GetValue("keeperLoseBall>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("addCoinWhenWin>0>_text") != null)
            {
                vo.addCoinWhenWin = int.Parse(itemNode.GetValue("addCoinWhenWin>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("extraTeammate>0>_text") != null)
            {
                vo.extraTeammate = int.Parse(itemNode.GetValue("extraTeammate>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("moveFaster>0>_text") != null)
            {
                vo.moveFaster = int.Parse(itemNode.GetValue("moveFaster>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("avoidBall>0>_text") != null)
            {
                vo.avoidBall = int.Parse(itemNode.GetValue("avoidBall>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("defenceBoost>0>_text") != null)
            {
                vo.defenceBoost = int.Parse(itemNode.GetValue("defenceBoost>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("attackBoost>0>_text") != null)
            {
                vo.attackBoost = int.Parse(itemNode.GetValue("attackBoost>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("noEnergyLimit>0>_text") != null)
            {
                vo.noEnergyLimit = int.Parse(itemNode.GetValue("noEnergyLimit>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("defenderRescueMiss>0>_text") != null)
            {
                vo.defenderRescueMiss = int.Parse(itemNode.GetValue("defenderRescueMiss>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("kickBullEye>0>_text") != null)
            {
                vo.kickBullEye = int.Parse(itemNode.GetValue("kickBullEye>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("dragTeammate>0>_text") != null)
            {
                vo.dragTeammate = int.Parse(itemNode.GetValue("dragTeammate>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("superPower>0>_text") != null)
            {
                vo.superPower = int.Parse(itemNode.GetValue("superPower>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("freeRewind>0>_text") != null)
            {
                vo.freeRewind = int.Parse(itemNode.GetValue("freeRewind>0>_text")) == 1 ? true : false;
            }

            if (itemNode.GetValue("manuSpin>0>_text") != null)
            {
                vo.manuSpin = int.Parse(itemNode.GetValue("manuSpin>0>_text")) == 1 ? true : false;
            }



            // Assigning through the indexer means a later item with a duplicate id replaces the
            // earlier one instead of throwing.
            _dic[vo.id] =  vo;
            
        }
    }

    public static ShoesConfProxy instance
    {
        get
        {
            // The first access runs the constructor and its XML parsing; later calls reuse the
            // same object.
            if (_instance == null)
            {
                _instance = new ShoesConfProxy();
            }
            return _instance;
        }
    }

    public ShoesVO getItemVOByID(int id)
    {
        // An unknown id gives null rather than throwing.
        if (!_dic.ContainsKey(id))
            return null;
        return _dic[id];
    }

    public List<ItemVO> itemList
    {
        get
        {
            // A new list is built on each access, so changing it does not change the catalogue.
            List<ItemVO> res = new List<ItemVO>();
            foreach (ItemVO vo in _dic.Values)
            {
                // The dictionary holds only ShoesVO, so the type test always passes and the filter
                // comes down to the enabled flag.
                if(vo is ShoesVO && !(vo as ShoesVO).enabled)
                {
                    continue;
                }
                res.Add(vo);
            }
            return res;
        }
    }

}
