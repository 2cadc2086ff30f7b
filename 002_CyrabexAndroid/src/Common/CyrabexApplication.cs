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

        public void onCreate()
        {
            base.OnCreate();
            context = getAppContext();
        }

        /// <summary>
        /// Returns the static context field, which stays null until something assigns it.
        /// </summary>
        public static Context getAppContext()
        {
            return context;
        }
    }
}
