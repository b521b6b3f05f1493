// Stand-in for the engine's Transform and RectTransform (UnityEngine): hierarchy, local/world position, rotation, scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentRaw;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform> ();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }

		/// <summary>
		/// lossyScale multiplies local scales axis by axis, and TransformPoint scales before it
		/// rotates. So under a rotated, unevenly scaled parent both give other values than Unity,
		/// which works from the full localToWorldMatrix.
		/// </summary>
		public Vector3 lossyScale => parentRaw is null ? localScl : Vector3.Scale (parentRaw.lossyScale, localScl);
		public Quaternion rotation {
			get => parentRaw is null ? localRot : parentRaw.rotation * localRot;
			set => localRot = parentRaw is null ? value : Quaternion.Inverse (parentRaw.rotation) * value;
		}
		public Vector3 position {
			get => parentRaw is null ? localPos : parentRaw.TransformPoint (localPos);
			set => localPos = parentRaw is null ? value : parentRaw.InverseTransformPoint (value);
		}

		public Vector3 TransformPoint (Vector3 p) => position + rotation * Vector3.Scale (lossyScale, p);
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			var v = Quaternion.Inverse (rotation) * (p - position);
			var s = lossyScale;
			return new Vector3 (Div (v.x, s.x), Div (v.y, s.y), Div (v.z, s.z));
		}
		static float Div (float a, float b) => b == 0f ? 0f : a / b;

		public void Rotate (Vector3 eulers) => localRot = localRot * Quaternion.Euler (eulers);

		public Transform parent { get => parentRaw; set => SetParent (value, true); }
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];

		public void SetParent (Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals (p, parentRaw))
				return;
			for (var t = p; !(t is null); t = t.parentRaw)
				if (ReferenceEquals (t, this))
					throw new InvalidOperationException ("cannot parent " + name + " under its own child");
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (parentRaw is null)
				Host.roots.Remove (gameObject);
			else
				parentRaw.children.Remove (this);
			parentRaw = p;
			if (!(p is null))
				p.children.Add (this);
			else if (gameObject.live)
				Host.roots.Add (gameObject);
			if (worldPositionStays) {
				rotation = wr;
				position = wp;
				var ps = p is null ? Vector3.one : p.lossyScale;
				localScl = new Vector3 (Div (ws.x, ps.x), Div (ws.y, ps.y), Div (ws.z, ps.z));
			}
			if (!Host.Building && !(p is null) && p.gameObject.live && !gameObject.live)
				Host.MakeLive (gameObject);
			else if (!Host.Building && gameObject.live)
				Host.Refresh (gameObject);
		}

		// children only, active or not; "a/b" goes down by name
		public Transform Find (string path)
		{
			var t = this;
			foreach (var part in path.Split ('/')) {
				Transform next = null;
				foreach (var c in t.children)
					if (c.name == part && !c.destroyed) {
						next = c;
						break;
					}
				if (next is null)
					return null;
				t = next;
			}
			return t;
		}
	}

	// Every object's transform is a RectTransform here (no canvas): anchoredPosition is the local x/y,
	// rect is sized by sizeDelta around the pivot.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2 (100f, 100f);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
		public Vector2 anchoredPosition {
			get => localPosition;
			set => localPosition = new Vector3 (value.x, value.y, localPosition.z);
		}
		public Rect rect => new Rect (-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
	}
}
