// Stand-in for the Android host: bundles, connectivity, telephony, display metrics, bitmaps and [Export].
using System;
using System.IO;
using Android.Host;

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}

namespace Android.Net
{
    public enum ConnectivityType
    {
        Wifi = 1
    }

    public class ConnectivityManager
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        /// <summary>
        /// Wi-Fi while the device's network is on, null while it is off.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo => DeviceHost.NetworkOn ? new NetworkInfo() : null;
    }

    public class NetworkInfo
    {
        public bool IsConnected => true;
        public ConnectivityType Type => ConnectivityType.Wifi;
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        public string DeviceId => DeviceHost.DeviceId;
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels { get; } = 1080;
        public int HeightPixels { get; } = 1920;
        public float Xdpi { get; } = 420;
        public float Ydpi { get; } = 420;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        internal readonly uint Argb;

        internal Color(uint argb)
        {
            Argb = argb;
        }
    }

    /// <summary>
    /// Only the size of the picture; nothing is drawn.
    /// </summary>
    public sealed class Bitmap
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Reads a PNG's or JPEG's size from its header; null for other data.
        /// </summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            MemoryStream memory = new MemoryStream();
            stream.CopyTo(memory);
            byte[] b = memory.ToArray();
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return new Bitmap(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8)
                return null;
            // JPEG: walk the segments to the first start-of-frame, which holds height then width.
            for (int i = 2; i + 8 < b.Length && b[i] == 0xFF; i += 2 + (b[i + 2] << 8 | b[i + 3]))
            {
                int marker = b[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    return new Bitmap(b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
            }
            return null;
        }
    }
}

namespace Android.Locations
{
    /// <summary>
    /// The app only imports this namespace.
    /// </summary>
    internal static class Imported
    {
    }
}

namespace Android.Provider
{
    /// <summary>
    /// The app only imports this namespace.
    /// </summary>
    internal static class Imported
    {
    }
}

namespace Java.Interop
{
    /// <summary>
    /// Marks the activity method that a layout's android:onClick names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
