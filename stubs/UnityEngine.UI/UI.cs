// Stand-in for the engine's UI components (UnityEngine.UI): Graphic, Image, Selectable, Button, ScrollRect.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01 (value); }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	// Host.Click presses it when it is enabled, interactable and its object is active
	public class Button : Selectable, IPressable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		bool IPressable.Pressable => enabled && interactable;
		void IPressable.Press () => onClick.Invoke ();
	}

	public class ScrollRect : MonoBehaviour
	{
		float vertical = 1f;
		public float verticalNormalizedPosition { get => vertical; set => vertical = Mathf.Clamp01 (value); }
	}
}
