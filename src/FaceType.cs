/// <summary>
/// Facial expression kinds numbered 0 to 3, starting from no.
/// </summary>
public enum FaceType
{
	no = 0,
	happy,
	serious,
	sad,
	
}
