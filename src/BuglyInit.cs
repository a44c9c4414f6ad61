using UnityEngine;

/// <summary>
/// A MonoBehaviour holding only a constant app id; it declares no methods.
/// </summary>
public class BuglyInit : MonoBehaviour
{
	private const string BuglyAppID = "YOUR APP ID GOES HERE";
}
