/*
 * Lets a Unity component read and set GameAnvilLogger's static ping-pong logging flag and level
 * threshold, so all instances share one setting and changing it on any instance changes it
 * everywhere.
 */
using UnityEngine;

namespace GameAnvil {
    [AddComponentMenu("GameAnvil/GameAnvil Sync/GameAnvil Logger Controller")]
    public class GameAnvilLoggerController : MonoBehaviour{

        public bool EnablePingPongLogs {
            get {
                return GameAnvilLogger.EnablePingPongLogs;
            }

            set{
                GameAnvilLogger.EnablePingPongLogs = value;
            }
        }


        public LogLevel LogLevel {
            get {
                return GameAnvilLogger.Threshold;
            }
            set {
                GameAnvilLogger.Threshold = value;
            }
        }
        
        /// <summary>
        /// Passes straight to GameAnvilLogger.Debug; the file path and line default to empty and 0.
        /// </summary>
        internal void Debug(string message, string sourceFilePath = "", int line = 0)
        {
            GameAnvilLogger.Debug(message, sourceFilePath, line);
        }
    }
}
