/*
 * Tutorial view built from a prefab. close plays its zoom-out effect, and after 0.8s destroys the
 * view and opens ChooseNationView.
 */
using UnityEngine;

public class LeagueTutoView:MonoBehaviour
{
	public static LeagueTutoView create(){
		GameObject pPrefab = Resources.Load<GameObject>("ui/league/LeagueTutoView");
		GameObject pInstance = MonoBehaviour.Instantiate(pPrefab) as GameObject;
		LeagueTutoView pRetView = pInstance.GetComponent<LeagueTutoView>();
		return pRetView;
	}

	public void close(){
		GetComponentInChildren<UIZoomEffect>().hide(false);
		DelayCall.call(delegate(object p) {
			Destroy(gameObject);
			ChooseNationView.create();

		},0.8f,null);
	}

	void Start () {
	
	}
	

}
