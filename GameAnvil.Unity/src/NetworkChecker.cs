/*
 * Watches Application.internetReachability each frame and calls GameAnvilManager.Logout when the
 * connection is lost or moves from a local area network to carrier data.
 */
using UnityEngine;

namespace GameAnvil {
    public class NetworkChecker : MonoBehaviour {
        NetworkReachability previousNetworkStatus;

        GameAnvilManager gameAnvilManager;

        void Awake() {
            gameAnvilManager = GameAnvilManager.Instance;
        }

        void Start() {
            // The baseline is read in Start, so the first Update compares against the real startup
            // state.
            previousNetworkStatus = Application.internetReachability;
        }

        void Update() {
            var currentNetworkStatus = Application.internetReachability;

            if (previousNetworkStatus != currentNetworkStatus) {
                switch (currentNetworkStatus) {
                    case NetworkReachability.NotReachable:
                        Debug.Log("NetworkChecker::Update() - Network not reachable.");
                        gameAnvilManager.Logout();
                        break;
                    case NetworkReachability.ReachableViaCarrierDataNetwork:
                        // Only a switch from local area network to carrier data logs out. A switch
                        // back, or regaining a connection, just updates the stored state.
                        if (previousNetworkStatus == NetworkReachability.ReachableViaLocalAreaNetwork) {
                            Debug.Log(
                                "NetworkChecker::Update() - The connection was cut off as the Internet network changed from WiFi to LTE.");
                            gameAnvilManager.Logout();
                        }
                        break;
                    default:
                        break;
                }

                // Stored on every change, including ones that cause no logout, so each transition
                // is acted on once.
                previousNetworkStatus = currentNetworkStatus;
            }
        }
    }
}
