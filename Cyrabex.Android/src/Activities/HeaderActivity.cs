/*
 * Base screen that attaches header and footer behaviour whenever a layout is set. The
 * SetContentView override inflates the layout first. It then wires the header menu (toggle,
 * settings, help, logout) when the layout has LogoutMenu, and the active-applications panel when
 * it has btnActiveAppMenu. OnResume refreshes the footer each time the screen returns, so it
 * reflects the current InstanceManager.ActiveAppList. The panel's open state is kept in the shared
 * UICommon.IsActiveAppListOpen flag.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Cyrabex.Android.Common;
using Cyrabex.Android.Common.Adapters;
using Cyrabex.Common;

namespace Cyrabex.Android.Activities
{
    /// <summary>
    /// Base of the screens with the header menu and the footer's active-applications panel; both are
    /// wired when the layout is set, for the parts the layout has.
    /// </summary>
    public class HeaderActivity : Activity
    {
        private ProgressDialog progressDialog;
        /// <summary>
        /// Bound to the shared InstanceManager.ActiveAppList; stays null when the layout has no
        /// active-applications button.
        /// </summary>
        private ActiveApplicationsAdapter activeApplicationsAdapter;

        public override void SetContentView(int layoutResID)
        {
            base.SetContentView(layoutResID);

            // Looked up once and captured by the handlers below, so every toggle acts on this
            // layout's menu box.
            var menuBox = FindViewById<View>(Resource.Id.MenuBox);
            // LogoutMenu stands for the whole header: once it is found, btnsettings, btnhelp and
            // btnlogout are looked up without null checks.
            if (FindViewById<ImageButton>(Resource.Id.LogoutMenu) != null)
            {
                FindViewById<ImageButton>(Resource.Id.LogoutMenu).Click += (sender, e) =>
                {
                    // One button both opens and closes the menu, depending on whether it is
                    // visible now.
                    if (menuBox.Visibility == ViewStates.Visible)
                        UICommon.HideHeaderMenu(this, menuBox);
                    else
                        UICommon.SetHeaderMenuVisibility(this, menuBox);
                };
                FindViewById<View>(Resource.Id.btnsettings).Click += (sender, e) =>
                {
                    UICommon.HideHeaderMenu(this, menuBox);
                    StartActivity(typeof(SettingsUIActivity));
                };
                FindViewById<View>(Resource.Id.btnhelp).Click += (sender, e) =>
                {
                    UICommon.HideHeaderMenu(this, menuBox);
                    StartActivity(typeof(HelpActivity));
                };
                FindViewById<View>(Resource.Id.btnlogout).Click += (sender, e) =>
                {
                    UICommon.HideHeaderMenu(this, menuBox);
                    // Without a connection the logout tap only closes the menu.
                    if (UICommon.IsInternetAvailable)
                    {
                        UICommon.ShowOkCancelMessage(CommonAccess.SignOutMessage, this, (s1, e1) =>
                        {
                            // Only the OK choice signs out; Cancel leaves everything as it was.
                            Utilities.LogoutMethod(this, progressDialog);
                        }, (s2, e2) =>
                        {
                            return;
                        }, "Cyrabex SSO");
                    }
                };
            }

            var activeApplicationList = FindViewById<View>(Resource.Id.ActiveApplicationList);
            if (FindViewById<ImageButton>(Resource.Id.btnActiveAppMenu) != null)
            {
                activeApplicationsAdapter = new ActiveApplicationsAdapter(this, InstanceManager.ActiveAppList);
                FindViewById<ListView>(Resource.Id.activeapplist).Adapter = activeApplicationsAdapter;
                FindViewById<ImageButton>(Resource.Id.btnActiveAppMenu).Click += (sender, e) =>
                {
                    // The flag is derived from the panel's state before the tap: a hidden panel
                    // means this tap opens it.
                    UICommon.IsActiveAppListOpen = activeApplicationList.Visibility != ViewStates.Visible;
                    if (UICommon.IsActiveAppListOpen)
                    {
                        // The adapter is refreshed before showing, because ActiveAppList can gain
                        // entries (for example from a dashboard tap) after the adapter was built.
                        activeApplicationsAdapter.NotifyDataSetChanged();
                        UICommon.SetActiveAppListViewVisiblity(this, activeApplicationList);
                    }
                    else
                    {
                        UICommon.HideActiveApplicationList(this, activeApplicationList);
                    }
                };
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every return to the screen, so the footer matches applications opened or
            // closed elsewhere.
            SetFooteVisibility();
        }

        /// <summary>
        /// Shows the footer while applications are open, hides it when none is left.
        /// </summary>
        public void SetFooteVisibility()
        {
            UICommon.SetFooterViewVisiblity(this, FindViewById<View>(Resource.Id.FooterView));
        }
    }
}
