/*
 * Holds one row of the Effect sheet: an ID, a rarity, two flags and ten float modifiers, all
 * parsed from strings in the constructor. A failed parse only logs an error and leaves that field
 * at 0 or false, so construction never stops part way. The row reads back as strings by column
 * position 0 to 13, by field name, or as a combined debug string. Both lookups follow the
 * constructor's column order.
 */
namespace Google2u
{
	using System;
	using System.Globalization;
	using UnityEngine;

    /// <summary>
    /// Effect Row class
    /// </summary>
	[Serializable]
	public class EffectDBRow : IGoogle2uRow
	{
		// effectId
		public int _effectId;
		// rarity
		public int _rarity;
		// isDrop
		public bool _isDrop;
		// isRareEquip
		public bool _isRareEquip;
		// hp
		public float _hp;
		// atk
		public float _atk;
		// def
		public float _def;
		// guard
		public float _guard;
		// evade
		public float _evade;
		// critDmg
		public float _critDmg;
		// critPercent
		public float _critPercent;
		// dropEquip
		public float _dropEquip;
		// dropMoney
		public float _dropMoney;
		// exp
		public float _exp;

		/// <summary>
		/// Constructor
		/// </summary>
		public EffectDBRow( string __id , string __effectId , string __rarity , string __isDrop , string __isRareEquip , string __hp , string __atk , string __def , string __guard , string __evade , string __critDmg , string __critPercent , string __dropEquip , string __dropMoney , string __exp )
		{
			// effectId
			int out_effectId;
			// Under NumberStyles.Any and the invariant culture, "12", "+12" and " 12 " all give
			// 12. "12.7" fails, keeping _effectId at 0.
			if (int.TryParse(__effectId, NumberStyles.Any, CultureInfo.InvariantCulture, out out_effectId)) {
				_effectId = out_effectId;
				} else {
					Debug.LogError( "Failed To Convert _effectId string: " + __effectId + " to int" );
					} 

			// rarity
			int out_rarity;
			// A rarity cell that fails to parse leaves _rarity at 0, which cannot be told apart
			// from a real 0 except through the logged error.
			if (int.TryParse(__rarity, NumberStyles.Any, CultureInfo.InvariantCulture, out out_rarity)) {
				_rarity = out_rarity;
				} else {
					Debug.LogError( "Failed To Convert _rarity string: " + __rarity + " to int" );
					} 

			// isDrop
			bool out_isDrop;
				// bool.TryParse accepts only "True" or "False" in any letter case, with
				// surrounding white space allowed. Sheet values such as "1" or "yes" fail, and the
				// flag stays false.
				if( bool.TryParse( __isDrop , out out_isDrop ) ) {
				_isDrop = out_isDrop;
				} else {
					Debug.LogError( "Failed To Convert _isDrop string: " + __isDrop + " to bool" );
					} 

			// isRareEquip
			bool out_isRareEquip;
				// Same rule as _isDrop: an unparsable cell is logged and _isRareEquip stays false.
				if( bool.TryParse( __isRareEquip , out out_isRareEquip ) ) {
				_isRareEquip = out_isRareEquip;
				} else {
					Debug.LogError( "Failed To Convert _isRareEquip string: " + __isRareEquip + " to bool" );
					} 

			// hp
			float out_hp;
			// The float columns from here to _exp share one pattern. NumberStyles.Any also allows
			// an exponent and parentheses, so "1e-1" gives 0.1 and "(2)" gives -2.
			if (float.TryParse(__hp, NumberStyles.Any, CultureInfo.InvariantCulture, out out_hp)) {
				_hp = out_hp;
				} else {
					Debug.LogError( "Failed To Convert _hp string: " + __hp + " to float" );
					} 

			// atk
			float out_atk;
			if (float.TryParse(__atk, NumberStyles.Any, CultureInfo.InvariantCulture, out out_atk)) {
				_atk = out_atk;
				} else {
					Debug.LogError( "Failed To Convert _atk string: " + __atk + " to float" );
					} 

			// def
			float out_def;
			if (float.TryParse(__def, NumberStyles.Any, CultureInfo.InvariantCulture, out out_def)) {
				_def = out_def;
				} else {
					Debug.LogError( "Failed To Convert _def string: " + __def + " to float" );
					} 

			// guard
			float out_guard;
			if (float.TryParse(__guard, NumberStyles.Any, CultureInfo.InvariantCulture, out out_guard)) {
				_guard = out_guard;
				} else {
					Debug.LogError( "Failed To Convert _guard string: " + __guard + " to float" );
					} 

			// evade
			float out_evade;
			if (float.TryParse(__evade, NumberStyles.Any, CultureInfo.InvariantCulture, out out_evade)) {
				_evade = out_evade;
				} else {
					Debug.LogError( "Failed To Convert _evade string: " + __evade + " to float" );
					} 

			// critDmg
			float out_critDmg;
			if (float.TryParse(__critDmg, NumberStyles.Any, CultureInfo.InvariantCulture, out out_critDmg)) {
				_critDmg = out_critDmg;
				} else {
					Debug.LogError( "Failed To Convert _critDmg string: " + __critDmg + " to float" );
					} 

			// critPercent
			float out_critPercent;
			if (float.TryParse(__critPercent, NumberStyles.Any, CultureInfo.InvariantCulture, out out_critPercent)) {
				_critPercent = out_critPercent;
				} else {
					Debug.LogError( "Failed To Convert _critPercent string: " + __critPercent + " to float" );
					} 

			// dropEquip
			float out_dropEquip;
			// An empty cell is not a number, so "" fails here and _dropEquip stays 0 after the
			// logged error.
			if (float.TryParse(__dropEquip, NumberStyles.Any, CultureInfo.InvariantCulture, out out_dropEquip)) {
				_dropEquip = out_dropEquip;
				} else {
					Debug.LogError( "Failed To Convert _dropEquip string: " + __dropEquip + " to float" );
					} 

			// dropMoney
			float out_dropMoney;
			if (float.TryParse(__dropMoney, NumberStyles.Any, CultureInfo.InvariantCulture, out out_dropMoney)) {
				_dropMoney = out_dropMoney;
				} else {
					Debug.LogError( "Failed To Convert _dropMoney string: " + __dropMoney + " to float" );
					} 

			// exp
			float out_exp;
			if (float.TryParse(__exp, NumberStyles.Any, CultureInfo.InvariantCulture, out out_exp)) {
				_exp = out_exp;
				} else {
					Debug.LogError( "Failed To Convert _exp string: " + __exp + " to float" );
					} 

		}


		// number of Column
		public int Length { get { return 14; } }

		// return value by index
		public string this[int i]{
			get {
				// Forwards to GetStringDataByIndex, so row[13] returns the _exp value as text.
				return GetStringDataByIndex(i);
			}
		}


		// get string value by index
		public string GetStringDataByIndex( int index )
		{
			// An index of 14 or above, or any negative index, matches no case and yields the empty
			// string.
			string data = string.Empty;
			switch( index) {
			case 0:
				data = _effectId.ToString();
				break;
			case 1:
				data = _rarity.ToString();
				break;
			case 2:
				// bool.ToString gives "True" or "False", which bool.TryParse accepts again, so the
				// flag columns round-trip through the constructor.
				data = _isDrop.ToString();
				break;
			case 3:
				data = _isRareEquip.ToString();
				break;
			case 4:
				// Float text follows the current culture, so under a locale with a comma decimal
				// 0.5 prints as "0,5". The invariant-culture constructor would read that back as
				// 5.
				data = _hp.ToString();
				break;
			case 5:
				data = _atk.ToString();
				break;
			case 6:
				data = _def.ToString();
				break;
			case 7:
				data = _guard.ToString();
				break;
			case 8:
				data = _evade.ToString();
				break;
			case 9:
				data = _critDmg.ToString();
				break;
			case 10:
				data = _critPercent.ToString();
				break;
			case 11:
				data = _dropEquip.ToString();
				break;
			case 12:
				data = _dropMoney.ToString();
				break;
			case 13:
				data = _exp.ToString();
				// Index 13 is the last column, matching the Length of 14.
				break;
			}
			return data;
		}

		// get string value by Column id
		public string GetStringData(string colID)
		{
			string data = string.Empty;
			// Matches exact field names including the underscore; an unknown or differently cased
			// name returns "" rather than throwing.
			switch( colID) {
			case "_effectId":
				data = _effectId.ToString();
				break;
			case "_rarity":
				data = _rarity.ToString();
				break;
			case "_isDrop":
				data = _isDrop.ToString();
				break;
			case "_isRareEquip":
				data = _isRareEquip.ToString();
				break;
			case "_hp":
				data = _hp.ToString();
				break;
			case "_atk":
				data = _atk.ToString();
				break;
			case "_def":
				data = _def.ToString();
				break;
			case "_guard":
				data = _guard.ToString();
				break;
			case "_evade":
				data = _evade.ToString();
				break;
			case "_critDmg":
				data = _critDmg.ToString();
				break;
			case "_critPercent":
				data = _critPercent.ToString();
				break;
			case "_dropEquip":
				data = _dropEquip.ToString();
				break;
			case "_dropMoney":
				data = _dropMoney.ToString();
				break;
			case "_exp":
				data = _exp.ToString();
				break;
			}
			return data;
		}

        public override string ToString()
        {
            // Concatenates fourteen "{_field : value} " pieces in column order, and floats use the
            // same current-culture formatting as the lookups.
            string _str = string.Empty;

            // effectId
			_str += "{_effectId : " + _effectId.ToString() + "} ";

			// rarity
			_str += "{_rarity : " + _rarity.ToString() + "} ";

			// isDrop
			_str += "{_isDrop : " + _isDrop.ToString() + "} ";

			// isRareEquip
			_str += "{_isRareEquip : " + _isRareEquip.ToString() + "} ";

			// hp
			_str += "{_hp : " + _hp.ToString() + "} ";

			// atk
			_str += "{_atk : " + _atk.ToString() + "} ";

			// def
			_str += "{_def : " + _def.ToString() + "} ";

			// guard
			_str += "{_guard : " + _guard.ToString() + "} ";

			// evade
			_str += "{_evade : " + _evade.ToString() + "} ";

			// critDmg
			_str += "{_critDmg : " + _critDmg.ToString() + "} ";

			// critPercent
			_str += "{_critPercent : " + _critPercent.ToString() + "} ";

			// dropEquip
			_str += "{_dropEquip : " + _dropEquip.ToString() + "} ";

			// dropMoney
			_str += "{_dropMoney : " + _dropMoney.ToString() + "} ";

			// exp
			_str += "{_exp : " + _exp.ToString() + "} ";

			// The result ends with the trailing space from the last segment.
			return _str;
        }
	}
}
