using System;

public static class DateTimeUtil {
	/// <summary>現在の Unix 時間 (秒).</summary>
	public static long CurrentTimeLong() {
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>now が last より後の日付なら true (日が変わった).</summary>
	public static bool CheckFuture(long last, long now) {
		DateTime lastDay = DateTimeOffset.FromUnixTimeSeconds(last).LocalDateTime.Date;
		DateTime nowDay = DateTimeOffset.FromUnixTimeSeconds(now).LocalDateTime.Date;
		return nowDay > lastDay;
	}
}
