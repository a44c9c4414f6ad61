/*
 * Frame playback loop modes with explicit values; None is zero, the default.
 */
using UnityEngine;

public enum PlayFrameType
{
	None = 0,
	Repeat = 1,
	PingPong = 2,
	PingPongOnce = 3,
}
