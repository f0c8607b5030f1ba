/*
 * Shows a pause button except in league mode or replays, and hides it once the session is won or
 * ended. A click freezes play by setting Time.timeScale to 0. Academy mode then shows a confirm
 * alert, whose two actions restore the time scale and one also loads LeagueScene; other modes open
 * PauseView, which restores it itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseBtn : MonoBehaviour {

	void Start () {
        gameObject.SetActive(GameSession.mode != GameMode.LEAGUE && !GameSession.isReplay);
	}

    public void onClick() {
        if (GameSession.instance.isEnd) {
            return;
        }
        // A zero time scale means a pause is already open, so a repeated click does nothing.
        if (Time.timeScale == 0) {
            return;
        }
        Time.timeScale = 0;

        if (GameSession.mode == GameMode.ACADEMY) {
            if (!LeagueSession.instance.isPracticeForCoinKick) {
                var msg = LM.getText("leaveTrainAlert");
                Alert.create(msg, () => {
                    Time.timeScale = 1;
                    SceneManager.LoadScene("LeagueScene");
                }, () => {
                    Time.timeScale = 1;
                }, true);
            }
            else {
                var msg = LM.getText("quitConfirmAlert");
                Alert.create(msg, () => {
                    Time.timeScale = 1;
                    SceneManager.LoadScene("LeagueScene");
                }, () => {
                    Time.timeScale = 1;
                }, true);
            }
        }
        else {
            PauseView.create();
        }
    }

    void Update () {
        if (GameSession.instance.isWin || GameSession.instance.isEnd) {
            gameObject.SetActive(false);
        }
	}
}
