/*
 * Static localization lookup. The lang/lang XML is parsed lazily into a dictionary keyed by each
 * entry's id, holding the text from the child named by the current language code. Setting
 * CURRENT_LANG drops the dictionary, so the next getText reloads it in the new language.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using XmlParser;

public class LM
{

	public static string[] LANG_ARR = new string[] { 
		"zh",
		"en",
		"cn",
		"es",
		"pt",
		"it"
	};

	/// <summary>
	/// Index 1 selects "en" in LANG_ARR.
	/// </summary>
	private static int _currentLang=1;

	public static int CURRENT_LANG { 
		set {
			_currentLang = value;
			m_pDictionary = null;
		}
		get {
			return _currentLang;
		}
	} 

	private static string getLangNameByID(int nID)
	{
		// There is no bounds check: an index outside 0 to 5 throws.
		return LANG_ARR[nID];
	}

	public static string currentLangName{
		get{
			return getLangNameByID(CURRENT_LANG);
		}
	}

	private static Dictionary<string, LangVO> m_pDictionary;

	private static void SetSource()
	{
		m_pDictionary = new Dictionary<string, LangVO>();
		string tfCurrentLang = LANG_ARR[CURRENT_LANG];

		string strConfig = Resources.Load<TextAsset>("lang/lang").text;
		XMLParser tcParser = new XMLParser();

		XMLNode tcRoot = tcParser.Parse(strConfig);

		XMLNodeList tcNodelist = tcRoot.GetNodeList("Langs>0>lang");

		for (int i = 0; i < tcNodelist.Count; i++)
		{
			XMLNode item = tcNodelist[i] as XMLNode;
			LangVO langVO = new LangVO();
			langVO.key=item.GetValue("id>0>_text");
			// The child path is built from the language code, for example "en>0>_text" when
			// CURRENT_LANG is 1.
			langVO.str=item.GetValue(tfCurrentLang + ">0>_text");
			// If an id appears twice in the XML, the later entry wins.
			m_pDictionary[langVO.key] = langVO;
		}
	}

	private const string sharp = "#";

	public static string getText(string strKey)
	{
		if(m_pDictionary == null)
		{
			SetSource();
		}

		if(m_pDictionary.ContainsKey(strKey))
		{
			return m_pDictionary[strKey].str;
		}
		else
		{
			// A missing key yields "UD-" plus the key rather than throwing, so untranslated keys
			// show up on screen.
			return "UD-" + strKey;
		}

	}

	public static string getText(string strKey,params object[] arrParam)
	{
		if(arrParam != null && arrParam.Length > 0)
		{
			string tfSource = getText(strKey);
			for(int i = 0; i < arrParam.Length; i++)
			{
				// Placeholders are numbered #0#, #1# and so on. For example, "Score #0# - #1#"
				// with (2, 1) becomes "Score 2 - 1"; a null argument throws on ToString.
				tfSource = tfSource.Replace(sharp+i+sharp,arrParam[i].ToString());
			}
			return tfSource;
		}
		else
		{
			return getText(strKey);
		}
	}


}
