/*
 * Shows one team's fixture list for a league, built from a prefab by create. Start picks the
 * league, falling back to the player's own, and picks a team: the player's own team in their own
 * league, otherwise the first team of that league. refreshTeam then fills the SimpleVList with
 * that team's schedule and sets the title. toggleTeamList opens a ChooseTeamView over the league's
 * teams, and the chosen id goes to onSelectTeam, which starts the switchView transition. close
 * plays the hide effects and destroys the object one second later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class LeagueScheduleView : ALeagueLeaderBoard {

	public string leagueIndex=string.Empty;

	/// <summary>
	/// The caller sets leagueIndex right after Instantiate, before Unity calls Start, so Start sees
	/// it; an empty value makes Start use the player's own league.
	/// </summary>
	public static LeagueScheduleView create(string leagueIndex){
		GameObject pPrefab = Resources.Load<GameObject>("ui/league/LeagueScheduleView");
		GameObject pInstance = MonoBehaviour.Instantiate(pPrefab) as GameObject;
		LeagueScheduleView pRetView = pInstance.GetComponent<LeagueScheduleView>();
		pRetView.leagueIndex=leagueIndex;
		return pRetView;
	}

	void Start () {
		if(string.IsNullOrEmpty(leagueIndex)){
			leagueIndex=CookieForLeague.currentLeagueData.myLeagueIndex;
		}
		var teams=StatisticsUtil.getTeamList(leagueIndex);
		if(leagueIndex==CookieForLeague.currentLeagueData.myLeagueIndex){
			this.selectedTeam=CookieForLeague.currentLeagueData.myTeam;
		}else{
			// This indexing expects the league to have at least one team.
			this.selectedTeam=teams[0].id;
		}

		refreshTeam();

	}

	private void onSelectTeam(TeamVO teamVO){
		this.selectedTeam=teamVO.id;
		Debug.Log("selected team "+selectedTeam);
		StartCoroutine(switchView());
	}

	/// <summary>
	/// Input is blocked by disabling the raycaster for the whole transition, so a second selection
	/// cannot start an overlapping run. The steps are: hide the rows, wait 0.8s for their effect,
	/// clear the list, wait 0.06s, refill it and play the slide sound, then wait 0.8s more before
	/// input comes back.
	/// </summary>
	IEnumerator switchView(){

		GetComponent<GraphicRaycaster>().enabled=false;

		FBSocreRenderEffect[] renders=GetComponentsInChildren<FBSocreRenderEffect>();
		foreach (var render in renders) {
			render.hide();
		}

		yield return new WaitForSeconds(0.8f);
		transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider=null;

		yield return new WaitForSeconds(0.06f);
		refreshTeam();
		SoundManager.playSound(SoundManager.instance.slide,0f,1f,1f);

		yield return new WaitForSeconds(0.8f);

		GetComponent<GraphicRaycaster>().enabled=true;
	}

	void refreshTeamName(){
		
		// The title is the localized "fixtures" text, then " - ", then the selected team's name.
		transform.Find("top/Image/Text").GetComponent<TextMeshProUGUI>().text=LM.getText("fixtures")+" - "+TeamsConfigProxy.instance.getTeamVOByID(selectedTeam).name;
	}

	void refreshTeam(){
		transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider=DataProviderUtil.getDataProvier( StatisticsUtil.getLeagueTeamSchedule(selectedTeam));
		refreshTeamName ();
	}

	public void toggleTeamList(){
		
		List<TeamVO> res=new List<TeamVO>();
		CookieForLeague.currentLeagueData.teamsStatus[leagueIndex].ForEach(delegate(TeamStatusVO p) {
			res.Add(TeamsConfigProxy.instance.getTeamVOByID(p.id));
		});

		// The chooser returns the team id as a string, so it is parsed back to int; the list is
		// scrolled to the top before the new schedule is loaded.
		Action<string> pCallback = (string pLeagueID) => 
		{
			this.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition=1;
			onSelectTeam(TeamsConfigProxy.instance.getTeamVOByID(int.Parse(pLeagueID)));
		};
		ChooseTeamView.create(pCallback, res);
	}

	public override void close(){
		// Input is blocked on the parent raycaster, and destruction waits 1s so the slide and row
		// hide effects can finish.
		GetComponentInParent<GraphicRaycaster>().enabled=false;
		transform.Find("top").GetComponent<UISlideEffect>().hide(SlideDirection.leftToRight,false);
		FBSocreRenderEffect[] renders=GetComponentsInChildren<FBSocreRenderEffect>();
		foreach (var render in renders) {
			render.hide();
		}
		GetComponentInChildren<ScrollRect>().verticalNormalizedPosition=1;
		DelayCall.call(delegate(object p) {
			Destroy(gameObject);
		}, 1f, null);

	}


}
