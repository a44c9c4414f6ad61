/*
 * Push repeat units, year down to second, numbered 1 to 8; none is zero.
 */
using UnityEngine;

public enum TypePushRepeatIntervalType
{
	kYEAR = 1,
	kMONTH = 2,
	kWEEK = 3,
	kDAY = 4,
	kHOUR = 5,
	kMINUTE = 6,
	kSECOND = 7,
	kDELAY_TIME = 8,
}
