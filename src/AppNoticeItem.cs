/// <summary>
/// One announcement entry; all four fields, Time included, are strings.
/// </summary>
public class AppNoticeItem
{
	public string Title;

	public string Context;

	public string Author;

	public string Time;
}
