/*
 * Pause overlay built from the ui/PauseView resource, whose buttons resume, quit to StartScene,
 * skip the tutorial or retry. Every button handler puts Time.timeScale back to 1, undoing the
 * pause set by PauseBtn. Quit and retry go through hide, which blanks the canvas and raises a
 * loading screen, then act after a DelayCall delay. Skip destroys the view and loads LeagueScene
 * 0.03 s later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseView : MonoBehaviour {

    private bool _hiding = false;

    public static PauseView create() {
        GameObject prefab = Resources.Load<GameObject>("ui/PauseView");
        GameObject go = GameObject.Instantiate(prefab) as GameObject;
        return go.GetComponent<PauseView>();
    }

    void Start() {
        // Skip is shown only in challenge mode and replay only outside it, so exactly one of the
        // two buttons appears.
        transform.Find("Panel/btns/skipBtn").gameObject.SetActive(GameSession.mode == GameMode.CHALLENGE);
        transform.Find("Panel/btns/replayBtn").gameObject.SetActive(GameSession.mode != GameMode.CHALLENGE);
    }

    public void onResume() {
        Time.timeScale = 1;
        GameObject.Destroy(gameObject);
    }

    public void onMainMenu() {
        Time.timeScale = 1;
        
        DelayCall.call((p) => {
            SceneManager.LoadScene("StartScene");
        }, 0.15f);

        hide();
    }

    public void onSkipTuto() {
        // _hiding stops a double tap from running the skip twice; it is never reset because the
        // view is destroyed just after.
        if (_hiding) {
            return;
        }
        _hiding = true;

        Time.timeScale = 1;
        AM.instance.logEvent("skip_tuto", "no_set_action");
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        if (!Cookie.noAds && UAManager.instance.isFullADLoaded) {
            UAManager.instance.showFullAD();
        }
        GameObject.Destroy(gameObject);
        DelayCall.call(p => go(), 0.03f);
    }

    void go() {
        CookieForLeague.clearCurrentLeagueData();
        SceneManager.LoadScene("LeagueScene");
    }

    public void onRetry() {
        Time.timeScale = 1;
        hide();
        DelayCall.call(p => {
            if (GameSession.mode == GameMode.CHALLENGE) {
                var page = LevelManager.instance.getDataByLevel(GameSession.level).page;
                new StartChallengeCommand().excute(page);
            }
            else {
                new StartAcademyCommand().excute();
            }
        }, 0.5f);
    }

    void hide() {
        // Disabling the canvas and its raycaster hides the view and stops it taking clicks without
        // destroying it.
        GetComponentInParent<Canvas>().enabled = false;
        GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        base.StopAllCoroutines();
        StageLoading.create(string.Empty);
    }
}
