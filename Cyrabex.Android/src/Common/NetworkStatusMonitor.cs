/*
 * Tracks connectivity. Start registers a receiver for the connectivity broadcast. On each
 * broadcast the receiver reads the active network: none or not connected gives Disconnected, Wi-Fi
 * gives ConnectedWifi, and any other type gives ConnectedData. It then raises
 * NetworkStatusChanged.
 */
using System;
using Android.Content;
using Android.Net;

namespace Cyrabex.Android.Common
{
    /// <summary>
    /// Follows the device's connectivity: each connectivity broadcast updates State, then raises
    /// NetworkStatusChanged.
    /// </summary>
    public class NetworkStatusMonitor
    {
        /// <summary>
        /// Holds the enum's default value until the first broadcast arrives.
        /// </summary>
        public NetworkState State { get; private set; }

        public event EventHandler NetworkStatusChanged;

        public void Start(Context context)
        {
            var receiver = new NetworkStatusBroadcastReceiver();
            receiver.ConnectionStatusChanged += (sender, e) =>
            {
                var networkInfo = ((ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
                if (networkInfo == null || !networkInfo.IsConnected)
                    State = NetworkState.Disconnected;
                else if (networkInfo.Type == ConnectivityType.Wifi)
                    State = NetworkState.ConnectedWifi;
                else
                    State = NetworkState.ConnectedData;

                // With no subscriber the state is still updated; only the notification is skipped.
                if (NetworkStatusChanged != null)
                {
                    NetworkStatusChanged(this, EventArgs.Empty);
                }
            };
            context.RegisterReceiver(receiver, new IntentFilter(ConnectivityManager.ConnectivityAction));
        }
    }
}
