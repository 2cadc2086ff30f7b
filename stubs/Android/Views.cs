// Stand-in for the Android host: views, view groups and the layout inflater that builds them from .axml files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Webkit;
using Android.Widget;
using Java.Interop;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400
    }

    public class Window
    {
        /// <summary>
        /// The flags are dropped, so a fullscreen request changes nothing, while Android applies
        /// them to the window.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
    }

    public class View
    {
        internal readonly Context Owner;
        internal int Id;
        internal ViewGroup Parent;
        internal string OnClickName; // android:onClick: an [Export] method of the activity

        public View(Context context)
        {
            Owner = context;
        }

        public event EventHandler Click;

        public bool HasOnClickListeners => Click != null || OnClickName != null;
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1;
        public object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; } = new ViewGroup.LayoutParams();

        // Nothing is drawn: colours and padding change nothing.
        public void SetBackgroundColor(Color color) { }
        public void SetPadding(int left, int top, int right, int bottom) { }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Seek(v => v.Id == id, false);
        }

        /// <summary>
        /// The first view of the tree that matches, depth-first; only visible ones if asked.
        /// </summary>
        internal View Seek(Func<View, bool> match, bool visibleOnly)
        {
            if (visibleOnly && Visibility != ViewStates.Visible)
                return null;
            if (match(this))
                return this;
            foreach (View child in (this as ViewGroup)?.Children ?? new List<View>())
            {
                View found = child.Seek(match, visibleOnly);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal void PerformClick()
        {
            // Both the Click handlers and the android:onClick method run here; on Android,
            // subscribing Click replaces the listener that android:onClick installed, so only one
            // of them runs.
            Click?.Invoke(this, EventArgs.Empty);
            if (OnClickName != null)
            {
                MethodInfo method = Owner.GetType().GetMethods().First(m => m.GetCustomAttribute<ExportAttribute>()?.Name == OnClickName);
                method.Invoke(Owner, new object[] { this });
            }
        }

        /// <summary>
        /// What the screen shows after the view's id and type; null for nothing.
        /// </summary>
        internal virtual string Describe()
        {
            return null;
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public void AddView(View child)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            child.Parent = this;
            Children.Add(child);
        }

        public void RemoveAllViews()
        {
            foreach (View child in Children)
                child.Parent = null;
            Children.Clear();
        }

        public class LayoutParams
        {
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    /// <summary>
    /// Builds views from Resources/layout/NAME.axml beside the app's assembly.
    /// </summary>
    public class LayoutInflater
    {
        private readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            // The root is ignored and the built view is never attached to it, unlike Android,
            // which adds the inflated view to a non-null root.
            return Build(DeviceHost.Layout(DeviceHost.Layouts[resource]));
        }

        private View Build(XElement e)
        {
            string name = e.Name.LocalName;
            name = name.Substring(name.LastIndexOf('.') + 1);
            View view = name == "include" ? Build(DeviceHost.Layout(Reference((string)e.Attribute("layout")))) : Create(name);
            string id = (string)e.Attribute(DeviceHost.Xmlns + "id");
            string visibility = (string)e.Attribute(DeviceHost.Xmlns + "visibility");
            if (id != null)
                view.Id = DeviceHost.Ids[Reference(id)];
            if (visibility != null)
                view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (name == "include")
                return view;
            string text = (string)e.Attribute(DeviceHost.Xmlns + "text");
            if (view is TextView textView && text != null)
                textView.Text = text;
            view.OnClickName = (string)e.Attribute(DeviceHost.Xmlns + "onClick");
            if (view is ViewGroup group)
            {
                foreach (XElement child in e.Elements())
                    group.AddView(Build(child));
            }
            return view;
        }

        private View Create(string name)
        {
            switch (name)
            {
                case "TextView": return new TextView(context);
                case "EditText": return new EditText(context);
                case "Button": return new Button(context);
                case "ImageView": return new ImageView(context);
                case "ImageButton": return new ImageButton(context);
                case "LinearLayout": return new LinearLayout(context);
                case "GridView": return new GridView(context);
                case "ListView": return new ListView(context);
                case "WebView": return new WebView(context);
                // Any other tag, including a custom view class, becomes a plain ViewGroup here,
                // where Android would instantiate that class or fail with an InflateException.
                default: return new ViewGroup(context);
            }
        }

        /// <summary>
        /// "@+id/NAME", "@layout/NAME" give NAME.
        /// </summary>
        private static string Reference(string value)
        {
            return value.Substring(value.IndexOf('/') + 1);
        }
    }
}
