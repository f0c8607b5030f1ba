/*
 * Loads and shows the skill help panel from a Resources prefab. It sets the localized upper-case
 * title on Start. close() destroys the panel and plays the button click sound.
 */
using UnityEngine;

public class SkillFaqView : MonoBehaviour
{
	public SkillFaqView(){}
	public static SkillFaqView create() {
		GameObject prefab = Resources.Load<GameObject>("ui/league/SkillFaqView");
		GameObject obj = GameObject.Instantiate<GameObject>(prefab);

		SkillFaqView h = obj.GetComponent<SkillFaqView>();
		return h;
	}

	void Start() {
		transform.Find ("Panel/TopPanel/nameTxt").GetComponent<TMPro.TextMeshProUGUI> ().text = LM.getText ("skill").ToUpper();
	}

	public void close() {
		GameObject.Destroy(gameObject);
		SoundManager.playSound(SoundManager.instance.btnClickSound);
	}
}
