/*
 * Picks one localized news headline about the player's latest league match. getEnableNews reads
 * the finished rounds in the LeagueStatusVO and the standings in StatisticsUtil. It adds the id of
 * every headline whose condition holds to a candidate list, drops the id shown last time, prefers
 * entries flagged high priority and picks one at random. getStrByID loads the text for that id
 * from the current language's XML, parsing it once and caching the root until reset, then fills
 * its #...# placeholders. The five streak helpers count matching rounds backwards from the latest
 * record, and the lazily created singleton keeps the parsed XML and the last chosen id between
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;


public class NewsLangConfig
{

    private static NewsLangConfig _instance;
    /// <summary>
    /// Parsed news XML for the language in effect when it was first loaded; it is null until
    /// getStrByID first needs it, and again after reset.
    /// </summary>
    private XmlParser.XMLNode _root;

    public NewsLangConfig ()
    {
	
    }

    public static NewsLangConfig instance {
        get {
            if (_instance == null) {
                _instance = new NewsLangConfig ();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Id of the headline chosen by the previous call; -1 means none, so no candidate is excluded.
    /// </summary>
    private int _lastID = -1;

    /// <summary>
    /// Returns the filled headline, or null when not in league mode, when nothing but the previous
    /// headline matches, or when the chosen id has no text. Example: points 3,1,3,3 and player
    /// goals 0,1,2,1 give wr=2, gr=3, ugr=0, uwr=0 and tr=0.
    /// </summary>
    public string getEnableNews (LeagueStatusVO vo)
    {
        // Outside league mode nothing is picked and _lastID stays as it was.
        if (!LeagueSession.instance.evo.isLeague) {
            return null;
        }

        RoundRecords record = null;

        // Every streak is counted from the end of vo.records, so each is 0 when there are no
        // records.
        int gr = getGoalRounds (vo);
        //连胜
        int wr = getWinRounds (vo);
        //连续未进球
        int ugr = getUnGoalRounds (vo);
        //(连续未获胜
        int uwr = getUnWinRounds (vo);
        //平局;

        int tr = getDrawRounds (vo);

        int ts = StatisticsUtil.teamOrder;
        bool issc = StatisticsUtil.isTopScorer;
        bool isits = StatisticsUtil.isTopScorerInTeam;
        int asr = StatisticsUtil.assistOrder;
        // dv is the goal difference of the latest match, my goals minus opponent goals; it stays 0
        // with no records, so the dv checks below cannot fire then.
        int dv = 0;

        // record is the latest match, and every condition that reads its fields first checks it
        // against null.
        if (vo.records.Count > 0) {
            record = vo.records [vo.records.Count - 1];
            dv = record.myTeamGoals - record.opponentGoals;
        }

        List<NewsWithPriority> arr = new List<NewsWithPriority> ();


        // With no records every streak and dv is 0, so id 1 is the only candidate; if it was also
        // the previous pick, the call returns null and resets _lastID.
        if (vo.records.Count == 0) {
            arr.Add (new NewsWithPriority (1, true));
        }

        // Entries created with true are high priority: when any of them survives the filter, the
        // random pick is made only among them.
        if (null != record && vo.records.Count == 1 && record.points == 3 && record.playerGoals > 0) {
            arr.Add (new NewsWithPriority (2, true));
        }

        if (null != record && record.points == 3 && record.playerGoals > 0) {
            //战胜{0}
            arr.Add (new NewsWithPriority (3));
        }

     

        if (null != record && record.playerGoals > 3) {
            //4个 4 goals
            arr.Add (new NewsWithPriority (4));
        }

        if (null != record && record.playerGoals == 3) {
            //3个 3 goals
            arr.Add (new NewsWithPriority (5));
        }

        // gr is matched exactly, so ids 6, 7 and 8 each apply only in the round the goal streak
        // reaches that length; streaks over 8 are covered by id 22.
        if (gr == 3) {
            //连续3轮
            arr.Add (new NewsWithPriority (6));
        }

        if (gr == 5) {
            //连续5轮
            arr.Add (new NewsWithPriority (7));
        }

        if (gr == 8) {
            //连续8轮
            arr.Add (new NewsWithPriority (8));
        }

        if (null != record && gr >= 2 && record.playerGoals > 0 && vo.records.Count >= 5 && vo.playerGoals >= 5) {

            arr.Add (new NewsWithPriority (9));
        }


        // Average test: with vo.round 8 the player needs at least 12 season goals (8 * 1.5),
        // compared in floating point.
        if (null != record && gr >= 2 && vo.round >= 6 && vo.playerGoals >= vo.round * 1.5) {
            arr.Add (new NewsWithPriority (10));
        }

        if (null != record && gr >= 2 && vo.round >= 10 && vo.playerGoals >= vo.round) {
            arr.Add (new NewsWithPriority (11));
        }

        if (null != record && record.points == 3 && record.playerGoals >= 4) {
            arr.Add (new NewsWithPriority (12));
        }

        if (null != record && ts <= 1 && record.playerGoals > 0 && vo.round >= 8) {
            arr.Add (new NewsWithPriority (13));
        }


        if (null != record && wr >= 3 && record.playerGoals > 0 && vo.round >= 8) {
            arr.Add (new NewsWithPriority (14));
        }

        if (null != record && dv >= 3 && record.playerGoals > 0 && vo.round >= 4) {
            arr.Add (new NewsWithPriority (15));
        }

        if (null != record && wr == 2 && record.playerGoals > 0) {
            arr.Add (new NewsWithPriority (16));
        }

        if (null != record && wr == 3 && record.playerGoals > 0) {
            arr.Add (new NewsWithPriority (17));
        }

        if (null != record && wr == 4 && record.playerGoals > 0) {
            arr.Add (new NewsWithPriority (18));
        }

        // Count >= 6 also guarantees that the indexes Count-2 and Count-3 exist; the player's
        // goals in those two matches must add up to 0.
        if (null != record && record.playerGoals > 0 && vo.records.Count >= 6 && vo.records [vo.records.Count - 2].playerGoals + vo.records [vo.records.Count - 3].playerGoals == 0) {
            arr.Add (new NewsWithPriority (19));
        }
       
        if (null != record && record.points == 3 && record.playerGoals > 0) {
            arr.Add (new NewsWithPriority (20));
        }

        if (wr > 5) {
            arr.Add (new NewsWithPriority (21));
        }

        if (gr > 8) {
            arr.Add (new NewsWithPriority (22));
        }

        if (null != record && vo.records.Count >= 8 && record.playerGoals > 0 && issc) {
            arr.Add (new NewsWithPriority (23));
        }

        if (null != record && vo.records.Count >= 8 && record.playerGoals == 0 && issc) {
            arr.Add (new NewsWithPriority (24));
        }

        // Count >= 4 guards the two earlier indexes; the points of the two matches before the
        // latest must add up to 0.
        if (null != record && vo.records.Count >= 4 && record.points == 3 && vo.records [vo.records.Count - 2].points + vo.records [vo.records.Count - 3].points == 0) {
            arr.Add (new NewsWithPriority (25));
        }

        if (null != record && record.playerGoals > 0 && record.points == 3) {
            arr.Add (new NewsWithPriority (26));
        }

        if (null != record && vo.records.Count >= 5 && record.playerGoals > 0 && !issc && isits) {
            arr.Add (new NewsWithPriority (27));
        }

        if (null != record && vo.records.Count >= 9 && record.playerGoals > 0 && isits) {
            arr.Add (new NewsWithPriority (28));
        }

        if (null != record && record.playerGoals > 0 && record.assist > 0 && record.points  == 3) {
            arr.Add (new NewsWithPriority (29));
        }
      
        if (null != record && vo.records.Count == 1 && record.points == 3 && record.playerGoals == 0) {
            arr.Add (new NewsWithPriority (100, true));
        }

        if (null != record && vo.records.Count == 1 && record.points != 3 && record.playerGoals > 0) {
            arr.Add (new NewsWithPriority (101, true));
        }

        if (null != record && record.points != 3 && record.playerGoals > 0) {
            arr.Add (new NewsWithPriority (102));
        }

        if (null != record && record.points != 3 && record.playerGoals == 0 && vo.records.Count >= 2) {
            arr.Add (new NewsWithPriority (103));
        }

        if (null != record && ugr == 2 && vo.round >= 3 && record.assist == 0 && record.points != 3) {
            arr.Add (new NewsWithPriority (104));
        }

        if (null != record && ugr == 3 && record.assist == 0 && record.points != 3) {
            arr.Add (new NewsWithPriority (105));
        }

        if (null != record && ugr == 4 && record.assist == 0 && record.points != 3) {
            arr.Add (new NewsWithPriority (106));
        }

        if (uwr == 2 && ts != 1) {
            arr.Add (new NewsWithPriority (107));
        }

        if (uwr == 3 && ts != 1) {
            arr.Add (new NewsWithPriority (108));
        }

        if (uwr == 4 && ts != 1) {
            arr.Add (new NewsWithPriority (109));
        }
        if (null != record && record.points == 1) {
            arr.Add (new NewsWithPriority (110));
        }

        if (dv <= -3) {
            arr.Add (new NewsWithPriority (111));
        }

        if (null != record && record.points == 3 && record.playerGoals == 0 && ugr <= 1) {
            arr.Add (new NewsWithPriority (112));
        }

        if (null != record && vo.records.Count >= 8 && record.points == 0 && ts > 5) {
            arr.Add (new NewsWithPriority (113));
        }

        if (uwr >= 5 && ts > 5) {
            arr.Add (new NewsWithPriority (114));
        }


        if (ugr >= 6) {
            arr.Add (new NewsWithPriority (115));
        }

        if (tr >= 2) {
            arr.Add (new NewsWithPriority (116));
        }

        if (null != record && vo.records.Count == 1 && record.points == 0 && record.playerGoals == 0 && record.assist <= 1) {
            arr.Add (new NewsWithPriority (117));

        }


        if (null != record && record.points == 1 && record.myTeamGoals == 0 && vo.records.Count >= 2 && dv >= -2) {
            arr.Add (new NewsWithPriority (118));
        }


        if (null != record && vo.records.Count >= 8 && record.points == 0 && StatisticsUtil.isInDegrade (vo.myTeam)) {
            arr.Add (new NewsWithPriority (119));

        }


        if (null != record && vo.difficulty < 5 && vo.records.Count >= 10 && record.points != 3 && ts > 5) {
            arr.Add (new NewsWithPriority (120));
        }


        if (null != record && vo.records.Count > 1 && record.points == 3 && record.playerGoals == 0 && record.assist > 0) {
            arr.Add (new NewsWithPriority (122));
        }


        if (null != record && vo.records.Count > 1 && record.points != 3 && record.playerGoals == 0 && record.assist > 0) {
            arr.Add (new NewsWithPriority (123));
        }


        // asr is StatisticsUtil.assistOrder; only values 1 to 3 pass.
        if (null != record && vo.records.Count >= 8 && record.playerGoals == 0 && record.assist > 0 && asr > 0 && asr <= 3) {
            arr.Add (new NewsWithPriority (124));
        }


        if (null != record && record.points != 0 && record.playerGoals < 3 && record.assist >= 3) {
            arr.Add (new NewsWithPriority (125));
        }


      


        // Removing the previous id keeps the same headline from appearing twice in a row; when
        // _lastID is -1 it matches no id and nothing is removed.
        arr = arr.FindAll (p => p.id != _lastID);

        // Resetting to -1 lets the excluded headline be picked again on the next call.
        if (arr.Count == 0) {
            _lastID = -1;
            return null;
        }

        List<NewsWithPriority> highPriorityNews = arr.FindAll (p => p.highPriority == true);

        // With no high-priority entry left, the pick falls back to all remaining candidates.
        if (highPriorityNews.Count == 0) {
            highPriorityNews = arr;
        }

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Count-1
        // can come out.
        NewsWithPriority nl = highPriorityNews [Random.Range (0, highPriorityNews.Count)];

        // _lastID is stored before the text lookup, so an id with no text still counts as the
        // previous pick.
        _lastID = nl.id;

        return getStrByID (nl.id, vo);
    }

    /// <summary>
    /// Drops the cached XML so the next getStrByID reloads the file named for LM.currentLangName at
    /// that time; _lastID is kept.
    /// </summary>
    public void reset ()
    {
        _root = null;
    }

    /// <summary>
    /// The streaks are computed again from the same vo that getEnableNews used to choose id, so the
    /// numbers in the text match the conditions.
    /// </summary>
    private string getStrByID (int id, LeagueStatusVO vo)
    {
        int gr = getGoalRounds (vo);
        //连胜
        int wr = getWinRounds (vo);
        //连续未进球
        int ugr = getUnGoalRounds (vo);
        //(连续未获胜
        int uwr = getUnWinRounds (vo);
        //平局;
        int tr = getDrawRounds (vo);

        int asr = StatisticsUtil.assistOrder;

        if (null == _root) {

            // Loads resource conf/league/news_ plus the language name; that asset must exist,
            // since .text is read from the result directly.
            string path = "news_" + LM.currentLangName;

            string textContent = Resources.Load<TextAsset> ("conf/league/" + path).text;
            XmlParser.XMLParser parser = new XmlParser.XMLParser ();
            XmlParser.XMLNode root = parser.Parse (textContent);
            _root = root;

        }

        string resultStr = string.Empty;

        // The text sits in an element named lang plus the id, e.g. lang104, under the first News
        // element; with no such element the method returns null.
        XmlParser.XMLNode node = _root.GetNode ("News>0>lang" + id + ">0");
        if (null != node) {
            resultStr = node.GetValue ("_text");
        } else {
            return null;
        }

        // vo.myTeam, and later the opponent id, must be known to TeamsConfigProxy, since .name is
        // read straight off the returned VO.
        string ms = TeamsConfigProxy.instance.getTeamVOByID (vo.myTeam).name;
        string os = string.Empty;


        // Placeholders for the latest match are filled only when a record exists; otherwise tokens
        // such as #g# stay in the text as written.
        if (vo.records.Count > 0) {
            RoundRecords recored = vo.records [vo.records.Count - 1];
            os = TeamsConfigProxy.instance.getTeamVOByID (recored.opponentTeam).name;


            resultStr = resultStr.Replace ("#g#", recored.playerGoals.ToString ());
            resultStr = resultStr.Replace ("#ag#", vo.playerGoals.ToString ());
            resultStr = resultStr.Replace ("#tg0#", recored.myTeamGoals.ToString ());
            resultStr = resultStr.Replace ("#tg1#", recored.opponentGoals.ToString ());
            resultStr = resultStr.Replace ("#a#", recored.assist.ToString ());
            resultStr = resultStr.Replace ("#ao#", asr.ToString ());
        }

        // Every token has '#' on both sides and none occurs inside another, so the order of
        // replacement does not change the result; with no records #1# becomes empty.
        resultStr = resultStr.Replace ("#0#", ms);
        resultStr = resultStr.Replace ("#1#", os);
        resultStr = resultStr.Replace ("#p#", vo.myPlayerName);
        resultStr = resultStr.Replace ("#age#", vo.age.ToString ());
        resultStr = resultStr.Replace ("#r#", (vo.round - 1).ToString ());
        resultStr = resultStr.Replace ("#cw#", wr.ToString ());
        resultStr = resultStr.Replace ("#cg#", gr.ToString ());
        resultStr = resultStr.Replace ("#ucw#", uwr.ToString ());
        resultStr = resultStr.Replace ("#ucg#", ugr.ToString ());
        resultStr = resultStr.Replace ("#cd#", tr.ToString ());
        resultStr = resultStr.Replace ("#o#", StatisticsUtil.teamOrder.ToString ());

        return resultStr;
    }

    /// <summary>
    /// Counts consecutive 3-point rounds backwards from the latest record and stops at the first
    /// other result; e.g. points 1,3,3 give 2.
    /// </summary>
    private int getWinRounds (LeagueStatusVO vo)
    {
        int count = 0;

        for (int i = vo.records.Count - 1; i >= 0; i--) {
            if (vo.records [i].points == 3) {
                count++;
            } else {
                break;
            }
        }

        return count;

    }

    /// <summary>
    /// Same backward walk, counting rounds in which the player scored at least once.
    /// </summary>
    private int getGoalRounds (LeagueStatusVO vo)
    {
        int count = 0;

        for (int i = vo.records.Count - 1; i >= 0; i--) {
            if (vo.records [i].playerGoals > 0) {
                count++;
            } else {
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Backward count of rounds without a player goal; this and gr are never both above 0, because
    /// the latest record decides which walk gets past its first step.
    /// </summary>
    private int getUnGoalRounds (LeagueStatusVO vo)
    {
        int count = 0;

        for (int i = vo.records.Count - 1; i >= 0; i--) {
            if (vo.records [i].playerGoals == 0) {
                count++;
            } else {
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Backward count of rounds not worth 3 points; at least one of this and wr is always 0.
    /// </summary>
    private int getUnWinRounds (LeagueStatusVO vo)
    {
        int count = 0;

        for (int i = vo.records.Count - 1; i >= 0; i--) {
            if (vo.records [i].points != 3) {
                count++;
            } else {
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Backward count of 1-point rounds; a loss ends the streak just as a win does, so tr never
    /// exceeds uwr.
    /// </summary>
    private int getDrawRounds (LeagueStatusVO vo)
    {
        int count = 0;

        for (int i = vo.records.Count - 1; i >= 0; i--) {
            if (vo.records [i].points == 1) {
                count++;
            } else {
                break;
            }
        }

        return count;
    }



}

/// <summary>
/// Candidate headline: id selects the lang text element, and highPriority puts it in the group
/// picked first.
/// </summary>
public class NewsWithPriority
{
    public int id;
    public bool highPriority;

    public NewsWithPriority (int id, bool highPriority = false)
    {
        this.id = id;
        this.highPriority = highPriority;
    }

}
