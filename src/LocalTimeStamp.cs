/*
 * Whole seconds between the local time now and the 1970 epoch converted to local time, truncated
 * to int.
 */
using System;

public class LocalTimeStamp
{
    public static int Now
    {
        get
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

            return (int)(DateTime.Now - startTime).TotalSeconds;
        }
    }
}
