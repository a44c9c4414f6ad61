/*
 * Holds a child nature definition as two arrays read after the base fields: property types stored
 * as bytes, then Int32 values. Each array has its own byte-sized count. A static fetcher slot
 * keeps its first non-null value. Copies share both arrays.
 */
using System.IO;
public class ChildNature : DescObject
{
	#region values
	private static IChildNatureFetcher mFetcher;
	private PromType[] mMisc;
	private int[] mValue;
	#endregion
	#region functions
	public ChildNature(){}
	public ChildNature(ChildNature origin):base(origin){
		this.mMisc=origin.mMisc;
		this.mValue=origin.mValue;
	}
	public static IChildNatureFetcher ChildNatureFetcher{
		get{ return mFetcher; }
		set{ if(mFetcher == null) mFetcher = value; }
	}
	public ChildNature Clone(){
		return (ChildNature)this.MemberwiseClone();
	}
	public override void Serialize (BinaryReader ios)
	{
		base.Serialize (ios);
		int count=(int)ios.ReadByte();
		mMisc=new PromType[count];
		for (int i=0; i<count; i++) {
			// Each property type takes one byte in the stream.
			mMisc[i]=(PromType)ios.ReadByte();
		}
		count=(int)ios.ReadByte();
		mValue=new int[count];
		for (int i=0; i<count; i++) {
			mValue[i]=ios.ReadInt32();
		}
	}
	#endregion
	#region properties
	public PromType[] Misc {
		get {
			return mMisc;
		}
	}

	public int[] Value {
		get {
			return mValue;
		}
	}
	#endregion
}
