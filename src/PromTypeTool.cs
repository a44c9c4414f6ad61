/*
 * Sums PromType-keyed counts: merges several dictionaries into a new one, or adds one value into
 * an existing dictionary in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PromTypeTool
{

	public static Dictionary<PromType, int> CombinePromMap(params Dictionary<PromType, int>[] promDics)
	{
		var allPromVVDic = new Dictionary<PromType, int>();
		int promDicsLen = promDics.Length;
		int i;
		for (i = 0; i < promDicsLen; i++)
		{
			var promVVDic = promDics[i];
			foreach (var kvp in promVVDic)
			{
				// Repeated keys add up, so {A:2} and {A:3} yield {A:5}.
				if (allPromVVDic.ContainsKey(kvp.Key))
				{
					allPromVVDic[kvp.Key] += kvp.Value;
				}
				else
				{
					allPromVVDic.Add(kvp.Key, kvp.Value);
				}
			}
		}
		return allPromVVDic;
	}

	public static Dictionary<PromType, int> AddPutPromDict(Dictionary<PromType, int> dict, PromType promTy, int promVal)
	{
		// Null input comes back null; no dictionary is created.
		if (dict == null) return dict;
		if (dict.ContainsKey(promTy))
		{
			dict[promTy] += promVal;
		}
		else
		{
			dict.Add(promTy, promVal);
		}
		return dict;
	}
}
