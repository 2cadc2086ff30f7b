/*
 * Shared UI helpers for the activities: alert dialogs that call back on each button, show and hide
 * toggles for the footer, header menu and active-app list that also recolor their toggle buttons,
 * a network watcher, and a screen-size test. CheckNetworkConnection writes the static
 * IsInternetAvailable flag, which Utilities.LoginMethod and LogoutMethod check before contacting
 * the service. IsTablet feeds SetGridColumn. The footer toggle reads
 * InstanceManager.ActiveAppList, so its result depends on that shared list at the time of the
 * call.
 */
using System;
using Android.Content;
using Android.App;
using Cyrabex.Android.Activities;
using Android.Widget;
using Android.Views;
using Android.Net;
using Cyrabex.Common;
using Android.Content.Res;
using Android.Util;

namespace Cyrabex.Android.Common
{
    /// <summary>
    /// These are the states NetworkStatusMonitor reports. CheckNetworkConnection treats Unknown the
    /// same as Disconnected, so only the two Connected values count as online.
    /// </summary>
    public enum NetworkState
    {
        Unknown = 0,
        ConnectedWifi,
        ConnectedData,
        Disconnected
    }
    public class UICommon
    {
        public UICommon()
        {

        }
        #region Static
        public static bool IsActiveAppListOpen { get; set; }

        /// <summary>
        /// Shows a titled dialog with one button. The OK handler drops the sender and event
        /// arguments and calls okAction with (null, null), so callbacks must not read their
        /// parameters. okAction must be non-null.
        /// </summary>
        public static void ShowOkMessage(string message, Context context, Action<object, DialogClickEventArgs> okAction, string title = "Cyrabex SSO")
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton("OK", (s1, e1) =>
            {
                okAction(null, null);
            });
            builder.Show();
        }

        /// <summary>
        /// Two-button variant: Yes calls okAction and No calls cancelAction, again with (null,
        /// null). Each action is called unconditionally when its button is pressed, so both must be
        /// non-null.
        /// </summary>
        public static void ShowOkCancelMessage(string message, Context context, Action<object, DialogClickEventArgs> okAction, Action<object, DialogClickEventArgs> cancelAction, string title = "Cyrabex SSO")
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton("Yes", (s1, e1) =>
            {
                okAction(null, null);
            });
            builder.SetNegativeButton("No", (s1, e1) =>
            {
                cancelAction(null, null);
            });
            builder.Show();
        }

        /// <summary>
        /// Shows the footer only while ActiveAppList holds at least one app and hides it otherwise.
        /// When shown, back and forward appear in WebviewActivity and are hidden in HelpActivity
        /// and ApplicationListActivity; ApplicationListActivity also tints the active-app menu
        /// button themecolor1dark. A null footer skips everything. Exceptions are swallowed, so the
        /// views keep whatever state was set before the throw.
        /// </summary>
        internal static void SetFooterViewVisiblity(Activity activity, View footer)
        {
            var back = activity.FindViewById<ImageButton>(Resource.Id.btnBack);
            var forword = activity.FindViewById<ImageButton>(Resource.Id.btnForward);
            if (footer != null)
            {
                try
                {
                    if (InstanceManager.ActiveAppList.Count > 0)
                    {
                        footer.Visibility = ViewStates.Visible;
                        if (activity is HelpActivity)
                        {
                            if (forword != null)
                                forword.Visibility = ViewStates.Gone;
                            if (back != null)
                                back.Visibility = ViewStates.Gone;
                        }
                        else if (activity is WebviewActivity)
                        {
                            forword.Visibility = ViewStates.Visible;
                            back.Visibility = ViewStates.Visible;
                        }
                        else if (activity is ApplicationListActivity)
                        {
                            forword.Visibility = ViewStates.Gone;
                            back.Visibility = ViewStates.Gone;
                            activity.FindViewById<ImageButton>(Resource.Id.btnActiveAppMenu).SetBackgroundColor(activity.Resources.GetColor(Resource.Color.themecolor1dark));

                        }
                    }
                    else
                    {
                        footer.Visibility = ViewStates.Gone;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }


        /// <summary>
        /// Starts false and is set by the handler in CheckNetworkConnection. Login and logout in
        /// Utilities do nothing while it is false.
        /// </summary>
        public static bool IsInternetAvailable { get; set; }

        /// <summary>
        /// Fills in the offline banner text and starts a new NetworkStatusMonitor. On each status
        /// change it shows the banner and clears IsInternetAvailable when offline, or hides the
        /// banner and sets the flag when connected. The monitor is not stored, so each call creates
        /// and starts another one.
        /// </summary>
        public static void CheckNetworkConnection(Activity Activity, View OfflineToastView)
        {
            var OfflineToasttext = Activity.FindViewById<TextView>(Resource.Id.internetConnectionMessage);
            OfflineToasttext.Text = CommonAccess.NoConnectionMessage;
            NetworkStatusMonitor monitor = new NetworkStatusMonitor();
            monitor.Start(Activity);
            monitor.NetworkStatusChanged += (object sender, EventArgs e) =>
            {

                if (monitor.State == NetworkState.ConnectedData || monitor.State == NetworkState.ConnectedWifi)
                {
                    OfflineToastView.Visibility = ViewStates.Gone;
                    IsInternetAvailable = true;
                }
                else if (monitor.State == NetworkState.Unknown || monitor.State == NetworkState.Disconnected)
                {
                    OfflineToastView.Visibility = ViewStates.Visible;
                    IsInternetAvailable = false;
                }
            };


        }

        /// <summary>
        /// Estimates the screen diagonal in inches from pixel counts divided by the dpi of each
        /// axis. Example: 1080×1920 pixels at 440 dpi gives about 2.45 by 4.36 inches, a diagonal
        /// of about 5.0, so the result is false. A diagonal of 6.0 or more returns true.
        /// </summary>
        internal static bool IsTablet(Activity Activity)
        {
            DisplayMetrics dm = Activity.Resources.DisplayMetrics;
            float x = dm.WidthPixels / dm.Xdpi;
            float y = dm.HeightPixels / dm.Ydpi;
            double d = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2)); // Screen size
            // tablets are 6.0 inches or bigger
            if (d >= 6)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Phones get 2 columns in portrait and 4 otherwise; tablets get 4 and 5. Any orientation
        /// other than Portrait takes the wider count. Exceptions are swallowed, leaving NumColumns
        /// unchanged.
        /// </summary>
        internal static void SetGridColumn(GridView gridViewApplicationList, Configuration config, Activity Activity)
        {
            try
            {
                if (!UICommon.IsTablet(Activity))
                {
                    if (config.Orientation == global::Android.Content.Res.Orientation.Portrait)
                    {
                        gridViewApplicationList.NumColumns = 2;
                    }
                    else
                    {
                        gridViewApplicationList.NumColumns = 4;
                    }
                }
                else
                {
                    if (config.Orientation == global::Android.Content.Res.Orientation.Portrait)
                    {
                        gridViewApplicationList.NumColumns = 4;
                    }
                    else
                    {
                        gridViewApplicationList.NumColumns = 5;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows the active-app list if it is present and turns the menu button darkgray.
        /// HideActiveApplicationList reverses both and restores themecolor1dark. A null view or a
        /// missing button is skipped.
        /// </summary>
        internal static void SetActiveAppListViewVisiblity(Activity activity, View activeapplistview)
        {
            if (InstanceManager.ActiveAppList.Count >= 0)
            {
                if (activeapplistview != null)
                    activeapplistview.Visibility = ViewStates.Visible;

                if (activity.FindViewById<ImageButton>(Resource.Id.btnActiveAppMenu) != null)
                    activity.FindViewById<ImageButton>(Resource.Id.btnActiveAppMenu).SetBackgroundColor(activity.Resources.GetColor(Resource.Color.darkgray));
            }
        }

        internal static void HideActiveApplicationList(Activity Activity, View activeapplistview)
        {
            if (activeapplistview != null)
                activeapplistview.Visibility = ViewStates.Gone;

            if (Activity.FindViewById<ImageButton>(Resource.Id.btnActiveAppMenu) != null)
                Activity.FindViewById<ImageButton>(Resource.Id.btnActiveAppMenu).SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.themecolor1dark));
        }

        /// <summary>
        /// Pairs with HideHeaderMenu: showing tints LogoutMenu themecolor1dark and hiding returns
        /// it to themecolor1, which keeps the button color in step with the menu.
        /// </summary>
        internal static void SetHeaderMenuVisibility(Activity Activity, View Menu)
        {
            if (Menu != null)
                Menu.Visibility = ViewStates.Visible;

            if (Activity.FindViewById<ImageButton>(Resource.Id.LogoutMenu) != null)
                Activity.FindViewById<ImageButton>(Resource.Id.LogoutMenu).SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.themecolor1dark));
        }

        internal static void HideHeaderMenu(Activity Activity, View HeaderMenu)
        {
            if (HeaderMenu != null)
                HeaderMenu.Visibility = ViewStates.Gone;

            if (Activity.FindViewById<ImageButton>(Resource.Id.LogoutMenu) != null)
                Activity.FindViewById<ImageButton>(Resource.Id.LogoutMenu).SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.themecolor1));
        }
        #endregion Static
    }
}
