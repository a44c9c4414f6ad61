/// <summary>
/// Byte-backed network kind where NONE, at zero, is the default value.
/// </summary>
public enum NetworkType : byte
{
	NONE,
	GPRS,
	WIFI
}
