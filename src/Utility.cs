/*
 * Small static helpers for formatting durations and numbers, and for swapping two values by
 * reference.
 */
using UnityEngine;

public class Utility
{
    public static string ConvertTime(long timeInSeconds)
    {
        string returnVal = "00:00:00";
        // For example, 3725 seconds gives 1 hour with 125 left, which is 2 minutes and 5 seconds,
        // so "01:02:05". Under an hour the hours are dropped, so 125 gives "02:05".
        int hours = (int)(timeInSeconds / 3600);
        timeInSeconds = timeInSeconds % 3600;

        int mins = (int)(timeInSeconds / 60);

        int secs = (int)(timeInSeconds % 60);

        if (hours > 0)
        {
            returnVal = string.Format("{0:D2}:{1:D2}:{2:D2}", 
                                      hours,
                                      mins,
                                      secs);
        }
        else
        {
            returnVal = string.Format("{0:D2}:{1:D2}",
                                      mins,
                                      secs);
        }

        return returnVal;
    }

    public static void Swap<T>(ref T my, ref T other)
    {
        T temp = my;
        my = other;
        other = temp;
    }

    public static string SetNumFormat(int num)
    {
        if (num < 1000)
            return num.ToString();
        else
            return string.Format("{0:0,00}", num);
    }
}
