using System;
using Protocol = Com.Privilix.Gameanvil.Protocol;
using UnityEngine;
using System.Timers;
using System.Diagnostics;
using GameAnvil;

namespace GameAnvil {
    /// <summary>
    /// Timer class that generates server-synced time.
    /// 
    /// The startSyncTime is the local time offset that aligns the local clock with the server time.
    /// getSyncTime() = localTime - startSyncTime
    /// </summary>
    public static class SyncTimer {
        /// <summary>
        /// Local time minus the server time received from the server (Second)
        /// </summary>
        private static double startSyncTime;
        
        /// <summary>
        /// serverTime is in milliseconds. Example: local clock 100 s and serverTime 40000 ms give
        /// an offset of 60 s, so getSyncTime reads 40 s at that moment.
        /// </summary>
        internal static void initializeTimes(double serverTime) {
            startSyncTime = getRealtimeSinceStartup() - serverTime / 1000;
        }

        /// <summary>
        /// Returns server-synced world time (Second)
        /// same as PhotonNetwork.Time
        /// </summary>
        /// <returns></returns>
        public static double getSyncTime() {
            // The deviation of the time is not large, so round it to 3 decimal places.
            return Math.Round(getElapsedTimeSinceCreateRoom(), 3);
        }
        
        private static double getElapsedTimeSinceCreateRoom() {
            // The result is rounded to 3 decimals here and again in getSyncTime. The second
            // rounding has no further effect.
            return Math.Round(getRealtimeSinceStartup() - startSyncTime, 3);
        }

        /// <summary>
        /// Stopwatch ticks are used when high resolution is available. The offset and later reads
        /// must use the same source, or the difference becomes meaningless.
        /// </summary>
        private static double getRealtimeSinceStartup() {
            // Check if high resolution or not
            if (Stopwatch.IsHighResolution) return getRealtimeSinceSystemStartup();
            return Time.realtimeSinceStartup; // Recommended timer for constant frame sync
        }

        /// <summary>
        /// Returns the high-resolution timestamp converted to seconds.
        /// </summary>
        /// <returns></returns>
        internal static double getRealtimeSinceSystemStartup() {
            // Ticks divided by ticks per second give seconds.
            return (double)System.Diagnostics.Stopwatch.GetTimestamp() / Stopwatch.Frequency;
        }
        
        /// <summary>
        /// Request Server time from server
        /// </summary>
        internal static void requireServerTime() {
            Protocol.SyncTimeReq syncReq = new Protocol.SyncTimeReq();
            // Throws when the manager is missing, but a missing UserController sends nothing and
            // raises no error.
            if (GameAnvilManager.Instance == null)
                throw new NullReferenceException("SyncTimer::requireServerTime() - GameAnvilConnector is null.");
            
            GameAnvilUserController userController = GameAnvilManager.Instance.UserController;
            userController?.SendUser(syncReq);
        }
        
        /// <summary>
        /// Checks whether Stopwatch uses a high resolution timer
        /// </summary>
        /// <returns></returns>
        internal static bool checkIfStopwatchIsHighResolution() {
            if (Stopwatch.IsHighResolution) return true;
            else return false;
        }
    }
}
