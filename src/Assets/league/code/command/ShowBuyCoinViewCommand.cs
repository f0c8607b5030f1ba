/*
 * Opens the shop on its coin tab, or blocks that while certain views are open. The guards are
 * checked in order. Sliding UI, event results and skill assignment return silently. Result,
 * leaderboard, daily award and contract views show a red "disabled" hint instead.
 */
using UnityEngine;

public class ShowBuyCoinViewCommand
{
    public void excute(bool backToReplayView = false, bool gemFirst = false)
    {
        if (LeagueSession.instance.isSlideUI)
        {
            return;
        }
        if (EventMatchResultView.instance != null)
        {
            return;
        }
        if (AssignSkillView.instance != null)
        {
            return;
        }
        if (MyMatchResultView.instance != null)
        {
            GameHint.create(LM.getText("addCoinsDisable"), Color.red);
            return;
        }
        if (AllMatchResultView.instance != null)
        {
            GameHint.create(LM.getText("addCoinsDisable"), Color.red);
            return;
        }
        if (SimpleLeaderboardView.instance != null)
        {
            GameHint.create(LM.getText("addCoinsDisable"), Color.red);
            return;
        }

        if(DailyAwardView.instance != null)
        {
            GameHint.create(LM.getText("addCoinsDisable"), Color.red);
            return;
        }
        if (ContractListView.instance != null)
        {
            GameHint.create(LM.getText("addCoinsDisable"), Color.red);
            return;
        }
        if (ContractResultView.instance != null)
        {
            GameHint.create(LM.getText("addCoinsDisable"), Color.red);
            return;
        }


        ItemView v;
        // An open ItemView is reused and switched to tab 2 rather than stacking a second one.
        if(ItemView.instance != null)
        {
            ItemView.instance.gemFirst = gemFirst;
            ItemView.instance.onSwitchTab(2);
            v = ItemView.instance;
        }
        else
            v = ItemView.create(2, gemFirst,true);
        v.isBackToReplayView = backToReplayView;
        // While a match simulation exists, the shop is limited to coin or gem purchases.
        if (MatchSimulator.instance != null)
            v.canOnlyBuyCoinOrGem = true;
    }
}
