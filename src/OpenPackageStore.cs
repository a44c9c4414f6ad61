/// <summary>
/// Pairs a store name with a URL string; it has no behaviour.
/// </summary>
public class OpenPackageStore
{
	public string Name;

	public string Url;
}
