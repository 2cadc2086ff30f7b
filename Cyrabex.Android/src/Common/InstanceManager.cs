/*
 * Process-wide static state that the activities and adapters read and write: the open instances,
 * the grid's entries, an ApplicationListActivity reference, the last instance opened and a help
 * web view. The list getters create empty collections on first read.
 */
using System.Collections.Generic;
using Cyrabex.Android.Common.Adapters;
using Android.Widget;
using Android.Webkit;
using Cyrabex.Android.Activities;
using System.Collections.ObjectModel;

namespace Cyrabex.Android.Common
{
public class InstanceManager
    {
        // Active application list
        private static List<ActiveAppInstance> _activeAppList; 
        public static List<ActiveAppInstance> ActiveAppList
        {
            get { return _activeAppList ?? (_activeAppList = new List<ActiveAppInstance>());}

            set { _activeAppList = value; }
        }

        private static ObservableCollection<SSOInstanceViewItem> _applicationList;
        public static ObservableCollection<SSOInstanceViewItem> ApplicationList
        {
            get { return _applicationList ?? (_applicationList = new ObservableCollection<SSOInstanceViewItem>()); }

            set { _applicationList = value; }
        }

        private static ApplicationListActivity _applicationListActivityInstance;
        public static ApplicationListActivity ApplicationListActivityInstance
        {
            get
            {
                // With nothing stored, the getter creates an ApplicationListActivity with new
                // rather than through an intent.
                return _applicationListActivityInstance ?? (_applicationListActivityInstance = new ApplicationListActivity());
            }
            set { _applicationListActivityInstance = value; }
        }

        /// <summary>
        /// One shared object whose fields the active-apps adapter overwrites before starting
        /// WebviewActivity.
        /// </summary>
        private static LastInstance _lastInstance = new LastInstance();
        public static LastInstance LastInstanceStored
        {
            get { return _lastInstance ; }
            set { _lastInstance = value; }
        }

        public static WebView Helpwebview { get; set; }

        public class LastInstance
        {
            public LastInstance() { }

            public int Id { get; set; }
            public string Url { get; set; }
            public string callBackUrl { get; set; }
            public string Token { get; set; }
            public string Signature { get; set; }
            public bool CreadentialsUnavailable { get; set; }
        }

        public class SSOInstanceViewItem
        {
            public Cyrabex.Common.ServiceCenter.SSOInstanceView ssoInstanceView;
            /// <summary>
            /// Drives the grid's info icon; it is set false when the list is reloaded or an
            /// instance is closed.
            /// </summary>
            public bool IsActive { get; set; }
        }
    }
}
