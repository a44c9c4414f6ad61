/*
 * Keeps bounded caches of recent chat messages per channel, plus the send cooldowns for world and
 * sect chat. The Reset methods store each cooldown as an absolute millisecond timestamp. The
 * matching CD properties return the time remaining, which turns negative once the timestamp has
 * passed. WorldFreeChatCount weighs the level's chat allowance against WorldChatCount.
 */
using System.Collections.Generic;
using UnityEngine;


public class ChatMsgAccessor : DescObject
{
	public List<ChatMsg> SystemMsgCached = new List<ChatMsg>();
	public List<ChatMsg> WorldMsgCached = new List<ChatMsg>();
	public List<ChatMsg> SectMsgCached = new List<ChatMsg>();

	public int WorldChatCount = 0;
	//门派频道下次聊天时间
	private long mNextSendSectMsg;
	//世界频道下次聊天时间
	private long mNextSendWorldMsg;

	public int WorldFreeChatCount(int playerLevel)
	{
        HeroLevelUp level = HeroLevelUp.LevelUpFetcher.GetLevelUpByNoCopy(playerLevel);
        // An unknown level counts as an allowance of 0, and the result is clamped at zero. For
        // example, an allowance of 5 with 7 messages used gives 0, not -2.
        int num = (level != null ? (int)level.ChatNumber : 0) - WorldChatCount;
		return num>0?num:0;
	}

    public long NextWorldMsgCD
    {
        get { return mNextSendWorldMsg - AppTimer.CurTimeStampMsSecond; }
    }

    public void ResetWorldMsgCD()
    {
        mNextSendWorldMsg = AppTimer.CurTimeStampMsSecond + GameConstUtils.time_common_chat_cd;
    }

    public long NextSectMsgCD
    {
        get { return mNextSendSectMsg - AppTimer.CurTimeStampMsSecond; }
    }

    public void ResetSectMsgCD(bool isNormal)
    {
        // isNormal selects the sect cooldown constant; otherwise the shorter common chat cooldown
        // constant applies.
        mNextSendSectMsg = AppTimer.CurTimeStampMsSecond + (isNormal ? GameConstUtils.time_sect_chat_cd : GameConstUtils.time_common_chat_cd);
    }

    public void CacahMsg(ChatMsg msg)
    {
        //缓存系统消息
		if (msg.ChannelType == ChannelType.System)
        {
            SystemMsgCached.Add(msg);
            if (SystemMsgCached.Count > 30)
            {
                SystemMsgCached.RemoveAt(0);
            }
        }
        else if (msg.ChannelType == ChannelType.Sect)
        {
            SectMsgCached.Add(msg);
            if (SectMsgCached.Count > 15)
            {
                SectMsgCached.RemoveAt(0);
            }
        }
        else if (msg.ChannelType == ChannelType.World)
        {
            WorldMsgCached.Add(msg);
            if (WorldMsgCached.Count > 15)
            {
                WorldMsgCached.RemoveAt(0);
            }
        }
    }
}
