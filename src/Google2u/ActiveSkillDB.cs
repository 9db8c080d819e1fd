/*
 * Keeps the active-skill sheet as typed rows: AddRowGeneric builds one row from the first ten
 * cells, and a shorter line throws.
 */
using System.Collections.Generic;

namespace Google2u
{
public class ActiveSkillDB : Google2uComponentBase, IGoogle2uDB
{
	public List<ActiveSkillDBRow> Rows = new List<ActiveSkillDBRow>();

	public override void AddRowGeneric(List<string> input)
	{
		Rows.Add(new ActiveSkillDBRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7], input[8], input[9]));
	}

	public override void Clear()
	{
		Rows.Clear();
	}
}
}
