/*
 * Adds paging to an open ContractDetailView, stepping through the league's pending contracts with
 * next and previous buttons that wrap at both ends. Each step closes the current detail view and,
 * after a 0.1 second DelayCall, creates a new one for the chosen contract, handing it the old
 * view's close handler and this pager, then tracks it as currentView. The contract list is rebuilt
 * from league data each time enableContracts is read, sorted with expected teams first, and
 * _currentContractIndex is a position in that list. A PlayerPrefs key recorded on the first page
 * turn turns off the buttons' hint animation.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContractMoreView : MonoBehaviour
{
    public static ContractMoreView instance = null;




    //
    // Static Methods
    //
    public static ContractMoreView create(ContractDetailView cv)
    {
        GameObject go = Resources.Load<GameObject>("ui/league/ContractMoreView");

        GameObject copy = GameObject.Instantiate<GameObject>(go);

        ContractMoreView lv = copy.GetComponent<ContractMoreView>();

        // currentView has to be set before Start runs, because Start looks up the index of its
        // contract.
        lv.currentView = cv;

        return lv;
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {

        List<PendingContractVO> enableContracts = this.enableContracts;

        // If the detail view's contract is not in the list, FindIndex gives -1 and the label reads
        // "0/N", since -1 + 1 = 0.
        _currentContractIndex = enableContracts.FindIndex(p => p == currentView.pvo);

        refreshMoreView();
    }

    public void onNext()
    {
        // Presses less than 0.8 seconds apart are ignored; for example, a press at 10.0 s blocks
        // one at 10.5 s. realtimeSinceStartup keeps counting when Time.timeScale is 0.
        if (Time.realtimeSinceStartup - _lastTime < 0.8f) {
            return;
        }

        _lastTime = Time.realtimeSinceStartup;

        // Once this key exists, refreshMoreView stops the buttons' hint animation.
        PlayerPrefs.SetInt(hintCookieName, 1);

        List<PendingContractVO> enableContracts = this.enableContracts;
        _currentContractIndex++;
        // With 3 contracts, index 2 goes to 3 and wraps back to 0.
        if (_currentContractIndex >= enableContracts.Count) {
            _currentContractIndex = 0;
        }

        refreshMoreView();

        switchContract(false);

    }

    public void onPrev()
    {

        if (Time.realtimeSinceStartup - _lastTime < 0.8f) {
            return;
        }

        _lastTime = Time.realtimeSinceStartup;

        PlayerPrefs.SetInt(hintCookieName, 1);

        List<PendingContractVO> enableContracts = this.enableContracts;
        _currentContractIndex--;
        if (_currentContractIndex < 0) {
            // With 3 contracts, index 0 goes to -1 and wraps to 2.
            _currentContractIndex = enableContracts.Count-1;
        }

        refreshMoreView();

        switchContract(true);
    }

    private void switchContract(bool left2Right)
    {
        if (currentView == null) {
            return;
        }

        // The close handler and pager are read here and cleared on the old view before its onClose
        // call, then given to the new view in the delayed call.
        Action closeHandler = currentView.onCloseHandler;

        ContractMoreView moreView = currentView.moreView;

        // The old panel leaves with a linear 0.35 second slide, and the new panel's showEffect is
        // set to the opposite direction.
        currentView.transform.Find("Panel").GetComponent<UISlideEffect>().hideEase = DG.Tweening.Ease.Linear;


        currentView.transform.Find("Panel").GetComponent<UISlideEffect>().duration = 0.35f;

        currentView.transform.Find("Panel").GetComponent<UISlideEffect>().showEffect = left2Right ? SlideDirection.Left2Right : SlideDirection.Right2Left;

        currentView.moreView = null;
        currentView.onCloseHandler  = null;

        currentView.onClose();

        DelayCall.call(delegate(object p) {
            // The list is read again when the delayed call runs, and the index set by onNext or
            // onPrev picks the contract.
            List<PendingContractVO> enableContracts = this.enableContracts;
            ContractDetailView cdv = ContractDetailView.create(enableContracts[_currentContractIndex], closeHandler);
            cdv.type = ContractDetailViewType.MULTIPLE_CONTRACTS;
            cdv.moreView = moreView;
            cdv.transform.Find("Panel").GetComponent<UISlideEffect>().showEffect = left2Right ? SlideDirection.Right2Left : SlideDirection.Left2Right;
            currentView = cdv;
        }, 0.1f);
    }

    private void refreshMoreView()
    {
        List<PendingContractVO> enableContracts = this.enableContracts;

        Button nextBtn = transform.Find("Panel/nextBtn").GetComponent<Button>();
        Button prevBtn = transform.Find("Panel/preBtn").GetComponent<Button>();
        TextMeshProUGUI textField = transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>();


        // With a nextContract set, or with one contract or none, both buttons are made
        // non-interactable and the label reads "1/1".
        if (CookieForLeague.currentLeagueData.nextContract != null || enableContracts.Count <= 1) {
            nextBtn.interactable = prevBtn.interactable = false;
            textField.text = "1/1";
        }
        else {
            textField.text = (_currentContractIndex + 1) + "/" + enableContracts.Count;
        }

        // The hint animation runs only while there is more than one contract and the key has never
        // been set; otherwise the animators are turned off and the buttons' scale is reset to one.
        if (enableContracts.Count>1 && !PlayerPrefs.HasKey(hintCookieName)) {
            nextBtn.GetComponent<Animator>().enabled = true;
            prevBtn.GetComponent<Animator>().enabled = true;
        }
        else {
            nextBtn.GetComponent<Animator>().enabled = false;
            prevBtn.GetComponent<Animator>().enabled = false;
            nextBtn.transform.localScale = Vector3.one;
            prevBtn.transform.localScale = Vector3.one;
        }
    }


    List<PendingContractVO> enableContracts
    {
        get
        {
            LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;


            // The predicate accepts every item, so FindAll returns a new list holding all pending
            // contracts, and sorting it leaves the saved order unchanged.
            List<PendingContractVO> enableContracts = statusVO.pendingContracts.FindAll(p => {
                return true;
            });

            enableContracts.Sort(delegate(PendingContractVO p1, PendingContractVO p2) {
                if(statusVO.expectTeams.FindIndex(p => p == p1.team) >= 0) {
                    return -1;
                }

                else if(statusVO.expectTeams.FindIndex(p => p == p2.team) >= 0) {
                    // The same comparer as the list view: -1 if p1's team is expected, else 1 if
                    // p2's is, else 0.
                    return 1;
                }

                return 0;
            });

            return enableContracts;
        }
    }

    public void onClickBack()
    {

        // The detail view is closed first when there is one, then this pager.
        if (currentView != null) {
            currentView.onClose();
        }
        onClose();
    }

    /// <summary>
    /// _lastTime starts at 0, so presses are blocked until 0.8 seconds after startup.
    /// </summary>
    float _lastTime = 0;
    int _currentContractIndex = 0;

    public ContractDetailView currentView;

    public void onClose()
    {
        GetComponentInChildren<UISlideEffect>().hide(true);
    }

    string hintCookieName = "moreContractHint";



    void OnDestroy()
    {
        instance = null;
    }





    static System.Predicate<PendingContractVO> buf;
}
