// Stand-in for UnityEngine (the engine is absent): RectTransform, Canvas and CanvasGroup, which hold their state, and the screen-point test of a rectangle; nothing is drawn.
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

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
		public RenderMode renderMode;

		// The outermost canvas above this one (itself when none).
		public Canvas rootCanvas
		{
			get
			{
				Canvas up = transform.parent == null ? null : transform.parent.GetComponentInParent<Canvas>();
				return up == null ? this : up.rootCanvas;
			}
		}
	}

	public static class RectTransformUtility
	{
		// Whether a screen point falls in the rectangle: seen through cam (a canvas that a camera draws), or straight (an overlay).
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector3 world = screenPoint;
			if (cam != null)
			{
				Ray ray = cam.ScreenPointToRay(screenPoint);
				if (!new Plane(rect.rotation * Vector3.back, rect.position).Raycast(ray, out float enter)) return false;
				world = ray.GetPoint(enter);
			}
			Vector3 p = rect.InverseTransformPoint(world);
			Rect r = rect.rect;
			return p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
		}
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
