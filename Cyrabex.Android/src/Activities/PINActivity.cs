/*
 * Gates access behind a PIN kept in local storage. OnCreate shows the set-PIN layout when no PIN
 * is stored, and the PIN login layout otherwise. Each button hands the typed values to a new
 * PINTask, whose result comes back to PIN_UIEventEnd. On success that handler saves enteredPIN,
 * opens progressDialog and asks a TokenTask whether the stored token is alive. It then either logs
 * in again with the stored credentials or calls GetApplicationList, which fills
 * InstanceManager.ApplicationList and moves on to ApplicationListActivity. enteredPIN and
 * progressDialog are the state these callbacks share.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Cyrabex.Android.Common;
using Cyrabex.Common;
using Cyrabex.Common.CommonTasks;
using Cyrabex.Common.ServiceCenter;
using Java.Interop;
using static Cyrabex.Android.Common.InstanceManager;



namespace Cyrabex.Android.Activities
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack once another one is started. The declared
    /// ConfigurationChanges make a rotation call OnConfigurationChanged instead of recreating the
    /// activity.
    /// </summary>
    [Activity(NoHistory = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    // All the operation according to PIN

    public class PINActivity : Activity
    {
        Button btnPinLogin, btnPinSetting;
        EditText textPinLogin, textNewPin, textRePin;
        ImageButton imgBtnSignOut;
        /// <summary>
        /// Copied from a text field at click time and written to storage only in PIN_UIEventEnd, so
        /// nothing is saved unless the task reports success.
        /// </summary>
        string enteredPIN = string.Empty;
        /// <summary>
        /// Created only in PIN_UIEventEnd and dismissed from the token, list and message callbacks
        /// that follow it.
        /// </summary>
        ProgressDialog progressDialog;
        /// <summary>
        /// One DashboardTask is kept for the activity; GetApplicationList reads its ssoinstancelist
        /// after a successful request.
        /// </summary>
        public DashboardTask getApplicationListTask = new DashboardTask();

        /// <summary>
        /// The window flag and orientation request are applied before base.OnCreate, and
        /// AuthorizedUserTask starts its request before any layout is set. Only the views of the
        /// chosen layout are looked up, so the fields of the other layout stay null.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            // Phones are held in portrait; tablets may stay in landscape.
            if (!UICommon.IsTablet(this))
            {
                //Landscape mode only for Tablet
                Configuration config = Resources.Configuration;

                if (config.Orientation == global::Android.Content.Res.Orientation.Landscape)
                    RequestedOrientation = ScreenOrientation.Portrait;
            }
            AuthorizedUserTask();
            // Create your application here
            base.OnCreate(bundle);
            ActionBar.Hide();
            // IsNullOrWhiteSpace means a stored PIN made only of blanks also counts as unset, and
            // ForgotPINClick stores an empty string to land here.
            if (string.IsNullOrWhiteSpace(Utilities.GetString(KeyBox.PIN, this.ApplicationContext)))
            {

                SetContentView(Resource.Layout.SetPin);
                btnPinSetting = FindViewById<Button>(Resource.Id.btnPinSetting);
                textNewPin = FindViewById<EditText>(Resource.Id.textNewPin);
                textRePin = FindViewById<EditText>(Resource.Id.textRePin);
                imgBtnSignOut = FindViewById<ImageButton>(Resource.Id.imgbtnsignout);
                imgBtnSignOut.Click += imgBtnSignOut_Click;
                btnPinSetting.Click += btnPinSetting_Click;


            }
            else
            {
                SetContentView(Resource.Layout.PinLogin);

                btnPinLogin = FindViewById<Button>(Resource.Id.btnPinLogin);
                textPinLogin = FindViewById<EditText>(Resource.Id.textPinLogin);

                btnPinLogin.Click += btnPinLogin_Click;
            }
            // The network status view is looked up in whichever layout was set and is updated only
            // when that layout contains it.
            if (FindViewById<View>(Resource.Id.InternetConnectionStatus) != null)
            {
                UICommon.CheckNetworkConnection(this, FindViewById<View>(Resource.Id.InternetConnectionStatus));
            }
        }

        /// <summary>
        /// Called on rotation because of the declared ConfigurationChanges; a phone is sent back to
        /// portrait each time.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            try
            {
                base.OnConfigurationChanged(newConfig);
                if (!UICommon.IsTablet(this))
                    RequestedOrientation = ScreenOrientation.Portrait;
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Does nothing while offline. The re-entered value becomes enteredPIN, so on success the
        /// confirmation field is what gets saved. A new PINTask per click means each task carries a
        /// single handler.
        /// </summary>
        void btnPinSetting_Click(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                if (UICommon.IsInternetAvailable)
                {
                    enteredPIN = textRePin.Text;
                    PINTask _setPINTask = new PINTask();
                    _setPINTask.UIEventEnd += new UIEventEndHandler(PIN_UIEventEnd);//Setting the PIN event end with the login page
                    _setPINTask.PinSettingButtonClick(textNewPin.Text, textRePin.Text);//Entering new PIN for first Time and  re-entering for confirm pin
                }
            });
        }

        /// <summary>
        /// Offline clicks are ignored. The task receives both the typed PIN and the stored one; on
        /// success PIN_UIEventEnd writes the typed value back under the same key.
        /// </summary>
        void btnPinLogin_Click(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                if (UICommon.IsInternetAvailable)
                {
                    enteredPIN = textPinLogin.Text;
                    string pin = Utilities.GetString(KeyBox.PIN, this.ApplicationContext);
                    PINTask _pinLoginTask = new PINTask();
                    _pinLoginTask.UIEventEnd += new UIEventEndHandler(PIN_UIEventEnd);//Entering the PIN to login with the login page
                    _pinLoginTask.PinButtonClick(textPinLogin.Text, pin);
                }
            });
        }
        /// <summary>
        /// Requests the application list with the stored token and reacts in the handler below. On
        /// "success" with at least one entry, ApplicationList is cleared and refilled with every
        /// item inactive; for example three SSO views give three tiles with no info icon.
        /// ApplicationListActivity then opens and this activity finishes. A successful but empty
        /// list leaves the screen as it is. Any other message is shown, and its OK callback starts
        /// PINActivity again.
        /// </summary>
        public void GetApplicationList()
        {
            RunOnUiThread(() =>
            {
                if (UICommon.IsInternetAvailable)
                {
                    getApplicationListTask.GetApplicationsList(Utilities.GetString(KeyBox.Token, this.ApplicationContext));
                    //Local instance of Dashboard task event end
                    getApplicationListTask.UIEventEnd += e =>
                    {
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                if (e.Message == "success")
                                {
                                    if (getApplicationListTask.ssoinstancelist.Count != 0)
                                    {
                                        //clearing the SSO application list
                                        InstanceManager.ApplicationList.Clear();
                                        //Adding the accesiable application only to the sso application list
                                        foreach (SSOInstanceView ssoView in getApplicationListTask.ssoinstancelist)
                                        {
                                            InstanceManager.ApplicationList.Add
                                                (new SSOInstanceViewItem { IsActive = false, ssoInstanceView = ssoView });
                                        }

                                        StartActivity(typeof(ApplicationListActivity));
                                        Finish();
                                        // The dialog is dismissed here only if its Progress reads
                                        // 100.
                                        if (progressDialog.Progress == 100)
                                        {
                                            progressDialog.Dismiss();
                                        }
                                    }
                                }
                                else
                                {
                                    UICommon.ShowOkMessage(e.UIMessage, this, (s1, e1) => {
                                        StartActivity(typeof(PINActivity));
                                        progressDialog.Dismiss();
                                    }, "Cyrabex SSO");


                                }


                            }
                            catch (Exception ex)
                            {
                            }
                        });
                    };
                }

            });
        }

        /// <summary>
        /// Result handler for both PIN tasks. On "success" enteredPIN is saved, and if that write
        /// fails nothing else happens. Otherwise the dialog opens and the token check below decides
        /// the next step. A failure that carries a UIMessage is shown and the dialog dismissed.
        /// </summary>
        void PIN_UIEventEnd(UIEventHandlerArgs e)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (e.Message == "success")
                    {
                        if (Utilities.PutString(KeyBox.PIN, enteredPIN, this.ApplicationContext))
                        {
                            progressDialog = ProgressDialog.Show(this, string.Empty, "Please wait...");
                            TokenTask _IsTokenAlive = new TokenTask();
                            _IsTokenAlive.IsTokenAliveTask(Utilities.GetString(KeyBox.Token, this));
                            _IsTokenAlive.UIEventEnd += ex =>
                            {

                            if (ex.Message == "success")
                                {

                                    var ResultData = ex.Response as IsTokenAliveResponse;
                                    // data false means the stored token is no longer alive. A new
                                    // login is then made with the stored domain, user name,
                                    // password and service URL, and the dialog is handed to it.
                                    if (!ResultData.data)
                                    {
                                        Utilities.LoginMethod(Utilities.GetString(KeyBox.Domain, this.ApplicationContext),
                                            Utilities.GetString(KeyBox.UserName, this.ApplicationContext),
                                            Utilities.GetString(KeyBox.Password, this.ApplicationContext),
                                            Utilities.GetString(KeyBox.ServiceUrl, this.ApplicationContext),
                                            progressDialog, this);
                                    }
                                    else
                                    {
                                        GetApplicationList();//for getting Application List
                                    }
                                    progressDialog.Dismiss();
                                }

                                // Checked apart from Message, so any token result that carries a
                                // UIMessage is shown, whether it succeeded or not.
                                if (ex.UIMessage != null)
                                {
                                    UICommon.ShowOkMessage(ex.UIMessage, this, (s1, e1) =>
                                    {
                                        return;
                                    }, "Cyrabex SSO");
                                    progressDialog.Dismiss();
                                }
                            };

                        }
                    }
                    else if (e.UIMessage != null)
                    {
                        UICommon.ShowOkMessage(e.UIMessage, this, (s1, e1) =>
                        {
                            return;
                        }, "Cyrabex SSO");
                        progressDialog.Dismiss();
                    }
                }
                catch (Exception ex)
                {
                }

            });
        }

        /// <summary>
        /// Fetches the signed-in user's display name with the stored token. When the request
        /// succeeds with non-null data, the name is saved under UserDisplayName. Nothing in this
        /// activity waits on it, and offline it does nothing.
        /// </summary>
        private void AuthorizedUserTask()
        {
            var _authUserTask = new AuthorizedUserTask();
            if (UICommon.IsInternetAvailable)
            {
                _authUserTask.GetAuthorizedUser(Utilities.GetString(KeyBox.Token, this.ApplicationContext));
                if (UICommon.IsInternetAvailable)//checking internet
                {
                    _authUserTask.UIEventEnd += e =>
                    {
                        if (e.Message == "success")
                        {
                            var result = e.Response as AuthUserDisplayResponse;
                            if (result.data != null)
                            {
                                Utilities.PutString(KeyBox.UserDisplayName, result.data, this.ApplicationContext);
                            }
                        }

                    };
                }
            }
        }

        /// <summary>
        /// Ignored while offline. Asks for confirmation first; OK calls LogoutMethod with the
        /// current dialog field, and Cancel just closes the prompt.
        /// </summary>
        void imgBtnSignOut_Click(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                if (UICommon.IsInternetAvailable)
                {
                    UICommon.ShowOkCancelMessage(CommonAccess.SignOutMessage, this, (s1, e1) => {
                        Utilities.LogoutMethod(this, progressDialog);
                    }, (s2, e2) => {
                        return;
                    }
            , "Cyrabex SSO");
                }
            });
        }

        /// <summary>
        /// Export exposes the method to Java under this name, so a layout's onClick attribute can
        /// call it.
        /// </summary>
        [Export("ForgotPINClick")]
        public void ForgotPINClick(View view)
        {
            RunOnUiThread(() =>
            {
                Utilities.CanGoback = true;
                // The current PIN is kept under OldPIN before being cleared, and
                // an empty PIN makes OnCreate show the set-PIN layout next time.
                Utilities.PutString(KeyBox.OldPIN, Utilities.GetString(KeyBox.PIN, this), this);
                Utilities.PutString(KeyBox.PIN, string.Empty, this);
                StartActivity(typeof(LoginActivity));
                Finish();
            });
        }
    }
}
