/*
 * Wraps the tutorial item: its two progress fields go through GDEDataManager, and tuts builds one
 * GDETutData per item key listed under "tuts" on first access, then returns that same list.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	// Onboarding progress and the tutorial steps.
	public class GDETutorialData
	{
		readonly string key;
		List<GDETutData> _tuts;

		public GDETutorialData (string itemKey)
		{
			key = itemKey;
		}

		public bool boadingCompleted { get { return GDEDataManager.Get<bool> (key, "boadingCompleted"); } set { GDEDataManager.Set (key, "boadingCompleted", value); } }
		public int activeTutorial { get { return GDEDataManager.Get<int> (key, "activeTutorial"); } set { GDEDataManager.Set (key, "activeTutorial", value); } }

		public List<GDETutData> tuts {
			get {
				if (_tuts == null)
					_tuts = GDEDataManager.GetItemKeys (key, "tuts").ConvertAll (k => new GDETutData (k));
				return _tuts;
			}
		}
	}
}
