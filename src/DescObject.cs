/*
 * Base type carrying an index and a name, which can be copied from another instance or read from a
 * BinaryReader. Both read methods expect the same layout: a 32-bit int followed by a string read
 * by NetUtils.ReadUTF. SerializeField lets Unity store the private fields.
 */
using System;
using System.IO;

[Serializable]
public class DescObject
{
    public DescObject()
    {
        
    }

    public DescObject(DescObject origin)
    {
        mIdx    = origin.Idx;
        mName   = origin.Name;
    }

    [UnityEngine.SerializeField]
    private int mIdx;
    public int Idx
    {
        get
        {
            return mIdx;
        }
        set
        {
            mIdx = value;
        }
    }

    [UnityEngine.SerializeField]
    private string mName;
    public string Name
    {
        get
        {
            return mName;
        }
        set
        {
            mName = value;
        }
    }

    public virtual void Serialize(BinaryReader ios)
    {
        mIdx = ios.ReadInt32();
        mName = NetUtils.ReadUTF(ios);
    }

    public virtual void SerializeEncrypt(BinaryReader ios)
    {
        mIdx = ios.ReadInt32();
        mName = NetUtils.ReadUTF(ios);
    }
}
