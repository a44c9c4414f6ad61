/*
 * Holds a child event definition: base fields, a description string and an int result array read
 * in that order from a binary stream. A one-time-settable static fetcher is shared by every
 * instance. Copies share the result array.
 */
using System.IO;
public class ChildEvent :DescObject
{
	#region values
	private static IChildEventFetcher mFetcher;

	private string mDesc;
	private int[] mResult;
	#endregion
	#region functions
	public ChildEvent(){}
	public ChildEvent(ChildEvent origin):base(origin){
		this.mDesc=origin.mDesc;
		this.mResult=origin.mResult;
	}

	public static IChildEventFetcher ChildEventFetcher{
		get{ return mFetcher; }
		set{ if(mFetcher == null) mFetcher = value; }
	}
	public ChildEvent Clone(){
		return (ChildEvent)this.MemberwiseClone();
	}
	public override void Serialize (BinaryReader ios)
	{
		base.Serialize (ios);
		mDesc=NetUtils.ReadUTF(ios);
		// The result count is one byte, so it ranges from 0 to 255. Each result is read as an
		// Int32.
		int count=(int)ios.ReadByte();
		mResult=new int[count];
		for (int i=0; i<count; i++) {
			mResult[i]=ios.ReadInt32();
		}
	}
	#endregion
	#region properties
	public string Desc {
		get {
			return mDesc;
		}
	}

	public int[] Result {
		get {
			return mResult;
		}
	}
	#endregion
}
