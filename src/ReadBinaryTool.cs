/*
 * Static helpers that pull values from a BinaryReader at its current position: a count-prefixed
 * table of Spell records, UTF strings through NetUtils.ReadUTF, small fixed groups of ints,
 * shorts, bytes or bools written into out parameters, and arrays prefixed by a one-byte length.
 * Values are consumed strictly in sequence, so callers must invoke these in the same order the
 * data was laid out in the stream.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class ReadBinaryTool
{


	/// <summary>
	/// Reads an Int16 count, then that many Spell records through Spell.Serialize; when two records
	/// share an Idx the first is kept and later ones are dropped, but every record is still read so
	/// the stream stays aligned.
	/// </summary>
	public static Dictionary<int, Spell> GetSpellCached(BinaryReader ios)
	{
		var dic = new Dictionary<int, Spell>();
		var num = ios.ReadInt16();
		for (int i = 0; i < num; ++i)
		{
			Spell spell = new Spell();
			spell.Serialize(ios);
			if (!dic.ContainsKey(spell.Idx))
			{
				dic.Add(spell.Idx, spell);
			}
		}
		return dic;
	}

	/// <summary>
	/// Reads one string, then XORs each UTF-8 byte at position i with (i % arg1) | arg2 and decodes
	/// the bytes again as UTF-8; e.g. with arg1 4 and arg2 0, byte 5 is XORed with 1. arg1 must be
	/// nonzero, since i % 0 throws DivideByZeroException.
	/// </summary>
	public static string ReadUTFEncrypt(BinaryReader buffer, int arg1, int arg2)
	{
		var str = NetUtils.ReadUTF(buffer);
		byte[] data = Encoding.UTF8.GetBytes(str);
		for (var i = 0; i < data.Length; i++)
		{
			data[i] = (byte)(data[i] ^ ((int)(i % arg1) | arg2));
		}
		return Encoding.UTF8.GetString(data);
	}

	/// <summary>
	/// Fills the outs in argument order from consecutive strings; the overloads differ only in how
	/// many are read.
	/// </summary>
	public static void ReadUTFOut(BinaryReader buffer, out string out1, out string out2, out string out3)
	{
		out1 = NetUtils.ReadUTF(buffer);
		out2 = NetUtils.ReadUTF(buffer);
		out3 = NetUtils.ReadUTF(buffer);
	}
	public static void ReadUTFOut(BinaryReader buffer, out string out1, out string out2, out string out3, out string out4)
	{
		out1 = NetUtils.ReadUTF(buffer);
		out2 = NetUtils.ReadUTF(buffer);
		out3 = NetUtils.ReadUTF(buffer);
		out4 = NetUtils.ReadUTF(buffer);
	}

	public static void ReadUTFOut(BinaryReader buffer, out string out1, out string out2, out string out3, out string out4, out string out5)
	{
		out1 = NetUtils.ReadUTF(buffer);
		out2 = NetUtils.ReadUTF(buffer);
		out3 = NetUtils.ReadUTF(buffer);
		out4 = NetUtils.ReadUTF(buffer);
		out5 = NetUtils.ReadUTF(buffer);
	}

	/// <summary>
	/// Each value is a little-endian Int32, four bytes apiece, assigned in argument order.
	/// </summary>
	public static void ReadIntOut(BinaryReader buffer, out int out1, out int out2, out int out3)
	{
		out1 = buffer.ReadInt32();
		out2 = buffer.ReadInt32();
		out3 = buffer.ReadInt32();
	}
	public static void ReadIntOut(BinaryReader buffer, out int out1, out int out2, out int out3, out int out4)
	{
		out1 = buffer.ReadInt32();
		out2 = buffer.ReadInt32();
		out3 = buffer.ReadInt32();
		out4 = buffer.ReadInt32();
	}
	public static void ReadIntOut(BinaryReader buffer, out int out1, out int out2, out int out3, out int out4, out int out5)
	{
		out1 = buffer.ReadInt32();
		out2 = buffer.ReadInt32();
		out3 = buffer.ReadInt32();
		out4 = buffer.ReadInt32();
		out5 = buffer.ReadInt32();
	}

	/// <summary>
	/// Each value is a signed Int16 widened to int, so two bytes per value and a range of -32768 to
	/// 32767.
	/// </summary>
	public static void ReadShortOut(BinaryReader buffer, out int out1, out int out2)
	{
		out1 = buffer.ReadInt16();
		out2 = buffer.ReadInt16();
	}

	public static void ReadShortOut(BinaryReader buffer, out int out1, out int out2, out int out3)
	{
		out1 = buffer.ReadInt16();
		out2 = buffer.ReadInt16();
		out3 = buffer.ReadInt16();
	}

	public static void ReadShortOut(BinaryReader buffer, out int out1, out int out2, out int out3, out int out4)
	{
		out1 = buffer.ReadInt16();
		out2 = buffer.ReadInt16();
		out3 = buffer.ReadInt16();
		out4 = buffer.ReadInt16();
	}

	public static void ReadShortOut(BinaryReader buffer, out int out1, out int out2, out int out3, out int out4, out int out5)
	{
		out1 = buffer.ReadInt16();
		out2 = buffer.ReadInt16();
		out3 = buffer.ReadInt16();
		out4 = buffer.ReadInt16();
		out5 = buffer.ReadInt16();
	}

	/// <summary>
	/// Each value is one unsigned byte, giving 0 to 255.
	/// </summary>
	public static void ReadByteOut(BinaryReader buffer, out int out1, out int out2, out int out3)
	{
		out1 = buffer.ReadByte();
		out2 = buffer.ReadByte();
		out3 = buffer.ReadByte();
	}
	public static void ReadByteOut(BinaryReader buffer, out int out1, out int out2, out int out3, out int out4)
	{
		out1 = buffer.ReadByte();
		out2 = buffer.ReadByte();
		out3 = buffer.ReadByte();
		out4 = buffer.ReadByte();
	}
	public static void ReadByteOut(BinaryReader buffer, out int out1, out int out2, out int out3, out int out4, out int out5)
	{
		out1 = buffer.ReadByte();
		out2 = buffer.ReadByte();
		out3 = buffer.ReadByte();
		out4 = buffer.ReadByte();
		out5 = buffer.ReadByte();
	}

	/// <summary>
	/// Each bool takes one byte; any nonzero byte reads as true.
	/// </summary>
	public static void ReadBoolOut(BinaryReader buffer, out bool out1, out bool out2, out bool out3, out bool out4)
	{
		out1 = buffer.ReadBoolean();
		out2 = buffer.ReadBoolean();
		out3 = buffer.ReadBoolean();
		out4 = buffer.ReadBoolean();
	}

	/// <summary>
	/// Length is a single byte, so at most 255 elements; a zero length returns an empty array and
	/// reads nothing more.
	/// </summary>
	public static int[] ReadArrayByte(BinaryReader ios)
	{
		var length = ios.ReadByte();
		int[] array = new int[length];
		for (int i = 0; i < length; i++)
		{
			array[i] = ios.ReadByte();
		}
		return array;
	}

	/// <summary>
	/// Length is still one byte here; only the element width changes to Int16.
	/// </summary>
	public static int[] ReadArrayShort(BinaryReader ios)
	{
		var length = ios.ReadByte();
		int[] array = new int[length];
		for (int i = 0; i < length; i++)
		{
			array[i] = ios.ReadInt16();
		}
		return array;
	}

	public static int[] ReadArrayInt(BinaryReader ios)
	{
		var length = ios.ReadByte();
		int[] array = new int[length];
		for (int i = 0; i < length; i++)
		{
			array[i] = ios.ReadInt32();
		}
		return array;
	}

	/// <summary>
	/// Strings are read one after another through NetUtils.ReadUTF, after the one-byte count.
	/// </summary>
	public static string[] ReadArrayString(BinaryReader ios)
	{
		var length = ios.ReadByte();
		string[] array = new string[length];
		for (int i = 0; i < length; i++)
		{
			array[i] = NetUtils.ReadUTF(ios);
		}
		return array;
	}

	/// <summary>
	/// Length comes from the caller instead of the stream, so nothing is read for it; a negative
	/// length throws when the array is created.
	/// </summary>
	public static int[] ReadArrayIntOutLength(BinaryReader ios, int length)
	{
		int[] array = new int[length];
		for (int i = 0; i < length; i++)
		{
			array[i] = ios.ReadInt32();
		}
		return array;
	}
}
