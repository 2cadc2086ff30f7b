/*
 * Hosts the web page of the app recorded in InstanceManager.LastInstanceStored. On every resume,
 * DoWork hides the active-app list and header menu, then finds that app's entry in
 * InstanceManager.ActiveAppList. A WebView cached on the entry is reattached to the container, so
 * its page and history survive. Otherwise OpenWebview builds a new WebView, loads the app's URL,
 * and later swaps in MyWebViewClient and caches the view on the entry when GfsEncryptTask raises
 * UIEventEnd. Back and the dashboard button open ApplicationListActivity.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Cyrabex.Android.Common;
using Cyrabex.Android.Common.Adapters;
using Cyrabex.Common.CommonTasks;
using Cyrabex.Android.HelpClasses;
using Java.Interop;

namespace Cyrabex.Android.Activities
{
    /// <summary>
    /// This activity implements webview functionality for viewing web resources
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = global::Android.Content.PM.LaunchMode.SingleInstance, NoHistory = false)]
    public class WebviewActivity : HeaderActivity
    {
        private WebView web_view;

        /// <summary>
        /// Holds this activity, set in OnCreate; the task callback and the error dialog use it.
        /// </summary>
        private Activity Context;
        private ListView listApplication;
        private ActiveApplicationsAdapter ActiveApplicationAdapter;
        private View activelist;
        public bool IsOpenWebView { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Window.AddFlags(WindowManagerFlags.Fullscreen);
            ActionBar.Hide();

            SetContentView(Resource.Layout.WebviewLayout);

            if (FindViewById<View>(Resource.Id.networklayout) != null)
            {
                UICommon.CheckNetworkConnection(this, FindViewById<View>(Resource.Id.networklayout));
            }

            Context = this;
        }

        protected override void OnRestart()
        {
            base.OnRestart();             
        }

        protected override void OnResume()
        {
            base.OnResume();
            // With SingleInstance launch mode, the same activity is reused, so resuming rebuilds
            // or reattaches the view for whichever app is now stored as last.
            DoWork();
        }

        protected override void OnStart()
        {
            base.OnStart();
        }      

        public override void OnBackPressed()
        {
            GoToDashBoard();
        }

        private void DoWork()
        {
            #region Try

            try
            {

                UICommon.HideActiveApplicationList(this, FindViewById<View>(Resource.Id.ActiveApplicationList));
                UICommon.HideHeaderMenu(this, FindViewById<View>(Resource.Id.MenuBox));

                WebView view = null;

                // Looks the app up by id and brings back the view cached on it.
                var checkInstance = (InstanceManager.ActiveAppList.Where(x => x.appId == InstanceManager.LastInstanceStored.Id)).FirstOrDefault();

                if (checkInstance != null && checkInstance.webview != null)
                {
                    // If webview is already open bring webview back
                    view = checkInstance.webview;
                    // The container is emptied first so only the chosen app's WebView is shown.
                    FindViewById<LinearLayout>(Resource.Id.web_view).RemoveAllViews();
                    FindViewById<LinearLayout>(Resource.Id.web_view).AddView(view);
                    this.web_view = view;
                }
                else
                {
                    // Open New Webview
                    OpenWebview();
                }
            }

            #endregion
            #region Catch

            catch (Exception e)
            {

            }

            #endregion
        }

        private void OpenWebview()
        {
            #region Open Web View
            this.web_view = new WebView(this);
            FindViewById<LinearLayout>(Resource.Id.web_view).RemoveAllViews();
            FindViewById<LinearLayout>(Resource.Id.web_view).AddView(this.web_view);
            // JavaScript, wide viewport, overview mode, automatic windows, images and plugins are
            // all enabled before any URL is loaded.
            web_view.Settings.JavaScriptEnabled = true;

            web_view.Settings.LoadWithOverviewMode = true;
            web_view.Settings.UseWideViewPort = true;
            web_view.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            web_view.Settings.LoadsImagesAutomatically = true;
            web_view.Settings.PluginsEnabled = true;
            #endregion
            #region Try
            try
            {

                var gfsEncryptTask = new GfsEncryptTask();

                gfsEncryptTask.GetGfsEncryptData(InstanceManager.LastInstanceStored.Token, InstanceManager.LastInstanceStored.Signature, 0);

                // Only an absolute, well-formed URL is loaded. Otherwise the new WebView stays
                // blank and nothing is cached, so the next resume builds another one.
                if (Uri.IsWellFormedUriString(InstanceManager.LastInstanceStored.Url, UriKind.Absolute))
                {
                    // A plain WebViewClient keeps link navigation inside this WebView instead of
                    // opening an external browser.
                    this.web_view.SetWebViewClient(new WebViewClient());
                    this.web_view.LoadUrl(InstanceManager.LastInstanceStored.Url);

                    gfsEncryptTask.UIEventEnd += delegate(UIEventHandlerArgs e)
                    {
                        // MyWebViewClient receives the view, the app's URL, callback URL and
                        // signature, the task's Data, the event args and this activity.
                        web_view.SetWebViewClient(new MyWebViewClient(web_view, InstanceManager.LastInstanceStored.Url, InstanceManager.LastInstanceStored.callBackUrl, gfsEncryptTask.Data, InstanceManager.LastInstanceStored.Signature, e, Context));

                        var checkInstance = (InstanceManager.ActiveAppList.Where(x => x.appId == InstanceManager.LastInstanceStored.Id)).FirstOrDefault();

                        // The view is cached only when the app still has an entry, so the next
                        // resume reuses it.
                        if (checkInstance != null)
                        {
                            checkInstance.webview = this.web_view;
                        }
                    };
                }
            }
            #endregion
            #region Catch
            catch (Exception ex)
            {
                // Any failure during setup shows the common exception message in an OK dialog with
                // an empty callback.
                UICommon.ShowOkMessage(Cyrabex.Common.CommonAccess.ExceptionMessage, Context, delegate(object s1, DialogClickEventArgs e1)
                {

                }, "Cyrabex SSO");
            }
            #endregion
        }

        private void GoToDashBoard()
        {
            RunOnUiThread(delegate
            {
                #region Active Application
                // The dashboard opens as a new activity. This one is not finished, so its WebView
                // is kept for later.
                Intent intent = new Intent(this, typeof(ApplicationListActivity));
                StartActivity(intent);
                #endregion
            });
        }
        /// <summary>
        /// Export exposes the method to Java under this name, so a layout onClick attribute with
        /// that name can call it.
        /// </summary>
        [Export("GoToDashBoardEvent")]
        public void OnGoToDashBoardClick(View view)
        {
            GoToDashBoard();
        }

        [Export("BackClick")]
        public void OnBackClick(View view)
        {
            RunOnUiThread(delegate
                {
                    // Going back or forward is a no-op at either end of the WebView history.
                    if (this.web_view.CanGoBack())
                    {
                        this.web_view.GoBack();
                    }
                });

        }

        [Export("ForwardClick")]
        public void OnForwardClick(View view)
        {
            RunOnUiThread(delegate
                {
                    if (this.web_view.CanGoForward())
                    {
                        this.web_view.GoForward();
                    }
                });

        }
    }

}
