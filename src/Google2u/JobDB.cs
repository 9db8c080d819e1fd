/*
 * Keeps the job sheet as rows: AddRowGeneric builds one from the first eight cells, and a shorter
 * line throws.
 */
using System.Collections.Generic;

namespace Google2u
{
public class JobDB : Google2uComponentBase, IGoogle2uDB
{
	public List<JobDBRow> Rows = new List<JobDBRow>();

	public override void AddRowGeneric(List<string> input)
	{
		Rows.Add(new JobDBRow(input[0], input[1], input[2], input[3], input[4], input[5], input[6], input[7]));
	}

	public override void Clear()
	{
		Rows.Clear();
	}
}
}
