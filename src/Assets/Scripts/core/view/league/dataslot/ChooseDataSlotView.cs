/*
 * Save slot picker used in two modes: loading an existing career, or saving a newly set up one.
 * Start numbers the child DataSlotRender items in hierarchy order and gives each one the
 * deserialized data from its slot file, or null. A slot then calls onLoad or onSave. Every exit
 * first slides the panel out, then acts and destroys the view after hideDuration.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChooseDataSlotView : MonoBehaviour
{
    public bool isForLoad = false;

    /// <summary>
    /// Matches the slide-out time, so the next screen appears only after the panel has left.
    /// </summary>
    private float hideDuration = 0.8f;
    public ChooseDataSlotView()
    {

    }

    public static ChooseDataSlotView create(bool forLoad)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseDataSlotView");
        GameObject win = GameObject.Instantiate<GameObject>(prefab);
        var view = win.GetComponent<ChooseDataSlotView>();
        view.isForLoad = forLoad;
        return view;
    }

    // Use this for initialization
    void Start()
    {
        var slots = GetComponentsInChildren<DataSlotRender>();
        for (int i = 0; i < slots.Length; i++)
        {
            // Slot numbers follow child order. More than three slot items would make
            // getNameBySlotIndex throw.
            slots[i].slotDex = i;
        }

        for (int i = 0; i < slots.Length;i++)
        {
            var data = CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(i));
            if (data != null)
            {
                slots[i].data = data;
            }
            else {
                slots[i].data = null;
            }
        }
        transform.Find("Panel/top/Text").GetComponent<TextMeshProUGUI>().text = isForLoad ? LM.getText("forLoad") : LM.getText("forSave");
    }

    /// <summary>
    /// The scene loads only after the slide-out finishes.
    /// </summary>
    public void onLoad(int slotDex)
    {
        hide(SlideDirection.leftToRight);
        DelayCall.call((p=> {
            CookieForLeague.setCurrentLeauge(slotDex);
            SceneManager.LoadScene("LeagueScene");
            Destroy(gameObject);
        }), hideDuration);
    }
 
    public void onSave(int slotDex)
    {
        // setCurrentLeauge reads the slot file back into the current league, so it runs after
        // initLeague. DataSlotRender then shows currentLeagueData.
        WorldSimulator.initLeague(slotDex,InitLeagueSession.teamID,InitLeagueSession.myNation,InitLeagueSession.playerName);
        CookieForLeague.setCurrentLeauge(slotDex);
        DelayCall.call((p => {
            ConnectGPlayView.create();
            new HandleMailCommand().excute(true);
            Destroy(gameObject);
        }), hideDuration);
        hide(SlideDirection.leftToRight);
    }

    /// <summary>
    /// Goes back to the screen that opened this one: the contract view when saving a new career,
    /// the start page when loading.
    /// </summary>
    public void onCancel() {
        DelayCall.call((p => {
            if (!isForLoad)
            {
                var lp = ChooseFirstContractView.create();
                lp.GetComponentInChildren<UISlideEffect>().showEffect = SlideDirection.leftToRight;            
            }
            else {
                StartPageView.create();
            }
            Destroy(gameObject);
        }), hideDuration);
        hide(SlideDirection.rightToLeft);
    }

    /// <summary>
    /// Elements that entered from the bottom use their own hide. All others slide out in dir.
    /// </summary>
    private void hide(SlideDirection dir) {
        GetComponentInParent<GraphicRaycaster>().enabled = false;
        UISlideEffect[] eles = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < eles.Length; i++)
        {
            if (eles[i].showEffect == SlideDirection.bottomToTop)
            {
                eles[i].hide(false);
            }
            else {
                eles[i].hide(dir,false);
            }
        }
        
    }

}
