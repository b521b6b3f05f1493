/*
 * Holds the text keys as static string fields whose values equal their names. They are static
 * fields, not constants, so any code can reassign one at run time, and every later use of that
 * field gets the new value.
 */
namespace LocalizationEditor
{
	/// <summary>
	/// The game's text keys. Each value matches its field name; the string is the key that gets
	/// looked up in the current language set.
	/// </summary>
	public class LEKeys {
		/// <summary>
		/// The numbered tutorial keys skip 15 and 16: Tut17 follows Tut14, and there is no field
		/// for either missing number.
		/// </summary>
		public static string Tut0 = "Tut0";
		public static string Tut1 = "Tut1";
		public static string Tut2 = "Tut2";
		public static string Tut3 = "Tut3";
		public static string Tut4 = "Tut4";
		public static string Tut5 = "Tut5";
		public static string Tut6 = "Tut6";
		public static string Tut7 = "Tut7";
		public static string Tut8 = "Tut8";
		public static string Tut9 = "Tut9";
		public static string Tut10 = "Tut10";
		public static string Tut11 = "Tut11";
		public static string Tut12 = "Tut12";
		public static string Tut13 = "Tut13";
		public static string Tut14 = "Tut14";
		public static string Tut17 = "Tut17";
		/// <summary>
		/// From here the keys run in alphabetical order, ignoring case, so a new key can be slotted
		/// in by name.
		/// </summary>
		public static string accmodedescription = "accmodedescription";
		public static string arcademode = "arcademode";
		public static string coinmodedescription = "coinmodedescription";
		public static string collectsnow = "collectsnow";
		public static string common = "common";
		public static string completed = "completed";
		public static string congratulation = "congratulation";
		public static string cooldown = "cooldown";
		public static string feedmodedescription = "feedmodedescription";
		public static string flymodedescription = "flymodedescription";
		/// <summary>
		/// highscore here is a text key and unrelated to GDEGameData.highscore, which is a data
		/// field that merely has the same name.
		/// </summary>
		public static string highscore = "highscore";
		public static string level2Unlock = "level2Unlock";
		public static string level3Unlock = "level3Unlock";
		public static string levelfailed = "levelfailed";
		public static string lowammo = "lowammo";
		public static string nopetsallowed = "nopetsallowed";
		public static string outOfAmmo = "outOfAmmo";
		/// <summary>
		/// petBreed stands apart from the per-breed keys below it, which each add a breed name to
		/// the same prefix.
		/// </summary>
		public static string petBreed = "petBreed";
		public static string petBreedBeagle = "petBreedBeagle";
		public static string petBreedHuskey = "petBreedHuskey";
		public static string petBreedLabrador = "petBreedLabrador";
		public static string petBreedMixed = "petBreedMixed";
		public static string petBreedPig = "petBreedPig";
		public static string petBreedPoodle = "petBreedPoodle";
		public static string petBreedShortHair = "petBreedShortHair";
		public static string petBreedTabbyCat = "petBreedTabbyCat";
		public static string petBreedTurtle = "petBreedTurtle";
		public static string petLevel = "petLevel";
		public static string petName = "petName";
		public static string rare = "rare";
		public static string scoremodedescription = "scoremodedescription";
		public static string storymode = "storymode";
		public static string timedmodedescription = "timedmodedescription";
	}
}
