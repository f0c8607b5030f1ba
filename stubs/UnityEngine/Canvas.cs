// Stand-in for UnityEngine (the engine is absent): RectTransform, Canvas and CanvasGroup, which hold their state; nothing is drawn.
namespace UnityEngine
{
	// Centred on its anchor, the parent's centre.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
		// The lower left corner; moving it keeps the upper right corner.
		public Vector2 offsetMin
		{
			get => new Vector2(localPosition.x - sizeDelta.x / 2f, localPosition.y - sizeDelta.y / 2f);
			set
			{
				Vector2 min = offsetMin;
				float dx = value.x - min.x, dy = value.y - min.y;
				sizeDelta = new Vector2(sizeDelta.x - dx, sizeDelta.y - dy);
				localPosition += new Vector3(dx / 2f, dy / 2f, 0f);
			}
		}
	}

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class RectOffset
	{
		public int left;
	}

	public enum TextAnchor { MiddleLeft, MiddleCenter }
}
