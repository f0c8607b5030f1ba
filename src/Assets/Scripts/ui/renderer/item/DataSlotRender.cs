/*
 * Shows one save slot inside ChooseDataSlotView: player name, date, and season and round, or
 * retired, or an empty label when the slot has no data. On click in load mode, only filled slots
 * load. In save mode, an occupied slot asks for confirmation through Alert. Saving calls the
 * parent's onSave, then shows the newly current league.
 */
using UnityEngine;
using TMPro;

public class DataSlotRender:ARender
{
    Color color;

    public int slotDex;
    private bool _isForLoad = true;

    public DataSlotRender()
    {

    }
    
    // Use this for initialization
    void Start()
    {
         // The mode comes from the parent in Start. Until then it defaults to load.
         _isForLoad = GetComponentInParent<ChooseDataSlotView>().isForLoad;
        color = GetComponent<UnityEngine.UI.Image>().color;
    }


    protected override void refreshView()
    {
        var vo = data as LeagueStatusVO;
        if (vo != null)
        {
            transform.Find("nameTxt").GetComponent<TextMeshProUGUI>().text = vo.myPlayerName;
            transform.Find("timeTxt").GetComponent<TextMeshProUGUI>().text = vo.date;
            transform.Find("noDataLabel").gameObject.SetActive(false);
            transform.Find("icon").GetComponent<UnityEngine.UI.Image>().enabled = true;
            // The round is capped at the league's total rounds: round 39 in a 38-round league
            // shows 38.
            transform.Find("roundTxt").GetComponent<TextMeshProUGUI>().text = 
                LM.getText("roundAndSeasonInfo",vo.season,Mathf.Min(LeagueConfProxy.instance.getLeagueVOByIndex(vo.myTeamStatus.leagueIndex).totalRounds,vo.round));
            // A retired career shows the retired text instead of the round.
            if (vo.retired) {
                transform.Find("roundTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("retired");
            }
        }
        else {
            transform.Find("nameTxt").GetComponent<TextMeshProUGUI>().text = string.Empty;
            transform.Find("timeTxt").GetComponent<TextMeshProUGUI>().text = string.Empty;
            transform.Find("roundTxt").GetComponent<TextMeshProUGUI>().text = string.Empty;
            transform.Find("icon").GetComponent<UnityEngine.UI.Image>().enabled = false;
            transform.Find("noDataLabel").gameObject.SetActive(true);
        }
    }

    public override void onClickRender()
    {
        base.onClickRender();

        SoundManager.playSound(SoundManager.instance.selectSomething);

        if (_isForLoad)
        {
            Debug.Log("load data " + slotDex);
            var vo = data as LeagueStatusVO;
            if (vo != null)
            {
                confirmLoad();
            }
        }
        else
        {
            // Checks the slot file on disk, not the data field.
            if (CookieForLeague.haveDataInSlot(slotDex))
            {
                // confirmSave is passed to the alert as the action to run on confirmation.
                Alert.create(LM.getText("saveAlert"),confirmSave,null,true);
            }
            else {
                confirmSave();
            }
        }
    }

    private void confirmSave() {
        GetComponentInParent<ChooseDataSlotView>().onSave(slotDex);
        // onSave has just made this slot the current league, so the slot shows the new career at
        // once.
        data = CookieForLeague.currentLeagueData;
        refreshView();
    }

    private void confirmLoad() {
        GetComponentInParent<ChooseDataSlotView>().onLoad(slotDex);
    }

    /// <summary>
    /// Overridden with empty bodies, so the base versions do not run on press and release.
    /// </summary>
    protected override void onMouseDown()
    {
    }

    protected override void onMouseUp()
    {
    }
}
