/*
 * Item data for a shoe: one bool per effect, filled by ShoesConfProxy, plus derived display
 * values. buffName picks the first set flag in a fixed priority order, with the five boost-skill
 * flags checked last. That key drives the icon path and the localized name and description, which
 * are the two halves of an LM text split at '|'.
 */
using System;

public class ShoesVO : ItemVO
{
    public bool power;
    public bool dribble;
    public bool spin;
    public bool drop;
    public bool volly;
    public bool canAim;
    public bool keeperLoseBall;
    public bool addCoinWhenWin;
    public bool extraTeammate;
    public bool moveFaster;
    public bool avoidBall;
    public bool defenceBoost;
    public bool noEnergyLimit;
    public bool defenderRescueMiss;
    public bool attackBoost;
    public bool kickBullEye;
    public bool dragTeammate;
    public bool superPower;
    public bool freeRewind;
    public bool manuSpin;

    /// <summary>
    /// Defaults to true; ShoesConfProxy overwrites it from the config, and itemList leaves out
    /// items where it is false.
    /// </summary>
    public bool enabled = true;

    public bool isBoostSkill
    {
        get
        {
            // True when any of the five boost skills is set, whatever the other flags are.
            return power || dribble || spin || drop || volly;
        }

    }
    public override string name
    {
        get
        {
            // The localized text is read as name|description, and index 0 is the name.
            return  LM.getText("buff_" + buffName).Split(new char[] { '|' })[0];
        }
    }

    public string desc
    {
        get
        {
            // Text with no '|' makes index 1 out of range, so this throws.
            return LM.getText("buff_" + buffName).Split(new char[] { '|' })[1];
        }
    }

    public override string icon
    {
        get
        {
            return "buffs/"+buffName;
        }
    }

    public override int type
    {
        get
        {
            return 1;
        }
    }

    public string buffName
    {
        get
        {
            // Order decides the result when several flags are set. For example, canAim together
            // with power gives canAim, and spin is checked last among the boost skills.
            if (canAim) return "canAim";
            else if (keeperLoseBall) return "keeperLoseBall";
            else if (addCoinWhenWin) return "addCoinWhenWin";
            else if (extraTeammate) return "extraTeammate";
            else if (moveFaster) return "moveFaster";
            else if (avoidBall) return "avoidBall";
            else if (defenceBoost) return "defenceBoost";
            else if (attackBoost) return "attackBoost";
            else if (noEnergyLimit) return "noEnergyLimit";
            else if (defenderRescueMiss) return "defenderRescueMiss";
            else if (kickBullEye) return "kickBullEye";
            else if (dragTeammate) return "dragTeammate";
            else if (superPower) return "superPower";
            else if (freeRewind) return "freeRewind";
            else if (manuSpin) return "manuSpin";

            else if (power) return "power";
            else if (dribble) return "dribble";
            else if (drop) return "drop";
            else if (volly) return "volly";
            else if (spin) return "spin";

            
            return string.Empty;
        }
    }
}
