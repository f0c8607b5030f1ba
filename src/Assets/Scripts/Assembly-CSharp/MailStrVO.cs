/*
 * Holds one mail type's body and title templates, keyed by language name.
 */
using System.Collections.Generic;

public class MailStrVO
{
  public string type;
  public Dictionary<string, string> strDic = new Dictionary<string, string>();
  public Dictionary<string, string> titleDic = new Dictionary<string, string>();
}
