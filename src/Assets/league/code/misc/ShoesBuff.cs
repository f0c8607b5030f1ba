/*
 * Answers which buffs the equipped shoes grant in the current league. usingShoes fetches the
 * equipped SHOE items from the current league data on every access. Each flag property scans that
 * list and is true if at least one equipped shoe has the flag set. With no league data, the list
 * is empty, so every flag is false and getBuffs returns an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShoesBuff
{
    /// <summary>
    /// A fresh lookup is made on every read, so code checking several flags in a row repeats the
    /// query each time.
    /// </summary>
    public static List<BoughtItemVO> usingShoes
    {
        get {
            LeagueStatusVO vo = CookieForLeague.currentLeagueData;
            if (vo == null)
            {
                // A new empty list, rather than null, lets callers call ForEach and Find without a
                // null check.
                return new List<BoughtItemVO>();
            }
            return vo.getUsingItems((int)ItemType.SHOE);
        }
    }
    /// <summary>
    /// Returns one buff name per equipped shoe, in list order, so two shoes with the same buff give
    /// duplicate entries.
    /// </summary>
    public static List<string> getBuffs()
    {
        List<string> arr = new List<string>();
        usingShoes.ForEach(delegate (BoughtItemVO p) {
            arr.Add((p.item as ShoesVO).buffName);
        });
        return arr;
    }

    public static bool canAim
    {
        get
        {
            // Find returns null when no shoe matches, which turns into false. Every flag property
            // below follows this same pattern.
            return usingShoes.Find(p => (p.item as ShoesVO).canAim) != null;
        }
    }

    public static bool keeperLoseBall
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).keeperLoseBall) != null;
        }
    }

    public static bool defenderRescueMiss
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).defenderRescueMiss) != null;
        }
    }

    public static bool addCoinWhenWin
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).addCoinWhenWin) != null;
        }
    }
    public static bool extraTeammate
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).extraTeammate) != null;
        }
    }

    public static bool moveFaster
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).moveFaster) != null;
        }
    }

    public static bool avoidBall
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).avoidBall) != null;
        }
    }

    public static bool defenceBoost
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).defenceBoost) != null;
        }
    }

    public static bool attackBoost
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).attackBoost) != null;
        }
    }

    public static bool power
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).power) != null;
        }
    }
    public static bool spin
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).spin) != null;
        }
    }

    public static bool drop
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).drop) != null;
        }
    }

    public static bool dribble
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).dribble) != null;
        }
    }


    public static bool volly
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).volly) != null;
        }
    }

    public static bool kickBullEye
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).kickBullEye) != null;
        }
    }

    public static bool dragTeammate
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).dragTeammate) != null;
        }
    }

    public static bool superPower
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).superPower) != null;
        }
    }

    public static bool freeRewind
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).freeRewind) != null;
        }
    }

    public static bool manuSpin
    {
        get
        {
            return usingShoes.Find(p => (p.item as ShoesVO).manuSpin) != null;
        }
    }
}
