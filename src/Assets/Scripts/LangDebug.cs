/*
 * At start, reads the ok text and the match-language and mail config proxy instances, keeping none
 * of them.
 */
using UnityEngine;

public class TestLang: MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

	    string value = LM.getText("ok");

	    MatchLangConfProxy proxy = MatchLangConfProxy.instance;

	    MailConfProxy mailProxy = MailConfProxy.instance;


	}

	
  
}
