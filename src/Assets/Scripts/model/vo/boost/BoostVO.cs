/*
 * Boost item of type 2 that can be used only one at a time. A boost with addSalary above 0 counts
 * as a coin boost and takes agent text and the coin icon. Any other boost takes trainer text and
 * the exp icon.
 */
using UnityEngine;

public class BoostVO:ItemVO
{
    public int addSalary;
    public int addGoalAward;
    public int addAssistAward;
    public float expBoost;
    public int freeEnergyRound;
    public BoostVO()
    {
    }

    public override string name
    {
        get
        {
            // For id 3 with addSalary 0 this gives "trainer3", and the icon is "items/expBoost3".
            return isBoostCoin ? LM.getText("agent" + id) : LM.getText("trainer" + id);
        }
    }

    public override string icon
    {
        get
        {
            return (isBoostCoin ? "items/coinBoost" : "items/expBoost")+id;
        }
    }
    public override int type
    {
        get
        {
            return 2;
        }
    }
    public override bool canUseOnlyOne
    {
        get
        {
            return true;
        }
    }
    public bool isBoostCoin
    {
        get
        {
            return addSalary > 0;
        }
    }
}
