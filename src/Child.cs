/*
 * Holds one child definition read from a binary stream: base fields, a step count, three strings
 * and a condition array. A static fetcher slot is shared by every instance. The copy constructor
 * and Clone share the condition array with the source.
 */
using System.IO;
public class Child : DescObject
{
	#region values
	public enum DevelopState{
		Lock = 0x00,
		UnDevelop = 0x01,
		Develop = 0x02,
	}
	
	/// <summary>
	/// Shared by every instance. It is exposed through ChildFetcher, which keeps the first non-null
	/// value.
	/// </summary>
	private static IChildFetcher mFetcher;
	private string mDesc;
	private int[] mConditon;
	public DevelopState mState;
	private int mStepCount;
	public string mHead;
	private string mTex;
	#endregion
	#region functions
	public Child(){}
	public Child(Child origin):base(origin){
		this.mDesc=origin.mDesc;
		// Arrays are references, so the copy and the source share one condition array.
		this.mConditon=origin.mConditon;
		this.mState=origin.mState;
		this.mStepCount=origin.mStepCount;
		this.mHead=origin.mHead;
		this.mTex=origin.mTex;
	}
	public static IChildFetcher ChildFetcher{
		get{ return mFetcher; }
		// Once a non-null fetcher is stored, later assignments are ignored.
		set{ if(mFetcher == null) mFetcher = value; }
	}
	public Child Clone(){
		// This is a shallow copy, so the arrays stay shared with the original.
		return (Child)this.MemberwiseClone();
	}
	public override void Serialize (BinaryReader ios)
	{
		base.Serialize (ios);
		mStepCount=ios.ReadByte();
		mDesc=NetUtils.ReadUTF(ios);
		mHead=NetUtils.ReadUTF(ios);
		mTex=NetUtils.ReadUTF(ios);
		// The length prefix is a single byte, so at most 255 conditions are read, each as an
		// Int32.
		int count=(int)ios.ReadByte();
		mConditon=new int[count];
		for (int i=0; i<count; i++) {
			mConditon[i]=ios.ReadInt32();
		}
	}
	#endregion
	#region properties
	public int StepCount {
		get {
			return mStepCount;
		}
	}

	public int[] Condition{
		get{
			return mConditon;
		}
	}

	public DevelopState State {
		get {
			return mState;
		}
	}

	public string Head {
		get {
			return mHead;
		}
	}

	public string Tex {
		get {
			return mTex;
		}
	}

	#endregion
}
