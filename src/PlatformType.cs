public enum PlatformType
{
	/// <summary>
	/// Explicit values; Standalone is 0, the default.
	/// </summary>
	Standalone = 0,
	Android = 1,
	iOS = 2,
	WindowsEditor = 3,
	None = 4,
}
