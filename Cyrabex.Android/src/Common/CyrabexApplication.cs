using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Cyrabex.Android.Common
{
    public class CyrabexApplication : Application
    {
        private static Context context;

        public CyrabexApplication()
        {

        }

        public override void OnCreate()
        {
            base.OnCreate();
            context = this;
        }

        /// <summary>
        /// Returns the application once it is created, and null before.
        /// </summary>
        public static Context getAppContext()
        {
            return context;
        }
    }
}
