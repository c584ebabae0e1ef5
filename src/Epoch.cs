/*
 * Gives the current Unix time in whole seconds, and the absolute gap between two second counts, so
 * the order of the arguments never changes the result.
 */
using System;

public class Epoch
{
    public static long Current() 
    {
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // The cast to long drops any fractional second.
        long cur_time = (long)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        return cur_time;
    }

    public static long SecondsElapsed(long t1)
    {
        long cur_time = Current();
        long diff = cur_time - t1;
        return Math.Abs(diff);
    }

    public static long SecondsElapsed(long t1, long t2)
    {
        long diff = t1 - t2;
        return Math.Abs(diff);
    }

}
