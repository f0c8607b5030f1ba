/*
 * PlayerPrefs key strings; SoundManager reads and writes the music, sound and sound-on keys.
 */
using UnityEngine;


public class PlayerPrefabNames
{
    public const string musicVol = "musicVol";
    public const string soundVol = "soundVol";
    public const string soundOn = "soundOn";

    public const string FBScore = "FBScore";
}
