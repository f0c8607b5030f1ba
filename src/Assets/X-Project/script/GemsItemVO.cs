/*
 * Gem shop item whose display name is the localized gems label plus the amount, with no icon.
 */
using UnityEngine;

public class GemsItemVO : MoneyItemVO
{
	public string productID;

	public GemsItemVO ()
	{
	}

	public override string name {
		get {
			return LM.getText ("gems") + " + " + num;
		}
	}

	public override string icon {
		get {
			return string.Empty;
		}
	}
}
