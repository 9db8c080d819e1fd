/*
 * Turns one place row into typed fields: integers, trimmed strings, a boolean, and four integer
 * lists read from comma-separated cells. The row arrives as an id followed by fifteen string
 * cells. A failed conversion is logged and leaves a default of 0 or false, so one bad cell never
 * stops the row from being built. The row is read back through the indexer, GetStringDataByIndex,
 * or GetStringData by column name. All three share the constructor's column order, and Length
 * reports fifteen columns.
 */
namespace Google2u
{
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


[Serializable]
public class PlaceDBRow: IGoogle2uRow
{
	public int _placeId;
	public int _openPlaceId;
	public int _autoProceedPlaceId;
	public int _power;
	public string _name;
	public string _nameEn;
	public string _background;
	public string _bgm;
	public List<int> _enemies;
	public List<int> _boss;
	public int _findableStart;
	public int _findableEnd;
	public bool _isTown;
	public List<int> _purchaseEquipIds;
	public List<int> _hirePlayerIds;
	
	static Dictionary<string, int> db; 
	
	public PlaceDBRow( string __id, string __placeId, string __openPlaceId, string __autoProceedPlaceId, string __power, string __name, string __nameEn, string __background, string __bgm, string __enemies, string __boss, string __findableStart, string __findableEnd, string __isTown, string __purchaseEquipIds, string __hirePlayerIds )
	{
		// The lists are created before any parsing, so each list field is non-null and simply
		// empty when its cell holds no entries.
		_enemies = new List<int>();
		_boss = new List<int>();
		_purchaseEquipIds = new List<int>();
		_hirePlayerIds = new List<int>();
		// On failure TryParse leaves the field at 0. NumberStyles.Any allows surrounding spaces,
		// signs, and thousands separators, so "1,200" gives 1200 here.
		if( int.TryParse( __placeId , NumberStyles.Any, CultureInfo.InvariantCulture,  out _placeId ) == false )
		{
			Debug.LogError("Failed To Convert _placeId string: " + __placeId + " to int" ); 
		}
		if( int.TryParse( __openPlaceId , NumberStyles.Any, CultureInfo.InvariantCulture,  out _openPlaceId ) == false )
		{
			Debug.LogError("Failed To Convert _openPlaceId string: " + __openPlaceId + " to int" ); 
		}
		if( int.TryParse( __autoProceedPlaceId , NumberStyles.Any, CultureInfo.InvariantCulture,  out _autoProceedPlaceId ) == false )
		{
			Debug.LogError("Failed To Convert _autoProceedPlaceId string: " + __autoProceedPlaceId + " to int" ); 
		}
		if( int.TryParse( __power , NumberStyles.Any, CultureInfo.InvariantCulture,  out _power ) == false )
		{
			Debug.LogError("Failed To Convert _power string: " + __power + " to int" ); 
		}
		// Trim and, further down, Split are called directly on the arguments, so every string
		// argument must be non-null.
		_name = __name.Trim();
		_nameEn = __nameEn.Trim();
		_background = __background.Trim();
		_bgm = __bgm.Trim();
		// Splitting on commas and dropping empty pieces turns "3,,5" into [3,5] and an empty cell
		// into an empty list. Because each piece is parsed with NumberStyles.Any, "3, 5" also
		// gives [3,5]. A comma inside a number splits it, so "1,200" becomes [1,200].
		string[] __enemies_ary = __enemies.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		int _enemies_int = 0;
		for( int index = 0 ; index < __enemies_ary.Length; index++ ) 
		{
			if( int.TryParse( __enemies_ary[index] , NumberStyles.Any, CultureInfo.InvariantCulture,  out _enemies_int ) == true )
			{
				_enemies.Add(_enemies_int);
			}
			else
			{ 
				// An unparsable piece is stored as 0 rather than skipped, so "3,x,5" gives [3,0,5]
				// and later entries keep their positions.
				_enemies.Add(0); 
				Debug.LogError("Failed To Convert _enemies string: " + __enemies_ary[index] + " to int" ); 
			}
		}
		// Parsed with the same split-and-fill rules as _enemies.
		string[] __boss_ary = __boss.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		int _boss_int = 0;
		for( int index = 0 ; index < __boss_ary.Length; index++ ) 
		{
			if( int.TryParse( __boss_ary[index] , NumberStyles.Any, CultureInfo.InvariantCulture,  out _boss_int ) == true )
			{
				_boss.Add(_boss_int);
			}
			else
			{ 
				_boss.Add(0); 
				Debug.LogError("Failed To Convert _boss string: " + __boss_ary[index] + " to int" ); 
			}
		}
		if( int.TryParse( __findableStart , NumberStyles.Any, CultureInfo.InvariantCulture,  out _findableStart ) == false )
		{
			Debug.LogError("Failed To Convert _findableStart string: " + __findableStart + " to int" ); 
		}
		if( int.TryParse( __findableEnd , NumberStyles.Any, CultureInfo.InvariantCulture,  out _findableEnd ) == false )
		{
			Debug.LogError("Failed To Convert _findableEnd string: " + __findableEnd + " to int" ); 
		}
		// bool.TryParse accepts "true" or "false" in any letter case, with surrounding whitespace.
		// Anything else, including "1", fails and leaves _isTown false.
		if( bool.TryParse( __isTown , out _isTown) == false )
		{
			Debug.LogError("Failed To Convert _isTown string: " + __isTown + " to bool" ); 
		}
		// Same rules as _enemies: empty pieces are dropped and unparsable pieces become 0.
		string[] __purchaseEquipIds_ary = __purchaseEquipIds.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		int _purchaseEquipIds_int = 0;
		for( int index = 0 ; index < __purchaseEquipIds_ary.Length; index++ ) 
		{
			if( int.TryParse( __purchaseEquipIds_ary[index] , NumberStyles.Any, CultureInfo.InvariantCulture,  out _purchaseEquipIds_int ) == true )
			{
				_purchaseEquipIds.Add(_purchaseEquipIds_int);
			}
			else
			{ 
				_purchaseEquipIds.Add(0); 
				Debug.LogError("Failed To Convert _purchaseEquipIds string: " + __purchaseEquipIds_ary[index] + " to int" ); 
			}
		}
		// Same rules again, so an empty cell yields an empty list.
		string[] __hirePlayerIds_ary = __hirePlayerIds.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		int _hirePlayerIds_int = 0;
		for( int index = 0 ; index < __hirePlayerIds_ary.Length; index++ ) 
		{
			if( int.TryParse( __hirePlayerIds_ary[index] , NumberStyles.Any, CultureInfo.InvariantCulture,  out _hirePlayerIds_int ) == true )
			{
				_hirePlayerIds.Add(_hirePlayerIds_int);
			}
			else
			{ 
				_hirePlayerIds.Add(0); 
				Debug.LogError("Failed To Convert _hirePlayerIds string: " + __hirePlayerIds_ary[index] + " to int" ); 
			}
		}
	}
	
	public int Length 
	{
		// Matches indices 0 to 14 in GetStringDataByIndex.
		get{ return 15; }
	}
	
	public string this[int i]
	{
		get { return GetStringDataByIndex(i); }
	}

	public string GetStringDataByIndex(int index)
	{
		string ret = string.Empty;
		// Indices follow the constructor's parameter order after the id. Any other index falls
		// through and returns an empty string.
		switch (index)
		{
				case 0:
					ret = _placeId.ToString();
					break;
				case 1:
					ret = _openPlaceId.ToString();
					break;
				case 2:
					ret = _autoProceedPlaceId.ToString();
					break;
				case 3:
					ret = _power.ToString();
					break;
				case 4:
					ret = _name.ToString();
					break;
				case 5:
					ret = _nameEn.ToString();
					break;
				case 6:
					ret = _background.ToString();
					break;
				case 7:
					ret = _bgm.ToString();
					break;
				case 8:
					ret = _enemies.ToString();
					break;
				case 9:
					ret = _boss.ToString();
					break;
				case 10:
					ret = _findableStart.ToString();
					break;
				case 11:
					ret = _findableEnd.ToString();
					break;
				case 12:
					ret = _isTown.ToString();
					break;
				case 13:
					ret = _purchaseEquipIds.ToString();
					break;
				case 14:
					ret = _hirePlayerIds.ToString();
					break;
		}
		return ret;
	}
	
	public string GetStringData(string colID)
	{
		string ret = string.Empty;
		// Keys are the exact field names, underscore included. Matching is case-sensitive, and an
		// unknown key returns an empty string.
		switch (colID)
		{
					case "_placeId":
						ret = _placeId.ToString();
						break;
					case "_openPlaceId":
						ret = _openPlaceId.ToString();
						break;
					case "_autoProceedPlaceId":
						ret = _autoProceedPlaceId.ToString();
						break;
					case "_power":
						ret = _power.ToString();
						break;
					case "_name":
						ret = _name.ToString();
						break;
					case "_nameEn":
						ret = _nameEn.ToString();
						break;
					case "_background":
						ret = _background.ToString();
						break;
					case "_bgm":
						ret = _bgm.ToString();
						break;
					case "_enemies":
						ret = _enemies.ToString();
						break;
					case "_boss":
						ret = _boss.ToString();
						break;
					case "_findableStart":
						ret = _findableStart.ToString();
						break;
					case "_findableEnd":
						ret = _findableEnd.ToString();
						break;
					case "_isTown":
						ret = _isTown.ToString();
						break;
					case "_purchaseEquipIds":
						ret = _purchaseEquipIds.ToString();
						break;
					case "_hirePlayerIds":
						ret = _hirePlayerIds.ToString();
						break;
		}
		return ret;
	}
	
	

	public override string ToString ()
	{
		// Appends one "{name : value} " block per column in column order, so the result ends with
		// a trailing space.
		string ret = string.Empty;
					ret += "{_placeId : " + _placeId.ToString() + "} ";
					ret += "{_openPlaceId : " + _openPlaceId.ToString() + "} ";
					ret += "{_autoProceedPlaceId : " + _autoProceedPlaceId.ToString() + "} ";
					ret += "{_power : " + _power.ToString() + "} ";
					ret += "{_name : " + _name.ToString() + "} ";
					ret += "{_nameEn : " + _nameEn.ToString() + "} ";
					ret += "{_background : " + _background.ToString() + "} ";
					ret += "{_bgm : " + _bgm.ToString() + "} ";
					ret += "{_enemies : " + _enemies.ToString() + "} ";
					ret += "{_boss : " + _boss.ToString() + "} ";
					ret += "{_findableStart : " + _findableStart.ToString() + "} ";
					ret += "{_findableEnd : " + _findableEnd.ToString() + "} ";
					ret += "{_isTown : " + _isTown.ToString() + "} ";
					ret += "{_purchaseEquipIds : " + _purchaseEquipIds.ToString() + "} ";
					ret += "{_hirePlayerIds : " + _hirePlayerIds.ToString() + "} ";
		return ret;
	}
}

}	// namespace Google2u
