/*
 * Holds one level step definition: the level, hero ID, time, the automatic exp and potential
 * values, and three cost arrays. It reads these from a binary stream in a fixed order after the
 * base fields. GetLevelName uses the static fetcher to turn a level into its name, falling back to
 * a fixed string.
 */
using System.IO;
public class ChildLevelUp :DescObject
{
	#region values
	private static IChildLevelUpFetcher mFetcher;

	private int mLevel;
	/// <summary>
	/// The cost arrays start empty, so code that reads them before Serialize sees length 0 and not
	/// null.
	/// </summary>
	public Loot.LootType[] mCostType = new Loot.LootType[0];
	public int[] mCostID = new int[0];
	public int[] mCostNum = new int[0];
	private int mHeroID;
	private int mTime;
	private int mAutoExp;
	private int mAutoPotential;
	#endregion
	#region functions
	public ChildLevelUp(){}
	public ChildLevelUp(ChildLevelUp origin):base(origin){
		this.mLevel=origin.mLevel;
		this.mHeroID=origin.mHeroID;
		this.mTime=origin.mTime;
		this.mCostType=origin.mCostType;
		this.mCostID=origin.mCostID;
		this.mCostNum=origin.mCostNum;
		this.mAutoExp=origin.mAutoExp;
		this.mAutoPotential=origin.mAutoPotential;
	}

	public static IChildLevelUpFetcher ChildLevelUpFetcher{
		get{ return mFetcher; }
		set{ if(mFetcher == null) mFetcher = value; }
	}
	public ChildLevelUp Clone(){
		return (ChildLevelUp)this.MemberwiseClone();
	}
	public override void Serialize (BinaryReader ios)
	{
		base.Serialize (ios);
		// The level is read as an Int16 and widened to int. The four Int32 fields that follow must
		// come in this exact order.
		mLevel=ios.ReadInt16();
		mHeroID=ios.ReadInt32();
		mTime=ios.ReadInt32();
		mAutoExp=ios.ReadInt32();
		mAutoPotential=ios.ReadInt32();
		// Each cost array has its own byte length prefix, read in the order types, IDs, then
		// amounts. Their lengths are read separately and not compared.
		int count=(int)ios.ReadByte();
		mCostType=new Loot.LootType[count];
		for (int i=0; i<count; i++) {
			// Each cost type is stored as one byte and cast to the loot enum.
			mCostType[i]=(Loot.LootType)ios.ReadByte();
		}
		count=(int)ios.ReadByte();
		mCostID=new int[count];
		for (int i=0; i<count; i++) {
			mCostID[i]=ios.ReadInt32();
		}
		count=(int)ios.ReadByte();
		mCostNum=new int[count];
		for (int i=0; i<count; i++) {
			mCostNum[i]=ios.ReadInt32();
		}
	}

	public static string GetLevelName(int level){
		// ChildLevelUpFetcher must be assigned before this call. An unknown level returns the
		// fixed fallback string below.
		ChildLevelUp copy=ChildLevelUpFetcher.GetChildLevelUpByCopy(level);
		if (copy!=null) {
			return copy.Name;
		}
		return "未知境界";
	}
	#endregion
	#region properties
	public int Level {
		get {
			return mLevel;
		}
	}

	public Loot.LootType[] CostType {
		get {
			return mCostType;
		}
	}

	public int[] CostID {
		get {
			return mCostID;
		}
	}

	public int[] CostNum {
		get {
			return mCostNum;
		}
	}

	public int HeroID {
		get {
			return mHeroID;
		}
	}

	public int Time {
		get {
			return mTime;
		}
	}

	public int AutoExp {
		get {
			return mAutoExp;
		}
	}

	public int AutoPotential {
		get {
			return mAutoPotential;
		}
	}

	#endregion
}
