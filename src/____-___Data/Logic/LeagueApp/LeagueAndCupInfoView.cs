/*
 * Shows standings, a knockout bracket, a schedule and scorer or assist boards for either a league
 * or a cup, switching between them with tabs. The competition shown is held in leagueIndex and
 * cupID: a non-empty leagueIndex means league mode, and cup mode sets it to null. refreshView
 * updates the tab buttons, removes or closes the current sub-view, then builds the sub-view for
 * _currentTable after a delay, while the title changes at once. Start opens the competition of the
 * player's current encounter, and close returns to the league main view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeagueAndCupInfoView : MonoBehaviour
{
    public List<Button> tabBtns;
    public List<TextMeshProUGUI> tabLabels;
    public Color activeColor;
    public Color inactiveColor;
    /// <summary>
    /// Tab index: 0 is the table or group stage, 1 the knockout, 2 the schedule, and 3 and 4 the
    /// two ScorerAndAssisterLeaderBoardView modes. Any other value creates nothing.
    /// </summary>
    private int _currentTable;
    public string leagueIndex;
    public int cupID;
    private bool _switching;



    


    public static LeagueAndCupInfoView create()
    {
        var pb = Resources.Load<GameObject>("ui/league/LeagueAndCupInfoView");
        var go = Instantiate(pb);
        var view = go.GetComponent<LeagueAndCupInfoView>();


        return view;
    }

    void Start()
    {
        leagueIndex = CookieForLeague.currentLeagueData.myLeagueIndex;
        _currentTable = 0;


        var ld = CookieForLeague.currentLeagueData;

        var evo = AllEncounterUtil.getEncounterVO(ld.myTeam, ld.round, ld.myTeamStatus.leagueIndex);
        if (evo != null && !evo.isLeague)
        {
            var cso = CupSimulator.getCupStatusVO(evo.cupID);
            // Once a cup's round has passed the group-stage rounds, the view opens straight on the
            // knockout tab. For example, with 3 group rounds, round 4 selects tab 1.
            if (cso.round > cso.info.totalRoundsInGroupStage)
            {
                _currentTable = 1;
            }else
            {
                _currentTable = 0;
            }

            cupID = evo.cupID;
            leagueIndex = null;
        }

        refreshView(true);
    }

    public void onSwichLeague()
    {
        Cookie.cupHint = true;
        // Tells the chooser which mode is current, 0 for league and 1 for cup. Its callback sets
        // both fields, and the mode then follows from the string alone.
        var cc = isLeague ? 0 : 1;
        ChooseCupOrLeagueView.create(delegate (string p1, int p2)
        {
            leagueIndex = p1;
            cupID = p2;
            refreshView();
        },cc);
    }


    private void refreshTabUI()
    {
        // Leagues have no knockout tab (its button is hidden below), so a leftover knockout
        // selection falls back to the table.
        if (isLeague && _currentTable == 1)
        {
            _currentTable = 0;
        }

        if (isLeague)
        {
            transform.Find("Panel/top/btns/table/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("table");
            transform.Find("Panel/top/btns/knockout").gameObject.SetActive(false);

        }else
        {
            transform.Find("Panel/top/btns/table/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("groupTab");
            transform.Find("Panel/top/btns/knockout").gameObject.SetActive(true);


        }

        for (int i = 0; i < tabBtns.Count; i++)
        {
            // The current tab's button is made non-interactive so it cannot be pressed again.
            tabBtns[i].interactable = i != _currentTable;
            tabLabels[i].color = i != _currentTable ? activeColor : inactiveColor;
        }
    }

    public void onSwitchTable(int dex)
    {

        if (_switching )
        {
            return;
        }
        if (dex == _currentTable)
        {
            return;
        }

        _currentTable = dex;

        refreshView(true);

        // Further tab presses are ignored for 0.2 seconds after a switch.
        _switching = true;
        DelayCall.call(delegate (object p)
        {
            _switching = false;
        }, 0.2f, null);
        SoundManager.playSound(SoundManager.instance.tab);
    }
    private GameObject _currentView;

    float hideDuration = 1;
    private void refreshView(bool now=false)
    {
        refreshTabUI();
        // With now true, the old view is destroyed at once and the new one is built with no delay.
        // Otherwise only a leaderboard-style view is asked to close, and the new view appears
        // after hideDuration.
        hideCurrentView(now);
        DelayCall.call(delegate (object p)
        {
            if (_currentTable == 0)
            {
                if (isLeague)
                {
                    _currentView = LeagueLeaderboardView.create(leagueIndex).gameObject;
                }
                else
                {
                    _currentView = CupGroupStageView.create(cupID).gameObject;
                }
            }
            if (_currentTable == 1)
            {
                _currentView = KnockoutView.create(cupID).gameObject;
            }
            if (_currentTable == 2)
            {
                if (isLeague)
                {
                    _currentView = LeagueScheduleView.create(leagueIndex).gameObject;
                }else
                {
                    _currentView = CupScheduleView.create(cupID).gameObject;
                }

            }

            if (_currentTable == 3)
            {
                _currentView = ScorerAndAssisterLeaderBoardView.create(leagueIndex, cupID, true).gameObject;
            }
            if (_currentTable == 4)
            {
                _currentView = ScorerAndAssisterLeaderBoardView.create(leagueIndex, cupID, false).gameObject;

            }
        }, now ? 0 : hideDuration,null);

        if (isLeague)
        {
            transform.Find("Panel/top/league/Text").GetComponent<TextMeshProUGUI>().text = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).name;
        }else
        {
            transform.Find("Panel/top/league/Text").GetComponent<TextMeshProUGUI>().text = CupConfProxy.instance.getCupVO(cupID).name;
        }

    }

    private bool isLeague
    {
        get
        {
            return !string.IsNullOrEmpty(leagueIndex);
        }
    }

    private void hideCurrentView(bool now =true)
    {
        if (_currentView == null)
        {
            return;
        }
        if (!now)
        {
            if (_currentView.GetComponent<ALeagueLeaderBoard>() != null)
            {
                _currentView.GetComponent<ALeagueLeaderBoard>().close();

            }
        }else
        {
            Destroy(_currentView.gameObject);
        }

    }


    public void close()
    {

        hideCurrentView(false);

        var uis = GetComponentsInChildren<UISlideEffect>();

        for (var i = 0; i < uis.Length; ++i)
        {
            uis[i].hide(false);
        }

        DelayCall.call(delegate (object p)
        {
            Destroy(gameObject);
            LeagueMainView.create();
        }, hideDuration, null);
    }
}
