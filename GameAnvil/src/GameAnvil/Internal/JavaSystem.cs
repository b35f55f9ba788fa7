/*
 * Returns the milliseconds elapsed since 1970-01-01, counted from the current UTC time, in the
 * same form as Java's System.currentTimeMillis.
 */
using System;

namespace GameAnvil.Internal
{
    /// <summary>
    /// java.lang.System wrapper
    /// </summary>
    static class JavaSystem
    {
        public static long CurrentTimeMillis()
        {
            return (DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerMillisecond;
        }
    }
}
