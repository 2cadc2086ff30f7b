// Stand-in for the Android host: contexts, intents, receivers, package info, resources and stored preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Xml.Linq;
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
        public Resources Resources => DeviceHost.Resources;

        public object GetSystemService(string name)
        {
            if (name == TelephonyService)
                return new TelephonyManager();
            if (name == ConnectivityService)
                return new ConnectivityManager();
            return null;
        }

        /// <summary>
        /// Only the connectivity change is broadcast: the receiver gets the current state at once
        /// (posted) and at each `network on|off`, until its activity is destroyed.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (filter.Action != ConnectivityManager.ConnectivityAction)
                return null;
            DeviceHost.Receivers.Add((this, receiver));
            DeviceHost.Broadcast(this, receiver);
            return new Intent(filter.Action);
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
        internal readonly string Action;

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        internal Intent(string action)
        {
            Action = action;
        }
    }

    public class IntentFilter
    {
        internal readonly string Action;

        public IntentFilter(string action)
        {
            Action = action;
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
            XNamespace android = "http://schemas.android.com/apk/res/android";
            return new PackageInfo { VersionName = (string)DeviceHost.Manifest.Attribute(android + "versionName") };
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
    internal sealed class SharedPreferences : ISharedPreferences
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
            return new Editor(this);
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
                return values.TryGetValue(key, out string value) ? value : defValue;
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences prefs;
            private readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            internal Editor(SharedPreferences prefs)
            {
                this.prefs = prefs;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            public bool Commit()
            {
                lock (prefs.values)
                {
                    foreach (KeyValuePair<string, string> change in changes)
                    {
                        if (change.Value == null)
                            prefs.values.Remove(change.Key);
                        else
                            prefs.values[change.Key] = change.Value;
                    }
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(prefs.file));
                        File.WriteAllText(prefs.file, JsonSerializer.Serialize(prefs.values));
                        return true;
                    }
                    catch (IOException)
                    {
                        return false;
                    }
                }
            }
        }
    }
}
