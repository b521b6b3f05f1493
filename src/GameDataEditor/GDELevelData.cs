using System.Collections.Generic;

namespace GameDataEditor
{
	// One story level: its mission and spawns (from the data file) and the player's result.
	public class GDELevelData
	{
		readonly string key;
		List<float> _duckSpawns;
		long _duckSpawnsStamp;
		List<bool> _abilitiesAvailable;
		long _abilitiesAvailableStamp;

		public GDELevelData (string itemKey)
		{
			key = itemKey;
		}

		public int number { get { return GDEDataManager.Get<int> (key, "number"); } }
		// score, acc, timed, coins, fly or feed
		public string type { get { return GDEDataManager.Get<string> (key, "type"); } }
		// meadows, blizzard or inferno
		public string levelSetting { get { return GDEDataManager.Get<string> (key, "levelSetting"); } }
		public int ammo { get { return GDEDataManager.Get<int> (key, "ammo"); } }
		public int maxAmmo { get { return GDEDataManager.Get<int> (key, "maxAmmo"); } }
		public int starScore1 { get { return GDEDataManager.Get<int> (key, "starScore1"); } }
		public int starScore2 { get { return GDEDataManager.Get<int> (key, "starScore2"); } }
		public int starScore3 { get { return GDEDataManager.Get<int> (key, "starScore3"); } }
		// seconds between crates; 0 = no crates
		public float ammoSpawnInterval { get { return GDEDataManager.Get<float> (key, "ammoSpawnInterval"); } }
		public int timedGoal { get { return GDEDataManager.Get<int> (key, "timedGoal"); } }
		public int ducksGoal { get { return GDEDataManager.Get<int> (key, "ducksGoal"); } }
		public int feedGoal { get { return GDEDataManager.Get<int> (key, "feedGoal"); } }
		public int coinsGoal { get { return GDEDataManager.Get<int> (key, "coinsGoal"); } }
		public int petSkinID { get { return GDEDataManager.Get<int> (key, "petSkinID"); } }
		public bool completed { get { return GDEDataManager.Get<bool> (key, "completed"); } set { GDEDataManager.Set (key, "completed", value); } }
		public int score { get { return GDEDataManager.Get<int> (key, "score"); } set { GDEDataManager.Set (key, "score", value); } }
		public int starRating { get { return GDEDataManager.Get<int> (key, "starRating"); } set { GDEDataManager.Set (key, "starRating", value); } }

		// seconds after the start at which each duck spawns
		public List<float> duckSpawns {
			get { return GDEDataManager.GetList (key, "duckSpawns", ref _duckSpawns, ref _duckSpawnsStamp); }
		}

		// Catch, Collect, Fart, Shoot; empty when the level has no pet
		public List<bool> abilitiesAvailable {
			get { return GDEDataManager.GetList (key, "abilitiesAvailable", ref _abilitiesAvailable, ref _abilitiesAvailableStamp); }
		}
	}
}
