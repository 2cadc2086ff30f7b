/*
 * Binds the open application instances to rows of the active-apps list. GetView shows each row's
 * logo, taken from the downloader's local cache when present; otherwise a default image shows
 * while one download per URL runs. It also sets the name and attaches an open handler and a close
 * handler. Opening copies the row's id, URL, callback URL and signature into
 * InstanceManager.LastInstanceStored and starts WebviewActivity. Closing, after confirmation,
 * removes the instance from ApplicationDetailList and marks the matching ApplicationList entry
 * inactive. It may also hide the list or finish the host activity, then refreshes the
 * ApplicationListActivity adapter.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Cyrabex.Common;
using System;
using Cyrabex.Android.Activities;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace Cyrabex.Android.Common.Adapters
{
    public class ActiveApplicationsAdapter : BaseAdapter<ActiveAppInstance>
    {
        readonly ImageDownloader imageDownloader = new AndroidImageDownloader();
        Activity context;
        /// <summary>
        /// Overwritten on every GetView call, so it holds whichever row was bound last; the click
        /// handlers read the clicked view through sender instead.
        /// </summary>
        LinearLayout activeappselecteditem;
        /// <summary>
        /// Source for Count, the indexer, GetView and both click handlers; CloseActiveAppSession
        /// removes items from it.
        /// </summary>
        public List<ActiveAppInstance> ApplicationDetailList;
        /// <summary>
        /// Static, so one lock is shared by every instance of this adapter; it guards
        /// DownloadedLogoImageHistory between GetView and the download continuation.
        /// </summary>
        public static object _lock = new object();
        /// <summary>
        /// Holds the URLs whose download has started or finished, so scrolling past a row does not
        /// start another fetch for the same logo.
        /// </summary>
        List<string> DownloadedLogoImageHistory;
        ImageView CloseAppButton;


        public ActiveApplicationsAdapter(Activity context, List<ActiveAppInstance> applicationdetail)
        {
            this.context = context;
            this.ApplicationDetailList = applicationdetail;
            DownloadedLogoImageHistory = new List<string>();
        }

        /// <summary>
        /// Replaces only InstanceManager.ActiveAppList. Count and GetView keep reading
        /// ApplicationDetailList, which changes here only when both refer to the same list.
        /// </summary>
        public void RefreshActiveApplicationListAdapter(List<ActiveAppInstance> entities)
        {
            InstanceManager.ActiveAppList = entities;
            NotifyDataSetChanged();
        }
    
        public override ActiveAppInstance this[int position] { get { return ApplicationDetailList[position]; } }
        public override int Count { get { return ApplicationDetailList.Count; } }
        /// <summary>
        /// The position doubles as the id, so ids shift when an item is removed.
        /// </summary>
        public override long GetItemId(int position) { return position; }

        /// <summary>
        /// Reuses the view it is given when there is one. Any exception while binding makes GetView
        /// return null.
        /// </summary>
        public override View GetView(int position, View view, ViewGroup parent)
        {
            try
            {
                ActiveAppInstance appInstance = ApplicationDetailList[position];

                if (view == null) // no view to re-use, create new
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.ActiveApplicationListItem, null);
                }
                if (!string.IsNullOrEmpty(appInstance.imageUrl))
                {
                    Uri uri = new Uri(appInstance.imageUrl);
                    // With a cached copy, the bitmap is read synchronously through Result.
                    if (imageDownloader.HasLocallyCachedCopy(uri))
                    {
                        view.FindViewById<ImageView>(Resource.Id.activeviewimage).SetImageBitmap((Bitmap)imageDownloader.GetImageAsync(uri).Result);
                    }
                    else
                    {
                        view.FindViewById<ImageView>(Resource.Id.activeviewimage).SetImageResource(Resource.Drawable.DefaultLogo_x);
                        lock (_lock)
                        {
                            // The check runs under the lock, so two rows with the same URL start
                            // only one download. The second row keeps the default logo until it is
                            // redrawn.
                            if (!DownloadedLogoImageHistory.Contains(appInstance.imageUrl))
                            {
                                DownloadedLogoImageHistory.Add(appInstance.imageUrl);
                                // The continuation runs on the UI thread; a failed download is tried
                                // again on the next redraw, and the logo is set only while the
                                // recycled view still shows this application.
                                imageDownloader.GetImageAsync(uri).ContinueWith(t =>
                                {
                                    if (t.Exception != null || t.Result == null)
                                    {
                                        lock (_lock)
                                            DownloadedLogoImageHistory.Remove(appInstance.imageUrl);
                                    }
                                    if (view.FindViewById<TextView>(Resource.Id.activeviewname).Text != appInstance.appName)
                                    {
                                        return;
                                    }
                                    if (t.Exception == null && t.Result != null)
                                    {
                                        view.FindViewById<ImageView>(Resource.Id.activeviewimage).SetImageBitmap((Bitmap)t.Result);
                                    }
                                    else
                                    {
                                        view.FindViewById<ImageView>(Resource.Id.activeviewimage).SetImageResource(Resource.Drawable.DefaultLogo_x);
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                            }
                        }
                    }
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.activeviewimage).SetImageResource(Resource.Drawable.DefaultLogo_x);
                }

                activeappselecteditem = view.FindViewById<LinearLayout>(Resource.Id.activeappselecteditem);
                // A recycled view keeps its first handlers, so they read the position the view
                // shows now from its tag.
                activeappselecteditem.Tag = position;
                // A reused view already has its handler, so this check stops a second one being
                // added on each bind.
                if (!activeappselecteditem.HasOnClickListeners)
                {
                    activeappselecteditem.Click += (sender, e) =>
                    {
                        context.RunOnUiThread(() =>
                        {
                            // The index is read from the tag at click time, so the row opens the
                            // instance it currently shows.
                            var visibleAppInstance = ApplicationDetailList[(int)((View)sender).Tag];
                            if (visibleAppInstance != null)
                            {
                                Intent intent = new Intent(context, typeof(WebviewActivity));

                                // LastInstanceStored tells the web view which application,
                                // URL and signature to open.
                                InstanceManager.LastInstanceStored.Id = visibleAppInstance.appId;
                                InstanceManager.LastInstanceStored.Url = visibleAppInstance.url;
                                InstanceManager.LastInstanceStored.callBackUrl = visibleAppInstance.callBackUrl;
                                InstanceManager.LastInstanceStored.Signature = visibleAppInstance.signatureKey;
                                context.StartActivity(intent);
                            }
                        });
                    };

                }

                CloseAppButton = view.FindViewById<ImageView>(Resource.Id.CloseApp);
                CloseAppButton.Tag = position;
                if (!CloseAppButton.HasOnClickListeners)
                {
                    CloseAppButton.Click += (sender, e) =>
                    {
                        context.RunOnUiThread(() =>
                        {
                            var itemToRemove = ApplicationDetailList[(int)((View)sender).Tag];
                            if (itemToRemove != null)
                            {
                                // The prompt is titled with the application's name; Cancel does
                                // nothing.
                                UICommon.ShowOkCancelMessage(CommonAccess.CloseActiveAppMessage, context, (s1, e1) => {
                                    // Removes the instance from this adapter's list before
                                    // InstanceManager.ActiveAppList is read. When both are the
                                    // same list, the count below already leaves it out.
                                    CloseActiveAppSession(itemToRemove.appId);
                                    var activeAppList = InstanceManager.ActiveAppList;
                                    if (activeAppList.Count >= 0)
                                    {


                                        // Matched by SSO instance id. The first match is set
                                        // inactive, so ApplicationListAdapter hides its info icon.
                                        var appToClose = InstanceManager.ApplicationList
.Where(x => x.ssoInstanceView.Id == itemToRemove.appId).FirstOrDefault();
                                        if (appToClose != null)
                                        {
                                            appToClose.IsActive = false;
                                            string lastinstanceUrl = InstanceManager.LastInstanceStored.Url;
                                            // Chosen when the closed instance's URL equals
                                            // LastInstanceStored.Url and the host is neither
                                            // ApplicationListActivity nor HelpActivity. In that
                                            // case the footer is restored, the list hidden and the
                                            // host finished; from those two hosts the screen stays
                                            // open.
                                            if (itemToRemove.url == lastinstanceUrl 
                                                && !(context is ApplicationListActivity) && !(context is HelpActivity))
                                            {
                                                UICommon.SetFooterViewVisiblity(context, context.FindViewById<View>(Resource.Id.FooterView));
                                                UICommon.HideActiveApplicationList(context, context.FindViewById<View>(Resource.Id.ActiveApplicationList));
                                                context.Finish();
                                            }
                                            else if (activeAppList.Count == 0)
                                            {
                                                // When no instances remain, the footer of the
                                                // ApplicationListActivity held in InstanceManager is
                                                // shown again and the list is hidden.
                                                InstanceManager.
                                                    ApplicationListActivityInstance.SetFooteVisibility();
                                                UICommon.HideActiveApplicationList(context, context.FindViewById<View>(Resource.Id.ActiveApplicationList));
                                                NotifyDataSetChanged();
                                            }
                                        }
                                    }
                                    // Runs after either branch, so the grid redraws with the
                                    // updated IsActive flags.
                                    InstanceManager.ApplicationListActivityInstance.ApplicationListAdapter.
                                    RefreshApplicationListAdapter(InstanceManager.ApplicationList);
                                }, (s2, e2) => {
                                    return;
                                },
                                itemToRemove.appName);
                            }
                        });
                    };
                }

                // Written last in the bind; the download continuation compares against this text.
                view.FindViewById<TextView>(Resource.Id.activeviewname).Text = appInstance.appName;
                view.SetPadding(0, 0, 0, 5);
                return view;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Removes the first instance with the given id and redraws; an unknown id changes nothing.
        /// </summary>
        private void CloseActiveAppSession(int appId)
        {
            var itemToRemove = ApplicationDetailList.Where(p => p.appId == appId).FirstOrDefault();

            if (itemToRemove != null)
            {
                ApplicationDetailList.Remove(itemToRemove);
                NotifyDataSetChanged();
            }
        }
    }
}
