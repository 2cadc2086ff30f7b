// Stand-in for the Android host: contexts, intents, receivers, package info, resources and stored preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Host;
using Android.Net;
using Android.Telephony;
using Android.Util;

namespace Android.Content
{
    public abstract class Context
    {
        public const string TelephonyService = "phone";
        public const string ConnectivityService = "connectivity";

        public Context ApplicationContext => DeviceHost.Application;
        public Context BaseContext => this;
        public string PackageName => (string)DeviceHost.Manifest.Attribute("package");
        public PackageManager PackageManager => new PackageManager();
        public Resources Resources => new Resources();

        public object GetSystemService(string name)
        {
            // Any name other than TelephonyService gives a new ConnectivityManager here, unlike
            // Android, which returns null for a name that is not a system service.
            return name == TelephonyService ? new TelephonyManager() : new ConnectivityManager();
        }

        /// <summary>
        /// Only the connectivity change is broadcast: the receiver gets the current state at once
        /// (posted) and at each change by `network on|off`, until its activity is destroyed.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            // The filter is ignored: the receiver gets the connectivity broadcast whatever action
            // it asked for, while Android delivers only intents that match the filter.
            DeviceHost.Receivers.Add((this, receiver));
            DeviceHost.Broadcast(this, receiver);
            return null;
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public void StartActivity(Intent intent)
        {
            DeviceHost.Post(() => DeviceHost.Start(intent.Component));
        }
    }

    public class Intent
    {
        internal readonly Type Component;

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }
    }

    public class IntentFilter
    {
        public IntentFilter(string action)
        {
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        /// <summary>
        /// A null value removes the key.
        /// </summary>
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum LaunchMode
    {
        SingleInstance = 3
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    /// <summary>
    /// Knows only the app's own package, read from its Properties/AndroidManifest.xml.
    /// </summary>
    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // Both arguments are ignored, so any package name gives this app's version, unlike
            // Android, which throws NameNotFoundException for a package that is not installed.
            return new PackageInfo { VersionName = (string)DeviceHost.Manifest.Attribute(DeviceHost.Xmlns + "versionName") };
        }
    }

    public class PackageInfo
    {
        public string VersionName { get; internal set; }
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration
    {
        public Orientation Orientation { get; } = Orientation.Portrait;
    }

    /// <summary>
    /// The device is a phone held in portrait: 1080x1920 pixels at 420 dpi.
    /// </summary>
    public class Resources
    {
        public Configuration Configuration { get; } = new Configuration();
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>
        /// From Resources/values: #RRGGBB or #AARRGGBB.
        /// </summary>
        public Color GetColor(int id)
        {
            string hex = DeviceHost.Values["color/" + DeviceHost.Colors[id]].Trim().TrimStart('#');
            uint argb = Convert.ToUInt32(hex, 16);
            return new Color(hex.Length == 6 ? argb | 0xFF000000 : argb);
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return DeviceHost.Preferences;
        }
    }

    /// <summary>
    /// The default shared preferences, kept as JSON in prefs.json in the device's data folder and
    /// written on each Commit.
    /// </summary>
    internal sealed class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly string file;
        private readonly Dictionary<string, string> values;

        internal SharedPreferences(string file)
        {
            this.file = file;
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public ISharedPreferencesEditor Edit()
        {
            // The editor is the preferences object itself, so PutString is seen by GetString at
            // once, before Commit, unlike Android, where an editor's changes stay invisible until
            // commit or apply.
            return this;
        }

        public string GetString(string key, string defValue)
        {
            return values.TryGetValue(key, out string value) ? value : defValue;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            if (value == null)
                values.Remove(key);
            else
                values[key] = value;
            return this;
        }

        public bool Commit()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
            return true;
        }
    }
}
