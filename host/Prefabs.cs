// The prefab table: the little that a prefab holds and that its code cannot make on demand, such as which row a
// list makes. Everything else of a prefab is made blank when the game asks for it (see README.md).
using System;
using UnityEngine;

public static class Prefabs
{
	public static void Register()
	{
	}

	// The list at that path of the prefab makes rows carrying that row component.
	static void List(string prefab, string listPath, Type row) =>
		Resources.SetPrefabContent(prefab, p => Resources.PrefabPart(p, listPath).AddComponent<SimpleVList>().renderPrefab = Resources.NewPrefab(row.Name, row));
}
