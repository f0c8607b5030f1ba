/*
 * Shows a cup's group tables in a vertical list with one entry per group, all carrying the same
 * cup id, and each entry's render order picks its group. Closing blocks input, plays the hide
 * effects, then destroys the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CupGroupStageView : ALeagueLeaderBoard {
	public int cupID;
	private float hideDuration = 1.1f;
	public static CupGroupStageView create(int cupID) {
		GameObject go = Resources.Load<GameObject> ("ui/cup/CupGroupStageView");
		GameObject instance = GameObject.Instantiate (go);
		CupGroupStageView view = instance.GetComponent<CupGroupStageView> ();
		// Set before Start runs, since Start reads cupID to size the list.
		view.cupID = cupID;
		return view;
	}
	// Use this for initialization
	void Start () {
		List<int> cupIDs = new List<int> ();
		CupStatusVO vo = CupSimulator.getCupStatusVO (cupID);
		for (int i = 0; i < vo.info.groupNumInGroupStage; i++) {
			cupIDs.Add (cupID);
		}
		GetComponentInChildren<SimpleVList> ().dataProvider = DataProviderUtil.getDataProvier (cupIDs);
	}

	public override void close() {
		// Turning the raycaster off stops clicks while the hide animations play, before the
		// delayed Destroy.
		GetComponentInParent<GraphicRaycaster>().enabled = false;
		transform.Find ("Panel/title").GetComponent<UISlideEffect>().hide (SlideDirection.leftToRight, false);
		FBSocreRenderEffect[] arr = GetComponentsInChildren<FBSocreRenderEffect> ();
		for (int i = 0; i < arr.Length; i++) {
			arr [i].hide ();
		}
		GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;
		DelayCall.call (p => Destroy (gameObject), 1, null);
	}

}
