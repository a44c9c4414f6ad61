/*
 * Holds one level-limit record read from a binary stream, with read-only properties over its
 * fields and a fetcher that can be set only once. Copies can be made with the copy constructor or
 * Clone.
 */
using System.IO;

public class LevelLimit : DescObject {
	private static ILevelLimitFetcher mFetcher;

	public LevelLimit() { }

	public LevelLimit(LevelLimit origin) : base(origin) {
		mLevel = origin.mLevel;
		mOpenLevel = origin.mOpenLevel;
		mMaxTime = origin.mMaxTime;
		mMinTime = origin.mMinTime;
		mDescTime = origin.mDescTime;
		mNextId = origin.mNextId;
	}

	public static ILevelLimitFetcher LevelLimitFetcher {
		get {
			return mFetcher;
		}
		set {
			// The first assigned fetcher is kept; later assignments have no effect.
			if (mFetcher == null) {
				mFetcher = value;
			}
		}
	}

	public LevelLimit Clone() {
		// MemberwiseClone gives a shallow copy of every field, including those of the base class.
		return (LevelLimit)MemberwiseClone();
	}

	public override void Serialize(BinaryReader ios) {
		// Fields must be read in exactly this order and width (two Int16, two Int32, two Int64)
		// after the base fields, or every later value is misaligned.
		base.Serialize(ios);
		mLevel = ios.ReadInt16();
		mOpenLevel = ios.ReadInt16();
		mDescTime = ios.ReadInt32();
		mNextId = ios.ReadInt32();
		mMaxTime = ios.ReadInt64();
		mMinTime = ios.ReadInt64();
	}
	
	int mLevel;
	public int Level {
		get { return mLevel; }
	}
	
	int mOpenLevel;
	public int OpenLevel {
		get { return mOpenLevel; }
	}

	int mDescTime;
	public int DescTime {
		get { return mDescTime; }
	}
	
	int mNextId;
	public int NextId {
		get { return mNextId; }
	}

	long mMaxTime;
	public long MaxTime {
		get { return mMaxTime; }
	}

	long mMinTime;
	public long MinTime {
		get { return mMinTime; }
	}
}
