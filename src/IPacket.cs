/// <summary>
/// A request ready to send: its code and its body.
/// </summary>
public interface IPacket
{
    NetCode_C Code { get; }

    byte[] GetBody();
}
