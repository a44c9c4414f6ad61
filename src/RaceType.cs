/*
 * Race0 to Race2 are 0 to 2, so Max, 3, counts them.
 */
using UnityEngine;

public enum RaceType
{
	None = -1,
	Race0 = 0,
	Race1 = 1,
	Race2 = 2,
	Max = 3,
}
