/*
 * Binds SSOInstanceViewItem entries to the tiles of the application grid. For each tile GetView
 * inflates a fresh layout and marks entries that lack populated credentials or are active. It then
 * sizes and loads the logo, shows license usage and monthly cost when cost display is enabled, and
 * sets the name. BoxSize turns the screen width and orientation into a tile width and, as a side
 * effect, sets the text size that GetView applies last. Count reads
 * InstanceManager.ApplicationList while the indexer and GetView read _applicationlist;
 * RefreshApplicationListAdapter points both at the same collection.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;

using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cyrabex.Android.Activities;
using Cyrabex.Common;
using Cyrabex.Common.CommonTasks;
using Cyrabex.Common.ServiceCenter;
using Cyrabex.Common.StoreLogin;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static Cyrabex.Android.Common.InstanceManager;


namespace Cyrabex.Android.Common
{
    public class ApplicationListAdapter : BaseAdapter<SSOInstanceViewItem>
    {
        readonly ImageDownloader imageDownloader = new AndroidImageDownloader();
        /// <summary>
        /// Static and shared by every instance of this adapter; it guards
        /// DownloadedLogoImageHistory between GetView and the download continuation.
        /// </summary>
        public static object _lock = new object();
        List<string> DownloadedLogoImageHistory;
        /// <summary>
        /// Set by BoxSize and applied to the name at the end of GetView.
        /// </summary>
        int Textsize;
        Activity context;

        ObservableCollection<SSOInstanceViewItem> _applicationlist;
        Dictionary<string, int> ImageResourceLocatorDictionary = new Dictionary<string, int>();


        /// <summary>
        /// Does not touch InstanceManager.ApplicationList, which is what Count reports.
        /// </summary>
        public ApplicationListAdapter(Activity context, ObservableCollection<SSOInstanceViewItem> applicationList)
        {
            this.context = context;
            DownloadedLogoImageHistory = new List<string>();
            _applicationlist = applicationList;
        }
        public ApplicationListAdapter()
        {

        }

        public void RefreshApplicationListAdapter(ObservableCollection<SSOInstanceViewItem> entities)
        {
            _applicationlist = entities;
            ApplicationList = entities;
            NotifyDataSetChanged();
        }

        public override SSOInstanceViewItem this[int position]
        {
            get { return _applicationlist[position]; }
        }

        /// <summary>
        /// Counts InstanceManager.ApplicationList, not _applicationlist.
        /// </summary>
        public override int Count
        {
            get { return ApplicationList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View view, ViewGroup parent)
        {
            var item = _applicationlist[position];
            try
            {
                // The view passed in is ignored; every call inflates a new layout.
                view = context.LayoutInflater.Inflate(Resource.Layout.ApplicationListItem, null);
                // Called first so that Textsize matches the current orientation; the width it
                // returns is computed again below.
                BoxSize();
                if (item.ssoInstanceView.CredentialsPopulated)
                {
                    view.FindViewById<ImageView>(Resource.Id.redicon).Visibility = ViewStates.Invisible;
                }
                else
                {
                    // Entries without populated credentials show the red icon at half opacity; the
                    // others hide it.
                    view.FindViewById<ImageView>(Resource.Id.redicon).Alpha = 0.5f;
                    view.FindViewById<ImageView>(Resource.Id.redicon).Visibility = ViewStates.Visible;
                }

                // IsActive is cleared when the list is reloaded and by the active-apps close
                // handler, which hides this info icon.
                if (item.IsActive)
                {
                    view.FindViewById<ImageView>(Resource.Id.infoicon).Visibility = ViewStates.Visible;
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.infoicon).Visibility = ViewStates.Invisible;
                }


                var imageUrl = item.ssoInstanceView.SmallImageFileName;
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    Uri uri = new Uri(imageUrl);
                    // The height is the width less 20 pixels. A phone 1080 pixels wide in portrait
                    // gives (1080 − 60) / 2 = 510 wide and 490 high.
                    view.FindViewById<ImageView>(Resource.Id.imagelogo).LayoutParameters.Width = BoxSize();
                    view.FindViewById<ImageView>(Resource.Id.imagelogo).LayoutParameters.Height = BoxSize() - 20;
                    if (imageDownloader.HasLocallyCachedCopy(uri))
                    {
                        view.FindViewById<ImageView>(Resource.Id.imagelogo).SetImageBitmap((Bitmap)imageDownloader.GetImageAsync(uri).Result);
                    }
                    else
                    {
                        view.FindViewById<ImageView>(Resource.Id.imagelogo).SetImageResource(Resource.Drawable.DefaultLogo);
                        lock (_lock)
                        {
                            if (!DownloadedLogoImageHistory.Contains(imageUrl))
                            {
                                DownloadedLogoImageHistory.Add(imageUrl);
                                // A tile drawn again meanwhile is a new view, so the grid is redrawn
                                // from the cached copy; a failed download is tried again on the next
                                // redraw.
                                imageDownloader.GetImageAsync(uri).ContinueWith(t =>
                                {
                                    if (t.Exception == null && t.Result != null)
                                    {
                                        view.FindViewById<ImageView>(Resource.Id.imagelogo).SetImageBitmap((Bitmap)t.Result);
                                        NotifyDataSetChanged();
                                    }
                                    else
                                    {
                                        view.FindViewById<ImageView>(Resource.Id.imagelogo).SetImageResource(Resource.Drawable.DefaultLogo);
                                        lock (_lock)
                                            DownloadedLogoImageHistory.Remove(imageUrl);
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                            }
                        }
                    }
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.imagelogo).SetImageResource(Resource.Drawable.DefaultLogo);
                }

                // When cost display is off, the two text views keep the text from the layout.
                if (item.ssoInstanceView.ShowCostEnabled)
                {
                    view.FindViewById<TextView>(Resource.Id.licenseusage).Text = CommonMethods.AppLicenseDetailText(item.ssoInstanceView.LicensesPurchased, item.ssoInstanceView.LicensesInUse);
                    view.FindViewById<TextView>(Resource.Id.monthlycost).Text = item.ssoInstanceView.LicenseCostPerUser;
                }

                view.FindViewById<TextView>(Resource.Id.textlogo).Text = item.ssoInstanceView.Name;
                view.FindViewById<TextView>(Resource.Id.textlogo).TextSize = Textsize;
            }
            catch (Exception e)
            {

            }
            return view;
        }

        /// <summary>
        /// Starts from a quarter of the width less 60 pixels. Phones use half in portrait with size
        /// 15, and a quarter in landscape with size 13. Tablets keep a quarter in portrait with
        /// size 13 and use a fifth in landscape with size 15. For example, a tablet 1920 pixels
        /// wide in landscape gets (1920 − 60) / 5 = 372. Convert.ToInt32 rounds to the nearest
        /// integer.
        /// </summary>
        private int BoxSize()
        {
            Configuration config = context.Resources.Configuration;
            DisplayMetrics dm = context.Resources.DisplayMetrics;
            var width = (float)dm.WidthPixels;
            int cardwidth = Convert.ToInt32((width - 60) / 4);
            if (!UICommon.IsTablet(context))
            {
                if (config.Orientation == global::Android.Content.Res.Orientation.Portrait)
                {
                    cardwidth = Convert.ToInt32((width - 60) / 2);
                    Textsize = 15;
                }
                else
                {
                    cardwidth = Convert.ToInt32((width - 60) / 4);
                    Textsize = 13;
                }
            }
            else
            {
                if (config.Orientation == global::Android.Content.Res.Orientation.Portrait)
                {
                    Textsize = 13;
                }
                else
                {
                    cardwidth = Convert.ToInt32((width - 60) / 5);
                    Textsize = 15;
                }
            }
            return cardwidth;
        }
    }
}
