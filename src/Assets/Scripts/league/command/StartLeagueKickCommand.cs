using UnityEngine.SceneManagement;

//a chance of the live match in the kick scene, on the level that LeagueLevelManager.generate made for it; the players
//wear the match's kits (LeagueClothesSession: as the hub showed them, else the teams' own) and the opponents play as
//strong as the match simulator's opponent is
public class StartLeagueKickCommand
{
	public void excute (bool showLoading)
	{
		GameSession.mode = GameMode.LEAGUE;
		GameSession.isReplay = false;
		setKits ();
		if (showLoading) {
			StageLoading.create ();
		}
		SceneManager.LoadScene ("KickScene");
	}

	void setKits ()
	{
		MatchSimulator ms = MatchSimulator.instance;
		if (ms == null) {
			return;
		}
		if (LeagueClothesSession.myKit <= 0) {
			int customKit = CookieForLeague.currentLeagueData.customTeamVO.kit;
			LeagueClothesSession.myKit = customKit > 0 ? customKit : TeamsConfigProxy.instance.getTeamVOByID (ms.myTeam).kit;
		}
		if (LeagueClothesSession.enemeyKit <= 0) {
			LeagueClothesSession.enemeyKit = TeamsConfigProxy.instance.getTeamVOByID (ms.enemeyTeam).kit;
		}
	}
}
