/*
 * Holds a small table of passive-skill rows whose cells arrive as strings. PassiveSkillDBRow
 * converts one row's cells into typed fields, logs any number that fails to parse, and reads the
 * fields back as strings by column index or column name. PassiveSkillDB collects rows in arrival
 * order through AddRowGeneric. Its lookups use a rowIds value directly as the list index, so rows
 * must be added in the order the enumeration lists them.
 */
namespace Google2u
{
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


[Serializable]
public class PassiveSkillDBRow: IGoogle2uRow
{
	public int _skillId;
	public string _name;
	public string _image;
	public int _effectId;
	
	public PassiveSkillDBRow( string __id, string __skillId, string __name, string __image, string __effectId )
	{
		// A failed TryParse sets the field to 0, so the row is still built. NumberStyles.Any with
		// the invariant culture also accepts forms such as " 12 " or "1,000", which gives 1000.
		if( int.TryParse( __skillId , NumberStyles.Any, CultureInfo.InvariantCulture,  out _skillId ) == false )
		{
			Debug.LogError("Failed To Convert _skillId string: " + __skillId + " to int" ); 
		}
		// Trim is called directly on the argument, so each string argument must be non-null.
		_name = __name.Trim();
		_image = __image.Trim();
		if( int.TryParse( __effectId , NumberStyles.Any, CultureInfo.InvariantCulture,  out _effectId ) == false )
		{
			Debug.LogError("Failed To Convert _effectId string: " + __effectId + " to int" ); 
		}
	}
	
	public int Length 
	{
		// Matches indices 0 to 3 in GetStringDataByIndex.
		get{ return 4; }
	}
	
	public string this[int i]
	{
		get { return GetStringDataByIndex(i); }
	}

	public string GetStringDataByIndex(int index)
	{
		string ret = string.Empty;
		// An index outside 0 to 3 falls through and returns an empty string.
		switch (index)
		{
				case 0:
					ret = _skillId.ToString();
					break;
				case 1:
					ret = _name.ToString();
					break;
				case 2:
					ret = _image.ToString();
					break;
				case 3:
					ret = _effectId.ToString();
					break;
		}
		return ret;
	}
	
	public string GetStringData(string colID)
	{
		string ret = string.Empty;
		// Names must match the field names exactly, underscore included. An unknown name returns
		// an empty string.
		switch (colID)
		{
					case "_skillId":
						ret = _skillId.ToString();
						break;
					case "_name":
						ret = _name.ToString();
						break;
					case "_image":
						ret = _image.ToString();
						break;
					case "_effectId":
						ret = _effectId.ToString();
						break;
		}
		return ret;
	}
	
	

	public override string ToString ()
	{
		string ret = string.Empty;
					ret += "{_skillId : " + _skillId.ToString() + "} ";
					ret += "{_name : " + _name.ToString() + "} ";
					ret += "{_image : " + _image.ToString() + "} ";
					ret += "{_effectId : " + _effectId.ToString() + "} ";
		return ret;
	}
}
	
public class PassiveSkillDB: Google2uComponentBase, IGoogle2uDB
{
	
	public enum rowIds: int
	{
					ID_1 = 0 ,
					ID_2 = 1 ,
					ID_3 = 2 ,
	}
	
	public string[] rowNames = new string[] {
				"ID_1",
				"ID_2",
				"ID_3",
	};
	
	public List<PassiveSkillDBRow> Rows = new List<PassiveSkillDBRow>();
	
	public PassiveSkillDB(){}
	
	public override void AddRowGeneric(List<string> input)
	{
		// input needs at least five entries, in the constructor's parameter order. With fewer, the
		// list indexer throws.
		Rows.Add( new PassiveSkillDBRow (
				input[0],
				input[1],
				input[2],
				input[3],
				input[4]
		));
	}
	
	public override void Clear()
	{
		Rows.Clear();
	}
	
	public IGoogle2uRow GetGenRow(string in_RowString)
	{
		IGoogle2uRow ret = null;
		try
		{
			// "ID_2" parses to 1 and gives Rows[1]. An unknown name, a null string, or an index
			// past the end of Rows each raises an exception derived from ArgumentException, so all
			// three are logged here and null is returned.
			ret = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}
		catch( System.ArgumentException )
		{
			Debug.LogError( System.String.Format("{0} is not a member of the rowIds enumeration.", in_RowString) );
		}	

		return ret;
	}
	
	public IGoogle2uRow GetGenRow(rowIds in_RowID)
	{
		IGoogle2uRow ret = null;
		try
		{
			ret = Rows[(int)in_RowID];
		}
		catch( System.ArgumentOutOfRangeException err)
		{
			Debug.LogError( System.String.Format("{0}{1}", in_RowID , " not found: " + err.Message ) );
		}
		return ret;
	}
	
	public PassiveSkillDBRow GetRow(rowIds in_RowID)
	{
		PassiveSkillDBRow ret = null;
		try
		{
			ret = Rows[(int)in_RowID];
		}
		catch( System.ArgumentOutOfRangeException err)
		{
			Debug.LogError( System.String.Format("{0}{1}", in_RowID , " not found: " + err.Message ) );
		}
		return ret;
	}
	
	public PassiveSkillDBRow GetRow(string in_RowString)
	{
		PassiveSkillDBRow ret = null;
		try
		{
			ret = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
		}
		catch( System.ArgumentException )
		{
			Debug.LogError( System.String.Format("{0} is not a member of the rowIds enumeration.", in_RowString) );
		}	

		return ret;
	}
	
	

	
}
	
}	// namespace Google2u
