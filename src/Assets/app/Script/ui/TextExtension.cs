using TMPro;
using UnityEngine;

public static class TextExtension
{
	// The text at a path below a component.
	public static TextMeshProUGUI GetTText(this Component c, string path)
	{
		return c.transform.Find(path).GetComponent<TextMeshProUGUI>();
	}
}
