/*
 * Relays every broadcast it receives to ConnectionStatusChanged subscribers without reading the
 * intent.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;

namespace Cyrabex.Android.Common
{
    [BroadcastReceiver]
    public class NetworkStatusBroadcastReceiver : BroadcastReceiver
    {
        public event EventHandler ConnectionStatusChanged;

        public override void OnReceive(Context context, Intent intent)
        {
            // With no subscribers, the broadcast is ignored.
            if (ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(this, EventArgs.Empty);
            }
        }
    }
}
