/// <summary>
/// What to do when frame playback ends: nothing, disable or destroy.
/// </summary>
public enum PlayFrameEndType
{
	None,
	Disable,
	Destroy,
}
