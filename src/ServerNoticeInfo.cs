/*
 * Static, process-wide storage for the notice list and three timestamp values.
 */
using System.Collections.Generic;

public class ServerNoticeInfo
{
	public static List<AppNoticeItem> NoticeList = new List<AppNoticeItem>();

	public static long EndTime;

	public static long CloseStartTime;

	public static long CloseEndTime;
}
