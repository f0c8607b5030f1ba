/*
 * Base shop entry with id, amount and hot flag. Icon and name are empty unless a subclass
 * overrides them.
 */
using UnityEngine;

public class MoneyItemVO
{
    public MoneyItemVO()
    {

    }
    public int id;
    public int num;
    public bool hot;

    public virtual string icon { get { return string.Empty; } }
    public virtual string name { get { return string.Empty; } }

}
