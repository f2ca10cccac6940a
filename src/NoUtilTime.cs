/*
 * Holds a duration split into hours down to thousandths of a second and converts between that
 * split and a float number of seconds. GetFloat sums the parts, and GetTime peels them off from
 * largest to smallest. Log passes each labeled part to NoDebug.
 */
using UnityEngine;

public class NoUtilTime 
{
    /// <summary>
    /// These are public fields, so parts can be set outside 0..59 or 0..9; only GetTime's output
    /// keeps them in those ranges, and only for non-negative input.
    /// </summary>
    public int mHours;
    public int mMinutes;
    public int mSeconds;
    public int mTenths;
    public int mHundredths;
    public int mThousandths;

    public NoUtilTime(int inHours, int inMinutes, int inSeconds, int inTenths, int inHundredths, int inThousandths)
    {
        mHours = inHours;
        mMinutes = inMinutes;
        mSeconds = inSeconds;
        mTenths= inTenths;
        mHundredths= inHundredths;
        mThousandths= inThousandths;    
    }

    /// <summary>
    /// Parts are not range checked, so 90 minutes simply adds 5400 seconds. For example, 1 h, 2
    /// min, 3 s and 4 tenths give 3723.4.
    /// </summary>
    public static float GetFloat(NoUtilTime inTime)
    {
        float tTimeSeconds = 0;
        tTimeSeconds += inTime.mHours * 3600;
        tTimeSeconds += inTime.mMinutes * 60;
        tTimeSeconds += inTime.mSeconds;
        tTimeSeconds += inTime.mTenths * 0.1f;
        tTimeSeconds += inTime.mHundredths * 0.01f;
        tTimeSeconds += inTime.mThousandths * 0.001f;
        return tTimeSeconds;                     
    }

    /// <summary>
    /// With 75.25, the rounding step gives 75.2505, which splits into 0 hours, 1 minute, 15
    /// seconds, 2 tenths, 5 hundredths and 0 thousandths.
    /// </summary>
    public static NoUtilTime GetTime(float inSeconds)
    {
        NoUtilTime tTime = new NoUtilTime(0,0,0,0,0,0);
        // Half a thousandth first rounds to the nearest thousandth, so a value stored just below its
        // decimal (1.3 as 1.2999999) keeps its digits. Each part is then truncated and subtracted,
        // so the remainder feeds the next smaller unit.
        inSeconds += 0.0005f;
        tTime.mHours = (int)(inSeconds / 3600f);
        inSeconds -= tTime.mHours * 3600;
        tTime.mMinutes = (int)(inSeconds / 60f);
        inSeconds -= tTime.mMinutes * 60;
        tTime.mSeconds = (int)inSeconds;
        inSeconds -= tTime.mSeconds;
        tTime.mTenths = (int)(inSeconds / 0.1f);
        inSeconds -= tTime.mTenths * 0.1f;
        tTime.mHundredths = (int)(inSeconds / 0.01f);
        inSeconds -= tTime.mHundredths * 0.01f;
        tTime.mThousandths = (int)(inSeconds / 0.001f);
        inSeconds -= tTime.mHundredths * 0.001f;
        return tTime;
    }

    public static void Log(NoUtilTime inTime)
    {
        NoDebug.Log("H:"+inTime.mHours, "M:"+inTime.mMinutes, "S:"+inTime.mSeconds, "T:"+inTime.mTenths, "H:"+inTime.mHundredths, "T:"+inTime.mThousandths);
    }
}
