/*
 * Holds one row of the ActiveSkill sheet as typed fields parsed from strings in the constructor.
 * It gives them back as strings by column index, by column name, or as one debug string. Numeric
 * cells are parsed with the invariant culture and NumberStyles.Any; a cell that fails is logged
 * and left at its default value, so a row is still built. Index and name lookups cover the same
 * nine columns in the same order, and both return an empty string for anything they don't
 * recognise.
 */
namespace Google2u
{
	using System;
	using System.Globalization;
	using UnityEngine;

    /// <summary>
    /// ActiveSkill Row class
    /// </summary>
	[Serializable]
	public class ActiveSkillDBRow : IGoogle2uRow
	{
		// skillId
		public int _skillId;
		// name
		public string _name;
		// nameEn
		public string _nameEn;
		// effectImage
		public int _effectImage;
		// value
		public float _value;
		// activeTurn
		public int _activeTurn;
		// range
		public int _range;
		// buffType
		public int _buffType;
		// effectTurn
		public int _effectTurn;

		/// <summary>
		/// Constructor
		/// </summary>
		public ActiveSkillDBRow( string __id , string __skillId , string __name , string __nameEn , string __effectImage , string __value , string __activeTurn , string __range , string __buffType , string __effectTurn )
		{
			// skillId
			int out_skillId;
			// NumberStyles.Any admits signs, white space, thousands separators and a decimal
			// point. So "1,200" parses to 1200 and "3.0" to 3, but "3.5" fails for an int and
			// _skillId stays 0.
			if (int.TryParse(__skillId, NumberStyles.Any, CultureInfo.InvariantCulture, out out_skillId)) {
				_skillId = out_skillId;
				} else {
					Debug.LogError( "Failed To Convert _skillId string: " + __skillId + " to int" );
					} 

			// name
			_name = __name.Trim();

			// nameEn
			_nameEn = __nameEn.Trim();

			// effectImage
			int out_effectImage;
			if (int.TryParse(__effectImage, NumberStyles.Any, CultureInfo.InvariantCulture, out out_effectImage)) {
				_effectImage = out_effectImage;
				} else {
					Debug.LogError( "Failed To Convert _effectImage string: " + __effectImage + " to int" );
					} 

			// value
			float out_value;
			// Parsed with the invariant culture, so "0.5" reads as 0.5 on any device locale. A
			// comma decimal such as "0,5" is taken as a thousands separator and gives 5.
			if (float.TryParse(__value, NumberStyles.Any, CultureInfo.InvariantCulture, out out_value)) {
				_value = out_value;
				} else {
					Debug.LogError( "Failed To Convert _value string: " + __value + " to float" );
					} 

			// activeTurn
			int out_activeTurn;
			if (int.TryParse(__activeTurn, NumberStyles.Any, CultureInfo.InvariantCulture, out out_activeTurn)) {
				_activeTurn = out_activeTurn;
				} else {
					Debug.LogError( "Failed To Convert _activeTurn string: " + __activeTurn + " to int" );
					} 

			// range
			int out_range;
			if (int.TryParse(__range, NumberStyles.Any, CultureInfo.InvariantCulture, out out_range)) {
				_range = out_range;
				} else {
					Debug.LogError( "Failed To Convert _range string: " + __range + " to int" );
					} 

			// buffType
			int out_buffType;
			if (int.TryParse(__buffType, NumberStyles.Any, CultureInfo.InvariantCulture, out out_buffType)) {
				_buffType = out_buffType;
				} else {
					Debug.LogError( "Failed To Convert _buffType string: " + __buffType + " to int" );
					} 

			// effectTurn
			int out_effectTurn;
			if (int.TryParse(__effectTurn, NumberStyles.Any, CultureInfo.InvariantCulture, out out_effectTurn)) {
				_effectTurn = out_effectTurn;
				} else {
					Debug.LogError( "Failed To Convert _effectTurn string: " + __effectTurn + " to int" );
					} 

		}


		// number of Column
		public int Length { get { return 9; } }

		// return value by index
		public string this[int i]{
			// A thin alias for GetStringDataByIndex, so row[4] and GetStringDataByIndex(4) both
			// return _value as text.
			get {
				return GetStringDataByIndex(i);
			}
		}


		// get string value by index
		public string GetStringDataByIndex( int index )
		{
			// Starts empty, so an index outside 0 to 8, such as 9 or -1, returns "" instead of
			// throwing.
			string data = string.Empty;
			switch( index) {
			case 0:
				data = _skillId.ToString();
				break;
			case 1:
				data = _name.ToString();
				break;
			case 2:
				data = _nameEn.ToString();
				break;
			case 3:
				data = _effectImage.ToString();
				break;
			case 4:
				// float.ToString uses the current culture, unlike the invariant-culture parse in
				// the constructor, so this text can differ by locale.
				data = _value.ToString();
				break;
			case 5:
				data = _activeTurn.ToString();
				break;
			case 6:
				data = _range.ToString();
				break;
			case 7:
				data = _buffType.ToString();
				break;
			case 8:
				data = _effectTurn.ToString();
				break;
			}
			return data;
		}

		// get string value by Column id
		public string GetStringData(string colID)
		{
			string data = string.Empty;
			// Keys are the field names with their leading underscore, matched case-sensitively;
			// "skillId" or "_SkillId" falls through and returns "".
			switch( colID) {
			case "_skillId":
				data = _skillId.ToString();
				break;
			case "_name":
				data = _name.ToString();
				break;
			case "_nameEn":
				data = _nameEn.ToString();
				break;
			case "_effectImage":
				data = _effectImage.ToString();
				break;
			case "_value":
				data = _value.ToString();
				break;
			case "_activeTurn":
				data = _activeTurn.ToString();
				break;
			case "_range":
				data = _range.ToString();
				break;
			case "_buffType":
				data = _buffType.ToString();
				break;
			case "_effectTurn":
				data = _effectTurn.ToString();
				break;
			}
			return data;
		}

        public override string ToString()
        {
            // Each column appends a "{_name : value} " segment in column order, so the finished
            // string ends with a space.
            string _str = string.Empty;

            // skillId
			_str += "{_skillId : " + _skillId.ToString() + "} ";

			// name
			_str += "{_name : " + _name.ToString() + "} ";

			// nameEn
			_str += "{_nameEn : " + _nameEn.ToString() + "} ";

			// effectImage
			_str += "{_effectImage : " + _effectImage.ToString() + "} ";

			// value
			_str += "{_value : " + _value.ToString() + "} ";

			// activeTurn
			_str += "{_activeTurn : " + _activeTurn.ToString() + "} ";

			// range
			_str += "{_range : " + _range.ToString() + "} ";

			// buffType
			_str += "{_buffType : " + _buffType.ToString() + "} ";

			// effectTurn
			_str += "{_effectTurn : " + _effectTurn.ToString() + "} ";

			return _str;
        }
	}
}
