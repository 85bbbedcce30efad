/*
 * Holds a server reply of named float parameters: TParamReturn carries result, error and
 * TParamData lists of TParamInfo name-value pairs, which ToString joins without separators.
 */
using UnityEngine;
using System.Collections.Generic;

public class TParamInfo
{
	public string name;
	public float  value;

	public override string ToString()
	{
		return string.Format("Name:{0}, Value:{1}", this.name, this.value);
	}
}

public class TParamData
{
	public List<TParamInfo> param;

	public override string ToString()
	{
		string lStr = string.Empty;
		for (int i = 0; i < this.param.Count; ++i)
			lStr += this.param[i].ToString();
		return lStr;
	}
}

public class TParamReturn
{
	public int    result;
	public string error;

	public List<TParamData> content;
}
