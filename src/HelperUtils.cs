/*
 * Returns the current UTC time as seconds since the Unix epoch, fractional, by subtracting the
 * epoch from UtcNow.
 */
using System;

public class HelperUtils
{
	public HelperUtils()
	{
	}

	public static double UnixTimeStamp()
	{
		return UnixTimeSpan().TotalSeconds;
	}

	public static TimeSpan UnixTimeSpan()
	{
		DateTime now = DateTime.UtcNow;
		DateTime epoch = new DateTime(1970, 1, 1);
		TimeSpan sinceEpoch = now.Subtract(epoch);
		return sinceEpoch;
	}
}
