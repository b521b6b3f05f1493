// Stand-in for the saved-data runtime (GameDataEditor): defaults from a JSON data file in Resources, saved values kept in memory and written to a JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
	// The data file is one JSON object: item key -> { field -> value }. A field holding a list of
	// objects is a list of items; each object becomes an item keyed "<item>.<field>[<index>]".
	// Saved values are keyed "<item>.<field>" and win over the data file's defaults.
	public static class GDEDataManager
	{
		static string dataName;
		static Dictionary<string, object> defaults;   // "<item>.<field>" -> value (JsonElement until first read)
		static Dictionary<string, List<string>> itemLists; // "<item>.<field>" -> keys of its items
		static Dictionary<string, object> saved = new Dictionary<string, object> ();
		// change stamps, so data objects know when a list they copied was stored anew
		static Dictionary<string, long> stamps = new Dictionary<string, long> ();
		static long changes, clearedAt;

		static GDEDataManager ()
		{
			// a new scene (maybe with another save folder) loads again
			Host.Unloading += Reset;
		}

		static void Reset ()
		{
			dataName = null;
			defaults = null;
			itemLists = null;
			saved = new Dictionary<string, object> ();
			clearedAt = ++changes;
		}

		// Loads the data file and the saved values once per scene; later calls do nothing.
		public static bool Init (string dataFileName, bool encrypted = false)
		{
			if (defaults != null && dataName == dataFileName)
				return true;
			Reset ();
			dataName = dataFileName;
			defaults = new Dictionary<string, object> ();
			itemLists = new Dictionary<string, List<string>> ();

			var asset = Resources.Load<TextAsset> (dataFileName);
			if (asset == null || string.IsNullOrEmpty (asset.text)) {
				Debug.Log ("GDEDataManager: no data file " + dataFileName);
				return false;
			}
			using (var doc = JsonDocument.Parse (asset.text))
				foreach (var item in doc.RootElement.EnumerateObject ())
					AddItem (item.Name, item.Value);

			string path = SavePath ();
			if (File.Exists (path)) {
				try {
					var values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (path));
					foreach (var pair in values)
						saved [pair.Key] = pair.Value;
				} catch (Exception e) {
					Debug.Log ("GDEDataManager: saved values unreadable, using defaults (" + e.Message + ")");
				}
			}
			return true;
		}

		static void AddItem (string itemKey, JsonElement item)
		{
			foreach (var field in item.EnumerateObject ()) {
				string k = itemKey + "." + field.Name;
				var v = field.Value;
				if (v.ValueKind == JsonValueKind.Array && v.GetArrayLength () > 0 && v [0].ValueKind == JsonValueKind.Object) {
					var keys = new List<string> ();
					int i = 0;
					foreach (var sub in v.EnumerateArray ()) {
						string subKey = k + "[" + i++ + "]";
						keys.Add (subKey);
						AddItem (subKey, sub);
					}
					itemLists [k] = keys;
				} else {
					defaults [k] = v.Clone ();
				}
			}
		}

		static string SavePath ()
		{
			return Path.Combine (Application.persistentDataPath ?? "", (dataName ?? "gde_data") + "_saved.json");
		}

		static void EnsureLoaded ()
		{
			if (defaults == null)
				Init (dataName ?? "gde_data", false);
		}

		// Writes every saved value to the save file.
		public static void Save ()
		{
			if (defaults == null)
				return;
			string path = SavePath ();
			string dir = Path.GetDirectoryName (path);
			if (!string.IsNullOrEmpty (dir))
				Directory.CreateDirectory (dir);
			var sorted = new SortedDictionary<string, object> (saved, StringComparer.Ordinal);
			File.WriteAllText (path, JsonSerializer.Serialize (sorted, new JsonSerializerOptions { WriteIndented = true }));
		}

		// Drops every saved value and the save file: all fields read the data file's values again.
		public static void ClearSaved ()
		{
			saved.Clear ();
			clearedAt = ++changes;
			string path = SavePath ();
			if (File.Exists (path))
				File.Delete (path);
		}

		// --- the get/set that the data classes use ---

		public static T Get<T> (string itemKey, string field)
		{
			EnsureLoaded ();
			string k = itemKey + "." + field;
			object v;
			if (saved.TryGetValue (k, out v))
				return Convert<T> (saved, k, v);
			if (defaults.TryGetValue (k, out v))
				return Convert<T> (defaults, k, v);
			return default (T);
		}

		public static void Set<T> (string itemKey, string field, T value)
		{
			EnsureLoaded ();
			saved [itemKey + "." + field] = value;
		}

		// A list field: the data object keeps its own copy (cache), refreshed when the stored list
		// changed since it was copied (stamp).
		public static List<T> GetList<T> (string itemKey, string field, ref List<T> cache, ref long stamp)
		{
			long now = Stamp (itemKey + "." + field);
			if (cache == null || stamp != now) {
				var stored = Get<List<T>> (itemKey, field);
				cache = stored == null ? new List<T> () : new List<T> (stored);
				stamp = now;
			}
			return cache;
		}

		// Keeps a copy of the data object's list as the saved value.
		public static void SetList<T> (string itemKey, string field, List<T> list, ref long stamp)
		{
			if (list == null)
				return;
			EnsureLoaded ();
			string k = itemKey + "." + field;
			saved [k] = new List<T> (list);
			stamps [k] = ++changes;
			stamp = changes;
		}

		// The item keys of a list of items (empty when the field has none).
		public static List<string> GetItemKeys (string itemKey, string field)
		{
			EnsureLoaded ();
			List<string> keys;
			return itemLists.TryGetValue (itemKey + "." + field, out keys) ? new List<string> (keys) : new List<string> ();
		}

		static long Stamp (string k)
		{
			long s;
			return stamps.TryGetValue (k, out s) && s > clearedAt ? s : clearedAt;
		}

		static T Convert<T> (Dictionary<string, object> store, string k, object v)
		{
			if (v is T same)
				return same;
			T converted = v is JsonElement e ? e.Deserialize<T> () : JsonSerializer.SerializeToElement (v).Deserialize<T> ();
			store [k] = converted;
			return converted;
		}
	}
}
