/*
 * Stores settings in the default shared preferences, encrypting values whose keys
 * GlobalFunctions.NeedsSecureStorage flags. It also runs the login and logout flows, which start
 * the service tasks and react to their UIEventEnd events. PutString and GetString share one lock,
 * so reads and writes from different threads are serialized. Encryption goes through
 * SecurityHelper, whose password includes the device id that MainActivity takes from GetDeviceId.
 * That id must therefore be set before any protected key is read or written.
 * AndroidImageDownloader turns downloaded streams into Android bitmaps.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Cyrabex.Common;
using Android.Locations;
using System.IO;
using Android.Provider;
using Android.Graphics;
using Cyrabex.Android.Activities;
using Cyrabex.Common.ServiceCenter;
using Cyrabex.Common.CommonTasks;

namespace Cyrabex.Android.Common
{
    public class Utilities : Application
	{
        public static int CurrentAppId { get; set; }

        public static bool CanGoback { get; set; }

        /// <summary>
        /// PutString and GetString share this one lock, so a read never runs in the middle of an
        /// edit-and-commit on another thread.
        /// </summary>
        private static object _lock = new object();

        public Utilities()
		{
		}

        /// <summary>
        /// Null or empty values are written unencrypted, which is how LogoutMethod and LoginMethod
        /// clear the PIN and token. Other values are encrypted into Base64 text first when their
        /// key needs secure storage. Commit writes synchronously and returns whether it succeeded;
        /// LoginMethod checks that result for the token.
        /// </summary>
        public static bool PutString(KeyBox key, string Value, Context context)
        {
            lock (_lock)
            {
                ISharedPreferences prefs = global::Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(context);
                ISharedPreferencesEditor editor = prefs.Edit();

                if (!string.IsNullOrEmpty(Value))
                {
                    if (GlobalFunctions.NeedsSecureStorage(key.ToString()))
                    {
                        Value = SecurityHelper.AES_Encrypt(Value);
                    }
                    editor.PutString(key.ToString(), Value);
                }
                else
                {
                    editor.PutString(key.ToString(), Value);
                }
                return editor.Commit();
            }
        }

        /// <summary>
        /// Mirrors PutString. For a protected key holding a non-empty value, it Base64-decodes and
        /// decrypts the value, then reads it back as UTF-16 text to match the Unicode encoding used
        /// when encrypting. Null or empty stored values and unprotected keys come back as stored,
        /// and a missing key yields null.
        /// </summary>
        public static string GetString(KeyBox key, Context context)
        {
            lock (_lock)
            {
                ISharedPreferences prefs = global::Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(context);
                if (GlobalFunctions.NeedsSecureStorage(key.ToString()))
                {
                    if (!string.IsNullOrEmpty(prefs.GetString(key.ToString(), null)))
                    {
                        return System.Text.Encoding.Unicode.GetString(SecurityHelper.AES_Decrypt(prefs.GetString(key.ToString(), null)));
                    }
                    else
                    {
                        return prefs.GetString(key.ToString(), null);
                    }
                }
                else
                {
                    return prefs.GetString(key.ToString(), null);
                }
            }
        }

        /// <summary>
        /// On a "success" reply whose data is 0, clears the stored PIN and token, resets the app
        /// lists and returns to the login screen. Any other reply or message is shown in a dialog.
        /// Offline it does nothing.
        /// </summary>
        internal static void LogoutMethod(Activity Activity, ProgressDialog progressDialog)
        {
            LogoutTask logoutTask = new LogoutTask();
            try
            {
                if (UICommon.IsInternetAvailable)
                {
                    // progressDialog is a by-value parameter, so the dialog shown here lives only
                    // in this local copy and the caller's variable keeps its old value.
                    progressDialog = ProgressDialog.Show(Activity, string.Empty, "Please wait...");
                    // The token is read through GetString, so a protected token is decrypted
                    // before it is sent.
                    logoutTask.Logout(Utilities.GetString(KeyBox.Token, Activity));
                    logoutTask.UIEventEnd += (e) =>
                    {
                        if (e.Message == "success")
                        {
                            if (progressDialog != null)
                                progressDialog.Dismiss();
                            LogoutResponse response = e.Response as LogoutResponse;
                            if (response != null && response.data == 0)
                            {
                                Utilities.PutString(KeyBox.PIN, null, Activity);
                                Utilities.PutString(KeyBox.Token, null, Activity);

                                // Clears IsActive on each ApplicationList entry whose
                                // ssoInstanceView.Id matches an active app's appId, before both
                                // lists are emptied. Active apps with no match are skipped.
                                foreach (var item in InstanceManager.ActiveAppList)
                                {
                                    if (InstanceManager.ApplicationList.Where(x => x.ssoInstanceView.Id == item.appId).FirstOrDefault() != null)
                                        InstanceManager.ApplicationList.Where(x => x.ssoInstanceView.Id == item.appId).FirstOrDefault().IsActive = false;
                                }
                                InstanceManager.ActiveAppList.Clear();
                                InstanceManager.ApplicationList.Clear();

                                Activity.StartActivity(typeof(LoginActivity));
                                Activity.Finish();
                            }
                            else
                                UICommon.ShowOkMessage(CommonAccess.ExceptionMessage, Activity, (object s1, DialogClickEventArgs e1) =>
                                {
                                }, "Cyrabex SSO");
                        }
                        else
                        {
                            if (progressDialog != null)
                                progressDialog.Dismiss();

                            // A failed reply shows Message if it has one, else UIMessage. When
                            // both are empty, no dialog appears.
                            if (!string.IsNullOrEmpty(e.Message))
                                UICommon.ShowOkMessage(e.Message, Activity, (object s1, DialogClickEventArgs e1) =>
                                {
                                }, "Cyrabex SSO");
                            else if (!string.IsNullOrEmpty(e.UIMessage))
                                UICommon.ShowOkMessage(e.UIMessage, Activity, (object s1, DialogClickEventArgs e1) =>
                                {
                                }, "Cyrabex SSO");
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                if (progressDialog != null)
                    progressDialog.Dismiss();
                UICommon.ShowOkMessage(CommonAccess.ExceptionMessage, Activity, (object s1, DialogClickEventArgs e1) =>
                {
                }, "Cyrabex SSO");
            }
        }

        /// <summary>
        /// Signs in and stores the credentials on success. From LoginActivity it moves to PIN
        /// setup. From PINActivity it clears the stored PIN, saves the new token and service URL,
        /// and reloads the application list. Everything runs on the UI thread, which
        /// ProgressDialog.Show requires. Offline it does nothing.
        /// </summary>
        public static void LoginMethod(string domain, string username, string password, string serviceUrl, ProgressDialog progressDialog, Activity activity)
        {
            activity.RunOnUiThread(() =>
            {
                LoginTask loginTask = new LoginTask();
                try
                {
                    if (UICommon.IsInternetAvailable)
                    {
                        progressDialog = ProgressDialog.Show(activity, string.Empty, "Please wait...");
                        // The handler is attached before LoginButtonClick starts the request, so
                        // the end event is handled even if it fires before that call returns.
                        loginTask.UIEventEnd += (e) =>
                        {

                            if (e.Message == "success")
                            {
                                // The dialog is dismissed before the response is checked. A reply
                                // that is not a TokenResponse therefore ends with no dialog and no
                                // navigation.
                                progressDialog.Dismiss();
                                if (e.Response != null)
                                {
                                    TokenResponse Response = e.Response as TokenResponse;
                                    if (Response != null)
                                    {
                                        // All six credentials go through PutString, so any whose
                                        // keys need secure storage are saved encrypted. The
                                        // results of these commits are not checked.
                                        PutString(KeyBox.ClientId, CommonAccess.ClientId, activity.ApplicationContext);
                                        PutString(KeyBox.GrantType, CommonAccess.GrantType, activity.ApplicationContext);
                                        PutString(KeyBox.Domain, domain, activity.ApplicationContext);
                                        PutString(KeyBox.UserName, username, activity.ApplicationContext);
                                        PutString(KeyBox.Password, password, activity.ApplicationContext);
                                        PutString(KeyBox.ServiceUrl, serviceUrl, activity.ApplicationContext);
                                        if (activity is LoginActivity)
                                        {
                                            // Moves to PIN setup only when the token commit
                                            // succeeds. If the commit fails, the user stays on the
                                            // login screen with the dialog closed.
                                            if (PutString(KeyBox.Token, Response.AccessToken, activity.ApplicationContext))
                                            {
                                                activity.StartActivity(typeof(PINActivity));
                                                activity.Finish();
                                            }
                                        }
                                        if (activity is PINActivity)
                                        {
                                            // The steps run in order: clear the stored PIN, save
                                            // the token, then overwrite ServiceUrl with
                                            // ServiceCallManager.UserServiceUrl, replacing the
                                            // serviceUrl argument saved above. The list reload
                                            // runs only if the token commit succeeds.
                                            PutString(KeyBox.PIN, null, activity.ApplicationContext);
                                            if (PutString(KeyBox.Token, Response.AccessToken, activity.ApplicationContext))
                                            {
                                                PutString(KeyBox.ServiceUrl, ServiceCallManager.UserServiceUrl, activity);
                                                ((PINActivity)activity).GetApplicationList();
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The failure path posts back to the UI thread before dismissing
                                // and showing a dialog, so this work runs on the UI thread
                                // whatever thread raised UIEventEnd.
                                activity.RunOnUiThread(() =>
                                {
                                    progressDialog.Dismiss();
                                    if (!string.IsNullOrEmpty(e.Message))
                                    {
                                        UICommon.ShowOkMessage(e.Message, activity, (object s1, DialogClickEventArgs e1) =>
                                        {

                                        }, "Cyrabex SSO");
                                    }
                                    else if (!string.IsNullOrEmpty(e.UIMessage))
                                    {
                                        UICommon.ShowOkMessage(e.UIMessage, activity, (object s1, DialogClickEventArgs e1) =>
                                        {

                                        }, "Cyrabex SSO");
                                    }
                                });
                            }
                        };
                        loginTask.LoginButtonClick(CommonAccess.ClientId, CommonAccess.GrantType, domain, username, password, serviceUrl);
                    }
                }
                catch (Exception c)
                {
                    if (progressDialog != null)
                        progressDialog.Dismiss();
                    UICommon.ShowOkMessage(CommonAccess.ExceptionMessage, activity, (object s1, DialogClickEventArgs e1) =>
                    {

                    }, "Cyrabex SSO");
                }
            });
        }

        /// <summary>
        /// Reads the telephony device id, which needs the phone-state permission. MainActivity
        /// stores it in SecurityHelper.deviceId, so a different value here leaves earlier encrypted
        /// preferences undecryptable.
        /// </summary>
        public static string GetDeviceId(MainActivity mainActivity)
        {
            var telephonyManager = (global::Android.Telephony.TelephonyManager)mainActivity.GetSystemService(Context.TelephonyService);
            return telephonyManager.DeviceId;
        }

        public static string helpUrl = "http://appportal-help.example/help";
    }

    public class AndroidImageDownloader : ImageDownloader
    {
        public AndroidImageDownloader() : base(2)
        {
        }

        /// <summary>
        /// Decodes the stream into a Bitmap. BitmapFactory returns null when the data is not an
        /// image it can decode.
        /// </summary>
        protected override object LoadImage(Stream stream)
        {
            return BitmapFactory.DecodeStream(stream);
        }
    }
}
