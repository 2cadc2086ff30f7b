/*
 * Shows the login screen and starts sign-in. On phones the screen is locked to portrait, both at
 * creation and on each rotation. The service address field is filled from the stored value, or
 * from the common default. Pressing login passes the domain, user name, password, address and
 * progress dialog to Utilities.LoginMethod, but only while the network is available. Back either
 * returns to PINActivity or just closes this screen, depending on Utilities.CanGoback.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cyrabex.Android.Common;
using Cyrabex.Android.HelpClasses;
using Cyrabex.Common;
using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Android.Activities
{
	/// <summary>
	/// NoHistory keeps this screen out of the back stack once the user leaves it.
	/// ConfigurationChanges makes rotation call OnConfigurationChanged instead of recreating the
	/// activity.
	/// </summary>
	[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, NoHistory = true)]
    /// <summary>
    /// This activity implements Login UI functionality
    /// </summary>
    public class LoginActivity : Activity
	{
		
		//UI references.
		private Button btnLogin;
        public EditText textDomain;
        public EditText textUserName;
        public EditText textPassword;
        public EditText textServiceUrl;
        
        private ProgressDialog progressDialog = null;        
        
		protected override void OnCreate (Bundle bundle)
		{
            Window.AddFlags(WindowManagerFlags.Fullscreen);

            // Tablets keep whatever orientation they have; a phone that opens in landscape is
            // switched to portrait before the layout is set.
            if (!UICommon.IsTablet(this))
            {
                Configuration config = this.Resources.Configuration;

                if (config.Orientation == global::Android.Content.Res.Orientation.Landscape)
                {
                    RequestedOrientation = ScreenOrientation.Portrait;
                }
            }

			base.OnCreate (bundle);
			ActionBar.Hide ();
			
			SetContentView (Resource.Layout.LoginUI);

            // The network check runs only when the layout contains a networklayout view.
            if (FindViewById<View>(Resource.Id.networklayout) != null)
            {
                UICommon.CheckNetworkConnection(this, FindViewById<View>(Resource.Id.networklayout));
            }
              
			btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            textDomain=FindViewById<EditText>(Resource.Id.textDomain);
            textUserName=FindViewById<EditText>(Resource.Id.textUsername);
            textPassword=FindViewById<EditText>(Resource.Id.textPassword);
            textServiceUrl = FindViewById<EditText>(Resource.Id.textServiceUrl);
			
			btnLogin.Click += new EventHandler (LoginButton_Click);

            // The stored address wins; the CommonAccess default is used only when the stored value
            // is null or empty.
            if (!string.IsNullOrEmpty(Utilities.GetString(KeyBox.ServiceUrl, this.ApplicationContext)))
            {
                textServiceUrl.Text = Utilities.GetString(KeyBox.ServiceUrl, this.ApplicationContext);
            }
            else
            {
                textServiceUrl.Text = CommonAccess.WebServiceUrl;
            }
                        
            // The credential fields start empty on every creation, so nothing typed earlier
            // carries over.
            textDomain.Text = string.Empty;            
            textUserName.Text = string.Empty;
            textPassword.Text = string.Empty;
		}
        public override void OnBackPressed()
        {
            if (Utilities.CanGoback)
            {
                this.StartActivity(typeof(PINActivity));
                // After PINActivity is started, the value saved under KeyBox.OldPIN is copied back
                // into KeyBox.PIN.
                Utilities.PutString(KeyBox.PIN, Utilities.GetString(KeyBox.OldPIN, this), this);
                this.Finish();
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Implements the events that needs to be handled when the device orientation is changed to LANDSCAPE/PORTATT
        /// </summary>
        /// <param name="newConfig"></param>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Each rotation on a phone re-requests portrait, so the screen snaps back.
            if (!UICommon.IsTablet(this))
            {
                try
                {
                    RequestedOrientation = ScreenOrientation.Portrait;
                }
                catch (Exception e)
                {

                }
            }
        }

		public void LoginButton_Click (object sender, EventArgs e)
		{
            
		  // The work is posted to the UI thread because it reads the EditText fields.
		  RunOnUiThread (() =>
		    {			      
                  if (UICommon.IsInternetAvailable)
                  {
                      try
                      {
                          // The typed address is given to ServiceCallManager before the login
                          // call, so it is set whether or not login succeeds.
                          ServiceCallManager.UserServiceUrl = textServiceUrl.Text;
                           Utilities.LoginMethod(textDomain.Text, textUserName.Text, textPassword.Text, textServiceUrl.Text, progressDialog, this);
                      }
                      catch (Exception ex)
                      {
                      }
                  }
		    });

		}
	}
}
