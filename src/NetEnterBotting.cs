/*
 * An empty DescObject subclass; ReadFrom consumes nothing from the stream.
 */
using NetPacket;
using UnityEngine;

public class NetEnterBotting : DescObject
{
    public NetEnterBotting()
    {

    }

    public void ReadFrom(System.IO.BinaryReader ios)
    {

    }
}
