/*
 * Resource kinds numbered 1 to 3, with None at zero.
 */
using UnityEngine;

public enum CreateResourceEnum
{
	None = 0,
	XuanBing = 1,
	YangLei = 2,
	BiHuo = 3
}
