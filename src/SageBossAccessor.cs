/*
 * Tracks the player's sage boss state: boss stage, session, time window, challenge counts and
 * reward progress, plus per-boss damage totals and MVP records read from a binary stream. The
 * query methods combine these fields with GameConstUtils tables to give the challenge cost, the
 * remaining challenges, the remaining HP percentage and the MVP text, so ReadFrom must run first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SageBossAccessor
{
	public int CurSession;

	public int BossIndex;

	public long StartTime;

	public long EndTime;

	public int SageBossChallengeNum;

	public int PlayerSession;

	public int SageBossChallengeBuy;

	public int SageBossRewardIndex;

	public Dictionary<int, SageBossMVP> BossMVPDic = new Dictionary<int, SageBossMVP>();

	public Dictionary<int, long> BossDmgDic = new Dictionary<int, long>();

	public bool IsInit;

	public bool CanGetReward()
	{
		// A reward is pending while the boss stage index is past the last rewarded index.
		return this.BossIndex > this.SageBossRewardIndex;
	}

	public int GetBuyChallengeCostDiamond()
	{
		int[] sage_boss_challenge_diamond = GameConstUtils.sage_boss_challenge_diamond;
		// Purchases beyond the table's end reuse its last price.
		return sage_boss_challenge_diamond[Mathf.Clamp(this.SageBossChallengeBuy, 0, sage_boss_challenge_diamond.Length - 1)];
	}

	public int GetSageBossMaxChallengeNum()
	{
		// Start allowance plus purchased challenges plus a bonus per boss stage, minus challenges
		// used: start 3, bought 1, BossIndex 2 with 2 added per stage and 4 used gives 3 + 1 + 4 −
		// 4 = 4.
		return GameConstUtils.sage_boss_start_challenge_num + this.SageBossChallengeBuy + this.BossIndex * GameConstUtils.sage_boss_add_challenge_num - this.SageBossChallengeNum;
	}

	public int GetBossRemainHp(int bossIdx, long[] hpArray)
	{
		long maxHp = hpArray[Mathf.Min(hpArray.Length - 1, this.BossIndex)];
		long damage = 0L;
		if (!this.BossDmgDic.TryGetValue(bossIdx, out damage))
		{
			damage = 0L;
		}
		long remainHp = maxHp - damage;
		if (remainHp < 0L)
		{
			remainHp = 0L;
		}
		// Percentage rounded up and floored at 0 when damage exceeds max HP: max 1000 and damage
		// 995 give 0.5, shown as 1.
		return Mathf.CeilToInt((float)remainHp / (float)maxHp * 100f);
	}

	public string GetMVPStr(int bossIdx)
	{
		SageBossMVP sageBossMVP = null;
		if (!this.BossMVPDic.TryGetValue(bossIdx, out sageBossMVP))
		{
			// Returns a fixed placeholder text when the boss has no MVP record.
			return "无";
		}
		return string.Format("{0}-{1}", ServerSetting.GetServerName(sageBossMVP.ServerIdx), sageBossMVP.PlayerName);
	}

	/// <summary>
	/// Fixed wire order; both maps are replaced and use byte counts, and a repeated boss key keeps
	/// the last entry.
	/// </summary>
	public void ReadFrom(BinaryReader ios)
	{
		this.BossIndex = (int)ios.ReadByte();
		this.CurSession = ios.ReadInt32();
		this.StartTime = ios.ReadInt64();
		this.EndTime = ios.ReadInt64();
		this.SageBossRewardIndex = (int)ios.ReadByte();
		this.SageBossChallengeNum = (int)ios.ReadInt16();
		this.SageBossChallengeBuy = (int)ios.ReadInt16();
		int count = (int)ios.ReadByte();
		this.BossDmgDic = new Dictionary<int, long>();
		for (int i = 0; i < count; i++)
		{
			int key = ios.ReadInt32();
			long value = ios.ReadInt64();
			this.BossDmgDic[key] = value;
		}
		count = (int)ios.ReadByte();
		this.BossMVPDic = new Dictionary<int, SageBossMVP>();
		for (int j = 0; j < count; j++)
		{
			int bossIdx = ios.ReadInt32();
			SageBossMVP sageBossMVP = new SageBossMVP();
			sageBossMVP.ReadFrom(ios);
			this.BossMVPDic[bossIdx] = sageBossMVP;
		}
	}
}
