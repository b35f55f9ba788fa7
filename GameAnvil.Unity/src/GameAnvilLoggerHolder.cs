/*
 * Exposes the static GameAnvilLogger settings as component properties and forwards Debug messages
 * to it. Every holder shares the same global settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameAnvil
{
    [AddComponentMenu("GameAnvil/GameAnvil Sync/GameAnvil Logger Holder")]
    public class GameAnvilLoggerHolder : MonoBehaviour
    {
        public bool EnablePingPongLogs
        {
            get => GameAnvilLogger.EnablePingPongLogs;
            set => GameAnvilLogger.EnablePingPongLogs = value;
        }

        List<string> MarkersToFilter { get; } = new List<string>() { "SYNC" };

        public LogLevel LogLevel
        {
            get => GameAnvilLogger.Threshold;
            set => GameAnvilLogger.Threshold = value;
        }

        internal void Debug(string marker, string message, string sourceFilePath = "", int line = 0)
        {
            // Messages tagged with a listed marker, by default only "SYNC", are dropped. Others
            // get the marker in brackets before the text, so "NET" and "up" become "[NET]up".
            if (MarkersToFilter.Contains(marker))
                return;

            Debug("[" + marker + "]" + message, sourceFilePath, line);
        }

        internal void Debug(string message, string sourceFilePath = "", int line = 0)
        {
            GameAnvilLogger.Debug(message, sourceFilePath, line);
        }
    }
}
