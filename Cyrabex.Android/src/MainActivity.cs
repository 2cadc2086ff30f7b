/*
 * Launcher splash activity that routes to login or PIN entry and then finishes; NoHistory keeps it
 * off the back stack. It sets SecurityHelper.deviceId first, because reading encrypted preferences
 * depends on it, then restores the saved service URL and records the app version.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Cyrabex.Common;
using Cyrabex.Common.ServiceCenter;
using Cyrabex.Android.Common;
using Cyrabex.Android.Activities;

namespace Cyrabex.Android
{
    [Activity(MainLauncher = true, Theme = "@style/SplashScreen", NoHistory = true)]
    public class MainActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SecurityHelper.deviceId = Utilities.GetDeviceId(this);
            if (!string.IsNullOrEmpty(Utilities.GetString(KeyBox.ServiceUrl, this)))
                ServiceCallManager.UserServiceUrl = Utilities.GetString(KeyBox.ServiceUrl, this.ApplicationContext);
            RunOnUiThread(() =>
            {
                Utilities.PutString(KeyBox.AppVersion, this.BaseContext.PackageManager.GetPackageInfo(this.BaseContext.PackageName, 0).VersionName, this.ApplicationContext);
                // With no token and no PIN it opens LoginActivity. A stored PIN without a token,
                // or any stored token, opens PINActivity.
                if (string.IsNullOrEmpty(Utilities.GetString(KeyBox.Token, this.ApplicationContext)))
                {
                    if (string.IsNullOrEmpty(Utilities.GetString(KeyBox.PIN, this.ApplicationContext)))
                    {
                        StartActivity(typeof(LoginActivity));
                    }
                    else
                    {
                        StartActivity(typeof(PINActivity));
                    }
                }
                else
                {
                    StartActivity(typeof(PINActivity));
                }
                Finish();
            });
        }
    }
}
