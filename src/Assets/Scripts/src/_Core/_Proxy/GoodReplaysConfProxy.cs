/*
 * Parses a replay list from XML text into ReplayItem objects and orders them by a score mixing
 * likes and age. The single instance is created lazily on first access.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using XmlParser;

/// <summary>
/// 得到最受欢迎的回放
/// </summary>
public class GoodReplaysConfProxy
{
    private static GoodReplaysConfProxy _instance;
    public static GoodReplaysConfProxy instance{
        get{
            if(_instance == null)
                _instance = new GoodReplaysConfProxy();
            return _instance;
        }
    }

    public List<ReplayItem> getReplayByXML(string xmlText)
    {
        List<ReplayItem> reps = new List<ReplayItem>();
        XMLParser xmlParser = new XMLParser();
        XMLNode xmlNode = xmlParser.Parse(xmlText);
        // Reads each replay element under the first Replays node; like and time must parse as
        // numbers or the whole call throws.
        XMLNodeList xmlNodeList_replay = xmlNode.GetNodeList("Replays>0>replay");
        int numOfRecords_replay = xmlNodeList_replay.Count;
        for (int i = 0; i < numOfRecords_replay; i++)
        {
            XMLNode node = xmlNodeList_replay[i] as XMLNode;
            ReplayItem rvo = new ReplayItem();
            rvo.mainKey = node.GetValue("mainKey>0>_text");
            rvo.id = node.GetValue("id>0>_text");
            rvo.owner = node.GetValue("owner>0>_text");
            rvo.ownerIcon = node.GetValue("ownerIcon>0>_text");
            rvo.title = node.GetValue("title>0>_text");
            rvo.url = node.GetValue("url>0>_text");
            rvo.like = int.Parse(node.GetValue("like>0>_text"));
            rvo.time = double.Parse(node.GetValue("time>0>_text"), System.Globalization.CultureInfo.InvariantCulture);
            reps.Add(rvo);
        }

        reps.Sort(delegate(ReplayItem p1, ReplayItem p2)
        {
            int t1 = p1.like;
            int t2 = p2.like;

            int d1 = (int)(p1.time / 3600 / 24);
            int d2 = (int)(p2.time / 3600 / 24);

            // Score is likes plus 100 per whole day in time, read as seconds: 30 likes at 172800
            // gives 230, ranking after 250 likes at 0.
            int r1 = t1 + d1 * 100;
            int r2 = t2 + d2 * 100;

            // Higher scores sort first; equal scores may end up in any order.
            if (r1 > r2)
                return -1;
            if (r1 < r2)
                return 1;

            return 0;
        });

        return reps;
    }
}
