/*
 * Each constant's name is the schema, an underscore, then the key, while its value is the key
 * alone, so Clothes_Hats holds "Hats". Being const, the values are compiled into every caller.
 */
namespace GameDataEditor
{
	// Item keys of the data file (src/Resources/gde_data.json): Schema_Item = "Item".
	public static class GDEItemKeys
	{
		public const string GameData_GameData = "GameData";
		public const string Levels_Levels = "Levels";
		public const string Tutorial_Tutorial = "Tutorial";
		public const string Clothes_Hats = "Hats";
		public const string Clothes_Heads = "Heads";
		public const string Clothes_Bodies = "Bodies";
		public const string Clothes_Pants = "Pants";
		public const string Pet_Pet = "Pet";
		public const string Ability_AbilityCatch = "AbilityCatch";
		public const string Ability_AbilityCollect1 = "AbilityCollect1";
		public const string Ability_AbilityFart = "AbilityFart";
		public const string Ability_AbilityShoot = "AbilityShoot";
	}
}
