/*
 * Opens the league history screen. create instantiates the prefab, and Start, running as a
 * coroutine, gathers the saved seasons of the current save slot and, if the player has not
 * retired, appends a snapshot of the ongoing season. It fills the totals header and shows a
 * loading mask while it waits. It then gives the list to the SimpleVList and points the
 * ViewFlipper at the last entry. close sets _closed so an unfinished Start stops, hides the cards
 * and effects, and after hideDuration destroys the view and opens MoreView.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LeagueHistoryView : MonoBehaviour
{
    /// <summary>
    /// Checked after each wait in Start, so setup stops once close has run.
    /// </summary>
    private bool _closed;
    private float hideDuration = 1f;
    
     public static LeagueHistoryView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/LeagueHistoryView");
        GameObject go = (GameObject) GameObject.Instantiate(prefab);
        LeagueHistoryView view = go.GetComponent<LeagueHistoryView>();
        return view;
    }

    IEnumerator Start()
    {

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        List<HistroyVO> list = new List<HistroyVO>();
        var historys = CookieForHistory.getHistory(CookieForLeague.currentLeagueData.saveSlotID);

        historys.ForEach(p => { list.Add(p); });
        
        if (!vo.retired)
        {
            // The ongoing season is added after all saved seasons, so it is always last in the
            // list.
            HistroyVO g = MakeHistroyVOUtil.make(vo);
            list.Add(g);
        }

        refreshTotalInfo();
        var mask = transform.Find("mask/loading").gameObject;
        mask.SetActive(true);
        // The mask fades in over 0.85 s and covers the list while it is built.
        mask.GetComponent< CanvasGroup >().DOFade(1, 0.85f);
        yield return null;
        // The wait grows with the number of seasons; for example, 4 entries wait 0.2 s after one
        // frame.
        yield return new WaitForSeconds(0.05f * list.Count);


        if (_closed)
            yield break;
        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(list);
        
        yield return new WaitForSeconds(0.1f);
        
        if (_closed)
            yield break;
        // Shows the last entry, which is the ongoing season when one was appended.
        GetComponentInChildren<ViewFlipper>().currentRenderDex = list.Count - 1;
        
        mask.SetActive(false);
    }

    private void refreshTotalInfo()
    {
        TotalLeagueRecordInfo info = StatisticsUtil.getTotalRecordInfo();

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        Transform tf = transform.Find("totalInfo");
        
        (tf.Find("downInfo/cupInfo/text").GetComponent<TMPro.TextMeshProUGUI>()).text = "x" + info.champions;
        (tf.Find("downInfo/scorerInfo/text").GetComponent<TMPro.TextMeshProUGUI>()).text = "x" + info.topScorers;
    }

    public void submitScore()
    {
        SubmitScoreView.create();
    }

    public void close()
    {
        _closed = true;
        foldAllRenders();

        // Blocks input on the parent canvas while the hide animations play.
        GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        
        UISlideEffect[] effects = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < effects.Length; i++) effects[i].hide(false);

        FBSocreRenderEffect[] fbEffects = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < fbEffects.Length; i++) fbEffects[i].hide();

        // Scrolls the list back to the top while it hides.
        GetComponentInChildren<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1;

        // Destruction waits hideDuration (1 s) so the hide effects can finish before the next view
        // opens.
        DelayCall.call(p =>
        {
            Destroy(gameObject);
            MoreView.create();
        }, hideDuration);
    }

    public void foldAllRenders( )
    {
        var renders = GetComponentsInChildren<LeagueHistoryRender>();
        foreach (var render in renders)
        {
            render.hide();
        }
    }
}
