/*
 * Holds one enemy record built from a row of text cells. The constructor parses each cell into a
 * typed field, and the lookup members turn those fields back into strings. Columns are read by
 * position 0 to 11 through the indexer and GetStringDataByIndex, or by exact field name through
 * GetStringData. Both routes read the same fields in the same order. A cell that fails to parse
 * only logs an error, so the field keeps its default and construction still succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

namespace Google2u
{
	/// <summary>
	/// Every index lookup uses the field order below as its column order: _enemyId is 0 and _scaleY
	/// is 11.
	/// </summary>
	[System.Serializable]
	public class EnemyDBRow : IGoogle2uRow
	{
		// Varables
		public int _enemyId;
		public int _skillId;
		public string _name;
		public string _nameEn;
		public string _image;
		public int _exp;
		public int _money;
		public int _hp;
		public int _atk;
		public int _def;
		public float _scaleX;
		public float _scaleY;
		
		private static Dictionary<string, int> fieldIndexMap;

		//Constructor
		public EnemyDBRow( string __id, string __enemyId, string __skillId, string __name, string __nameEn, string __image, string __exp, string __money, string __hp, string __atk, string __def, string __scaleX, string __scaleY)
		{
			int num0;
			// NumberStyles.Any with the invariant culture accepts signs, thousands separators, a
			// decimal point and an exponent, so "1,200" gives 1200. A value past Int32 range, such
			// as "3000000000", fails, logs an error and leaves _enemyId at 0.
			if(Int32.TryParse(__enemyId, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num0))
				this._enemyId = num0; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _enemyId string: " + __enemyId + " to int");
			int num1;
			if(Int32.TryParse(__skillId, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num1))
				this._skillId = num1; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _skillId string: " + __skillId + " to int");
			//Direct Copy
			this._name = __name.Trim();
			//Direct Copy
			this._nameEn = __nameEn.Trim();
			//Direct Copy
			this._image = __image.Trim();
			int num5;
			if(Int32.TryParse(__exp, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num5))
				this._exp = num5; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _exp string: " + __exp + " to int");
			int num6;
			if(Int32.TryParse(__money, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num6))
				this._money = num6; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _money string: " + __money + " to int");
			int num7;
			if(Int32.TryParse(__hp, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num7))
				this._hp = num7; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _hp string: " + __hp + " to int");
			int num8;
			if(Int32.TryParse(__atk, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num8))
				this._atk = num8; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _atk string: " + __atk + " to int");
			int num9;
			if(Int32.TryParse(__def, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num9))
				this._def = num9; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _def string: " + __def + " to int");
			float num10;
			// Scale parses with the invariant culture, so "1.5" is read as one and a half whatever
			// the machine's culture. A failed cell leaves the scale at 0.
			if(float.TryParse(__scaleX, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num10))
				this._scaleX = num10; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _scaleX string: " + __scaleX + " to float");
			float num11;
			if(float.TryParse(__scaleY, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out num11))
				this._scaleY = num11; 
			else
				UnityEngine.Debug.LogError("Failed To Convert _scaleY string: " + __scaleY + " to float");
		}

		/// <summary>
		/// Fixed at 12 to match the twelve cases in GetStringDataByIndex, so both must change
		/// together when a column is added.
		/// </summary>
		public int Length{get{ return 12 ;}}
		public string this[int i]{ get{ return GetStringDataByIndex(i) ;} }
		
		public string GetStringDataByIndex (int index)
		{
			string res = string.Empty;
			// An index outside 0 to 11 matches no case and returns the empty string instead of
			// throwing.
			switch (index) {
				case 0:
				res = _enemyId.ToString();
				break;
				
				case 1:
				res = _skillId.ToString();
				break;
				
				case 2:
				res = _name.ToString();
				break;
				
				case 3:
				res = _nameEn.ToString();
				break;
				
				case 4:
				res = _image.ToString();
				break;
				
				case 5:
				res = _exp.ToString();
				break;
				
				case 6:
				res = _money.ToString();
				break;
				
				case 7:
				res = _hp.ToString();
				break;
				
				case 8:
				res = _atk.ToString();
				break;
				
				case 9:
				res = _def.ToString();
				break;
				
				case 10:
				// Float text here follows the current thread culture, unlike the invariant parse
				// in the constructor, so 1.5 can come back as "1,5".
				res = _scaleX.ToString();
				break;
				
				case 11:
				res = _scaleY.ToString();
				break;
				
			}
			return res;
		}
				
		public string GetStringData (string colID)
		{
			string res = string.Empty;
			// Keys are the exact, case-sensitive field names, so "enemyId" or "_EnemyId" returns
			// the empty string.
			switch (colID) {
				case "_enemyId":
				res = _enemyId.ToString();
				break;
				
				case "_skillId":
				res = _skillId.ToString();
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
				
				case "_exp":
				res = _exp.ToString();
				break;
				
				case "_money":
				res = _money.ToString();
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
				
				case "_scaleX":
				res = _scaleX.ToString();
				break;
				
				case "_scaleY":
				res = _scaleY.ToString();
				break;
				
			}
			return res;
		}

		public override string ToString()
		{
			// Builds a debug line such as "{_enemyId : 3} {_skillId : 7} ..." in field order, with
			// a space after each pair.
			string res = string.Empty;
			res += "{_enemyId : " + _enemyId.ToString() + "} ";
			res += "{_skillId : " + _skillId.ToString() + "} ";
			res += "{_name : " + _name.ToString() + "} ";
			res += "{_nameEn : " + _nameEn.ToString() + "} ";
			res += "{_image : " + _image.ToString() + "} ";
			res += "{_exp : " + _exp.ToString() + "} ";
			res += "{_money : " + _money.ToString() + "} ";
			res += "{_hp : " + _hp.ToString() + "} ";
			res += "{_atk : " + _atk.ToString() + "} ";
			res += "{_def : " + _def.ToString() + "} ";
			res += "{_scaleX : " + _scaleX.ToString() + "} ";
			res += "{_scaleY : " + _scaleY.ToString() + "} ";
			return res;
		}
	}

}; // namespace Google2u
