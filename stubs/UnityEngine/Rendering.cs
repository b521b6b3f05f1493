// Stand-in for the engine's rendering, animation and audio parts (UnityEngine): renderers, textures, TextMesh, Animator, ParticleSystem, AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] internal int seenFrame = int.MinValue;   // last frame it was shown (OnBecameVisible)
		[NonSerialized] Material own;
		// the renderer's own copy of its material, made on first use
		public Material material {
			get {
				// The copy keeps the source's name, whereas Unity appends " (Instance)" to the
				// name of the material it makes here.
				if (own is null || !ReferenceEquals (own, sharedMaterial))
					sharedMaterial = own = sharedMaterial is null ? new Material () : new Material (sharedMaterial);
				return own;
			}
			set => sharedMaterial = own = value;
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Material () { name = "Default-Material"; }
		public Material (Material source) { name = source.name; mainTexture = source.mainTexture; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	// blank pixels: ReadPixels has no screen to read, so the texture stays blank
	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) : this (width, height, TextureFormat.RGBA32, true) { }
		public Texture2D (int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}
		public void ReadPixels (Rect source, int destX, int destY) { }
		public void Apply () { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
			=> new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
	}

	public class Font : Object
	{
		public Material material = new Material ();
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// legacy 3D text; adding it adds a MeshRenderer
	public class TextMesh : Component, IShownText
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public int fontSize;
		public Color color = Color.white;
		string IShownText.ShownText => text;
		internal override void OnAttached () => Require<MeshRenderer> ();
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		internal override void OnAttached () => Require<ParticleSystemRenderer> ();
	}

	// SetTrigger fires the clip events wired with AddClipEvent, `delay` scaled seconds later
	public class Animator : Behaviour
	{
		[Serializable]
		struct ClipEvent { public string trigger; public float delay; public string method; }
		List<ClipEvent> clipEvents = new List<ClipEvent> ();
		static readonly Dictionary<int, string> names = new Dictionary<int, string> ();

		public void AddClipEvent (string trigger, float delay, string method)
			=> clipEvents.Add (new ClipEvent { trigger = trigger, delay = delay, method = method });

		public void SetTrigger (string name)
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return;
			foreach (var e in clipEvents)
				if (e.trigger == name)
					Host.AddAnimEvent (this, e.method, e.delay);
		}

		public void SetTrigger (int id)
		{
			if (names.TryGetValue (id, out var name))
				SetTrigger (name);
		}

		public static int StringToHash (string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			names[(int)h] = name;
			return (int)h;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		[NonSerialized] double endsAt = double.NegativeInfinity;
		public bool isPlaying => loop ? endsAt == double.PositiveInfinity : Time.unscaledD < endsAt;
		/// <summary>
		/// Play starts even when the component is disabled or its object is inactive. Unity refuses
		/// to play a disabled source.
		/// </summary>
		public void Play () => endsAt = loop ? double.PositiveInfinity : Time.unscaledD + (clip?.length ?? 0f);
		public void Stop () => endsAt = double.NegativeInfinity;
		public void PlayOneShot (AudioClip c) { }
	}
}
