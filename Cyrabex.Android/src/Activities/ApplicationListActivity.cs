/*
 * Shows the dashboard grid of applications and opens a tapped one. The grid's adapter and the
 * click handler both read the shared InstanceManager.ApplicationList, so a tile's position is also
 * its index in that list. A tap fills InstanceManager.LastInstanceStored, adds the application to
 * InstanceManager.ActiveAppList unless its Id is already there, marks the tile active and then
 * starts WebviewActivity.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cyrabex.Android.Common;
using Cyrabex.Android.Common.Adapters;
using Cyrabex.Common;

namespace Cyrabex.Android.Activities
{
    /// <summary>
    /// The dashboard: a tile per application the user may use; a tapped tile opens in the web view.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ApplicationListActivity : HeaderActivity
    {
        private GridView gridViewApplicationList;

        public ApplicationListAdapter ApplicationListAdapter { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            ActionBar.Hide();

            // This is HeaderActivity's override, which also wires the header menu and the footer
            // panel, so it must run before any FindViewById call below.
            SetContentView(Resource.Layout.DashBoard);
            InstanceManager.ApplicationListActivityInstance = this;

            // Only some layouts have the network bar; the check keeps a null view away from
            // UICommon.
            if (FindViewById<View>(Resource.Id.networklayout) != null)
            {
                UICommon.CheckNetworkConnection(this, FindViewById<View>(Resource.Id.networklayout));
            }

            gridViewApplicationList = FindViewById<GridView>(Resource.Id.gridView1);
            UICommon.SetGridColumn(gridViewApplicationList, Resources.Configuration, this);
            ApplicationListAdapter = new ApplicationListAdapter(this, InstanceManager.ApplicationList);
            gridViewApplicationList.Adapter = ApplicationListAdapter;
            gridViewApplicationList.ItemClick += GridViewApplicationList_ItemClick;
        }

        /// <summary>
        /// Stores the tapped application as the one to open, adds it once to the open applications
        /// and marks its tile active.
        /// </summary>
        private void GridViewApplicationList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = InstanceManager.ApplicationList[e.Position];
            var application = item.ssoInstanceView;

            // LastInstanceStored is changed in place rather than replaced. The token is read from
            // stored settings under KeyBox.Token, and the signature is the application's
            // AccessKey.
            InstanceManager.LastInstanceStored.Id = application.Id;
            InstanceManager.LastInstanceStored.Url = application.TargetSiteUrl;
            InstanceManager.LastInstanceStored.callBackUrl = application.CallBackUrl;
            InstanceManager.LastInstanceStored.Token = Utilities.GetString(KeyBox.Token, this);
            InstanceManager.LastInstanceStored.Signature = application.AccessKey;

            // Entries are matched by Id, so tapping applications 5, 7 and 5 leaves two entries,
            // not three.
            if (!InstanceManager.ActiveAppList.Any(x => x.appId == application.Id))
            {
                InstanceManager.ActiveAppList.Add(new ActiveAppInstance
                {
                    appId = application.Id,
                    appName = application.Name,
                    imageUrl = application.SmallImageFileName,
                    signatureKey = application.AccessKey,
                    url = application.TargetSiteUrl,
                    callBackUrl = application.CallBackUrl
                });
            }
            // The tile is flagged only after the shared state is filled, just before the web view
            // screen starts.
            item.IsActive = true;
            StartActivity(typeof(WebviewActivity));
        }
    }
}
