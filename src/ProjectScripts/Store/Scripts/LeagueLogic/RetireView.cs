/*
 * Shows the retirement panel: create loads and instantiates the ui/league/RetireView prefab, and
 * Start fills Panel/Text with the localized retire_1 text built from career champions, goals,
 * assists and top-scorer totals.
 */
using UnityEngine;
using UnityEngine.UI;


public class RetireView : MonoBehaviour
{
	public RetireView() {
	}

	public static RetireView create() {
		var o = Resources.Load<GameObject> ("ui/league/RetireView");
		var _instance = (GameObject)Instantiate (o);
		var _view = _instance.GetComponent<RetireView> ();
		return _view;
	}

	// Use this for initialization
	void Start ()
	{
		var text = transform.Find ("Panel/Text").GetComponent<Text> ();
		text.text = getStr ();
	}

	string getStr ()
	{
		var vo = StatisticsUtil.getTotalRecordInfo ();
		return LM.getText("retire_1",vo.champions,vo.goals,vo.assists,vo.topScorers);
	}

	public void close() {
		// Closing goes through the child UIZoomEffect's hide.
		this.GetComponentInChildren<UIZoomEffect> ().hide (true);
	}
}
