// A view that a team or league row reports the choice to.
public interface IChooseLeagueOrTeam
{
	void onSelectTeamOrLeague(string id);
}
