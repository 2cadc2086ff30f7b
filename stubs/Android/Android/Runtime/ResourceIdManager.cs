// Stand-in for the Android host: ResourceIdManager hands the update of resource ids on to the app's Resource class.
using Android.Host;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Calls the app's Resource.UpdateIdValues once the host has launched the app.
        /// </summary>
        public static void UpdateIdValues()
        {
            DeviceHost.ResourceType?.GetMethod("UpdateIdValues")?.Invoke(null, null);
        }
    }
}
