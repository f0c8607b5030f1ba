/*
 * Offers first-contract choices. On Start, if res is empty, it picks one random team per
 * qualifying league, puts teams from the player's nation first, generates a contract for each and
 * feeds them to the list. Choosing a contract stores the team in InitLeagueSession, slides the
 * view out, and after hideDuration opens the contract detail view and destroys this one.
 * Cancelling slides the other way and returns to nation selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChooseFirstContractView : MonoBehaviour
{
	/// <summary>
	/// When prefilled, the random team picks are skipped and these teams are used.
	/// </summary>
	public List<TeamVO> res = new List<TeamVO>();
	float hideDuration = 1;

	public static ChooseFirstContractView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseFirstContractView");
		GameObject obj = Instantiate(prefab) as GameObject;
		ChooseFirstContractView ret = obj.GetComponent<ChooseFirstContractView>();
		return ret;
	}

	void Start()
	{
		refreshList ();
	}

	void refreshList()
	{
		List<string> leagueList = LeagueConfProxy.instance.getLeagueIndexList ();
		if (res.Count == 0) {
			for (int i = 0; i < leagueList.Count; i++) {
				LeagueVO lvo = LeagueConfProxy.instance.getLeagueVOByIndex (leagueList [i]);
				// A league is kept only if its difficulty is 1 or its up and down league indexes
				// are equal.
				if (lvo.difficulty != 1 && lvo.upLeagueIndex != lvo.downLeagueIndex)
					continue;
				// Candidates are that league's teams whose abilityOrder is at least half of
				// teamNum, using integer division: teamNum 15 gives 7 or more.
				List<TeamVO> teams = TeamsConfigProxy.instance.getTeamList ().FindAll (p => LeagueConfProxy.instance.getLeagueVOByIndex (p.initLeagueIndex) != null && p.initLeagueIndex == leagueList [i] && p.abilityOrder >= lvo.teamNum / 2);
				res.Add (teams [UnityEngine.Random.Range (0, teams.Count)]);
			}

			if (Application.isEditor) {
				res.Add (TeamsConfigProxy.instance.getTeamVOByID (6));
			}
		}

        int nation = TeamsConfigProxy.instance.getTeamVOByID(InitLeagueSession.myNation).nationID;
        // Only a nation match is scored, so every other pair compares equal, and List.Sort does
        // not keep their order.
        res.Sort(delegate (TeamVO p1, TeamVO p2)
        {
            int s1 = 0, s2 = 0;
            if (p1.nationID == nation)
            {
                s1 += 10000;
            }
            if (p2.nationID == nation)
            {
                s2 += 10000;
            }
            if (s1 > s2)
            {
                return -1;
            }
            else if (s1 < s2)
            {
                return 1;
            }
            return 0;
        });

        List<PendingContractVO> contracts = new List<PendingContractVO> (); 
		for (int i = 0; i < res.Count; i++) {
			PendingContractVO pcvo = new PendingContractVO ();
			pcvo.team = res [i].id;
			pcvo.contract = new ContractGenerator ().generate (pcvo.team, TeamsConfigProxy.instance.getTeamVOByID (pcvo.team).initLeagueIndex);
			contracts.Add (pcvo);
		}

		GetComponentInChildren<SimpleVList> ().dataProvider = DataProviderUtil.getDataProvier (contracts);
	}

	public void onChooseContract(PendingContractVO c)
	{
		SoundManager.playSound(SoundManager.instance.selectSomething);
		InitLeagueSession.teamID = c.team;
		// The detail view opens once the slide-out's hideDuration has passed.
		DelayCall.call(delegate (object p) {
			ContractDetailView view = ContractDetailView.create(c);
			view.type = ContractDetailViewType.FIRST_CONTRACT;
			Destroy(gameObject);
		}, hideDuration);
		hide (SlideDirection.leftToRight);
		AM.instance.logEvent ("firstContract", TeamsConfigProxy.instance.getTeamVOByID (c.team).initLeagueIndex, TeamsConfigProxy.instance.getTeamVOByID (c.team).name);
	}

	public void confrimCancel()
	{
		hide (SlideDirection.rightToLeft);
		DelayCall.call(delegate (object p) {
            ChooseNationView view = ChooseNationView.create();
			view.GetComponentInChildren<UISlideEffect>().showEffect = SlideDirection.leftToRight;
			Destroy(gameObject);
		}, hideDuration);
	}

	void hide(SlideDirection dir = SlideDirection.rightToLeft)
	{
		transform.Find ("Panel").GetComponent<UISlideEffect> ().hide (dir, false);
		transform.Find ("backBtn").GetComponent<UISlideEffect> ().hide(false);
	}

	public void onCancel()
	{
		confrimCancel ();
	}
}
