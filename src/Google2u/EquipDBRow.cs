/*
 * Holds one equipment record built from a row of text cells, parsing each cell into an int, a bool
 * or a trimmed string field. The indexer and GetStringDataByIndex read columns by position 0 to
 * 11, and GetStringData reads them by exact field name. Both cover the same twelve fields. Parse
 * failures are logged and leave the field at its default, so a bad cell never stops the row from
 * being built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace Google2u
{
	/// <summary>
	/// Column positions follow the field order: _equipId is 0, _isUnique is 9 and _price is 11.
	/// </summary>
	[System.Serializable]
	public class EquipDBRow : IGoogle2uRow
	{
		// Varables
		public int _equipId;
		public string _name;
		public string _nameEn;
		public string _image;
		public int _category;
		public int _kind;
		public int _hp;
		public int _atk;
		public int _def;
		public bool _isUnique;
		public int _effectId;
		public int _price;
		
		private static Dictionary<string, int> fieldIndexMap;

		//Constructor
		public EquipDBRow( string __id, string __equipId, string __name, string __nameEn, string __image, string __category, string __kind, string __hp, string __atk, string __def, string __isUnique, string __effectId, string __price)
		{
			int num0;
			// Integer cells use NumberStyles.Any under the invariant culture, so "1,500" parses as
			// 1500 and "-3" as -3. An unparseable or out-of-range cell logs an error and leaves
			// the field at 0.
			if(Int32.TryParse(__equipId, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num0))
				this._equipId = num0; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _equipId string: " + __equipId + " to int");
			//Direct Copy
			this._name = __name.Trim();
			//Direct Copy
			this._nameEn = __nameEn.Trim();
			//Direct Copy
			this._image = __image.Trim();
			int num4;
			if(Int32.TryParse(__category, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num4))
				this._category = num4; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _category string: " + __category + " to int");
			int num5;
			if(Int32.TryParse(__kind, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num5))
				this._kind = num5; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _kind string: " + __kind + " to int");
			int num6;
			if(Int32.TryParse(__hp, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num6))
				this._hp = num6; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _hp string: " + __hp + " to int");
			int num7;
			if(Int32.TryParse(__atk, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num7))
				this._atk = num7; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _atk string: " + __atk + " to int");
			int num8;
			if(Int32.TryParse(__def, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num8))
				this._def = num8; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _def string: " + __def + " to int");
			bool num9;
			// Boolean.TryParse takes only "True" or "False" in any letter case and ignores
			// surrounding whitespace. "1" or "yes" fails, logs an error and leaves _isUnique
			// false.
			if(Boolean.TryParse(__isUnique , out num9))
				this._isUnique = num9; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _isUnique string: " + __isUnique + " to bool");
			int num10;
			if(Int32.TryParse(__effectId, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num10))
				this._effectId = num10; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _effectId string: " + __effectId + " to int");
			int num11;
			if(Int32.TryParse(__price, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num11))
				this._price = num11; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _price string: " + __price + " to int");
		}

		/// <summary>
		/// Must equal the number of cases in GetStringDataByIndex, 12 here, so that callers looping
		/// from 0 to Length - 1 reach every column.
		/// </summary>
		public int Length{get{ return 12 ;}}
		public string this[int i]{ get{ return GetStringDataByIndex(i) ;} }
		
		public string GetStringDataByIndex (int index)
		{
			string res = string.Empty;
			// Any index outside 0 to 11 falls through and yields the empty string.
			switch (index) {
				case 0:
				res = _equipId.ToString();
				break;
				
				case 1:
				res = _name.ToString();
				break;
				
				case 2:
				res = _nameEn.ToString();
				break;
				
				case 3:
				res = _image.ToString();
				break;
				
				case 4:
				res = _category.ToString();
				break;
				
				case 5:
				res = _kind.ToString();
				break;
				
				case 6:
				res = _hp.ToString();
				break;
				
				case 7:
				res = _atk.ToString();
				break;
				
				case 8:
				res = _def.ToString();
				break;
				
				case 9:
				// A bool renders as "True" or "False", which Boolean.TryParse can read back.
				res = _isUnique.ToString();
				break;
				
				case 10:
				res = _effectId.ToString();
				break;
				
				case 11:
				res = _price.ToString();
				break;
				
			}
			return res;
		}
				
		public string GetStringData (string colID)
		{
			string res = string.Empty;
			// Lookup is an exact, case-sensitive match on the field name, and an unknown name
			// returns the empty string.
			switch (colID) {
				case "_equipId":
				res = _equipId.ToString();
				break;
				
				case "_name":
				res = _name.ToString();
				break;
				
				case "_nameEn":
				res = _nameEn.ToString();
				break;
				
				case "_image":
				res = _image.ToString();
				break;
				
				case "_category":
				res = _category.ToString();
				break;
				
				case "_kind":
				res = _kind.ToString();
				break;
				
				case "_hp":
				res = _hp.ToString();
				break;
				
				case "_atk":
				res = _atk.ToString();
				break;
				
				case "_def":
				res = _def.ToString();
				break;
				
				case "_isUnique":
				res = _isUnique.ToString();
				break;
				
				case "_effectId":
				res = _effectId.ToString();
				break;
				
				case "_price":
				res = _price.ToString();
				break;
				
			}
			return res;
		}

		public override string ToString()
		{
			// Produces "{_equipId : 5} {_name : Sword} ..." with every field in column order and a
			// trailing space.
			string res = string.Empty;
			res += "{_equipId : " + _equipId.ToString() + "} ";
			res += "{_name : " + _name.ToString() + "} ";
			res += "{_nameEn : " + _nameEn.ToString() + "} ";
			res += "{_image : " + _image.ToString() + "} ";
			res += "{_category : " + _category.ToString() + "} ";
			res += "{_kind : " + _kind.ToString() + "} ";
			res += "{_hp : " + _hp.ToString() + "} ";
			res += "{_atk : " + _atk.ToString() + "} ";
			res += "{_def : " + _def.ToString() + "} ";
			res += "{_isUnique : " + _isUnique.ToString() + "} ";
			res += "{_effectId : " + _effectId.ToString() + "} ";
			res += "{_price : " + _price.ToString() + "} ";
			return res;
		}
	}

}; // namespace Google2u
