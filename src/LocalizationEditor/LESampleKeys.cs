using UnityEngine;

namespace LocalizationEditor
{
	/// <summary>
	/// Sample keys. 
	/// </summary>
	public class LESampleKeys {
		/// <summary>
		/// Each value matches its field name; the string, not the field name, is the key that gets
		/// looked up.
		/// </summary>
		public static string SampleTitle = "SampleTitle"; // GUIText key
		public static string LangLabel = "LangLabel"; // GUIText key
		public static string GUITextKey = "GUITextKey"; // GUITexts
		public static string TextMeshKey = "TextMeshKey"; // TextMeshes
		public static string FromCodeKey = "FromCodeKey"; // From code
		
		// Language code
		public static string ar = "ar";
		public static string he = "he";
		public static string ur = "ur";
	}
}
