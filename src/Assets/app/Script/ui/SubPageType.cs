//the pages of Cookie.unlocked: the league opens with the second page
public enum SubPageType
{
	LEAGUE = 2
}
