// Stand-in for TextMesh Pro (TMPro): a text component that holds what it shows; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : MonoBehaviour
	{
		[SerializeField] string m_text = "";
		public string text { get => m_text; set => m_text = value ?? ""; }
		public Color color = Color.white;
	}
}
