/*
 * Gathers DoubleResult entries into one test result; its text joins their strings with single
 * spaces, and it succeeds only if each entry succeeds.
 */
using System.Collections.Generic;
using draviTra;

internal class CompositeResult: InordeTixResult
{
	List<DoubleResult> results;

	public CompositeResult()
	{
		results = new List<DoubleResult>();
	}

	public override string ToString()
	{
		string str = "";
		for (int i = 0; i < results.Count; i++)
		{
			if (i > 0)
				str += " ";
			str += results[i].ToString();
		}

		return str;
	}

	virtual public void Add(DoubleResult res)
	{
		results.Add(res);
	}

	virtual public bool Success()
	{
		bool succ = true;
		// With no entries the loop never runs, so success stays true.
		for (int i = 0; i < results.Count; i++)
		{
			succ = succ && results[i].Success();
		}

		return succ;
	}
}
