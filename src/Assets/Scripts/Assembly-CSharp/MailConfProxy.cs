/*
 * Loads localized mail titles and bodies from the conf/league/mails XML resource into a dictionary
 * keyed by mail type. The dictionary is built in the constructor of a lazily created singleton and
 * rebuilt on the next lookup after reset. getMailTitleByType and getMailStrByType pick the entry
 * for the current language and replace #...# placeholders with team, coin, player, item, cup and
 * nation values. The body lookup also reads the current league data, which must exist when it is
 * called.
 */
using System;
using System.Collections.Generic;
using XmlParser;
using UnityEngine;

class MailConfProxy
{
  private static MailConfProxy _instance;
  private Dictionary<string, MailStrVO> _dic;

  public MailConfProxy()
  {
    this.setSource();
  }

  public static MailConfProxy instance => MailConfProxy._instance ?? (MailConfProxy._instance = new MailConfProxy());

  /// <summary>
  /// Team and item names are substituted only when their ids are positive, while #c# is always
  /// replaced, with 0 when no coin is passed. Cup mails fill #cup# and #order# from the first cup
  /// the club or national team joined, and only when it joined one.
  /// </summary>
  public string getMailStrByType(string type, int team, int coin = 0, int item = 0)
  {
    if (this._dic == null)
      this.setSource();
    string currentLangName = LM.currentLangName;
    // An unknown type, or a language with no stored entry, makes this lookup throw.
    string str = this._dic[type].strDic[currentLangName];
    if (team > 0)
      str = str.Replace("#t#", TeamsConfigProxy.instance.getTeamVOByID(team).name);
    str = str.Replace("#c#", coin.ToString());
    str = str.Replace("#p#", CookieForLeague.currentLeagueData.myPlayerName);
    if (item > 0)
      str = str.Replace("#i#", ItemConfProxy.instance.getItemVOByID(item).name);
    LeagueStatusVO currentLeagueData = CookieForLeague.currentLeagueData;
    if (type == MailVO.CUP_CHAMPION_LEAGUE || type == MailVO.CUP_END_LEAGUE)
    {
      List<CupStatusVO> allJoinedCups = CupSimulator.getAllJoinedCups(currentLeagueData.myTeam);
      if (allJoinedCups.Count > 0)
      {
        str = str.Replace("#cup#", CupConfProxy.instance.getCupVO(allJoinedCups[0].cupID).name);
        str = str.Replace("#order#", CupSimulator.getOrderName(CupSimulator.getOrder(currentLeagueData.myTeam, CupSimulator.getCupStatusVO(allJoinedCups[0].cupID))));
      }
    }
    if (type == MailVO.CUP_CHAMPION_NATION || type == MailVO.CUP_END_NATION)
    {
      List<CupStatusVO> allJoinedCups = CupSimulator.getAllJoinedCups(currentLeagueData.myNationalTeam);
      if (allJoinedCups.Count > 0)
      {
        str = str.Replace("#cup#", CupConfProxy.instance.getCupVO(allJoinedCups[0].cupID).name);
        str = str.Replace("#order#", CupSimulator.getOrderName(CupSimulator.getOrder(currentLeagueData.myNationalTeam, CupSimulator.getCupStatusVO(allJoinedCups[0].cupID))));
      }
    }
    if (type == MailVO.JOIN_NATIONAL_TEAM)
      str = str.Replace("#nation#", NationConfProxy.instance.getNationByID(CookieForLeague.currentLeagueData.myNation).name);
    if (type == MailVO.JOIN_WC_CONDITION)
    {
      str = str.Replace("#nation#", NationConfProxy.instance.getNationByID(CookieForLeague.currentLeagueData.myNation).name);
      str = str.Replace("#level#", currentLeagueData.joinNationalTeamLv.ToString());
    }
    return str;
  }

  public string getMailTitleByType(string type, int team = 0, int coin = 0, int item = 0)
  {
    if (this._dic == null)
      this.setSource();
    string currentLangName = LM.currentLangName;
    if (!this._dic.ContainsKey(type))
      Debug.LogError(type + " is not found in MailConfProxy");
    string str = this._dic[type].titleDic[currentLangName];
    if (team > 0)
      str = str.Replace("#t#", TeamsConfigProxy.instance.getTeamVOByID(team).name);
    str = str.Replace("#c#", coin.ToString());
    if (item > 0)
      str = str.Replace("#i#", ItemConfProxy.instance.getItemVOByID(item).name);
    return str;
  }

  private void setSource()
  {
    this._dic = new Dictionary<string, MailStrVO>();
    string text = Resources.Load<TextAsset>("conf/league/mails").text;
    XMLNode xmlNode = new XMLParser().Parse(text);
    // Each mail node has a type child and one child per language in LM.LANG_ARR.
    XMLNodeList nodeList = xmlNode.GetNodeList("Mails>0>mail");
    int count = nodeList.Count;
    for (int index = 0; index < count; ++index)
    {
      XMLNode node = nodeList[index] as XMLNode;
      MailStrVO mailStrVo = new MailStrVO();
      string type = node.GetValue("type>0>_text");
      foreach (string lang in LM.LANG_ARR)
      {
        string mailText = node.GetValue(lang + ">0>_text");
        // A missing language element leaves no entry for that language and is logged only in the
        // editor.
        if (mailText == null)
        {
          if (Application.isEditor)
            Debug.LogError("mail error " + lang);
        }
        else if (mailText != string.Empty)
        {
          if (!mailText.Contains("|"))
            Debug.Log(string.Empty);
          // Each language's text is the title, a vertical bar, then the body; part 0 becomes the
          // title and part 1 the body.
          string[] titleAndBody = mailText.Split('|');
          mailStrVo.strDic[lang] = titleAndBody[1];
          mailStrVo.titleDic[lang] = titleAndBody[0];
        }
        else
        {
          // An empty element stores the text undefined for both title and body.
          mailStrVo.strDic[lang] = "undefined";
          mailStrVo.titleDic[lang] = "undefined";
        }
      }
      // A repeated type replaces the earlier entry.
      this._dic[type] = mailStrVo;
    }
  }

  /// <summary>
  /// Dropping the dictionary makes the next lookup reparse the XML.
  /// </summary>
  public void reset() => this._dic = null;
}
