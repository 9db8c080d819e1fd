/*
 * Turns one player row into typed fields. The row arrives as an id followed by sixteen string
 * cells. Scalar numbers are parsed with the invariant culture, text cells are trimmed, and two
 * comma-separated cells become integer lists. A conversion failure is logged and leaves 0 in
 * place, so the row is always built. The indexer, GetStringDataByIndex, and GetStringData read the
 * fields back as strings in one shared column order, and Length reports that order as sixteen
 * columns.
 */
namespace Google2u
{
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


[Serializable]
public class PlayerDBRow: IGoogle2uRow
{
	public int _playerId;
	public string _name;
	public string _nameEn;
	public string _image;
	public int _initialExp;
	public int _hirePrice;
	public int _strength;
	public int _hp;
	public int _lastHp;
	public int _atk;
	public int _lastAtk;
	public int _def;
	public int _lastDef;
	public List<int> _jobIds;
	public List<int> _jobLvs;
	public int _needRebirthNum;
	
	static Dictionary<string, int> dc; 
	
	public PlayerDBRow( string __id, string __playerId, string __name, string __nameEn, string __image, string __initialExp, string __hirePrice, string __strength, string __hp, string __lastHp, string __atk, string __lastAtk, string __def, string __lastDef, string __jobIds, string __jobLvs, string __needRebirthNum )
	{
		// Only these two fields are lists, and they are created first so they are non-null even
		// for empty cells.
		_jobIds = new List<int>();
		_jobLvs = new List<int>();
		// A failed parse leaves the field at 0. With NumberStyles.Any, a cell like " 1,500 "
		// parses to 1500.
		if( int.TryParse( __playerId , NumberStyles.Any, CultureInfo.InvariantCulture,  out _playerId ) == false )
		{
			Debug.LogError("Failed To Convert _playerId string: " + __playerId + " to int" ); 
		}
		// The text arguments are trimmed directly, so they must not be null.
		_name = __name.Trim();
		_nameEn = __nameEn.Trim();
		_image = __image.Trim();
		if( int.TryParse( __initialExp , NumberStyles.Any, CultureInfo.InvariantCulture,  out _initialExp ) == false )
		{
			Debug.LogError("Failed To Convert _initialExp string: " + __initialExp + " to int" ); 
		}
		if( int.TryParse( __hirePrice , NumberStyles.Any, CultureInfo.InvariantCulture,  out _hirePrice ) == false )
		{
			Debug.LogError("Failed To Convert _hirePrice string: " + __hirePrice + " to int" ); 
		}
		if( int.TryParse( __strength , NumberStyles.Any, CultureInfo.InvariantCulture,  out _strength ) == false )
		{
			Debug.LogError("Failed To Convert _strength string: " + __strength + " to int" ); 
		}
		if( int.TryParse( __hp , NumberStyles.Any, CultureInfo.InvariantCulture,  out _hp ) == false )
		{
			Debug.LogError("Failed To Convert _hp string: " + __hp + " to int" ); 
		}
		if( int.TryParse( __lastHp , NumberStyles.Any, CultureInfo.InvariantCulture,  out _lastHp ) == false )
		{
			Debug.LogError("Failed To Convert _lastHp string: " + __lastHp + " to int" ); 
		}
		if( int.TryParse( __atk , NumberStyles.Any, CultureInfo.InvariantCulture,  out _atk ) == false )
		{
			Debug.LogError("Failed To Convert _atk string: " + __atk + " to int" ); 
		}
		if( int.TryParse( __lastAtk , NumberStyles.Any, CultureInfo.InvariantCulture,  out _lastAtk ) == false )
		{
			Debug.LogError("Failed To Convert _lastAtk string: " + __lastAtk + " to int" ); 
		}
		if( int.TryParse( __def , NumberStyles.Any, CultureInfo.InvariantCulture,  out _def ) == false )
		{
			Debug.LogError("Failed To Convert _def string: " + __def + " to int" ); 
		}
		if( int.TryParse( __lastDef , NumberStyles.Any, CultureInfo.InvariantCulture,  out _lastDef ) == false )
		{
			Debug.LogError("Failed To Convert _lastDef string: " + __lastDef + " to int" ); 
		}
		// Splits on commas and drops empty pieces, so "2,,4" gives [2,4] and an empty cell gives
		// an empty list. Each piece is parsed on its own, so a thousands separator inside a number
		// splits it: "1,500" gives [1,500].
		string[] __jobIds_ary = __jobIds.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		int _jobIds_int = 0;
		for( int index = 0 ; index < __jobIds_ary.Length; index++ ) 
		{
			if( int.TryParse( __jobIds_ary[index] , NumberStyles.Any, CultureInfo.InvariantCulture,  out _jobIds_int ) == true )
			{
				_jobIds.Add(_jobIds_int);
			}
			else
			{ 
				// Storing 0 for a bad piece keeps the list length equal to the number of non-empty
				// pieces: "2,x,4" gives [2,0,4].
				_jobIds.Add(0); 
				Debug.LogError("Failed To Convert _jobIds string: " + __jobIds_ary[index] + " to int" ); 
			}
		}
		// Parsed with the same rules as _jobIds. The two lists are built independently, so nothing
		// here makes their lengths agree.
		string[] __jobLvs_ary = __jobLvs.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		int _jobLvs_int = 0;
		for( int index = 0 ; index < __jobLvs_ary.Length; index++ ) 
		{
			if( int.TryParse( __jobLvs_ary[index] , NumberStyles.Any, CultureInfo.InvariantCulture,  out _jobLvs_int ) == true )
			{
				_jobLvs.Add(_jobLvs_int);
			}
			else
			{ 
				_jobLvs.Add(0); 
				Debug.LogError("Failed To Convert _jobLvs string: " + __jobLvs_ary[index] + " to int" ); 
			}
		}
		// Parsed last, after both lists; a failure leaves 0 like the other scalar fields.
		if( int.TryParse( __needRebirthNum , NumberStyles.Any, CultureInfo.InvariantCulture,  out _needRebirthNum ) == false )
		{
			Debug.LogError("Failed To Convert _needRebirthNum string: " + __needRebirthNum + " to int" ); 
		}
	}
	
	public int Length 
	{
		// Matches indices 0 to 15 in GetStringDataByIndex.
		get{ return 16; }
	}
	
	public string this[int i]
	{
		get { return GetStringDataByIndex(i); }
	}

	public string GetStringDataByIndex(int index)
	{
		string ret = string.Empty;
		// Order matches the constructor's parameters after the id. An index outside 0 to 15
		// returns an empty string.
		switch (index)
		{
				case 0:
					ret = _playerId.ToString();
					break;
				case 1:
					ret = _name.ToString();
					break;
				case 2:
					ret = _nameEn.ToString();
					break;
				case 3:
					ret = _image.ToString();
					break;
				case 4:
					ret = _initialExp.ToString();
					break;
				case 5:
					ret = _hirePrice.ToString();
					break;
				case 6:
					ret = _strength.ToString();
					break;
				case 7:
					ret = _hp.ToString();
					break;
				case 8:
					ret = _lastHp.ToString();
					break;
				case 9:
					ret = _atk.ToString();
					break;
				case 10:
					ret = _lastAtk.ToString();
					break;
				case 11:
					ret = _def.ToString();
					break;
				case 12:
					ret = _lastDef.ToString();
					break;
				case 13:
					ret = _jobIds.ToString();
					break;
				case 14:
					ret = _jobLvs.ToString();
					break;
				case 15:
					ret = _needRebirthNum.ToString();
					break;
		}
		return ret;
	}
	
	public string GetStringData(string colID)
	{
		string ret = string.Empty;
		// Keys are the field names exactly as declared. Any other string, including one differing
		// only in letter case, returns an empty string.
		switch (colID)
		{
					case "_playerId":
						ret = _playerId.ToString();
						break;
					case "_name":
						ret = _name.ToString();
						break;
					case "_nameEn":
						ret = _nameEn.ToString();
						break;
					case "_image":
						ret = _image.ToString();
						break;
					case "_initialExp":
						ret = _initialExp.ToString();
						break;
					case "_hirePrice":
						ret = _hirePrice.ToString();
						break;
					case "_strength":
						ret = _strength.ToString();
						break;
					case "_hp":
						ret = _hp.ToString();
						break;
					case "_lastHp":
						ret = _lastHp.ToString();
						break;
					case "_atk":
						ret = _atk.ToString();
						break;
					case "_lastAtk":
						ret = _lastAtk.ToString();
						break;
					case "_def":
						ret = _def.ToString();
						break;
					case "_lastDef":
						ret = _lastDef.ToString();
						break;
					case "_jobIds":
						ret = _jobIds.ToString();
						break;
					case "_jobLvs":
						ret = _jobLvs.ToString();
						break;
					case "_needRebirthNum":
						ret = _needRebirthNum.ToString();
						break;
		}
		return ret;
	}
	
	

	public override string ToString ()
	{
		// Builds "{name : value} " blocks in column order, each followed by a space.
		string ret = string.Empty;
					ret += "{_playerId : " + _playerId.ToString() + "} ";
					ret += "{_name : " + _name.ToString() + "} ";
					ret += "{_nameEn : " + _nameEn.ToString() + "} ";
					ret += "{_image : " + _image.ToString() + "} ";
					ret += "{_initialExp : " + _initialExp.ToString() + "} ";
					ret += "{_hirePrice : " + _hirePrice.ToString() + "} ";
					ret += "{_strength : " + _strength.ToString() + "} ";
					ret += "{_hp : " + _hp.ToString() + "} ";
					ret += "{_lastHp : " + _lastHp.ToString() + "} ";
					ret += "{_atk : " + _atk.ToString() + "} ";
					ret += "{_lastAtk : " + _lastAtk.ToString() + "} ";
					ret += "{_def : " + _def.ToString() + "} ";
					ret += "{_lastDef : " + _lastDef.ToString() + "} ";
					ret += "{_jobIds : " + _jobIds.ToString() + "} ";
					ret += "{_jobLvs : " + _jobLvs.ToString() + "} ";
					ret += "{_needRebirthNum : " + _needRebirthNum.ToString() + "} ";
		return ret;
	}
}

}	// namespace Google2u
