/*
 * Only in Academy mode, scales a bar's x from the session's target-hit count and eases it toward
 * the new value each frame after a win.
 */
using UnityEngine;

public class BullEyeProgress : MonoBehaviour {
    public Transform barTrans;

    void Start() {
        if (GameSession.mode != GameMode.ACADEMY) {
            Destroy(this.gameObject);
            return;
        }

        // Zero hits gives 0; otherwise the scale is 0.1 + hits/4 × 0.9, so 2 hits gives 0.55 and 4
        // hits gives 1.0.
        float scale = 0.1f + GameSession.hitBullEyeNum * 1.0f / 4 * 0.9f;

        if (GameSession.hitBullEyeNum == 0) {
            scale = 0;
        }

        barTrans.localScale = new Vector3(scale, 1, 1);
    }

    void Update() {
        if (GameSession.instance.isWin) {
            float scale = 0.1f + GameSession.hitBullEyeNum * 1.0f / 4 * 0.9f;

            if (GameSession.hitBullEyeNum == 0) {
                scale = 0;
            }
            barTrans.localScale = Vector3.Lerp(barTrans.localScale, new Vector3(scale, 1, 1), Time.deltaTime * 10);
        }
    }
}
