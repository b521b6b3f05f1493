/*
 * Wraps one clothing item's key and reads and writes its isNew and isUnlocked flags through
 * GDEDataManager under that key.
 */
namespace GameDataEditor
{
	// One piece of clothing.
	public class GDEClothData
	{
		readonly string key;

		public GDEClothData (string itemKey)
		{
			key = itemKey;
		}

		public bool isNew { get { return GDEDataManager.Get<bool> (key, "isNew"); } set { GDEDataManager.Set (key, "isNew", value); } }
		public bool isUnlocked { get { return GDEDataManager.Get<bool> (key, "isUnlocked"); } set { GDEDataManager.Set (key, "isUnlocked", value); } }
	}
}
