/*
 * Advances the league's active items by one use, drops any that have run out, then notifies and
 * optionally saves the league. Expired ids are gathered first and removed afterwards, so
 * usingItems is not changed while it is iterated.
 */
using System.Collections.Generic;

public class UpdateUsingItemCommand

{




    public void excute(bool saveNow)
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        List<int> itemsNeedRemove = new List<int>();
        for (int i = 0; i < vo.usingItems.Count; i++)
        {
            BoughtItemVO itemVO = vo.usingItems[i];
            if (itemVO.useRoundsExpire)
            {
                itemVO.usedRounds++;
                itemVO.totalUsedRounds++;
                itemVO.lastUseSeconds = GMTTimer.instance.nowLocalSeconds;
                // The counters are raised before this check, so the round just played counts
                // toward expiry.
                if (itemVO.leftRounds <= 0)
                {
                    itemsNeedRemove.Add(itemVO.item.id);
                }
            }
            else if (itemVO.useTimeExpire)
            {
                // A time-limited item is also dropped when the clock has not moved past its last
                // recorded use.
                if (itemVO.leftTime <= 0 || GMTTimer.instance.nowLocalSeconds <= itemVO.lastUseSeconds)
                {
                    itemsNeedRemove.Add(itemVO.item.id);
                }
                else
                {
                    itemVO.lastUseSeconds = GMTTimer.instance.nowLocalSeconds;
                }

            }
        }

        for (int i = 0; i < itemsNeedRemove.Count;i++)
        {
            vo.removeItem(itemsNeedRemove[i]);
        }
        // Fires the expiry event once per call, not once per removed item.
        if(itemsNeedRemove.Count>0)
        LeagueSession.instance.onItemExpire();

        if (saveNow)
        {
            CookieForLeague.saveCurrentLeague();
        }
    }
}
