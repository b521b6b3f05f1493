namespace GameDataEditor
{
	// One pet ability: charge time, active time (seconds) and whether the pet has it yet.
	public class GDEAbilityData
	{
		readonly string key;

		public GDEAbilityData (string itemKey)
		{
			key = itemKey;
		}

		public float reloadTime { get { return GDEDataManager.Get<float> (key, "reloadTime"); } set { GDEDataManager.Set (key, "reloadTime", value); } }
		public float activeTime { get { return GDEDataManager.Get<float> (key, "activeTime"); } }
		public bool isUnlocked { get { return GDEDataManager.Get<bool> (key, "isUnlocked"); } set { GDEDataManager.Set (key, "isUnlocked", value); } }
	}
}
