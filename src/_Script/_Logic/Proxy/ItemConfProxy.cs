/*
 * A lazily created shared proxy that looks up item definitions. IDs below 100 are read from shoe
 * config and the rest from boost config. Product-ID lookup searches only shoe items. allProducts
 * gathers every non-empty productID from the shoe, gem, other-item and pack lists, in that order,
 * as one list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemConfProxy {
	static ItemConfProxy _instance;

	public ItemConfProxy ()	{}

	public static ItemConfProxy instance {
		get {
			if (_instance == null) {
				_instance = new ItemConfProxy ();
			}

			return _instance;
		}
	}

	public ItemVO getItemVOByID (int id) {
		if (id < 100) {
			return ShoesConfProxy.instance.getItemVOByID (id);
		} else if (id >= 100) {
			return BoostConfProxy.instance.getItemVOByID (id);
		}

		return null;
	}

	public ItemVO getItemByProductID (string id) {
		if (string.IsNullOrEmpty (id)) {
			return null;
		}

		// Boost, gem, other and pack items are not searched, so their product IDs return null
		// here.
		ItemVO vo = ShoesConfProxy.instance.itemList.Find (p => {
			return p.productID == id;
		});

		return vo;
	}

	public List<string> allProducts {
		get {
			List<ItemVO> itemVOList = ShoesConfProxy.instance.itemList.FindAll (p => {
				return !string.IsNullOrEmpty (p.productID);
			});

			List<GemsItemVO> gemItemVOList = GemsItemProxy.instance.itemList.FindAll (p => {
				return !string.IsNullOrEmpty (p.productID);
			});

			List<OtherItemVO> otherItemVoList = OtherItemConProxy.instance.itemList.FindAll (p => {
				return !string.IsNullOrEmpty (p.productID);
			});

			List<PackItemVO> packItemVoList = PackItemConProxy.instance.itemList.FindAll (p => {
				return !string.IsNullOrEmpty (p.productID);
			});

			List<string> res = new List<string> ();

			itemVOList.ForEach (p => res.Add (p.productID));
			gemItemVOList.ForEach (p => res.Add (p.productID));
			otherItemVoList.ForEach (p => res.Add (p.productID));
			packItemVoList.ForEach (p=>res.Add(p.productID));

			return res;
		}
	}
}
