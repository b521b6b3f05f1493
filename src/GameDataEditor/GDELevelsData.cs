/*
 * Wraps the story item: plain fields go straight through GDEDataManager, storiesWatched is a
 * cached list paired with a stamp, and lvl is built once from the item keys under "lvl".
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	// The story: selection, progress, watched stories and the 60 levels.
	public class GDELevelsData
	{
		readonly string key;
		/// <summary>
		/// This class touches the cache and its stamp only by passing them by ref to
		/// GDEDataManager.GetList and SetList.
		/// </summary>
		List<bool> _storiesWatched;
		long _storiesWatchedStamp;
		List<GDELevelData> _lvl;

		public GDELevelsData (string itemKey)
		{
			key = itemKey;
		}

		public int selectedLevel { get { return GDEDataManager.Get<int> (key, "selectedLevel"); } set { GDEDataManager.Set (key, "selectedLevel", value); } }
		public int highestUnlocked { get { return GDEDataManager.Get<int> (key, "highestUnlocked"); } set { GDEDataManager.Set (key, "highestUnlocked", value); } }
		/// <summary>
		/// availableLevels has no setter, so it can be read through this class but not written.
		/// </summary>
		public int availableLevels { get { return GDEDataManager.Get<int> (key, "availableLevels"); } }
		public int petSkinID { get { return GDEDataManager.Get<int> (key, "petSkinID"); } set { GDEDataManager.Set (key, "petSkinID", value); } }

		// one flag per story; set an element, then Set_storiesWatched() keeps the list
		public List<bool> storiesWatched {
			get { return GDEDataManager.GetList (key, "storiesWatched", ref _storiesWatched, ref _storiesWatchedStamp); }
		}

		public void Set_storiesWatched ()
		{
			// Passes the cached list, which this class fills only through the storiesWatched
			// getter, so read that getter before calling this.
			GDEDataManager.SetList (key, "storiesWatched", _storiesWatched, ref _storiesWatchedStamp);
		}

		public List<GDELevelData> lvl {
			get {
				// Built on first access and kept, so every later get returns the same list and the
				// same GDELevelData objects.
				if (_lvl == null)
					_lvl = GDEDataManager.GetItemKeys (key, "lvl").ConvertAll (k => new GDELevelData (k));
				return _lvl;
			}
		}
	}
}
