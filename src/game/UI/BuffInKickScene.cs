/*
 * Debug-only list of the current shoe buffs in the kick scene. Outside the editor or debug builds,
 * and in replays, the object destroys itself.
 */
using UnityEngine;

public class BuffInKickScene : MonoBehaviour {
	void Start () {
        if (!Application.isEditor && !GameConfig.IS_DEBUG) {
            Destroy(this.gameObject);
            return;
        }

        if (GameSession.isReplay || GameSession.mode == GameMode.REPLAY) {
            Destroy(this.gameObject);
            return;
        }

		var list = this.GetComponentInChildren<SimpleVList>();
		list.dataProvider = DataProviderUtil.getDataProvier (ShoesBuff.getBuffs());
	}
}
