// Stand-in for the Android host: the device surface (launch, commands, screen), the UI thread, the activity stack and the app's resources.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Preferences;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    /// <summary>
    /// The device that stubs/Device and the tests drive. Commands: show, type ID TEXT, tap ID,
    /// tap LISTID/N, tap LISTID/N/ID, ok, cancel, back, network on|off. Each returns the screen once
    /// the UI thread and the app's requests are idle.
    /// </summary>
    public static class DeviceHost
    {
        public static string DataFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "device-data");
        public static string DeviceId { get; set; } = "358240051111110";

        internal static Looper Ui;
        internal static Type ResourceType;
        internal static Application Application;
        internal static ISharedPreferences Preferences;
        internal static XElement Manifest;
        internal static readonly XNamespace Xmlns = "http://schemas.android.com/apk/res/android";
        internal static bool NetworkOn;
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<(Context Owner, BroadcastReceiver Receiver)> Receivers = new List<(Context, BroadcastReceiver)>();
        internal static Dictionary<int, string> Layouts, Drawables, Colors, IdNames;
        internal static Dictionary<string, int> Ids;
        internal static Dictionary<string, string> Values; // Resources/values: "color/NAME", "string/NAME".
        private static string appDir;

        internal static Activity Top => Stack.Count == 0 ? null : Stack[Stack.Count - 1];

        /// <summary>
        /// Starts the UI thread with the app's [Activity(MainLauncher = true)] and waits until idle.
        /// </summary>
        public static void Launch(Assembly app)
        {
            appDir = Path.GetDirectoryName(app.Location);
            ResourceType = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
            Layouts = Names("Layout");
            Drawables = Names("Drawable");
            Colors = Names("Color");
            IdNames = Names("Id");
            Ids = IdNames.ToDictionary(p => p.Value, p => p.Key);
            Values = new Dictionary<string, string>();
            foreach (string file in Directory.GetFiles(Path.Combine(appDir, "Resources", "values"), "*.xml"))
            {
                foreach (XElement e in XElement.Load(file).Elements())
                    Values[e.Name.LocalName + "/" + (string)e.Attribute("name")] = e.Value;
            }
            Manifest = XElement.Load(Path.Combine(appDir, "Properties", "AndroidManifest.xml"));
            Preferences = new SharedPreferences(Path.Combine(DataFolder, "prefs.json"));
            Application = new Application();
            NetworkOn = true;
            Ui = new Looper();
            Type main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Post(() => Start(main));
            WaitIdle();
        }

        /// <summary>
        /// Finishes every activity and stops the UI thread; Launch may follow. The app's static
        /// state stays, as in a live process.
        /// </summary>
        public static void Stop()
        {
            if (Ui == null)
                return;
            Ui.Send(_ =>
            {
                try
                {
                    foreach (Activity activity in Stack.ToArray())
                        Finish(activity);
                }
                finally
                {
                    Stack.Clear();
                    Receivers.Clear();
                    Ui.Quit = true;
                }
            }, null);
            Ui.Main.Join();
            Ui = null;
        }

        /// <summary>
        /// Runs one command; a failed one puts "! message" before the screen.
        /// </summary>
        public static string Execute(string commandLine)
        {
            string error = string.Empty;
            Ui.Send(_ =>
            {
                try
                {
                    Run(commandLine.Trim().Split(' ', 3));
                }
                catch (Exception e)
                {
                    error = "! " + (e is TargetInvocationException ? e.InnerException : e).Message + "\n";
                }
            }, null);
            WaitIdle();
            return error + Screen();
        }

        /// <summary>
        /// "== Activity", a line per visible view with an id or text ("id [Type] detail", rows of a
        /// list as "LISTID/N/id ..."), then the open dialogs ("dialog \"Title\": \"message\" [OK]").
        /// </summary>
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder();
            Ui.Send(_ =>
            {
                Activity top = Top;
                screen.Append("== ").Append(top == null ? "none" : top.GetType().Name).Append('\n');
                if (top == null)
                    return;
                Print(top.Content, string.Empty, screen);
                foreach (AlertDialog d in top.Dialogs)
                    screen.Append($"dialog \"{d.Title}\": \"{d.Message}\"{Button(d.PositiveText)}{Button(d.NegativeText)}\n");
            }, null);
            return screen.ToString();
        }

        private static string Button(string text)
        {
            return text == null ? string.Empty : " [" + text + "]";
        }

        private static void Print(View view, string prefix, StringBuilder screen)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            string id = IdNames.GetValueOrDefault(view.Id);
            string detail = view.Describe();
            if (id != null || (view is TextView text ? text.Text.Length > 0 : detail != null))
                screen.Append($"{prefix}{id}{(id == null ? "" : " ")}[{view.GetType().Name}]{(detail == null ? "" : " " + detail)}\n");
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.Children.Count; i++)
                    Print(group.Children[i], view is AdapterView ? prefix + id + "/" + i + "/" : prefix, screen);
            }
        }

        private static void Run(string[] command)
        {
            Activity top = Top;
            AlertDialog dialog = top?.Dialogs.LastOrDefault();
            switch (command[0])
            {
                case "show":
                    return;
                case "network":
                    bool on = command[1] == "on";
                    if (on == NetworkOn)
                        return;
                    NetworkOn = on;
                    foreach ((Context owner, BroadcastReceiver receiver) in Receivers)
                        Broadcast(owner, receiver);
                    return;
                case "ok":
                case "cancel":
                    bool ok = command[0] == "ok";
                    if ((ok ? dialog?.PositiveText : dialog?.NegativeText) == null)
                        throw new InvalidOperationException("no " + command[0] + " button");
                    (ok ? dialog.Positive : dialog.Negative)?.Invoke(dialog, new DialogClickEventArgs());
                    dialog.Dismiss();
                    return;
                case "back":
                    if (dialog == null)
                        top.OnBackPressed();
                    else if (!(dialog is ProgressDialog))
                        dialog.Dismiss();
                    return;
            }
            if (dialog != null)
                throw new InvalidOperationException("a dialog is open");
            if (command[0] == "type")
                ((TextView)Find(top.Content, command[1])).Text = command.Length > 2 ? command[2] : string.Empty;
            else if (command[0] == "tap")
                Tap(top, command[1].Split('/'));
            else
                throw new InvalidOperationException("unknown command " + command[0]);
        }

        private static void Tap(Activity top, string[] path)
        {
            View view = Find(top.Content, path[0]);
            if (path.Length > 1)
            {
                AdapterView list = (AdapterView)view;
                int position = int.Parse(path[1]);
                View row = list.Children[position];
                if (path.Length > 2)
                    view = Find(row, path[2]);
                else if (list.TapItem(position))
                    return;
                else
                    view = row.Seek(v => v.HasOnClickListeners, true) ?? row;
            }
            view.PerformClick();
        }

        private static View Find(View root, string name)
        {
            if (!Ids.TryGetValue(name, out int id))
                throw new InvalidOperationException("no id " + name);
            return root?.Seek(v => v.Id == id, true) ?? throw new InvalidOperationException("no visible view " + name);
        }

        /// <summary>
        /// Idle: no queued or running UI callback and no outstanding operation, for 50 ms in a row
        /// (at most 30 s).
        /// </summary>
        private static void WaitIdle()
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            for (int quiet = 0; quiet < 5 && watch.ElapsedMilliseconds < 30000; Thread.Sleep(10))
                quiet = Volatile.Read(ref Ui.Work) == 0 ? quiet + 1 : 0;
        }

        internal static void Post(Action action)
        {
            Ui?.Post(_ => action(), null);
        }

        internal static void Broadcast(Context owner, BroadcastReceiver receiver)
        {
            // The intent sent here has no action and no extras, so a receiver cannot read
            // connectivity details from it the way it can from Android's CONNECTIVITY_ACTION
            // broadcast.
            Post(() => receiver.OnReceive(owner, new Intent(owner, null)));
        }

        /// <summary>
        /// Starts the activity over the top one (or brings back its single instance); the covered
        /// one is paused and stopped, and finished if it has NoHistory.
        /// </summary>
        internal static void Start(Type type)
        {
            Activity top = Top;
            ActivityAttribute attribute = type.GetCustomAttribute<ActivityAttribute>();
            Activity activity = attribute?.LaunchMode == LaunchMode.SingleInstance ? Stack.Find(a => a.GetType() == type) : null;
            top?.OnPause();
            // No OnNewIntent is delivered to the single instance here; Android calls it between
            // the pause and the resume.
            if (activity != null && activity == top)
            {
                // A new intent for the resumed single instance: paused, then resumed.
                activity.OnResume();
                return;
            }
            if (activity == null)
            {
                activity = (Activity)Activator.CreateInstance(type);
                Stack.Add(activity);
                activity.OnCreate(null);
            }
            else
            {
                Stack.Remove(activity);
                Stack.Add(activity);
                activity.OnRestart();
            }
            activity.OnStart();
            activity.OnResume();
            if (top == null)
                return;
            top.OnStop();
            if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                Finish(top);
        }

        /// <summary>
        /// This method calls no OnDestroy on the finished activity, while Android destroys an
        /// activity after stopping it when it finishes.
        /// </summary>
        internal static void Finish(Activity activity)
        {
            if (activity != Top)
            {
                Stack.Remove(activity);
            }
            else
            {
                activity.OnPause();
                Stack.Remove(activity);
                if (Top != null)
                {
                    Top.OnRestart();
                    Top.OnStart();
                    Top.OnResume();
                }
                activity.OnStop();
            }
            Receivers.RemoveAll(r => r.Owner == activity);
        }

        internal static XElement Layout(string name)
        {
            return XElement.Load(Path.Combine(appDir, "Resources", "layout", name + ".axml"));
        }

        private static Dictionary<int, string> Names(string kind)
        {
            Dictionary<int, string> names = new Dictionary<int, string>();
            foreach (FieldInfo field in ResourceType.GetNestedType(kind).GetFields())
                names.TryAdd((int)field.GetValue(null), field.Name);
            return names;
        }
    }

    /// <summary>
    /// The UI thread's looper and its SynchronizationContext. Work counts queued callbacks plus
    /// outstanding async operations (WebClient's, the web view's), so 0 means idle.
    /// </summary>
    internal sealed class Looper : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        internal readonly Thread Main;
        internal int Work;
        internal bool Quit;

        internal Looper()
        {
            Main = new Thread(() =>
            {
                SetSynchronizationContext(this);
                while (!Quit)
                {
                    Action action = queue.Take();
                    try
                    {
                        // An exception thrown by a UI callback is written to standard error and
                        // the loop goes on, whereas on Android an uncaught exception on the main
                        // thread ends the app's process.
                        action();
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("UI thread: " + e);
                    }
                    Interlocked.Decrement(ref Work);
                }
            }) { IsBackground = true, Name = "main" };
            Main.Start();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref Work);
            queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref Work);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref Work);
        }
    }
}
