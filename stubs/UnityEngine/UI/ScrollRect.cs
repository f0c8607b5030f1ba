// Stand-in for UnityEngine.UI (the engine is absent): ScrollRect (its scroll position), layout components and the raycaster.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		float x, y = 1f;

		// 0 is the left or the bottom, 1 the right or the top; the content does not drift, so stopping is nothing.
		public float horizontalNormalizedPosition { get => x; set => x = Mathf.Clamp01(value); }
		public float verticalNormalizedPosition { get => y; set => y = Mathf.Clamp01(value); }
		public void StopMovement() { }
	}

	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth = -1f;
		public float preferredHeight = -1f;
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment;
	}
	public class HorizontalLayoutGroup : LayoutGroup { }
	public class VerticalLayoutGroup : LayoutGroup { }

	public class GraphicRaycaster : UIBehaviour { }
}
