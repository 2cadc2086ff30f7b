/*
 * Help screen. It prepares itself like the dashboard: fullscreen, header layout and the optional
 * network bar. It then publishes its web view through InstanceManager.Helpwebview and loads
 * Utilities.helpUrl into it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Cyrabex.Android.Common;

namespace Cyrabex.Android.Activities
{
    /// <summary>
    /// Shows the help pages in a web view.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class HelpActivity : HeaderActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            ActionBar.Hide();

            SetContentView(Resource.Layout.HelpScreen);

            if (FindViewById<View>(Resource.Id.networklayout) != null)
            {
                UICommon.CheckNetworkConnection(this, FindViewById<View>(Resource.Id.networklayout));
            }

            InstanceManager.Helpwebview = FindViewById<WebView>(Resource.Id.helpwebview);
            // With a WebViewClient set, links the user follows load inside this view instead of
            // being passed to another app.
            InstanceManager.Helpwebview.SetWebViewClient(new WebViewClient());
            InstanceManager.Helpwebview.LoadUrl(Utilities.helpUrl);
        }
    }
}
