/*
 * Holds one avatar result record read from a binary stream. Serialize fills the private fields
 * after the DescObject base data, and read-only properties expose them. The copy constructor
 * shares every array with its source, and one static fetcher, settable once, serves all instances.
 */
using System;
using System.IO;

public class AvatarResult : DescObject
{
    /// <summary>
    /// Read from the stream as one byte and cast, so a byte outside these three members is kept as
    /// a raw enum value without error.
    /// </summary>
    public enum AvatarResultType
    {
        None,
        Spell,  //战技
        Pet, //神兽
    }

    static IAvatarResultFetcher mFetcher;

    int mOrder;
    string[] mDesc = new string[0];
    int mMonster;
    public AvatarResultType Type;
    int[] mRound;
    int[] mAttribute;
    int[] mValue;


    public AvatarResult()
    {

    }

    /// <summary>
    /// Arrays are reference types, so the copy and the original point to the same mDesc, mRound,
    /// mAttribute and mValue arrays.
    /// </summary>
    public AvatarResult(AvatarResult origin)
        : base(origin)
    {
        this.mOrder = origin.mOrder;
        this.mDesc = origin.mDesc;
        this.mMonster = origin.mMonster;
        this.Type = origin.Type;
        this.mRound = origin.mRound;
        this.mAttribute = origin.mAttribute;
        this.mValue = origin.mValue;
    }

    public static IAvatarResultFetcher AvatarResultFetcher
    {
        // Once a non-null fetcher is stored, later assignments are ignored; assigning null while
        // empty leaves it empty.
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
        get { return mFetcher; }
    }

    /// <summary>
    /// Order must match the stream: base data, order byte, type byte, Int32 monster, then four
    /// byte-counted lists (attributes as bytes, values as signed Int16, descriptions as UTF, rounds
    /// as Int32); each list holds 0 to 255 entries.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mOrder = (int)ios.ReadByte();
        Type = (AvatarResultType)ios.ReadByte();
        mMonster = ios.ReadInt32();
        int num = ios.ReadByte();
        mAttribute = new int[num];
        for (int i = 0; i < num; i++)
        {
            mAttribute[i] = (int)ios.ReadByte();
        }
        num = ios.ReadByte();
        mValue = new int[num];
        for (int i = 0; i < num; i++)
        {
            mValue[i] = (int)ios.ReadInt16();
        }

        num = ios.ReadByte();
        mDesc = new string[num];
        for (int i = 0; i < num; i++)
        {
            mDesc[i] = NetUtils.ReadUTF(ios);
        }

        num = ios.ReadByte();
        mRound = new int[num];
        for (int i = 0; i < num; i++)
        {
            mRound[i] = ios.ReadInt32();
        }
    }

    public int Order
    {
        get
        {
            return mOrder;
        }
    }

    public string[] Describ
    {
        get
        {
            return mDesc;
        }
    }

    public int Monster
    {
        get
        {
            return mMonster;
        }
    }

    public int[] Round
    {
        get
        {
            return mRound;
        }
    }

    public int[] Attribute
    {
        get
        {
            return mAttribute;
        }
    }
    public int[] Value
    {
        get
        {
            return mValue;
        }
    }



}
