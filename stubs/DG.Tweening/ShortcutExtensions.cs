// Stand-in for the tween library's shortcuts on the engine's Transform and RectTransform (DG.Tweening).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float Snap(float v, bool snapping) { return snapping ? MathF.Round(v) : v; }

		static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration, bool snapping)
		{
			return DOTween.Register(new Tweener<float>(target, get, set, end, duration,
				(a, b, t) => Snap(DOTween.Lerp(a, b, t), snapping), (a, b) => a + b));
		}

		public static Tweener DOMoveX(this Transform tr, float endValue, float duration, bool snapping = false)
		{
			return Float(tr, () => tr.position.x, x => { Vector3 p = tr.position; tr.position = new Vector3(x, p.y, p.z); }, endValue, duration, snapping);
		}

		public static Tweener DOMoveY(this Transform tr, float endValue, float duration, bool snapping = false)
		{
			return Float(tr, () => tr.position.y, y => { Vector3 p = tr.position; tr.position = new Vector3(p.x, y, p.z); }, endValue, duration, snapping);
		}

		public static Tweener DOAnchorPosY(this RectTransform tr, float endValue, float duration, bool snapping = false)
		{
			return Float(tr, () => tr.anchoredPosition.y, y => tr.anchoredPosition = new Vector2(tr.anchoredPosition.x, y), endValue, duration, snapping);
		}

		public static Tweener DOAnchorPos(this RectTransform tr, Vector2 endValue, float duration, bool snapping = false)
		{
			return DOTween.Register(new Tweener<Vector2>(tr, () => tr.anchoredPosition, v => tr.anchoredPosition = v, endValue, duration,
				(a, b, t) => new Vector2(Snap(DOTween.Lerp(a.x, b.x, t), snapping), Snap(DOTween.Lerp(a.y, b.y, t), snapping)),
				(a, b) => new Vector2(a.x + b.x, a.y + b.y)));
		}

		// Uniform scale to endValue on every axis.
		public static Tweener DOScale(this Transform tr, float endValue, float duration)
		{
			return DOTween.Register(new Tweener<Vector3>(tr, () => tr.localScale, v => tr.localScale = v, new Vector3(endValue, endValue, endValue), duration,
				(a, b, t) => new Vector3(DOTween.Lerp(a.x, b.x, t), DOTween.Lerp(a.y, b.y, t), DOTween.Lerp(a.z, b.z, t)),
				(a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z)));
		}

		// Rotates to the euler angles endValue (blended between the two rotations; a relative rotation is not supported).
		public static Tweener DORotate(this Transform tr, Vector3 endValue, float duration)
		{
			// Unlike DOTween's DORotate, this one takes no RotateMode argument, so every call
			// blends straight from the current rotation to the target.
			return DOTween.Register(new Tweener<Quaternion>(tr, () => tr.rotation, q => tr.rotation = q,
				Quaternion.Euler(endValue.x, endValue.y, endValue.z), duration,
				(a, b, t) => Quaternion.Lerp(a, b, t), (a, b) => b));
		}
	}
}
