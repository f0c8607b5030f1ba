/*
 * Loads the match commentary lines for the current language from an XML resource and returns a
 * random line for a given event type, with team and player names filled in. Each event constant is
 * an index into allLangs, which setSource builds in the same order as the constants before it
 * fills each list from its own XML element. The constructor calls setSource, so the first read of
 * instance parses the file. Calling setSource again clears and refills the same lists. getLang
 * picks one line from the chosen list and replaces its placeholders.
 */
using System.Collections.Generic;
using UnityEngine;
using XmlParser;

internal class MatchLangConfProxy
{
    /// <summary>
    /// Created on the first read of instance and kept afterwards; there is no locking around its
    /// creation.
    /// </summary>
    private static MatchLangConfProxy _instance;

    /// <summary>
    /// 攻方描述
    /// </summary>
    public const int ATTACK = 0;
    /// <summary>
    /// 守方描述
    /// </summary>
    public const int PRE_SHOOT = 1;
    /// <summary>
    /// 射之前
    /// </summary>
    public const int SHOOT = 2;
    /// <summary>
    /// 进球时
    /// </summary>
    public const int SHOOT_GOAL = 3;
    /// <summary>
    ///被进球时
    /// </summary>
    public const int SHOOT_LOSE = 4;
    /// <summary>
    ///点球 攻方
    /// </summary>
    public const int PENALTY_SHOOT = 5;
    /// <summary>
    ///点球 攻方进球
    /// </summary>
    public const int PENALTY_GOAL = 6;
    /// <summary>
    ///点球 攻方失利
    /// </summary>
    public const int PENALTY_LOSE = 7;
    /// <summary>
    ///任意球进球
    /// </summary>
    public const int FREEKICK_SHOOT = 8;

    /// <summary>
    ///点球 准备射门
    /// </summary>
    public const int PRE_SHOOT_FOR_PENALTY = 9;

    /// <summary>
    ///射门 防守
    /// </summary>
    public const int PRE_SHOOT_FOR_FREEKICK = 10;

    //射门失利时的描述是专门给球员的，因为开启录像时，录像会显示射门失利的情况
    public const int PLAYER_SHOOT_LOSE = 11;


    /// <summary>
    ///比赛开始1
    /// </summary>
    public const int MATCH_START1 = 12;
    /// <summary>
    /// 比赛开始2
    /// </summary>
    public const int MATCH_START2 = 13;
    /// <summary>
    /// 上半场
    /// </summary>
    public const int FIRST_HALF_END = 14;
    /// <summary>
    /// 下半场
    /// </summary>
    public const int SECOND_HALF_END = 15;

    /// <summary>
    /// These values are positions in allLangs; for example GOAL (16) selects goalLang and PRE_PASS
    /// (23) selects prePassLangs.
    /// </summary>
    public const int GOAL = 16;
    public const int CORNOR = 17;
    public const int PASS_SUCESS = 18;
    public const int PASS_FAIL = 19;
    public const int DRIBBLE_SUCESS = 20;
    public const int DRIBBLE_FAIL = 21;
    public const int PRE_DRIBBLE = 22;
    public const int PRE_PASS = 23;

    /// <summary>
    /// Event lists in constant order; it is rebuilt by setSource and indexed by getLang.
    /// </summary>
    private List<List<string>> allLangs = new List<List<string>>();

    private List<string> attackLangs = new List<string>();
    private List<string> preShootLangs = new List<string>();
    private List<string> shootLangs = new List<string>();
    private List<string> shootGoalLangs = new List<string>();
    private List<string> shootLoseLangs = new List<string>();
    private List<string> penaltyShootLangs = new List<string>();
    private List<string> penaltyGoalLangs = new List<string>();
    private List<string> penaltyLoseLangs = new List<string>();
    private List<string> freekickShootLangs = new List<string>();
    private List<string> goalLang = new List<string>();

    private List<string> playerShootLoseLang = new List<string>();

    private List<string> preShootForPenaltyLangs = new List<string>();
    private List<string> preShootForFreeKickLangs = new List<string>();
    private List<string> matchStartLang1 = new List<string>();
    private List<string> matchStartLang2 = new List<string>();
    private List<string> firstHalfEndLang = new List<string>();
    private List<string> secondHalfEndLang = new List<string>();

    private List<string> passSucessLang = new List<string>();
    private List<string> passLoseLang = new List<string>();
    private List<string> dribbleSucessLang = new List<string>();
    private List<string> dribbleLoseLang = new List<string>();
    private List<string> preDribbleLang = new List<string>();
    private List<string> cornorLangs = new List<string>();

    private List<string> prePassLangs = new List<string>();

    /// <summary>
    /// ET_START and ET_END select the lists filled from the EXStart and EXEnd elements.
    /// </summary>
    public const int ET_START = 24;
    public const int ET_END = 25;
    private List<string> etStartLangs = new List<string>();
    private List<string> etEndLangs = new List<string>();

    /// <summary>
    /// SHEILD and MATCH_END are static fields, not constants, so they can be reassigned; any other
    /// value would no longer point at sheildLangs or matchEndLangs.
    /// </summary>
    public static int SHEILD = 26;
    private List<string> sheildLangs = new List<string>();

    public static int MATCH_END = 27;
    private List<string> matchEndLangs = new List<string>();


    /// <summary>
    /// Parsing happens here, so constructing the proxy loads and reads the XML resource at once.
    /// </summary>
    public MatchLangConfProxy()
    {
        setSource();
    }

    /// <summary>
    /// Lazily builds the single shared proxy; every later read returns the same object.
    /// </summary>
    public static MatchLangConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MatchLangConfProxy();
            }
            return _instance;
        }
    }


    /// <summary>
    /// Fills every event list from the XML for LM.currentLangName.
    /// </summary>
    public void setSource()
    {
        // The order of this list must match the constant values from 0 through 27. Inserting or
        // moving an entry shifts every later index that getLang reads.
        allLangs = new List<List<string>>() {
        attackLangs ,
        preShootLangs,
        shootLangs ,
        shootGoalLangs,
        shootLoseLangs ,
        penaltyShootLangs ,
        penaltyGoalLangs ,
        penaltyLoseLangs ,
        freekickShootLangs ,
         preShootForPenaltyLangs,
        preShootForFreeKickLangs,
        playerShootLoseLang,
        matchStartLang1,
        matchStartLang2,
        firstHalfEndLang,
        secondHalfEndLang,
        goalLang,
        cornorLangs ,
        passSucessLang,
        passLoseLang,
        dribbleSucessLang,
        dribbleLoseLang,
        preDribbleLang,
        prePassLangs ,
        etStartLangs ,
        etEndLangs,
        sheildLangs,
        matchEndLangs
        };

        // Clearing the existing lists lets a second call, for example after a language change,
        // replace the lines instead of appending duplicates.
        for (int i = 0; i < allLangs.Count; i++)
        {
            allLangs[i].Clear();
        }

        var contentPath = "matchLang_" + LM.currentLangName;
        // Unity's Resources.Load returns null when no asset exists at the path, so a missing file
        // for the current language throws here when .text is read.
        var content = Resources.Load<TextAsset>("conf/league/" + contentPath).text;
        XMLParser parser = new XMLParser();
        XMLNode rootNode = parser.Parse(content);

        // Each lang element under the first attack element adds its _text to the list, in file
        // order; the same pattern repeats for each event below.
        var list = rootNode.GetNodeList("MatchLang>0>attack>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            attackLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>preShoot>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            preShootLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>shoot>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            shootLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>shootResultGoal>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            shootGoalLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>shootResultLose>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            shootLoseLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>penaltyShoot>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            penaltyShootLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>penaltyGoal>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            penaltyGoalLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>penaltyLose>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            penaltyLoseLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>freekickShoot>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            freekickShootLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>preShootForPenalty>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            preShootForPenaltyLangs.Add(v.GetValue("_text"));
        }

        // The XML element must be spelled preShotForFreeKick to fill the PRE_SHOOT_FOR_FREEKICK
        // list.
        list = rootNode.GetNodeList("MatchLang>0>preShotForFreeKick>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            preShootForFreeKickLangs.Add(v.GetValue("_text"));
        }


        // This element feeds PLAYER_SHOOT_LOSE, which is kept separate from shootResultLose.
        list = rootNode.GetNodeList("MatchLang>0>shootResultLoseForPlayer>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            playerShootLoseLang.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>matchStart1>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            matchStartLang1.Add(v.GetValue("_text"));
        }
        list = rootNode.GetNodeList("MatchLang>0>matchStart2>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            matchStartLang2.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>firstHalfEnd>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            firstHalfEndLang.Add(v.GetValue("_text"));
        }
        list = rootNode.GetNodeList("MatchLang>0>secondHalfEnd>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            secondHalfEndLang.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>goal>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            goalLang.Add(v.GetValue("_text"));
        }

        // The preShotForCornor element supplies the CORNOR list.
        list = rootNode.GetNodeList("MatchLang>0>preShotForCornor>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            cornorLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>passResultSucess>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            passSucessLang.Add(v.GetValue("_text"));
        }
        list = rootNode.GetNodeList("MatchLang>0>passResultFail>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            passLoseLang.Add(v.GetValue("_text"));
        }
        list = rootNode.GetNodeList("MatchLang>0>dribbleResultSucess>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            dribbleSucessLang.Add(v.GetValue("_text"));
        }
        list = rootNode.GetNodeList("MatchLang>0>dribbleResultFail>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            dribbleLoseLang.Add(v.GetValue("_text"));
        }
        list = rootNode.GetNodeList("MatchLang>0>preDribble>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            preDribbleLang.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>prePass>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            prePassLangs.Add(v.GetValue("_text"));
        }


        // EXStart and EXEnd supply the extra-time start and end lines.
        list = rootNode.GetNodeList("MatchLang>0>EXStart>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            etStartLangs.Add(v.GetValue("_text"));
        }


        list = rootNode.GetNodeList("MatchLang>0>EXEnd>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            etEndLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>sheild>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            sheildLangs.Add(v.GetValue("_text"));
        }

        list = rootNode.GetNodeList("MatchLang>0>matchEnd>0>lang");
        for (int i = 0; i < list.Count; i++)
        {
            var v = list[i] as XMLNode;

            matchEndLangs.Add(v.GetValue("_text"));
        }
    }

    /// <summary>
    /// Returns one random line for the event type with its placeholders replaced. A type outside 0
    /// to 27, or an event whose list is empty, throws when indexed.
    /// </summary>
    public string getLang(int type, bool isPlayerTrigger, int attackTeam = 0, int defenceTeam = 0, string playerName = "")
    {
        var allLang = allLangs[type];

        // Unity's integer Random.Range excludes the upper bound, so with 3 lines the index is 0, 1
        // or 2.
        var lang = allLang[Random.Range(0, allLang.Count)];

        string attTeamName = string.Empty;
        // Only ids above zero are looked up, so the default 0 leaves the team name empty.
        if (attackTeam > 0)
        {
            attTeamName = TeamsConfigProxy.instance.getTeamVOByID(attackTeam).name;
        }

        string defTeamName = string.Empty;
        if (defenceTeam > 0)
        {
            defTeamName = TeamsConfigProxy.instance.getTeamVOByID(defenceTeam).name;
        }
        // #0# becomes the attacking team name, #1# the defending team name and #p# the player
        // name. A placeholder with no value passed is removed and not left in the text.
        lang = lang.Replace("#0#", attTeamName);
        lang = lang.Replace("#1#", defTeamName);
        lang = lang.Replace("#p#", playerName);

        return lang;
    }


}
