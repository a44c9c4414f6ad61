/*
 * Holds one formation level definition: rune slot counts, a partner slot count, a required level,
 * the formation level, a gold cost, a next ID, and parallel property type and value arrays.
 * Serialize reads them in stream order, which is not the field order. Achieve's FormationLevel
 * progress compares ForLevel with its target. A static fetcher slot keeps its first non-null
 * value.
 */
using System.IO;
public class Formation : DescObject
{

	#region values
	private static IFormationFetcher mFetcher;

	/// <summary>
	/// These fields are public and writable even though read-only properties also expose them.
	/// </summary>
	public int mForLevel;
	public int mRuneSmall;
	public int mRuneLarge;
	public int mPartnerSlot;
	public PromType[] mPromType;
	public int[] mPromVal;
	private int mGoldCost;

	private int mLevel;
	private int mNext;
	#endregion
	#region functions
	public Formation(){}
	public Formation(Formation origin):base(origin){
		this.mRuneSmall=origin.mRuneSmall;
		this.mRuneLarge=origin.mRuneLarge;
		this.mPartnerSlot=origin.mPartnerSlot;
		this.mPromType=origin.mPromType;
		this.mPromVal=origin.mPromVal;
		this.mGoldCost=origin.mGoldCost;
		this.mLevel=origin.mLevel;
		this.mNext=origin.mNext;
		this.mForLevel = origin.mForLevel;
	}
	
	
	public static IFormationFetcher FormationFetcher{
		get{ return mFetcher; }
		set{ if(mFetcher == null) mFetcher = value; }
	}
	public Formation Clone(){
		return (Formation)this.MemberwiseClone();
	}
	public override void Serialize (BinaryReader ios)
	{
		base.Serialize (ios);
		// The stream order is RuneLarge, PartnerSlot, RuneSmall, each one byte. Changing it would
		// shift every later field.
		mRuneLarge=ios.ReadByte();
		mPartnerSlot=ios.ReadByte();
		mRuneSmall=ios.ReadByte();
		// Both levels are read as Int16, and the gold cost and next ID as Int32.
		mForLevel=ios.ReadInt16();
		mLevel=ios.ReadInt16();
		mGoldCost=ios.ReadInt32();
		mNext=ios.ReadInt32();
		// The property types and values have separate byte-sized counts, so each is limited to 255
		// entries.
		int count=(int)ios.ReadByte();
		mPromType=new PromType[count];
		for (int i=0; i<count; i++) {
			mPromType[i]=(PromType)ios.ReadByte();
		}
		count=(int)ios.ReadByte();
		mPromVal=new int[count];
		for (int i=0; i<count; i++) {
			mPromVal[i]=ios.ReadInt32();
		}
	}
	#endregion
	#region properties
	public int ForLevel {
		get {
			return mForLevel;
		}
	}
	
	public int RuneSmall {
		get {
			return mRuneSmall;
		}
	}
	
	public int RuneLarge {
		get {
			return mRuneLarge;
		}
	}
	
	public int PartnerSlot {
		get {
			return mPartnerSlot;
		}
	}
	
	public PromType[] PromType {
		get {
			return mPromType;
		}
	}
	
	public int[] PromVal {
		get {
			return mPromVal;
		}
	}
	public int GoldCost {
		get {
			return mGoldCost;
		}
	}
	
	public int Next {
		get {
			return mNext;
		}
	}
	
	public int Level {
		get {
			return mLevel;
		}
	}
	#endregion
}
