namespace GameAnvil
{
    /// <summary>
    /// Defines the log levels for GameAnvil internal logging.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Debug-level log.
        /// </summary>
        Debug,
        /// <summary>
        /// Informational log (default level).
        /// </summary>
        Info,
        /// <summary>
        /// Warning log.
        /// </summary>
        Warn,
        /// <summary>
        /// Error log.
        /// </summary>
        Error
    }
}
