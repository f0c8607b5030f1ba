/*
 * Shows the current league's pending contracts as a list, with contracts from expected teams
 * sorted ahead of the others. Only one copy exists at a time: create refuses while instance is
 * set, Awake sets it and OnDestroy clears it. Choosing a contract hides this canvas and opens a
 * ContractDetailView whose close callback is onBack. onBack either replaces this list with the
 * league main view, when the league data holds a nextContract, or rebuilds the list and fades it
 * back in. onSet lets the player pick an expected team, records it, and returns through the same
 * onBack path.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ContractListView : MonoBehaviour
{
    public static ContractListView instance = null;

    //
    // Static Methods
    //
    public static ContractListView create()
    {
        // A second create call while a list view exists returns null instead of a second copy.
        if(instance != null) {
            return null;
        }

        GameObject go = Resources.Load<GameObject>("ui/league/ContractListView");

        GameObject copy = GameObject.Instantiate<GameObject>(go);

        ContractListView lv = copy.GetComponent<ContractListView>();

        return lv;
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // The invitation command runs before the first refreshView, so the first list is built
        // from the league data as it stands after the command.
        new AddTeamInvitationCommand().exucte();
        refreshView();
    }

    private void refreshView()
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;


        // The expectTeam row is shown only while no expected team has been set.
        transform.Find("Panel/mask/list/expectTeam").gameObject.SetActive(statusVO.expectTeams.Count == 0);

        // The list is built from a copy of the array, so sorting it leaves the order of
        // pendingContracts in the league data unchanged.
        List<PendingContractVO> enableContracts = new List<PendingContractVO>(statusVO.pendingContracts.ToArray());

        enableContracts.Sort(delegate (PendingContractVO p1, PendingContractVO p2) {
            if (statusVO.expectTeams.FindIndex(p => p == p1.team) >= 0) {
                return -1;
            }

            else if (statusVO.expectTeams.FindIndex(p => p == p2.team) >= 0) {
                // The comparer returns -1 whenever p1's team is expected, otherwise 1 when p2's
                // team is expected, else 0, which moves expected teams' contracts to the front.
                return 1;
            }

            return 0;
        });

        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(enableContracts);
    }

    /// <summary>
    /// Reached from a list item through SendMessageUpwards("onChooseContract").
    /// </summary>
    public void onChooseContract(PendingContractVO c)
    {
        // The canvas is only disabled, so this view and its list stay alive for onBack to show
        // again.
        GetComponent<Canvas>().enabled = false;

        DelayCall.call(delegate(object p) {
            // onBack is handed to the detail view as its close callback, so leaving the detail
            // always comes back through onBack.
            ContractDetailView cdv = ContractDetailView.create(c,onBack);
            cdv.type = ContractDetailViewType.MULTIPLE_CONTRACTS;
        },0);
    }

    private void onBack()
    {
        // A non-null nextContract ends this screen: the list is destroyed and the league main view
        // is created in its place.
        if (CookieForLeague.currentLeagueData.nextContract != null) {
            GameObject.Destroy(gameObject);
            LeagueMainView.create();
            return;
        }

        refreshView();
        GetComponent<Canvas>().enabled = true;
        // The alpha is set to 0 before the 0.5 second fade to 1, so the list fades in from
        // invisible.
        GetComponent<Canvas>().GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<Canvas>().GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        
    }



    public void onSet()
    {
        GetComponent<Canvas>().enabled = false;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        ChooseLeagueAndTeamView.create(delegate(string p) {
            if (!string.IsNullOrEmpty(p)) {
                // int.Parse throws on text that is not a whole number; a null or empty result
                // skips straight to onBack.
                int teamID = int.Parse(p);
                // The team is added to expectTeams even when it already has a pending contract;
                // only the invitation is skipped in that case.
                CookieForLeague.currentLeagueData.expectTeams.Add(int.Parse(p));
                if (statusVO.pendingContracts.Find(q => q.team == teamID) != null) {
                    Debug.LogWarning("expect team have been in pendingList");
                }
                else {
                    new AddTeamInvitationCommand().addContract(statusVO,TeamsConfigProxy.instance.getTeamVOByID(teamID));
                }
                // League data is saved only when a team was chosen.
                CookieForLeague.saveCurrentLeague();
            }
            onBack();
        });
    }

    //
    // Instance Methods
    //



    public void close()
    {

        // Every slide effect under this view is hidden before the delayed destroy, which runs
        // through DelayCall with a value of 1.
        UISlideEffect[] effs = GetComponentsInChildren<UISlideEffect>();

        for (int i = 0; i < effs.Length; i++) {
            effs[i].hide(false);
        }

        LeagueSession.instance.slidingUI();

        DelayCall.call(delegate (object p) {
            GameObject.Destroy(gameObject);
            LeagueMainView.create();
        }, 1);
    }


    float hideDuration = 1;


    void OnDestroy()
    {
        // Clearing instance lets create build a new list view later.
        instance = null;
    }



}
