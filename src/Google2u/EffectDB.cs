/*
 * Keeps the effect sheet as typed rows: AddRowGeneric builds one row from the first fifteen cells
 * in column order, and Clear empties them.
 */
using System.Collections.Generic;

namespace Google2u
{
public class EffectDB : Google2uComponentBase, IGoogle2uDB
{
	public List<EffectDBRow> Rows = new List<EffectDBRow>();

	public override void AddRowGeneric(List<string> input)
	{
		Rows.Add(new EffectDBRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9], input[10], input[11], input[12], input[13], input[14]));
	}

	public override void Clear()
	{
		Rows.Clear();
	}
}
}
