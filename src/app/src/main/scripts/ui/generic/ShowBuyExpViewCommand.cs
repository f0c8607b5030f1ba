/*
 * Decides whether the experience-purchase entry may open and, if so, opens ItemView on tab 1 or
 * switches an open one to it. excute runs its checks in a fixed order. A sliding league UI, an
 * open EventMatchResultView or an open AssignSkillView ends it silently. Any of seven other open
 * views, or a running MatchSimulator, ends it with a red GameHint. Only when every check passes
 * does it reach the ItemView step.
 */
using UnityEngine;


public class ShowBuyExpViewCommand
    {
        public ShowBuyExpViewCommand()
        {
        }
		public void excute()
		{
            if (LeagueSession.instance.isSlideUI)
                return;

            if (EventMatchResultView.instance != null)
                return;

            if (AssignSkillView.instance != null)
                return;

            // The silent checks come first, so with AssignSkillView and MyMatchResultView both
            // open, no hint appears.
            if (MyMatchResultView.instance != null)
            {
                GameHint.create(LM.getText("addExpDisable"), Color.red);
                return;
            }

			if (AllMatchResultView.instance != null)
            {
                GameHint.create(LM.getText("addExpDisable"), Color.red);
                return;
            }

            if (SimpleLeaderboardView.instance != null)
            {
                GameHint.create(LM.getText("addExpDisable"), Color.red);
                return;
            }

            if (MatchSimulator.instance != null)
            {
                GameHint.create(LM.getText("addExpDisable"), Color.red);
                return;
            }

            if (DailyAwardView.instance != null)
            {
                GameHint.create(LM.getText("addExpDisable"), Color.red);
                return;
            }

            if (ContractListView.instance != null)
            {
                GameHint.create(LM.getText("addExpDisable"), Color.red);
                return;
            }

            if (ContractResultView.instance != null)
            {
                GameHint.create(LM.getText("addExpDisable"), Color.red);
                return;
            }

            // An open ItemView is reused by switching it to tab 1 rather than creating a second
            // one.
            if (ItemView.instance != null)
            {
                ItemView.instance.onSwitchTab(1);
            }else{
                ItemView view = ItemView.create(1, false, true);
            }
		}
    }
