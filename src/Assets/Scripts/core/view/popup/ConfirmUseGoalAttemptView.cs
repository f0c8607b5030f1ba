/*
 * Popup that pauses the match while it exists. Awake sets the pause and OnDestroy lifts it, so
 * every way of closing resumes play. Start shows the gems left after usedNum, read from the
 * current slot's file. onConfirm runs the callback once, then destroys the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ConfirmUseGoalAttemptView : MonoBehaviour
{
    int usedNum = 0;
    public Action callBack;
    public GameObject descPart;
    public Text numText;

    public ConfirmUseGoalAttemptView()
    {

    }

    public static ConfirmUseGoalAttemptView create(Action callBack,int usedNum)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ConfirmUseGoalAttemptView");
        GameObject win = GameObject.Instantiate<GameObject>(prefab);
        var view = win.GetComponent<ConfirmUseGoalAttemptView>();
        view.callBack = callBack;
        view.usedNum = usedNum;
        return view;
    }

    private void Awake()
    {
        MatchSimulator.instance.paused = true;
    }

    // Use this for initialization
    void Start()
    {
        // Reads gems from the saved slot file, not from in-memory data.
        LeagueStatusVO VO = CookieForLeague.getLeagueData(CookieForLeague.current_league_name);
        var myGemsNum = VO.gems;
        myGemsNum -= usedNum;
        // Clamped at zero: 3 gems with usedNum 5 shows "x 0".
        if (myGemsNum < 0) {
            myGemsNum = 0;
        }
        numText.text = "x "+myGemsNum;
        descPart.SetActive(false);
    }
    
    public void onConfirm() {
        if (callBack != null) {
            callBack();
            // Cleared so the callback can run only once.
            callBack = null;
        }
        realClose();
    }
    public void onClose()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        realClose();
    }

    private void realClose()
    {
        Destroy(gameObject);
    }
    private void OnDestroy()
    {
        MatchSimulator.instance.paused = false;
        callBack = null;
    }
    public void onSwitchDesc()
    {
        descPart.SetActive(!descPart.activeSelf);
    }
}
