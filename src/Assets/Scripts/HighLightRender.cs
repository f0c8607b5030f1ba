/*
 * A list item for one league replay shows the minute and an outcome label. On click it hides the
 * highlights view, keeps it alive across the scene load, hands the replay to ReplayManager and
 * loads KickScene in replay mode.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HighLightRender:ARender
{
	public HighLightRender()
	{
	}

	void Start ()
	{
		
	}

	protected override void refreshView()
	{
		base.refreshView();
		var r = data as LeagueReplayData;
		transform.Find("timeTxt").GetComponent<TextMeshProUGUI>().text = r.replay.time+"'";
		var status = LM.getText("goal");
		// Status 0 is a miss, 1 a goal and any other value an assist.
		if (r.status == 0)
			status = LM.getText("miss");
		else if (r.status == 1)
			status = LM.getText("goal");
		else
			status = LM.getText("assist");
		transform.Find("statusTxt").GetComponent<TextMeshProUGUI>().text = status;
	}

	public override void onClickRender()
	{
		base.onClickRender();
		StageLoading.create(string.Empty);
		// The scene switch is deferred 0.05 s, after the loading view has been created.
		Invoke("goKickScene", 0.05f);
	}

	void goKickScene()
	{
		GetComponentInParent<HighLightsView>().GetComponent<Canvas>().enabled=false;
		// HighLightsView's sceneLoaded handler shows this kept view again once LeagueScene loads.
		DontDestroyOnLoad(GetComponentInParent<HighLightsView>().gameObject);
		ReplayManager.data = (data as LeagueReplayData).replay;
		GameSession.isReplay = true;
		SceneManager.LoadScene("KickScene");
	}
}
