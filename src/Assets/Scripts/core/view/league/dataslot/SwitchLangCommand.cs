//the game speaks another language: LM's texts, the saved choice, and the texts that the proxies keep in the old one
public class SwitchLangCommand
{
	public void excute(int langID)
	{
		LM.CURRENT_LANG = langID;
		Cookie.langID = langID;
		MailConfProxy.instance.reset();
		NewsLangConfig.instance.reset();
		MatchLangConfProxy.instance.setSource();
	}
}
