/*
 * Controls for watching a recorded replay: a scrub slider, play and pause, camera cycling, saving,
 * screenshots, cloud upload and liking. The UI hides itself unless a replay is active. Each frame
 * the display slider follows the manager's current frame. During a drag the control slider sets
 * the frame, pauses playback and shows a scan-line effect that turns off 0.15 s after the last
 * drag event. Which buttons appear depends on mode: in replay mode a cloud replay offers like and
 * a local one offers upload; otherwise only save is shown. Closing returns to the league scene or
 * to the result view.
 */
using MeliorGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReplayUI : MonoBehaviour
{
    /// <summary>
    /// Static, so a newly created ReplayUI keeps the camera chosen last.
    /// </summary>
    private static int _currentCamIndex = 0;

    public List<Camera> camList;

    public ReplayManager manager;

    public Slider controlSlider;

    public Slider showSlider;

    public Button playBtn;

    public Sprite playSprite;

    public Sprite pauseSprite;

    private float startTime;

    /// <summary>
    /// The play/pause state the player chose. Dragging forces a pause, and this value is restored
    /// when the drag ends.
    /// </summary>
    private bool _orgPaused;

    private Camera _currentCam;

    public Button uploadBtn;

    public Button saveBtn;

    public Button likeBtn;

    private Coroutine shotScreenCor;

    private void Start()
    {
        if (!GameSession.isReplay)
        {
            base.gameObject.SetActive(false);
            return;
        }
        this.startTime = Time.time;
        // Frames are indexed 0 to Count-1, so with 120 frames the sliders run from 0 to 119.
        this.controlSlider.maxValue = (float)(ReplayManager.data.frames.Count - 1);
        this.controlSlider.minValue = 0f;
        this.showSlider.maxValue = this.controlSlider.maxValue;
        this.showSlider.minValue = this.controlSlider.minValue;
        if (GameSession.mode == GameMode.REPLAY)
        {
            this.saveBtn.gameObject.SetActive(false);
            if (ReplayAllControler.instance.cloudReplayData != null)
            {
                this.likeBtn.interactable = !this.isReplayLiked();
                this.uploadBtn.gameObject.SetActive(false);
            }
            else
            {
                this.uploadBtn.interactable = !this.isReplayUploaded();
                this.likeBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            this.uploadBtn.gameObject.SetActive(false);
            this.likeBtn.gameObject.SetActive(false);
            this.saveBtn.gameObject.SetActive(true);
        }
        if (ReplayManager.data.saved)
        {
            this.saveBtn.GetComponent<Button>().interactable = false;
        }
        this.refreshCam();
    }

    private void Update()
    {
        if (this.showSlider.value != (float)this.manager.currentFrame)
        {
            this.showSlider.value = (float)this.manager.currentFrame;
        }
        // A tap outside the UI switches camera. Taps in the first 0.25 s after start are ignored.
        if (Input.GetMouseButtonDown(0) && !UICamera.Instance.isHitUI && Time.time - this.startTime > 0.25f)
        {
            this.onSwitchCam();
        }
    }

    public void onDrag()
    {
        this.manager.currentFrame = (int)this.controlSlider.value;
        this.manager.paused = true;
        ReplayManager.instance.isDraging = true;
        if (this._currentCam != null)
        {
            this._currentCam.GetComponent<ScreenScanLine>().enabled = true;
            // Re-arming the timer on each drag event keeps the effect on for as long as the slider
            // keeps moving.
            base.CancelInvoke("resetScreenScanLine");
            base.Invoke("resetScreenScanLine", 0.15f);
        }
    }

    public void onEndDrag()
    {
        this.manager.paused = this._orgPaused;
        ReplayManager.instance.isDraging = false;
        this.resetScreenScanLine();
    }

    private void resetScreenScanLine()
    {
        if (this._currentCam != null)
        {
            this._currentCam.GetComponent<ScreenScanLine>().enabled = false;
        }
    }

    public void onClickPause()
    {
        // Both fields are written, so a later onEndDrag restores this state.
        this._orgPaused = (this.manager.paused = !this.manager.paused);
        // When paused the button shows the play sprite; when playing it shows the pause sprite.
        this.playBtn.GetComponent<Image>().sprite = ((!this._orgPaused) ? this.pauseSprite : this.playSprite);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
    }

    public void onSwitchCam()
    {
        // The index wraps around, so with three cameras it goes 0, 1, 2, 0.
        ReplayUI._currentCamIndex++;
        if (ReplayUI._currentCamIndex >= this.camList.Count)
        {
            ReplayUI._currentCamIndex = 0;
        }
        this.refreshCam();
    }

    private void refreshCam()
    {
        // Only the selected camera, with its ABaseCam light and component, stays enabled.
        foreach (Camera current in this.camList)
        {
            current.enabled = false;
            current.GetComponent<ABaseCam>().light.enabled = false;
            current.GetComponent<ABaseCam>().enabled = false;
        }
        this._currentCam = this.camList[ReplayUI._currentCamIndex];
        this._currentCam.enabled = true;
        this._currentCam.GetComponent<ABaseCam>().light.enabled = true;
        this._currentCam.GetComponent<ABaseCam>().enabled = true;
    }

    public void onClose()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        ReplayManager.instance.paused = true;
        GameSession.isReplay = false;
        if (GameSession.mode == GameMode.REPLAY)
        {
            StageLoading.create(string.Empty);
        }
        // Destroying the UI and leaving happen 0.03 s later, after playback is paused and isReplay
        // is cleared.
        DelayCall.call(delegate (object p)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            if (GameSession.mode == GameMode.REPLAY)
            {
                SceneManager.LoadScene("LeagueScene");
            }
            else
            {
                CheckIsGameOver.instance.showResultView();
            }
        }, 0.03f, null);
    }

    public void onSave()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        // When the save slots are full, playback pauses and more slots are offered instead of
        // saving.
        if (CookieForLeague.currentLeagueData != null && CookieForReplay.isFull(CookieForLeague.currentLeagueData.saveSlotID))
        {
            this.manager.paused = true;
            this.playBtn.GetComponent<Image>().sprite = ((!this.manager.paused) ? this.pauseSprite : this.playSprite);
            GameHint.create(LM.getText("replayFull"), Color.red);
            AddReplaySlotsView.create();
        }
        else
        {
            // The button is disabled while saving so it cannot be pressed twice, and it is
            // re-enabled only if the save fails.
            this.saveBtn.interactable = false;
            ReplaySaver.create(ReplayManager.data, delegate (bool p)
            {
                if (p)
                {
                    this.saveBtn.interactable = false;
                    GameHint.create(LM.getText("saveSucess"), Color.green);
                    ReplayManager.data.saved = true;
                }
                else
                {
                    this.saveBtn.interactable = true;
                    GameHint.create(LM.getText("saveFail"), Color.red);
                }
            });
        }
    }

    public void onScreenShot()
    {
        // Presses are ignored while a capture is running.
        if (this.shotScreenCor != null)
        {
            return;
        }
        this.shotScreenCor = base.StartCoroutine(this.shotScreen());
        SoundManager.playSound(SoundManager.instance.screenShot, 0f, 1f, 1f);
    }

    private System.Collections.IEnumerator shotScreen()
    {
        this.manager.paused = true;
        this.playBtn.GetComponent<Image>().sprite = ((!this.manager.paused) ? this.pauseSprite : this.playSprite);
        ScreenShotFrame s = ScreenShotFrame.create();
        // The controls canvas is hidden and the frame overlay created before waiting for the end
        // of the frame. Both are restored one frame after the share view opens.
        base.GetComponent<Canvas>().enabled = false;
        yield return new WaitForEndOfFrame();
        ShareScreenShotView.create(GPlayService.instance.getScreenShot());
        yield return null;
        base.GetComponent<Canvas>().enabled = true;
        this.shotScreenCor = null;
        UnityEngine.Object.Destroy(s.gameObject);
        yield break;
    }

    public void onUpload()
    {
        // Uploading requires player level 5 or higher.
        if (ExpUtil.currentLevel < 5)
        {
            GameHint.create(LM.getText("needLevelToUpCloud"), Color.red);
        }
        else
        {
            this.manager.paused = true;
            UploadReplayView.create(delegate
            {
                // The upload button's state is updated when the upload view calls back.
                this.uploadBtn.interactable = !this.isReplayUploaded();
            });
        }
    }

    public void likeReplay()
    {
        AWSManager.instance.like(ReplayAllControler.instance.cloudReplayName);
        this.likeBtn.interactable = false;
        CookieForReplay.addLikedReplay(ReplayAllControler.instance.cloudReplayName);
    }

    private bool isReplayUploaded()
    {
        bool result;
        // In the editor a replay never counts as uploaded, so the upload button stays usable.
        if (Application.isEditor)
        {
            result = false;
        }
        else
        {
            string text = ReplayManager.replayName;
            result = CookieForReplay.isReplayUploaded(text);
        }
        return result;
    }

    private bool isReplayLiked()
    {
        string text = ReplayAllControler.instance.cloudReplayName;
        return CookieForReplay.isReplayLiked(text);
    }
}
