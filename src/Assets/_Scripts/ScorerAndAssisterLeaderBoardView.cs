/*
 * A leaderboard panel that lists top scorers or top assisters, either for a cup when cupID is
 * non-zero or for a league chosen by leagueIndex. create instantiates the prefab and sets the
 * mode. Start fills the league selector and calls refreshView, which picks the data source and
 * sets the empty-state label, the title and the icons. switchLeague and swichCup store the new key
 * and run switchView, which blocks input, hides the row effects, clears the list and refills it.
 * close fades and slides the panel out and destroys it after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class ScorerAndAssisterLeaderBoardView : ALeagueLeaderBoard
{
    public SimpleVList leagueList;
    public string leagueIndex;
    /// <summary>
    /// Zero means league mode. Any other value makes refreshView read that cup's statistics instead
    /// of the league's.
    /// </summary>
    private int cupID;

    public bool _isForScorer = true;
    private float hideDuration = 1f;

    /// <summary>
    /// Passing forScorer as false switches the list, the title and the icons to assists.
    /// </summary>
    public static ScorerAndAssisterLeaderBoardView create(string leagueIndex , int cupID , bool forScorer = true)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ScorerAndAssisterLeaderBoardView");
        GameObject obj = GameObject.Instantiate(prefab);
        ScorerAndAssisterLeaderBoardView view =  obj.GetComponent<ScorerAndAssisterLeaderBoardView>();
        view.leagueIndex = leagueIndex;
        view._isForScorer = forScorer;
        view.cupID = cupID;
        return view;
    }
    // Use this for initialization
    void Start ()
    {
        
        // The league selector starts hidden, but its data provider is still filled with every
        // league index.
        leagueList.gameObject.SetActive(false);
        leagueList.dataProvider = DataProviderUtil.getDataProvier(LeagueConfProxy.instance.getLeagueIndexList());
        refreshView();
    }

    private void refreshView()
    {
        // cupID takes precedence: while it is non-zero, leagueIndex plays no part in choosing the
        // data.
        if(cupID != 0)
        {
            if (_isForScorer)
                transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(CupSimulator.getTopScores(cupID));
            else
                transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(CupSimulator.getTopAssisters(cupID));
          
        }
        else
        {
            if (_isForScorer)
                transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getTopScores(leagueIndex));
            else
                transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getTopAssister(leagueIndex));

        }
        // The no-data label is active only when the chosen list is empty. It is then faded in from
        // alpha 0 over 0.5 s after a 0.3 s delay.
        transform.Find("mask/nodata").gameObject.SetActive(transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider.Count == 0);
        transform.Find("mask/nodata").GetComponent<CanvasGroup>().alpha = 0;
        transform.Find("mask/nodata").GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetDelay(0.3f);
        transform.Find("top/info/Text").GetComponent<TMPro.TextMeshProUGUI>().text = _isForScorer ? LM.getText("scorerBoard") : LM.getText("assistBoard");
        transform.Find("top/iconInfo/icon1").gameObject.SetActive(_isForScorer);
        transform.Find("top/iconInfo/icon2").gameObject.SetActive(!_isForScorer);
    }

    public override void close()
    {
        this.StopAllCoroutines();
        // The parent raycaster is turned off so nothing can be clicked during the one-second exit
        // before Destroy.
        GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        transform.Find("mask/nodata").GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        transform.Find("top").GetComponent<UISlideEffect>().hide(SlideDirection.leftToRight);

        var arr = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].hide();
        }
        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1;

        DelayCall.call((p) =>
        {
            Destroy(this.gameObject);
        }, 1f);

    }

    public override void switchLeague(string leagueIndex)
    {
        this.leagueIndex = leagueIndex;
        Debug.Log("selected league " + leagueIndex);
        // refreshView keeps showing cup data while cupID is non-zero, even after a league switch.
        StartCoroutine(switchView());
    }

    public override void swichCup(int cupID)
    {
        this.cupID = cupID;
        Debug.Log("selected cup " + cupID);
        StartCoroutine(switchView());
    }

    private IEnumerator switchView()
    {
        leagueList.GetComponentInParent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1;
        // Input stays off for the whole switch, about 1.66 s (0.8 + 0.06 + 0.8), and is turned
        // back on only at the end.
        GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        var arr = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].hide();
        }
        yield return new WaitForSeconds(0.8f);
        // The list is emptied while the rows are hidden, then refilled by refreshView after a
        // short pause.
        transform.Find("mask/list").GetComponent<SimpleVList>().dataProvider = null;
        yield return  new WaitForSeconds(0.06f);
        refreshView();

        SoundManager.playSound(SoundManager.instance.slide);
        yield return new WaitForSeconds(0.8f);
        GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
    }

    private void ben(object p)
    {
        Destroy(gameObject);
    }
}
