// Stand-in for TextMesh Pro (TMPro): a text component that holds what it shows; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TextMeshProUGUI : MaskableGraphic
	{
		[SerializeField] string m_text = "";
		public string text { get => m_text; set => m_text = value ?? ""; }
	}
}
