/*
 * Rank kinds; explicit values stop at 12, so Race is 13 and Max 14.
 */
using UnityEngine;

public enum RankType
{
	Level0 = 0,
	Level1 = 1,
	Sect0 = 2,
	Sect1 = 3,
	Gold0 = 4,
	Gold1 = 5,
	Achieve0 = 6,
	Achieve1 = 7,
	Tower = 8,
	Child = 9,
	FailyMapEnter = 10, 
	ChildWorldBossOnce = 11, 
	ChildWorldBossTotal = 12, 
	Race,
	Max,
}
