/*
 * Shows a league standings table from a prefab, with a hidden league selection list and an
 * animated switch between leagues. create instantiates the prefab and stores the league index.
 * Start fills both lists. switchLeague runs switchView to hide the rows, reload the table and
 * restore input. close animates the view out and destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LeagueLeaderboardView : ALeagueLeaderBoard {


	public SimpleVList leagueList;
	public string leagueIndex;
	float hideDuration=1.1f;

	/// <summary>
	/// leagueIndex is set right after Instantiate and before Start runs, so Start builds the table
	/// for this index. The empty default is passed unchanged to StatisticsUtil.getSortedTeams.
	/// </summary>
	public static LeagueLeaderboardView create(string leagueIndex="")
	{
		GameObject reward_prefab = Resources.Load<GameObject>("ui/league/LeagueLeaderboardView");
		GameObject layer = GameObject.Instantiate(reward_prefab);
		LeagueLeaderboardView llb = layer.GetComponent<LeagueLeaderboardView>();
		llb.leagueIndex = leagueIndex;
		return llb;
	}
	void Start () {

		//hide selection panel
		leagueList.gameObject.SetActive(false);


		//set leagioin list
		leagueList.dataProvider = DataProviderUtil.getDataProvier(LeagueConfProxy.instance.getLeagueIndexList());
		transform.Find ("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getSortedTeams(leagueIndex));
	}

	public override void close()
	{
		// Input is cut off first, so no row can be clicked during the exit; the object is
		// destroyed one second later by the delayed call.
		GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled=false;
		transform.Find("title").GetComponent<UISlideEffect>().hide( SlideDirection.leftToRight,false);
		FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect>();
		for (int j = 0; j < arr.Length; j++) {
			arr[j].hide();
		}
		GetComponentInChildren<ScrollRect>().verticalNormalizedPosition=1f;
		DelayCall.call(delegate(object p) {
			Destroy(gameObject);	
		},1f);
	}

	/// <summary>
	/// Do the switch league leader board effect.
	/// </summary>
	///<param name='leagueIndex'>
	///input the league name string please
	/// </param>
	public override void switchLeague(string leagueIndex)
	{
		this.leagueIndex = leagueIndex;
		Debug.Log("selected league "+leagueIndex);
		StartCoroutine(switchView());
	}
	/// <summary>
	/// Input stays off for about 1.66 seconds (0.8 + 0.06 + 0.8), covering the hide, the reload and
	/// the final wait.
	/// </summary>
	IEnumerator switchView(){

		leagueList.GetComponentInParent<ScrollRect>().verticalNormalizedPosition=1f;
		GetComponent<GraphicRaycaster>().enabled=false;
		FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect>();
		for (int j = 0; j < arr.Length; j++) {
			arr[j].hide();
		}

		yield return new WaitForSeconds(.8f);
		// The table is emptied and then refilled 0.06 seconds later.
		transform.Find ("mask/list").GetComponent<SimpleVList>().dataProvider =null;
		yield return new WaitForSeconds(.06f);
		transform.Find ("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getSortedTeams(leagueIndex));
		SoundManager.playSound(SoundManager.instance.slide,0);

		yield return new WaitForSeconds(.8f);
		GetComponent<GraphicRaycaster>().enabled=true;

	}
}
