// The prefab table: the little that a prefab holds and that its code cannot make on demand, such as which row a
// list makes. Everything else of a prefab is made blank when the game asks for it (see README.md).
using System;
using UnityEngine;

public static class Prefabs
{
	static bool registered;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		List("ui/league/ItemView", "Panel/shoes", Row("ItemRender"));
		List("ui/league/ItemView", "Panel/boosts", Row("ItemRender"));
		List("ui/league/ItemView", "Panel/money", Row("MoneyItemRender"));
		List("ui/league/ItemView", "Panel/others", Row("OtherItemRender"));
		Renders("ui/league/BoostDetailView", "Panel/info", 5);
		Renders("ui/league/PackView", "Panel/content", 8);
	}

	// A row by its class's name: until a row's file compiles (it may wait for other files), its list makes blank rows.
	static Type Row(string name) => typeof(InitApplication).Assembly.GetType(name) ?? typeof(ARender);

	// n blank rows at that path of the prefab, for code that fills the rows it finds with GetComponentsInChildren<ARender>().
	static void Renders(string prefab, string path, int n) =>
		Resources.SetPrefabContent(prefab, p => { for (int i = 0; i < n; i++) Resources.PrefabPart(p, path + "/" + i).AddComponent<ARender>(); });

	// The list at that path of the prefab makes rows carrying that row component.
	static void List(string prefab, string listPath, Type row) =>
		Resources.SetPrefabContent(prefab, p => Resources.PrefabPart(p, listPath).AddComponent<SimpleVList>().renderPrefab = Resources.NewPrefab(row.Name, row));
}
