// Stand-in for the text components of the engine's text package (TMPro): TMP_Text, TextMeshProUGUI, TextMeshPro, TextAlignmentOptions.
using UnityEngine;

namespace TMPro
{
	public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028 }

	public abstract class TMP_Text : UnityEngine.UI.Graphic, IShownText
	{
		public string text = "";
		public float fontSize = 36f;
		public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
		string IShownText.ShownText => enabled ? text : null;
	}

	// text on a canvas
	public class TextMeshProUGUI : TMP_Text { }

	// text in the world; adding it adds a MeshRenderer
	public class TextMeshPro : TMP_Text
	{
		internal override void OnAttached () => Require<MeshRenderer> ();
	}
}
