/*
 * Purchase channels with explicit numbers: None at zero, then one store channel and eleven Android
 * channels, 1 to 12.
 */
using UnityEngine;

public enum PurchaserChannel
{
	None				  = 0,
	AppStore			  = 1,
	AndroidAliPay		  = 2,
	AndroidWeChatPay	  = 3,
	AndroidYiJie		  = 4,
	AndroidYingYongBao_QQ = 5,
	AndroidYingYongBao_WX = 6,
	AndroidOPPO 		  = 7,
	AndroidUC 			  = 8,
	AndroidHuaWei 		  = 9,
	AndroidVivo 		  = 10,
	AndroidMi 			  = 11,
	AndroidQos 			  = 12,
	
}
