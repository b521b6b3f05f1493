// Stand-in for the localization runtime (LocalizationEditor): looks up the current set's strings, read from Resources/le_strings.json.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace LocalizationEditor
{
	public static class LEManager
	{
		const string DefaultSet = "en-US";
		const string DataFile = "le_strings";

		static string currentLocSet = DefaultSet;
		static Dictionary<string, string> strings;

		static LEManager ()
		{
			// a fresh scene starts again from the default set
			Host.Unloading += () => { currentLocSet = DefaultSet; strings = null; };
		}

		public static string CurrentLocSet {
			get { return currentLocSet; }
			set {
				if (value != currentLocSet)
					strings = null;
				currentLocSet = value;
			}
		}

		public static string Get (string key)
		{
			if (key == null)
				return null;
			if (strings == null)
				strings = LoadSet (currentLocSet);
			string text;
			return strings.TryGetValue (key, out text) ? text : key;
		}

		public static string GetLocString (string key)
		{
			return Get (key);
		}

		// the strings of one set; empty when the file or the set is missing
		static Dictionary<string, string> LoadSet (string set)
		{
			var asset = Resources.Load<TextAsset> (DataFile);
			if (asset == null || string.IsNullOrEmpty (asset.text))
				return new Dictionary<string, string> ();
			var sets = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>> (asset.text);
			Dictionary<string, string> found;
			if (set != null && sets != null && sets.TryGetValue (set, out found) && found != null)
				return found;
			return new Dictionary<string, string> ();
		}
	}
}
