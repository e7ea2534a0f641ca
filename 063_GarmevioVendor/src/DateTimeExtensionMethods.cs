/*
 * Adds microsecond precision to DateTime on top of its 100-nanosecond ticks.
 */
using System;

namespace GarmevioVendor
{
    public static class DateTimeExtensionMethods
    {
        public const long TicksPerMicrosecond = 10L;

        public static long Microseconds(this DateTime self)
        {
            // Takes the ticks within the current millisecond and divides by ten, giving 0 to 999;
            // for example, a remainder of 4567 gives 456.
            return (int)Math.Floor(self.Ticks % 10000L / 10d);
        }

        public static DateTime AddMicroseconds(this DateTime self, long microseconds)
        {
            return self.AddTicks(microseconds * TicksPerMicrosecond);
        }
    }
}
