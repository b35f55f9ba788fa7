using System;
using System.Runtime.CompilerServices;

namespace GameAnvil
{
    /// <summary>
    /// Internal logging utility for GameAnvil Connector.
    /// Log output is forwarded to <see cref="LogListener"/>.
    /// </summary>
    public static class GameAnvilLogger
    {
        /// <summary>
        /// Receives all log output that passes the <see cref="Threshold"/>.
        /// </summary>
        public static event Action<string>? LogListener;

        /// <summary>
        /// Minimum log level to output. Messages below this level are suppressed.
        /// Set to <see cref="LogLevel.Debug"/> for verbose diagnostic output.
        /// Default: <see cref="LogLevel.Info"/>.
        /// </summary>
        public static LogLevel Threshold { get; set; } = LogLevel.Info;

        /// <summary>
        /// When true, PING/PONG protocol messages are logged.
        /// Default false.
        /// </summary>
        public static bool EnablePingPongLogs { get; set; } = false;

        /// <summary>
        /// Drops null messages and anything below Threshold, relying on the enum order Debug &lt;
        /// Info &lt; Warn &lt; Error. With the default Info threshold, Debug calls produce no
        /// output at all.
        /// </summary>
        internal static void Log(LogLevel logLevel, string? message,
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int line = 0)
        {
            if (message is null || logLevel < Threshold) return;

            // The listener receives one string per entry, formatted as level, caller path and
            // line, then the message, e.g. "Warn C:\src\Foo.cs:42 text". Nothing is built or sent
            // when no listener is attached.
            LogListener?.Invoke($"{logLevel} {sourceFilePath}:{line} {message}");
        }

        /// <summary>
        /// Each wrapper passes its caller info on explicitly, so the recorded path and line belong
        /// to the code that called the wrapper, not to this file.
        /// </summary>
        internal static void Debug(string? message,
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int line = 0) =>
            Log(LogLevel.Debug, message, sourceFilePath, line);

        internal static void Info(string? message,
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int line = 0) =>
            Log(LogLevel.Info, message, sourceFilePath, line);

        internal static void Warn(string? message,
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int line = 0) =>
            Log(LogLevel.Warn, message, sourceFilePath, line);

        internal static void Error(string? message,
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int line = 0) =>
            Log(LogLevel.Error, message, sourceFilePath, line);
    }
}
