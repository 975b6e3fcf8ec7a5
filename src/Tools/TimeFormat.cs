using System;

namespace Tools
{
    // Times as the UI shows them.
    public static class TimeFormat
    {
        // The widest clock text, to measure the clock's place.
        public const string MaxWidthTextLine = "88:88";

        // A time of day or a duration as hours:minutes:seconds (hours not limited to a day).
        public static string LongTimeStringLocal(TimeSpan t)
        {
            return string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
        }
    }
}
