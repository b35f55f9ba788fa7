/*
 * Formats log messages and hands them to one or more string listeners, dropping messages below a
 * settable level. Debug, Info, Warn and Error forward to Log with the caller's member name and
 * source path, which Log turns into a prefix only while the threshold is Debug or lower.
 */
using System;
using System.Runtime.CompilerServices;

namespace GameAnvil.Internal
{
    public class Logger
    {
        internal LogLevel threshold;

        internal Action<string> logListener;
        internal bool enablePingPongLogs;

        /// <summary>
        /// Log replaces these placeholders, and the trailing newline ends every emitted line.
        /// </summary>
        private string pattern = "[%LEVEL%] %MESSAGE%\n";

        internal Logger(LogLevel threshold, Action<string> logListener)
        {
            this.threshold = threshold;
            this.logListener = logListener;
        }

        internal void SetLevel(LogLevel level)
        {
            this.threshold = level;
        }

        internal void EnablePingPongLogs(bool printPingPongLogs)
        {
            this.enablePingPongLogs = printPingPongLogs;
        }

        internal bool GetEnablePingPongLogs()
        {
            return this.enablePingPongLogs;
        }

        internal void AddLogListener(Action<string> logListener)
        {
            // Listeners combine as a multicast delegate, so each added listener receives every
            // line and removing one leaves the others.
            this.logListener += logListener;
        }

        internal void RemoveLogListener(Action<string> logListener)
        {
            this.logListener -= logListener;
        }

        internal bool ContainsLogListener(Action<string> logListener)
        {
            Delegate[] delegates = this.logListener.GetInvocationList();

            for (int i = delegates.Length - 1; i >= 0; i--)
            {
                if ((Action<string>)delegates[i] == logListener)
                {
                    return true;
                }
            }

            return false;
        }

        internal void Log(LogLevel logLevel, string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            if (message == null || logLevel < threshold)
            {
                return;
            }

            var logPattern = pattern;

            var caller = "";
            // The prefix depends on the threshold, not on the message's level, so a Warn message
            // also gets it while the threshold is Debug.
            if (this.threshold <= LogLevel.Debug)
            {
                string[] pathSplit = new string[] { };
                string fileName = "";
                // Splits on '/' when one is present and otherwise on '\\'; the last segment up to
                // its first dot is the file name, so /src/Internal/AgentManager.cs gives
                // AgentManager.
                switch(sourceFilePath.Contains("/"))
                {
                    case true:
                        pathSplit = sourceFilePath.Split('/');
                        break;
                    case false:
                        pathSplit = sourceFilePath.Split('\\');
                        break;
                }
                fileName = pathSplit[pathSplit.Length - 1].Split('.')[0];

                caller = string.Format("[{0}.{1}]", fileName, memberName);
                // Padding to 33 with dashes aligns messages: [AgentManager.AddServiceId] is 27
                // characters, so six dashes follow before the message.
                message = string.Format("{0} {1}", caller.PadRight(33, '-'), message);
            }

            // Level names are padded to five characters, so Info becomes 'Info ' while Error fills
            // the width exactly.
            logPattern = logPattern.Replace("%LEVEL%", Enum.GetName(typeof(LogLevel), logLevel).PadRight(5));
            logPattern = logPattern.Replace("%MESSAGE%", message);

            logListener(logPattern);
        }

        internal void Debug(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            // Passing memberName and sourceFilePath on explicitly keeps the caller's values;
            // otherwise the attributes on Log would record this wrapper instead.
            Log(LogLevel.Debug, message, memberName, sourceFilePath);
        }

        internal void Info(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            Log(LogLevel.Info, message, memberName, sourceFilePath);
        }

        internal void Warn(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            Log(LogLevel.Warn, message, memberName, sourceFilePath);
        }

        internal void Error(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            Log(LogLevel.Error, message, memberName, sourceFilePath);
        }
    }
}
