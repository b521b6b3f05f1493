/*
 * Wraps one tutorial step's item: done can be written, while the four overlay flags have no setter
 * and are only read through GDEDataManager under this step's key.
 */
namespace GameDataEditor
{
	// One tutorial step: how its overlay starts (see TutorialStageScript.createTutorial).
	public class GDETutData
	{
		readonly string key;

		public GDETutData (string itemKey)
		{
			key = itemKey;
		}

		public bool done { get { return GDEDataManager.Get<bool> (key, "done"); } set { GDEDataManager.Set (key, "done", value); } }
		public bool isFollowUp { get { return GDEDataManager.Get<bool> (key, "isFollowUp"); } }
		public bool animateCharIn { get { return GDEDataManager.Get<bool> (key, "animateCharIn"); } }
		public bool blockViewAndDarken { get { return GDEDataManager.Get<bool> (key, "blockViewAndDarken"); } }
		public bool blockView { get { return GDEDataManager.Get<bool> (key, "blockView"); } }
	}
}
