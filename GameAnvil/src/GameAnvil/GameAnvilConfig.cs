namespace GameAnvil
{
    /// <summary>
    /// Settings shared by every connector in the process. Read at the time of use, so a change
    /// applies to the next request, ping or connect.
    /// </summary>
    public static class GameAnvilConfig
    {
        /// <summary>
        /// Timeout of a request and of a connect.
        /// </summary>
        public static int DefaultRequestTimeoutMillis { get; set; } = 3000;

        /// <summary>
        /// The connection is closed when nothing is received for this long. It is 2 seconds longer
        /// than the request timeout, so a request times out first.
        /// </summary>
        public static int PacketTimeoutMillis { get; set; } = 5000;

        /// <summary>
        /// Interval of pings after authentication; zero turns them off.
        /// </summary>
        public static int PingIntervalMillis { get; set; } = 3000;

        /// <summary>
        /// When true, a silent connection is never closed for the packet timeout.
        /// </summary>
        public static bool NoTimeout { get; set; } = false;

        public static bool UseSocketNoDelay { get; set; } = true;

        public static bool UseIPv6 { get; set; } = false;
    }
}
