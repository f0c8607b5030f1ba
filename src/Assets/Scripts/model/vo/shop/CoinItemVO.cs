/*
 * Shop entry giving num coins for costGems gems. The icon path is built from id, and the localized
 * name has num filled in.
 */
using UnityEngine;

public class CoinItemVO:MoneyItemVO
{
    public CoinItemVO()
    {

    }
    public int costGems;

    public override string icon
    {
        get
        {
            return "shop/coin/" + id;
        }
    }

    public override string name
    {
        get {
            return LM.getText("coinsadd_",new object[]{num});
        }
    }

}
