/*
 * Holds a child result definition and turns Fate results into soul point totals. Serialize reads
 * the type, prop, front ID, win and lose texts, a byte-based Misc array and an int PromMisc array.
 * GetSoulValueDic maps each positive PromMisc entry to the soul type in Misc at the same index.
 * GetSoulPointDic converts those values through Soul.GetSoulValue and adds them into a
 * caller-supplied dictionary. Any result type other than Fate yields an empty dictionary.
 */
using System.IO;
using System.Collections.Generic;
public class ChildResult : DescObject
{
	#region values
	public enum ResultType{
		Normal = 0x00,
		Birth = 0x01,
		Disposition = 0x02,
		Fate = 0x03,
		Death = 0x04,
		FollowUp = 0x05,
	}
	
	private static IChildResultFetcher mFetcher;

	private ResultType mType;
	private int mFrontID;
	private int[] mPromMisc;
	private int[] mMisc;
	private string mWinDesc;
	private string mLoseDesc;
	private int[] mWinValue;
	private int[] mLoseValue;
	private int mProp;
	#endregion
	#region functions
	public ChildResult(){}
	public ChildResult(ChildResult origin):base(origin){
		this.mType=origin.mType;
		this.mFrontID=origin.mFrontID;
		this.mMisc=origin.mMisc;
		this.mWinDesc=origin.mWinDesc;
		this.mLoseDesc=origin.mLoseDesc;
		this.mWinValue=origin.mWinValue;
		this.mLoseValue=origin.mLoseValue;
		this.mPromMisc=origin.mPromMisc;
		this.mProp=origin.mProp;
	}

	public static IChildResultFetcher ChildResultFetcher{
		get{ return mFetcher; }
		set{ if(mFetcher == null) mFetcher = value; }
	}
	public ChildResult Clone(){
		return (ChildResult)this.MemberwiseClone();
	}
	public override void Serialize (BinaryReader ios)
	{
		base.Serialize (ios);
		mType=(ResultType)ios.ReadByte();
		mProp=ios.ReadInt32();
		mFrontID=ios.ReadInt32();
		mWinDesc=NetUtils.ReadUTF(ios);
		mLoseDesc=NetUtils.ReadUTF(ios);
		// Misc is read with the byte-array helper and PromMisc with the int-array helper.
		// GetSoulValueDic reads both by the same index, so Misc must be at least as long as
		// PromMisc.
		mMisc=ReadBinaryTool.ReadArrayByte(ios);
		mPromMisc=ReadBinaryTool.ReadArrayInt(ios);
	}
	public bool UseNewSoul()
	{
		// Fewer than five PromMisc entries selects the scaled calculation in GetSoulValueDic. Five
		// or more uses the raw values.
		return PromMisc.Length<5;
	}
	
	public Dictionary<Soul.SoulType, int> GetSoulPointDic(int soulBaseValue, Dictionary<Soul.SoulType, int> childSoulDic)
	{
		// A result that is not Fate returns a new empty dictionary and leaves the caller's
		// dictionary untouched.
		if (this.Type!=ResultType.Fate)return new Dictionary<Soul.SoulType, int>();
		// With a null input, the totals go into a new dictionary, and that dictionary is returned.
		if (childSoulDic == null) childSoulDic = new Dictionary<Soul.SoulType, int>();
		Dictionary<Soul.SoulType, int> soulValueDic = GetSoulValueDic(soulBaseValue);
		foreach(KeyValuePair<Soul.SoulType, int> kv in soulValueDic)
		{
			Soul.SoulType soulType = kv.Key;
			int baseValue = Soul.GetSoulValue(soulType, kv.Value);
			// Adds into the given dictionary through the helper, so the caller's dictionary is
			// changed and also returned.
			TUtility.AddPutSoulDict(childSoulDic, soulType, baseValue);
		}
		return childSoulDic;
	}
	
	public Dictionary<Soul.SoulType, int> GetSoulValueDic(int battleValue)
	{
		Dictionary<Soul.SoulType, int> dic = new Dictionary<Soul.SoulType, int>();
		if (this.Type != ResultType.Fate) return dic;
		if (!this.UseNewSoul())
		{
			for (int i = 0; i < this.PromMisc.Length; i++)
			{
				if (this.PromMisc[i] > 0)
				{
					Soul.SoulType st = (Soul.SoulType)this.Misc[i];
					// If a soul type appears twice, the later index overwrites the earlier value
					// and the two are not summed.
					if (!dic.ContainsKey(st)) dic.Add(st, this.PromMisc[i]);
					else dic[st] = this.PromMisc[i];
				}
			}
		}
		else
		{
			for (int i = 0; i < this.PromMisc.Length; i++)
			{
				if (this.PromMisc[i] > 0)
				{
					Soul.SoulType st = (Soul.SoulType)this.Misc[i];
					// The multiplication happens before the division, so rounding happens once.
					// For example, 2500 with a base of 80 gives 2500*80/10000 = 20.
					int points = this.PromMisc[i]*GameUtils.getChildSoulBase(battleValue)/10000;
					if (!dic.ContainsKey(st)) dic.Add(st, points);
					else dic[st] = points;
				}
			}
		}
		return dic;
	}
	#endregion
	#region properties
	public ResultType Type {
		get {
			return mType;
		}
	}

	public int FontID {
		get {
			return mFrontID;
		}
	}

	public int[] Misc {
		get {
			return mMisc;
		}
	}

	public string WinDesc {
		get {
			return mWinDesc;
		}
	}

	public string LoseDesc {
		get {
			return mLoseDesc;
		}
	}
	
	public int[] WinValue {
		get {
			return mWinValue;
		}
	}

	public int[] LoseValue {
		get {
			return mLoseValue;
		}
	}

	public int[] PromMisc {
		get {
			return mPromMisc;
		}
	}

	public int Prop {
		get {
			return mProp;
		}
	}

	#endregion

}
