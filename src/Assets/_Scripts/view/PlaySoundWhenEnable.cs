/*
 * Plays the shared perfect sound each time this object is enabled.
 */
using UnityEngine;

public class PlaySoundWhenEnable : MonoBehaviour {

    private void OnEnable() {
        SoundManager.playSound(SoundManager.instance.perfect);
    }
}
