/*
 * SMS purposes with explicit values, None at zero and UnBindPhone at five.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SmsType
{
	None = 0,
	BindPhone = 1,
	ResetPassword = 2,
	ForgetAccount = 3,
	ForgetPassport = 4,
	UnBindPhone = 5,
}
