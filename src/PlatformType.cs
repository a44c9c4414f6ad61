public enum PlatformType
{
	/// <summary>
	/// Explicit values 0 to 2; Standalone is 0, the default.
	/// </summary>
	Standalone = 0,
	Android = 1,
	iOS = 2,
}
