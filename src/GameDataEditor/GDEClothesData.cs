using System.Collections.Generic;

namespace GameDataEditor
{
	// One kind of clothes (hats, heads, bodies or pants).
	public class GDEClothesData
	{
		readonly string key;
		List<GDEClothData> _clothList;

		public GDEClothesData (string itemKey)
		{
			key = itemKey;
		}

		public List<GDEClothData> ClothList {
			get {
				if (_clothList == null)
					_clothList = GDEDataManager.GetItemKeys (key, "ClothList").ConvertAll (k => new GDEClothData (k));
				return _clothList;
			}
		}
	}
}
