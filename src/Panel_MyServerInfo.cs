/*
 * Shows the player's server standing in the cross-server contest and opens the cross-server shop.
 * InitPanel fills the labels from CrossAccessor.MyServerInfo and the player data, and wires the
 * shop button. The button opens the store directly when shop data is ready and fresh. Otherwise it
 * pulls shop info first and opens the store from the one-time reply handler.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Panel_MyServerInfo : MonoBehaviour
{
	#region 界面组件脚本
	/// <summary>
	/// Holds the text widgets and the shop button, looked up by name from the panel's UIViewBase.
	/// </summary>
	public class ViewObj
	{
		public Text TextServer;
		public Text TextRank;
		public Text TextPointNum;
		public Text TextPointChampion;
		public Text TextPointBoss;
		public Text TextPointCity;
		public Text TextMyTitle;
		public Text TextCossGold;
		public TextButton BtnCrossShop;

		public ViewObj(UIViewBase view)
		{
			if (TextServer != null)
				return;

			TextServer = view.GetCommon<Text>("TextServer");
			TextRank = view.GetCommon<Text>("TextRank");
			TextPointNum = view.GetCommon<Text>("TextPointNum");
			TextPointChampion = view.GetCommon<Text>("TextPointChampion");
			TextPointBoss = view.GetCommon<Text>("TextPointBoss");
			TextPointCity = view.GetCommon<Text>("TextPointCity");
			TextMyTitle = view.GetCommon<Text>("TextMyTitle");
			TextCossGold = view.GetCommon<Text>("TextCossGold");
			BtnCrossShop = view.GetCommon<TextButton>("BtnCrossShop");
		}
	}

	#endregion
	#region 界面交互函数
	Panel_MyServerInfo.ViewObj mViewObj;

	#endregion

	public void InitPanel()
	{
		//初始化界面组件变量
		if (mViewObj == null)
			mViewObj = new ViewObj(gameObject.GetComponent<UIViewBase>());

		CrossMyServerInfo info = PlayerPrefsBridge.Instance.CrossAccessor.MyServerInfo;
		 
		mViewObj.TextServer.text = string.Format("{0}信息", ServerSetting.GetServerName(PlayerPrefsBridge.Instance.PlayerData.CurServerId));
		// The rank is stored zero-based, so a value of 0 is shown as 1.
		mViewObj.TextRank.text = string.Format("当前排名：{0}", info.CurServerRank + 1);
		mViewObj.TextPointNum.text = string.Format("总积分：{0}", info.CurServerScore);
		mViewObj.TextPointChampion.text = string.Format("至尊积分：{0}", info.CurServerChampionScore);
		mViewObj.TextPointBoss.text = string.Format("魔物积分：{0}", info.CurServerBossScore);
		mViewObj.TextPointCity.text = string.Format("城池积分：{0}", info.CurServerCityScore);
		GamePlayer gamePlayer = PlayerPrefsBridge.Instance.PlayerData;
		mViewObj.TextMyTitle.text = string.Format("当前称号：{0}", gamePlayer.GetCurCrossTitle());
		// CrossGold is cast to int before being formatted with GetLargerNumStr.
		mViewObj.TextCossGold.text = string.Format("拥有战功：{0}", ((int)(gamePlayer.CrossGold)).GetLargerNumStr());

		mViewObj.BtnCrossShop.SetOnAduioClick(BtnEvt_CrossShop);
	}

	/*打开官服跨服商店*/
	void BtnEvt_CrossShop()
	{
		// Pulls fresh shop info when the shop has never been loaded or when the current
		// millisecond timestamp is past NextRefreshTime; otherwise opens the store straight away.
		if (!PlayerPrefsBridge.Instance.ShopAccessor.IsShopInit || AppTimer.CurTimeStampMsSecond > PlayerPrefsBridge.Instance.ShopAccessor.NextRefreshTime)
		{
			UIRootMgr.Instance.IsLoading = true;
			GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullShopInfo);
			GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.ShopBuyInfo, 0));
		}
		else
		{
			UIRootMgr.Instance.OpenWindow<WindowBig_CrossStore>(WinName.WindowBig_CrossStore, CloseUIEvent.CloseAll).OpenWindow();
		}
	}

	//服务器消息信息刷新回应
	void S2C_PullShopInfo(BinaryReader ios)
	{
		UIRootMgr.Instance.IsLoading = false;
		// The handler removes itself before anything else, so any later PullInfo packet does not
		// reopen the store.
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
		NetPacket.S2C_PullInfo msg = MessageBridge.Instance.S2C_PullInfo(ios);

		UIRootMgr.Instance.OpenWindow<WindowBig_CrossStore>(WinName.WindowBig_CrossStore, CloseUIEvent.CloseAll).OpenWindow();
	}
}
