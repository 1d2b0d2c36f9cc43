// Stand-in for Unbiased Time (UnbiasedTime): the device clock as it is; nothing is corrected
// against a server or a cheated clock.
using System;

public class UnbiasedTime
{
    private static UnbiasedTime instance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnbiasedTime();
            }
            return instance;
        }
    }

    /// <summary>
    /// How far the host or a test has moved the device clock on.
    /// </summary>
    public static TimeSpan Offset = TimeSpan.Zero;

    /// <summary>
    /// Local time now, as DateTime.Now gives it, moved on by Offset.
    /// </summary>
    public DateTime Now()
    {
        return DateTime.Now + Offset;
    }
}
