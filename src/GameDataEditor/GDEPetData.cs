/*
 * Wraps the pet item: level and petSkin go through GDEDataManager, the two skin flag lists each
 * pair a cache with a stamp, and name and breed are read from the skin item that petSkin points
 * at.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	// The pet: level, chosen skin and the skins owned. name and breed are the chosen skin's.
	public class GDEPetData
	{
		readonly string key;
		List<bool> _unlockedSkins;
		long _unlockedSkinsStamp;
		List<bool> _newSkins;
		long _newSkinsStamp;

		public GDEPetData (string itemKey)
		{
			key = itemKey;
		}

		public int level { get { return GDEDataManager.Get<int> (key, "level"); } set { GDEDataManager.Set (key, "level", value); } }
		public int petSkin { get { return GDEDataManager.Get<int> (key, "petSkin"); } set { GDEDataManager.Set (key, "petSkin", value); } }

		public string name { get { return Skin ("name"); } }
		public string breed { get { return Skin ("breed"); } }

		// set an element, then Set_unlockedSkins() / Set_newSkins() keeps the list
		public List<bool> unlockedSkins {
			get { return GDEDataManager.GetList (key, "unlockedSkins", ref _unlockedSkins, ref _unlockedSkinsStamp); }
		}

		public List<bool> newSkins {
			get { return GDEDataManager.GetList (key, "newSkins", ref _newSkins, ref _newSkinsStamp); }
		}

		public void Set_unlockedSkins ()
		{
			GDEDataManager.SetList (key, "unlockedSkins", _unlockedSkins, ref _unlockedSkinsStamp);
		}

		public void Set_newSkins ()
		{
			GDEDataManager.SetList (key, "newSkins", _newSkins, ref _newSkinsStamp);
		}

		string Skin (string field)
		{
			var skins = GDEDataManager.GetItemKeys (key, "skins");
			int i = petSkin;
			// petSkin indexes the item keys under "skins": with 5 skins, petSkin 2 reads that
			// field of skins[2], while -1 or 5 gives an empty string instead of throwing. The key
			// list is fetched again on every call.
			return i >= 0 && i < skins.Count ? GDEDataManager.Get<string> (skins [i], field) : "";
		}
	}
}
