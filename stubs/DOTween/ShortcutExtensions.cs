// Stand-in for DOTween (DG.Tweening): the shortcuts on transforms, UI graphics, canvas groups and sliders.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float Lerp(float a, float b, float k) => a + (b - a) * k;
		static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;

		/// <summary>
		/// snapping is ignored in every shortcut here; real DOTween rounds the values to whole
		/// numbers when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
			DOTween.Add(t, duration, () => { Vector3 from = t.position; return k => t.position = Lerp(from, endValue, k); });
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
			DOTween.Add(t, duration, () => { Vector3 from = t.localPosition; return k => t.localPosition = Lerp(from, endValue, k); });
		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
			DOTween.Add(t, duration, () => { float from = t.position.x; return k => { Vector3 p = t.position; p.x = Lerp(from, endValue, k); t.position = p; }; });
		public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) =>
			DOTween.Add(t, duration, () => { float from = t.position.z; return k => { Vector3 p = t.position; p.z = Lerp(from, endValue, k); t.position = p; }; });
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
			DOTween.Add(t, duration, () => { float from = t.localPosition.x; return k => { Vector3 p = t.localPosition; p.x = Lerp(from, endValue, k); t.localPosition = p; }; });
		public static Tweener DOScale(this Transform t, float endValue, float duration) =>
			DOTween.Add(t, duration, () => { Vector3 from = t.localScale; return k => t.localScale = Lerp(from, Vector3.one * endValue, k); });
		public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
			DOTween.Add(t, duration, () => { float from = t.localScale.x; return k => { Vector3 s = t.localScale; s.x = Lerp(from, endValue, k); t.localScale = s; }; });
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			DOTween.Add(t, duration, () => { Quaternion from = t.rotation, to = Quaternion.Euler(endValue); return k => t.rotation = Quaternion.Lerp(from, to, k); });
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			DOTween.Add(t, duration, () => { Quaternion from = t.localRotation, to = Quaternion.Euler(endValue); return k => t.localRotation = Quaternion.Lerp(from, to, k); });

		// Shakes around the start position, fading out, and ends there.
		public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
			DOTween.Add(t, duration, () =>
			{
				Vector3 from = t.localPosition;
				return k =>
				{
					// randomness is ignored: the offset follows fixed sine and cosine waves on x
					// and y, where real DOTween picks random directions.
					float a = k * duration * vibrato * 2f * MathF.PI, s = k >= 1f ? 0f : strength * (fadeOut ? 1f - k : 1f);
					t.localPosition = from + new Vector3(MathF.Sin(a), MathF.Cos(a * 1.3f), 0f) * s;
				};
			}).SetEase(Ease.Linear);

		public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
			DOTween.Add(g, duration, () => { float from = g.color.a; return k => { Color c = g.color; c.a = Lerp(from, endValue, k); g.color = c; }; });
		public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
			DOTween.Add(g, duration, () => { Color from = g.color; return k => g.color = new Color(Lerp(from.r, endValue.r, k), Lerp(from.g, endValue.g, k), Lerp(from.b, endValue.b, k), Lerp(from.a, endValue.a, k)); });
		public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
			DOTween.Add(g, duration, () => { float from = g.alpha; return k => g.alpha = Lerp(from, endValue, k); });
		public static Tweener DOValue(this Slider s, float endValue, float duration, bool snapping = false) =>
			DOTween.Add(s, duration, () => { float from = s.value; return k => s.value = Lerp(from, endValue, k); });
	}
}
