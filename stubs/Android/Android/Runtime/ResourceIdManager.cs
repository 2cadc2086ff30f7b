// Stand-in for the Android host: ResourceIdManager hands the update of resource ids on to the app's Resource class.
using System.Reflection;
using Android.Host;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        private static bool updating;

        /// <summary>
        /// Calls the app's Resource.UpdateIdValues once the host has launched the app; calls from the
        /// static constructors that it touches return at once.
        /// </summary>
        public static void UpdateIdValues()
        {
            MethodInfo update = DeviceHost.ResourceType?.GetMethod("UpdateIdValues");
            if (update == null || updating)
                return;
            updating = true;
            try
            {
                update.Invoke(null, null);
            }
            finally
            {
                updating = false;
            }
        }
    }
}
