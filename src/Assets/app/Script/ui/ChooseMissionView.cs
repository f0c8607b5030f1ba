using UnityEngine;
using UnityEngine.UI;

//the challenge's pages, each with its stars; a page is locked until the page before it has a star
public class ChooseMissionView : MonoBehaviour
{
	public static ChooseMissionView create ()
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/ChooseMissionView");
		return GameObject.Instantiate (prefab).GetComponent<ChooseMissionView> ();
	}

	void Start ()
	{
		foreach (int page in LevelManager.instance.pageDic.Keys) {
			Transform render = transform.Find ("Panel/pages/page" + page);
			render.Find ("Text").GetComponent<Text> ().text = page.ToString ();
			render.Find ("starTxt").GetComponent<Text> ().text = Cookie.getPageStar (page) + "/3";
			render.GetComponent<Button> ().interactable = Cookie.unlocked (page);
		}
	}

	public void onChoosePage (int page)
	{
		if (!Cookie.unlocked (page) || LevelManager.instance.getDataByPage (page).Count == 0) {
			return;
		}
		new StartChallengeCommand ().excute (page);
		Destroy (gameObject);
	}

	public void onClose ()
	{
		Destroy (gameObject);
	}
}
