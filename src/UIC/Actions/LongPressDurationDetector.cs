using System;

namespace UIC.Actions
{
    // Tells a long press from a click by the time between the press (OnDown) and the release (OnUp).
    public class LongPressDurationDetector
    {
        public static TimeSpan LongPressDuration = TimeSpan.FromMilliseconds(500);

        DateTime _DownTime = DateTime.MinValue;

        public void OnDown()
        {
            _DownTime = DateTime.UtcNow;
        }

        // True when the press that ends now was a long one.
        public bool OnUp()
        {
            bool r = _DownTime != DateTime.MinValue && DateTime.UtcNow - _DownTime >= LongPressDuration;
            _DownTime = DateTime.MinValue;
            return r;
        }

        public void Reset()
        {
            _DownTime = DateTime.MinValue;
        }
    }
}
