/*
 * Gives typed access to one item's player fields: every property passes this instance's key plus
 * its own field name string to GDEDataManager, so the class holds nothing but the key. Nothing is
 * cached here, so each get calls the manager again.
 */
namespace GameDataEditor
{
	// The player's progress and settings. Each field reads the saved value (or the data file's)
	// and a set keeps it as a saved value at once.
	public class GDEGameData
	{
		readonly string key;

		public GDEGameData (string itemKey)
		{
			key = itemKey;
		}

		/// <summary>
		/// Each field name string must match the data file's field name exactly; a misspelt name
		/// still compiles but refers to a different field. Changing a counter (coins += 5) takes a
		/// separate get and set, so two calls go to the manager.
		/// </summary>
		public int coins { get { return GDEDataManager.Get<int> (key, "coins"); } set { GDEDataManager.Set (key, "coins", value); } }
		public int currentLevel { get { return GDEDataManager.Get<int> (key, "currentLevel"); } set { GDEDataManager.Set (key, "currentLevel", value); } }
		public int highscore { get { return GDEDataManager.Get<int> (key, "highscore"); } set { GDEDataManager.Set (key, "highscore", value); } }
		public int highscore2 { get { return GDEDataManager.Get<int> (key, "highscore2"); } set { GDEDataManager.Set (key, "highscore2", value); } }
		public int highscore3 { get { return GDEDataManager.Get<int> (key, "highscore3"); } set { GDEDataManager.Set (key, "highscore3", value); } }
		public int foodCans { get { return GDEDataManager.Get<int> (key, "foodCans"); } set { GDEDataManager.Set (key, "foodCans", value); } }
		public int lifesLeft { get { return GDEDataManager.Get<int> (key, "lifesLeft"); } set { GDEDataManager.Set (key, "lifesLeft", value); } }
		/// <summary>
		/// loseLifeTimeStamp and dateLastSeen are plain strings here, so any conversion to or from
		/// a time is up to the code that uses them.
		/// </summary>
		public string loseLifeTimeStamp { get { return GDEDataManager.Get<string> (key, "loseLifeTimeStamp"); } set { GDEDataManager.Set (key, "loseLifeTimeStamp", value); } }
		public bool isNewDay { get { return GDEDataManager.Get<bool> (key, "isNewDay"); } set { GDEDataManager.Set (key, "isNewDay", value); } }
		public string dateLastSeen { get { return GDEDataManager.Get<string> (key, "dateLastSeen"); } set { GDEDataManager.Set (key, "dateLastSeen", value); } }
		public int currentCardPackCost { get { return GDEDataManager.Get<int> (key, "currentCardPackCost"); } set { GDEDataManager.Set (key, "currentCardPackCost", value); } }
		public int newLevelUnlocked { get { return GDEDataManager.Get<int> (key, "newLevelUnlocked"); } set { GDEDataManager.Set (key, "newLevelUnlocked", value); } }
		/// <summary>
		/// level2unlocked and level3unlocked are data fields; the similar LEKeys level2Unlock and
		/// level3Unlock are text keys and are separate from them.
		/// </summary>
		public bool level2unlocked { get { return GDEDataManager.Get<bool> (key, "level2unlocked"); } set { GDEDataManager.Set (key, "level2unlocked", value); } }
		public bool level3unlocked { get { return GDEDataManager.Get<bool> (key, "level3unlocked"); } set { GDEDataManager.Set (key, "level3unlocked", value); } }
		public int gamePlaysSinceLastAd { get { return GDEDataManager.Get<int> (key, "gamePlaysSinceLastAd"); } set { GDEDataManager.Set (key, "gamePlaysSinceLastAd", value); } }
		public bool musicOn { get { return GDEDataManager.Get<bool> (key, "musicOn"); } set { GDEDataManager.Set (key, "musicOn", value); } }
		public bool sfxOn { get { return GDEDataManager.Get<bool> (key, "sfxOn"); } set { GDEDataManager.Set (key, "sfxOn", value); } }
	}
}
