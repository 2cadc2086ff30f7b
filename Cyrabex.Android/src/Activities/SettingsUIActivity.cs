/*
 * Runs the settings screen for changing the PIN and the service address, and shows the installed
 * version. Save builds SettingsFormData from the stored PIN and address, the three PIN fields and
 * the typed address. It then hands that data to a new SettingsTask and waits for its UIEventEnd
 * event. The handler runs on the UI thread and reads the LocalSettingsResponse. When the PIN and
 * company-ID checks both pass, it saves whichever values changed, clears the PIN fields and opens
 * ApplicationListActivity after the OK. Otherwise it only shows the returned message.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Cyrabex.Android.Common;
using Cyrabex.Android.HelpClasses;
using Cyrabex.Common;
using Cyrabex.Common.CommonTasks;
using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Android.Activities
{
    /// <summary>
    /// This activity implements the settings page functionality
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SettingsUIActivity : HeaderActivity
    {
        private Button btncancel;
        private Button savesettings;
        private EditText textCurrentPin;
        private EditText textNewPin;
        private EditText textConfirmPin;
        private EditText textUrl;
        private TextView textVersion;

        /// <summary>
        /// Rebuilt on every save. It is cleared first because Dictionary.Add throws on a duplicate
        /// key, so a second save would otherwise fail on StoredPIN.
        /// </summary>
        private Dictionary<SettingsDataTypes, string> SettingsFormData = new Dictionary<SettingsDataTypes, string>();

        protected override void OnCreate(Bundle bundle)
        {
            Window.AddFlags(WindowManagerFlags.Fullscreen);

            // Same phone rule as creation: a phone that starts in landscape is switched to
            // portrait; tablets are left alone.
            if (!UICommon.IsTablet(this))
            {
                Configuration config = this.Resources.Configuration;

                if (config.Orientation == global::Android.Content.Res.Orientation.Landscape)
                {
                    RequestedOrientation = ScreenOrientation.Portrait;
                }
            }
            
            base.OnCreate(bundle);
            ActionBar.Hide();

            SetContentView(Resource.Layout.SettingsLayout);
            
            //setup savesettings button
            savesettings = FindViewById<Button>(Resource.Id.btnsavesettings);

            savesettings.Click += new EventHandler(savesettings_Click);


            //setup cancel button
            btncancel = FindViewById<Button>(Resource.Id.btncanceldashboard);

            // The cancel button label is set here in code rather than taken from the layout.
            btncancel.Text = "Cancel";

            btncancel.Click += new EventHandler(btncancel_Click);
            textCurrentPin = FindViewById<EditText>(Resource.Id.textCurrentPin);
            textNewPin = FindViewById<EditText>(Resource.Id.textNewPin);
            textConfirmPin = FindViewById<EditText>(Resource.Id.textConfirmPin);
            textUrl = FindViewById<EditText>(Resource.Id.textUrl);
            // The field shows the stored address as it is, with no fallback to the default
            // address, so it can be empty.
            textUrl.Text = Utilities.GetString(KeyBox.ServiceUrl, this.ApplicationContext);

            textVersion = FindViewById<TextView>(Resource.Id.textVersion);
            // The version label is read from the installed package's VersionName, for example
            // "Version 1.2".
            textVersion.Text = "Version " + this.BaseContext.PackageManager.GetPackageInfo(this.BaseContext.PackageName, 0).VersionName;

            // The network check runs only when the layout has a networklayout view.
            if (FindViewById<View>(Resource.Id.networklayout) != null)
            {
                UICommon.CheckNetworkConnection(this, FindViewById<View>(Resource.Id.networklayout));
            }
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            if (!UICommon.IsTablet(this))
            {
                // Every rotation on a phone requests portrait again.
                RequestedOrientation = ScreenOrientation.Portrait;
            }
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            // Cancel closes the screen without saving anything.
            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The header menu is hidden each time the screen returns to the foreground.
            UICommon.HideHeaderMenu(this, FindViewById<View>(Resource.Id.MenuBox));
        }

        private void savesettings_Click(object sender, EventArgs e)
        {
            // Without internet, save does nothing and shows no message.
            if (UICommon.IsInternetAvailable)
            {
                try
                {
                    SettingsFormData.Clear();
                    // The StoredPIN entry is filled from the stored PIN value, not from a field.
                    SettingsFormData.Add(SettingsDataTypes.StoredPIN, Utilities.GetString(KeyBox.PIN, this.ApplicationContext));
                    SettingsFormData.Add(SettingsDataTypes.StoredServiceURL, Utilities.GetString(KeyBox.ServiceUrl, this.ApplicationContext));
                    SettingsFormData.Add(SettingsDataTypes.CurrentPIN, textCurrentPin.Text);
                    SettingsFormData.Add(SettingsDataTypes.NewPIN, textNewPin.Text);
                    SettingsFormData.Add(SettingsDataTypes.ConfirmPIN, textConfirmPin.Text);
                    // The service address typed by the user goes in as ServiceURL, while the stored
                    // address goes in as StoredServiceURL for comparison.
                    SettingsFormData.Add(SettingsDataTypes.ServiceURL, textUrl.Text);

                    var settingsTask = new SettingsTask();
                    // The handler is attached before validation starts, so an event raised during
                    // ValidateSettingsData still reaches it.
                    settingsTask.UIEventEnd += SettingsDataValidationCompletedEventHandler;
                    settingsTask.ValidateSettingsData(SettingsFormData);
                }
                catch (Exception)
                {
                }
            }
        }

        public void SettingsDataValidationCompletedEventHandler(UIEventHandlerArgs e)
        {
            RunOnUiThread(() =>
            {
                // A null response leaves the screen unchanged and shows no message.
                if (e.Response != null)
                {
                    var response = e.Response as LocalSettingsResponse;

                    try
                    {
                        if (response.IsPINDataValid && response.IsCompanyIDValid)
                        {
                            // The new PIN is saved from the field text, not from the response.
                            if (response.IsPINChanged)
                            {
                                Utilities.PutString(KeyBox.PIN, textNewPin.Text, this.ApplicationContext);
                            }

                            if (response.IsCompanyIDChanged)
                            {
                                // The company-ID flag decides whether the typed address is saved
                                // as the service address.
                                Utilities.PutString(KeyBox.ServiceUrl, textUrl.Text, this.ApplicationContext);
                            }

                            // If both checks pass but nothing changed, no message appears and the
                            // fields keep their text.
                            if (response.IsPINChanged || response.IsCompanyIDChanged)
                            {
                                textCurrentPin.Text = string.Empty;
                                textNewPin.Text = string.Empty;
                                textConfirmPin.Text = string.Empty;

                                // Only after OK is pressed does ApplicationListActivity open; this
                                // screen is not finished.
                                UICommon.ShowOkMessage(e.UIMessage, this, delegate(object s1, DialogClickEventArgs e1)
                                {
                                    this.StartActivity(typeof(ApplicationListActivity));
                                }, "Cyrabex SSO");
                            }
                        }
                        else
                        {
                            // When either check fails, the message is shown, the fields keep their
                            // input, and the dismiss callback does nothing.
                            UICommon.ShowOkMessage(e.UIMessage, this, delegate(object s1, DialogClickEventArgs e1)
                            {

                            }, "Cyrabex SSO");
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            });
        }


    }
}
