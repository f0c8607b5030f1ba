using UnityEngine;
using UnityEngine.UI;

public class StageLoading : MonoBehaviour {
	public static StageLoading instance;
	public Text txt;
	private string msg;

	private void Awake() {
		instance = this;
	}
	public static StageLoading create(string msg = "") {
		GameObject prefab = Resources.Load<GameObject>("ui/StageLoading");
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		StageLoading com = go.GetComponent<StageLoading>();
		com.msg = msg;
		return com;
	}
	private void Start() {
		if(!string.IsNullOrEmpty(msg)) {
			txt.text = msg;
		}
	}
	public void updateMsg(string msg) {
		txt.text = msg;
	}
	private void OnDestroy() {

		instance = null;
	}
}
