/*
 * Keeps the level thresholds: each row comes from the first three cells, and GeneralDB reads them
 * for levels.
 */
using System.Collections.Generic;

namespace Google2u
{
public class LvDB : Google2uComponentBase, IGoogle2uDB
{
	public List<LvDBRow> Rows = new List<LvDBRow>();

	public override void AddRowGeneric(List<string> input)
	{
		Rows.Add(new LvDBRow(input[0], input[1], input[2]));
	}

	public override void Clear()
	{
		Rows.Clear();
	}
}
}
