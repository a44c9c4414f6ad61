/*
 * Timer kinds numbered by order: None 0, Travel 1, SDKLoginOutTime 2.
 */
using UnityEngine;

public enum TimeCountType
{
	None,
	Travel,
	SDKLoginOutTime,
}
