/*
 * Holds six child targets named 1 to 6, hides all of them on Awake and exposes itself through a
 * static instance. Outside replays, Start shows one target in Academy or League mode, choosing 4–6
 * when the keeper is right of the goal position's x and 1–3 otherwise. League mode adds gates for
 * level data, the shoe buff, the match type and an earlier showing. It forces index 6 or 1 when an
 * enemy has z at most 0.15. Replays place target 1 at a given spot and play its effect through the
 * two public methods.
 */
using UnityEngine;

public class BullEyes : MonoBehaviour {
	public static BullEyes instance;
	public GameObject visibleBullEye;

    float _scaleForLeague = 1.6f;

	void Awake() {
		instance = this;

		for (int i = 1; i <= 6; ++i) {
			transform.Find(i.ToString()).gameObject.SetActive(false);
		}
	}

	void OnDestroy() {
		instance = null;
	}

	void Start () {
		if(GameSession.mode == GameMode.ACADEMY && !GameSession.isReplay){
			setBullEyeForAcademy();
		} else if (GameSession.mode == GameMode.LEAGUE && !GameSession.isReplay) {
			setBullEyeForLeague();
		} else {

		}
	}


	void setBullEyeForAcademy() {
		GameObject viewItem = null;
		// Random.Range(1, 7) yields 1–6 because the upper bound is excluded; when a keeper is
		// present, the range narrows to 4–6 or 1–3.
		int index = Random.Range(1, 7);

		var k = KickSceneObjects.keeper;
		if (k != null) {
			if (k.transform.position.x > GameConfig.doorPos.x) {
				index = Random.Range(4, 7);
			} else {
				index = Random.Range(1, 4);
			}
		}

		for(int i = 1; i <= 6; i++){
			if(i == index){
				transform.Find(i.ToString()).gameObject.SetActive(true);
				viewItem = transform.Find(i.ToString()).gameObject;
			}else{
				transform.Find(i.ToString()).gameObject.SetActive(false);
			}
		}
		visibleBullEye = viewItem;
        viewItem.transform.localScale = Vector3.one * _scaleForLeague;
        visibleBullEye = viewItem;
    }

    void setBullEyeForLeague() {
		var data = LevelManager.instance.getDataByLevel(GameSession.level);
        if (!data.bullEye) {
            gameObject.SetActive(false);
            return;
        }

        if (!ShoesBuff.kickBullEye) {
            gameObject.SetActive(false);
            return;
        }

		if(MatchSimulator.instance != null && !MatchSimulator.instance.evo.isLeague) {
			gameObject.SetActive(false);
			return;
		}

		if(GameSession.shownBullEye)
		{
			gameObject.SetActive(false);
			return;
		}

		if(!LevelManager.instance.getDataByLevel(GameSession.level).isNormal && !LevelManager.instance.getDataByLevel(GameSession.level).isFreeKick)
		{
			gameObject.SetActive(false);
			return;
		}
	
		int index = Random.Range(1, 7);

		var k = KickSceneObjects.keeper;
		if (k != null) {
			if (k.transform.position.x > GameConfig.doorPos.x) {
				index = Random.Range(4, 7);
			} else {
				index = Random.Range(1, 4);
			}
		}

		// If any enemy has z at or below 0.15, the index becomes 6 when the keeper is right of the
		// goal x and 1 when it is left; with no keeper, a coin flip picks between them.
		if(data.enemeys.FindIndex(p => p.z <= 0.15f) >= 0)
		{
			if (k != null) {
				if (k.transform.position.x > GameConfig.doorPos.x) {
					index = 6;
				} else {
					index = 1;
				}
			} else {
				index = Random.Range(0f,1f) < 0.5f ? 1 : 6;
			}
		}

		GameObject viewItem = null;
		for (int i = 1; i <= 6; i++) {
			if (i == index) {
				transform.Find(i.ToString()).gameObject.SetActive(true);
				viewItem = transform.Find(i.ToString()).gameObject;
			} else {
				transform.Find(i.ToString()).gameObject.SetActive(false);
			}
		}

		visibleBullEye = viewItem;
        // haveBullEye is set only when a child was actually shown.
        if (visibleBullEye != null) {
            visibleBullEye.transform.localScale = Vector3.one * _scaleForLeague;
            GameSession.haveBullEye = true;
        }
	}

	/// <summary>
	/// Shows only child 1 and shrinks it with level: the scale stays 2 up to level 15 and then
	/// lerps toward 0.75. For example, level 40 gives 2 − 1.25 × 0.5 = 1.375, and level 65 and
	/// above gives 0.75.
	/// </summary>
	void setBullEyeForAcademy2(){
		if(GameSession.showBezier) {
			gameObject.SetActive(false);
			return;
		}

		float scale = 2;
		GameObject viewItem = null;
		for(int i = 1; i <= 6; i++){
			if(i == 1){
				transform.Find(i.ToString()).gameObject.SetActive(true);
				viewItem = transform.Find(i.ToString()).gameObject;
			}else{
				transform.Find(i.ToString()).gameObject.SetActive(false);
			}
		}

		if (GameSession.level > 15) {
			scale = Mathf.Lerp (scale, 0.75f, (GameSession.level - 15) / 50.0f);
		}

		Debug.Log ("bulleye scale " +  scale + " -- "+ GameSession.level);
		viewItem.transform.localScale = Vector3.one * scale;
		if (GameSession.mode == GameMode.ACADEMY && viewItem != null) {
			new BullEyePlace().setRandomPos(viewItem);
		}

		visibleBullEye = viewItem;
	}

    public GameObject setABullEyeForReplay(Vector3 pos) {

        visibleBullEye = transform.Find("1").gameObject;
        visibleBullEye.SetActive(true);
        visibleBullEye.transform.position = pos;
        // Disabling the BullEye component stops its LateUpdate reward logic during replay, so
        // showHitEffectForReplay plays the effect instead.
        visibleBullEye.GetComponentInChildren<BullEye>().enabled = false;
        visibleBullEye.transform.localScale = Vector3.one * _scaleForLeague;

        return visibleBullEye;
    }

    public void showHitEffectForReplay () {
        if (visibleBullEye != null) {
            visibleBullEye.GetComponentInChildren<BullEye>().showEffect();
            visibleBullEye.gameObject.SetActive(false);
        }
    }
}
