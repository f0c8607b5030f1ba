/*
 * Keeps one persistent sound player that survives scene loads; later copies destroy themselves.
 * Volumes and the sound-on flag are loaded from PlayerPrefs, and the volume setters write them
 * back. playMusic loads a clip from Resources and cross-fades to it in a coroutine, fading the
 * current clip out and the new one in. playSound plays one-shot effects on AudioSources borrowed
 * from a pool and returned once the clip has had time to finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    private float _musicVolumeScale = 1;
    private float _soundVolumeScale = 1;


    private bool _soundOn = true;

    public AudioClip btnClickSound;
    public AudioClip kickBallSound;

    public AudioClip bodyHitBallSound;

    public AudioClip barHitBallSound;

    public AudioClip keeperHitBallSound;

    public AudioClip modelHitBallSound;

    public AudioClip groundHitBallSound;
    public AudioClip netHitBallSound;
    public AudioClip cheerSound;
    public AudioClip disappointSound;
    public AudioClip hitBullEye;
    public AudioClip perfect;
    public AudioClip star;
    public AudioClip getBall;
    public AudioClip newRecord;
    public AudioClip selectSomething;
    public AudioClip slide;
    public AudioClip clickBall;
    public AudioClip matchStartSound;
    public AudioClip firstHalfEndSound;
    public AudioClip secondHalfEndSound;
    public AudioClip addPointSound;
    public AudioClip academyGoalSound;
    public AudioClip academyLoseSound;

    public AudioClip matchRender;

    public AudioClip levelUp;

    public AudioClip loading;

    public AudioClip dribble;

    public AudioClip goalAttemptFly;
    public AudioClip goalAttemptActive;
    public AudioClip goalAttemptUse;
    public AudioClip coin;
    public AudioClip equip;
    public AudioClip screenShot;
    public AudioClip energy;
    public AudioClip tab;

    public AudioClip error;

    public AudioClip right;

    public AudioClip btnLight;

    public AudioClip di;

    public AudioClip dong;

    public AudioClip newsPaper;

    public AudioClip woong;

    public AudioClip assignSkill;

    public AudioClip dida;

    public AudioClip pruchaseSuccess;

    public AudioClip shake;

    public AudioClip openAward;

    public AudioClip enemeyMiss;
    
    public AudioClip superPowerEffect;

    private AudioSource musicAudioSource;
    private AudioClip _musicClip;
    private Coroutine _cor;

    // Use this for initialization
    void Awake()
    {
        // The first instance wins; later copies are destroyed before they touch prefs or register
        // for scene events.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        // During Awake the music source is not yet fetched, so this call only reads the saved
        // values.
        refresh();

        _instance = this;
        DontDestroyOnLoad(base.gameObject);

        musicAudioSource = GetComponent<AudioSource>();
        SceneManager.sceneLoaded += onSceneLoaded;
    }

    /// <summary>
    /// Idle, disabled AudioSources ready for reuse. Sources are never removed from the object, so
    /// their number grows to the largest count ever playing at once.
    /// </summary>
    List<AudioSource> list = new List<AudioSource>();

    public void refresh()
    {
        if (PlayerPrefs.HasKey(PlayerPrefabNames.musicVol))
        {
            _musicVolumeScale = PlayerPrefs.GetFloat(PlayerPrefabNames.musicVol);
        }
        if (PlayerPrefs.HasKey(PlayerPrefabNames.soundVol))
        {
            _soundVolumeScale = PlayerPrefs.GetFloat(PlayerPrefabNames.soundVol);
        }
        if (PlayerPrefs.HasKey(PlayerPrefabNames.soundOn))
        {
            // A saved 1 means on; any other saved value means off.
            _soundOn = PlayerPrefs.GetInt(PlayerPrefabNames.soundOn) == 1 ? true : false;
        }

        if (musicAudioSource != null)
        {
            if (musicAudioSource.clip != null)
            {
                if (_soundOn)
                {
                    musicAudioSource.Play();
                }
                else
                {
                    musicAudioSource.Pause();
                }
            }
        }
    }

    public static SoundManager instance
    {
        get { return _instance; }
    }

    // Use this for initialization
    void Start()
    {
    }

    public float musicVolumeScale
    {
        get { return _musicVolumeScale; }
        set
        {
            _musicVolumeScale = value;

            // The pref and the source volume are updated only while a music clip is assigned;
            // otherwise only the field changes. Setting 0 pauses the music, and any other value
            // resumes it if it is stopped.
            if (musicAudioSource.clip != null)
            {
                PlayerPrefs.SetFloat(PlayerPrefabNames.musicVol, value);
                musicAudioSource.volume = _musicVolumeScale;
                if (_musicVolumeScale == 0)
                {
                    musicAudioSource.Pause();
                }
                else
                {
                    if (!musicAudioSource.isPlaying)
                    {
                        musicAudioSource.Play();
                    }
                }
            }
        }
    }

    public static void playMusic(string clipName)
    {
        if (instance != null)
        {
            instance.playTheMusic(clipName);
        }
    }

    protected void playTheMusic(string clipName)
    {
        // Loads from Resources under "music/". If the load finds nothing, the fade coroutine only
        // fades out the current clip.
        _musicClip = Resources.Load<AudioClip>("music/" + clipName);
        
        // Stops a fade that is still running, so two coroutines never change the volume at once.
        if (_cor != null)
        {
            StopCoroutine(_cor);
        }

        _cor = StartCoroutine(crossFadeMusic());
    }


    IEnumerator crossFadeMusic()
    {
        // Each ramp is 21 steps of 0.03 s, about 0.63 s, going from the current volume to 0 and
        // then from 0 up to musicVolumeScale.
        var fadeFrame = 20;
        if (musicAudioSource.clip != null)
        {
            var startVolume = musicAudioSource.volume;
            for (int i = 0; i <= fadeFrame; i++)
            {
                musicAudioSource.volume = Mathf.Lerp(startVolume, 0, i * 1.0f / fadeFrame);
                yield return new WaitForSeconds(0.03f);
            }
            var lastClip = musicAudioSource.clip; 
            musicAudioSource.clip = null;
            if (lastClip != null)
            {
            }
        }


        if (_musicClip != null)
        {
            musicAudioSource.clip = _musicClip;
            musicAudioSource.loop = true;
            // The new clip stays paused while its volume ramps up. Play is called only if music
            // volume is above 0 and sound is on.
            musicAudioSource.Pause();
            
            for (int i = 0; i <= fadeFrame; i++)
            {
                musicAudioSource.volume = Mathf.Lerp(0, musicVolumeScale, i * 1.0f / fadeFrame);
                yield return new WaitForSeconds(0.03f);
            }
                
            if (musicVolumeScale > 0 && _soundOn)
            {
                musicAudioSource.Play();
            }
        }
    }


    public float soundVolumeScale
    {
        get { return _soundVolumeScale; }
        set
        {
            _soundVolumeScale = value;
            PlayerPrefs.SetFloat(PlayerPrefabNames.soundVol, value);
        }
    }

    public static void playSound(AudioClip clip, float delay = 0, float volScale = 1, float pitch = 1)
    {
        if (instance != null)
        {
            instance.playTheSound(clip, delay, volScale, pitch);
        }
    }

    public List<AudioSource> playingSoundList = new List<AudioSource>();
    protected void playTheSound(AudioClip clip, float delay = 0, float volScale = 1, float pitch = 1)
    {
        // Sound off, zero volume, a null clip, or more than 15 entries in playingSoundList each
        // drop the request silently.
        if (!_soundOn)
        {
            return;
        }
        if (soundVolumeScale <= 0)
        {
            return;
        }

        if (clip == null)
        {
            return;
        }

        if (playingSoundList.Count>15)
        {
            return;
        }
        
        StartCoroutine(playOneShotSound(clip, delay, volScale, pitch));
    }

    private IEnumerator playOneShotSound(AudioClip clip, float delay = 0, float volScale = 1, float pitch = 1)
    {
        var source = getAudioSource();

        if (source == null)
        {
            yield break;
        }
        
        source.clip = clip;
        // The effective volume is the global sound scale times the per-call scale; for example,
        // 0.5 × 0.8 = 0.4.
        source.volume = soundVolumeScale * volScale;
        source.loop = false;
        source.pitch = pitch;
        source.PlayDelayed(delay);
        yield return null;
        
        // The source goes back to the pool after the clip length plus the delay. For example, a
        // 1.2 s clip with a 0.3 s delay is held for 1.5 s.
        yield return new WaitForSeconds(clip.length + delay);
        recycleAudioSource(source);
    }
    
    private void recycleAudioSource(AudioSource a)
    {
        a.enabled = false;
        a.clip = null;
        // The Contains check keeps a source from entering the pool twice.
        if (!list.Contains(a))
        {
            list.Add(a);
        }
    }

    private AudioSource getAudioSource()
    {
        // When the pool is empty, a new AudioSource component is added; otherwise the last idle
        // one is taken from the list.
        if (list.Count == 0)
        {
            list.Add(gameObject.AddComponent<AudioSource>());
        }

        var count = list.Count;
        var a = list[count - 1];
        list.RemoveAt(count - 1);
        a.enabled = true;
        return a;
    }


    private void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
    }
    
    
    private string bgMusicName = "bg";

    private void OnApplicationPause(bool paused)
    {
        // Pausing stops any fade and removes the clip. Resuming runs the cross-fade again: with no
        // clip it skips the fade-out and fades in the last loaded clip.
        if (paused)
        {
            if (_cor != null)
            {
                StopCoroutine(_cor);
            }
            if (musicAudioSource != null)
            {
                musicAudioSource.clip = null;
            }
        }
        else
        {
            _cor = StartCoroutine(crossFadeMusic());
        }
    }
}
