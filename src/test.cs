/*
 * Experiments on how List and Dictionary share or copy data, plus a routine that pairs slots into
 * rounds. DO and DOT share tempCount and store one list object under two dictionary keys.
 * DoNewList contrasts copying a list with sharing it, and OpenWindow builds rounds of pairs for
 * six slots. The OnGUI button runs DoDicTest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
	/// <summary>
	/// Shared by DO and DOT; each one acts only while this is 0 or 1.
	/// </summary>
	private int tempCount;
	private List<int> tempList = new List<int>();
	private Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();

	private List<tc> tempListT = new List<tc> ();
	private Dictionary<int, List<tc>> dicT = new Dictionary<int, List<tc>> ();

	class tc
	{
		public tc(int n)
		{
			num = n;
		}
		public int num;
	}
	void OnGUI()
	{
		if(GUILayout.Button("1111111111111111111111"))
		{
			DoDicTest();
		}
	}

	void DO()
	{
		if(tempCount == 0)
		{
			tempList = new List<int>();
			tempList.Add(1);
			tempList.Add(2);
			tempList.Add(3);
			dic.Add(0, tempList);
			Debug.Log(dic[0][0]+"|"+ dic[0][1]+"|"+ dic[0][2]);
		}else if(tempCount == 1)
		{
			tempList.Add(3);
			tempList.Add(2);
			tempList.Add(1);
			// tempList is still the object stored under key 0, so both keys now hold 1,2,3,3,2,1.
			dic.Add(1, tempList);
			Debug.Log(dic[0][3]+"|"+ dic[0][4]+"|"+ dic[0][5]);
			Debug.Log(dic[1][3]+"|"+ dic[1][4]+"|"+ dic[1][5]);
		}
		tempCount++;
	}
	private void DoDicTest()
	{
		Dictionary<int, tc> dd = new Dictionary<int, tc> ();
		List<int> ll = new List<int> ();
		for (int i = 0; i < 100000; i++) {
			tc t = new tc (i);
			dd.Add (i, t);
			ll.Add (i);
		}

		for (int i = 0, j = 2; i < j;i++) {
			for (int m = j - i; m > i; m--) {
				
			}
		}


		for (int k = 0; k < 100000;k++) {
			
		}
	}

	void DOT()
	{
		if(tempCount == 0)
		{
			for (int i = 0; i < 3;i++) {
				tc t = new tc (0);
				t.num = i;
				tempListT.Add (t);
			}

			dicT.Add (0, tempListT);
			Debug.Log (dicT [0] [0].num + "|" + dicT [0] [1].num + "|" + dicT [0] [2].num);
		}else if(tempCount == 1)
		{
			for (int i = 0; i < 3;i++) {
				tc t = new tc (0);
				t.num = 3 - i;
				tempListT.Add (t);
			}
			// As in DO, both keys share tempListT, so both logs print 3|2|1.
			dicT.Add (1, tempListT);
			Debug.Log (dicT [0] [3].num + "|" + dicT [0] [4].num + "|" + dicT [0] [5].num);
			Debug.Log (dicT [1] [3].num + "|" + dicT [1] [4].num + "|" + dicT [1] [5].num);
		}
		tempCount++;
	}

	public void OpenWindow()
	{
		int count = 6;//6；0，1，2，3，4,5
		Dictionary<int, List<int>> allDic = new Dictionary<int, List<int>> ();//key从小到大
		Dictionary<int, List<int>> enemyDic = new Dictionary<int, List<int>> ();//key：place；value：enemyInlive

		List<int> enemyAll = new List<int> ();

		// enemyDic starts as a full opponent table, with each slot mapped to every other slot in
		// ascending order; for example, enemyDic[3] = 0,1,2,4,5.
		for (int i = 0; i < count; i++) {
			enemyAll.Add (i);
			for (int j = i+1;j < count;j++)
			{
				if (allDic.ContainsKey (i)) {
					allDic [i].Add (j);
				} else {
					List<int> l = new List<int> ();
					l.Add (j);
					allDic.Add (i, l);
				}

				if (enemyDic.ContainsKey (i)) {
					enemyDic [i].Add (j);
				} else {
					List<int> l = new List<int> ();
					l.Add (j);
					enemyDic.Add (i, l);
				}

				if (enemyDic.ContainsKey (j)) {
					enemyDic [j].Add (i);
				} else {
					List<int> l = new List<int> ();
					l.Add (i);
					enemyDic.Add (j, l);
				}
			}
		}
		// One round per i, five in all: slot 0 meets i+1, then further pairs come from unused
		// opponents, and each pair is removed from enemyDic so it is not picked again. The first
		// round logs 0|1 5|4 3|2.
		for (int i = 0; i < count - 1;i++ )//小块
		{
			List<int> eL = new List<int> ();
			string sss = string.Empty;
			for (int j = 0;j < 3; j++)//大块
			{
				if (j == 0) {
					sss += j + "|" + (i+1);
					eL.Add (j);
					eL.Add (i + 1);
					enemyDic [j].Remove (i + 1);
					enemyDic [i + 1].Remove (j);
				} else {
					// Starts from the highest slot not yet placed this round and takes the last
					// opponent in its list that is also unplaced.
					int rejectFirst = GetTheReject (enemyAll, eL);

					List<int> enemyIL = enemyDic [rejectFirst];
					for (int m = enemyIL.Count - 1; m >= 0;m--)
					{
						int xx = enemyIL [m];
						if (!eL.Contains (xx)) {
							sss += " " + rejectFirst + "|" + xx;
							eL.Add (rejectFirst);
							eL.Add (xx);
							enemyDic [rejectFirst].Remove (xx);
							enemyDic [xx].Remove (rejectFirst);
							break;
						}
					}
				}
			}
			Debug.Log (sss);
		}
	}
	/// <summary>
	/// Returns the last entry of originL that is not in eL, or 0 if all of them are.
	/// </summary>
	private int GetTheReject(List<int> originL, List<int> eL)
	{
		for (int i = originL.Count - 1; i >= 0;i--)
		{
			if (!eL.Contains (originL [i])) {
				return originL [i];
			}
		}
		return 0;
	}

	private void DoNewList()
	{
		List<int> o = new List<int>();
		o.Add (1);
		o.Add (2);
		// Copies the elements, so o still logs 1,2 while l logs 1,3,3.
		List<int> l = new List<int> (o);
		l [1] = 3;
		l.Add (3);
		string aaaa = string.Empty;
		for(int i=0;i<o.Count;i++) {
			aaaa += "| " + o [i].ToString ();
		}
		Debug.Log (aaaa);

		aaaa = string.Empty;
		for(int i=0;i<l.Count;i++) {
			aaaa += "| " + l [i].ToString ();
		}
		Debug.Log (aaaa);

		List<tc> oo = new List<tc>();
		oo.Add (new tc(1));
		oo.Add (new tc (2));

		// The copy shares the tc objects, so setting ll[1].num also changes oo[1]: oo logs 1,3 and
		// ll logs 1,3,3.
		List<tc> ll = new List<tc> (oo);
		ll.Add (new tc (3));
		ll [1].num = 3;
		aaaa = string.Empty;
		for(int i=0;i<oo.Count;i++) {
			aaaa += "| " + oo [i].num.ToString ();
		}
		Debug.Log (aaaa);

		aaaa = string.Empty;
		for(int i=0;i<ll.Count;i++) {
			aaaa += "| " + ll [i].num.ToString ();
		}
		Debug.Log (aaaa);


		Dictionary<int, List<tc>> ddd = new Dictionary<int, List<tc>> ();
		List<tc> bbb;
		List<tc> aaa = new List<tc> ();
		aaa.Add (new tc (1));
		aaa.Add (new tc (2));
		aaa.Add (new tc (3));
		bbb = aaa;
		ddd [0] = bbb;
		// tcD adds only to its own copy, so bbb still logs 1,2,3.
		tcD (bbb);

		aaaa = string.Empty;
		for(int i=0;i<bbb.Count;i++) {
			aaaa += "| " + bbb [i].num.ToString ();
		}
		Debug.Log (aaaa);
	}
	private void tcD(List<tc> tcl)
	{
		List<tc> tcL = new List<tc>(tcl);
		tcL.Add (new tc (4));
	}

	private void doTc(Dictionary<int, int> ss)
	{
		// Keys start at the current Count, so Add throws if an existing key lies in Count to
		// Count+9999.
		int j = ss.Count;
		for (int i = 0; i < 10000;i++) {
			ss.Add (i + j, i);
		}
	}
	/// <summary>
	/// Like doTc, but with 1000 entries; ss is passed by ref but never reassigned.
	/// </summary>
	private void doRefTc(ref Dictionary<int, int> ss)
	{
		int j = ss.Count;
		for (int i = 0; i < 1000;i++) {
			ss.Add (i + j, i);
		}
	}
}
