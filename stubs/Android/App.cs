// Stand-in for the Android host: activities, the application object and dialogs (Android.App).
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    public class Activity : Context
    {
        internal View Content;
        internal readonly List<AlertDialog> Dialogs = new List<AlertDialog>();

        public Window Window { get; } = new Window();
        public ActionBar ActionBar { get; } = new ActionBar();
        public ScreenOrientation RequestedOrientation { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        /// <summary>
        /// The lifecycle methods do nothing in this stub. Android's Activity does work in them and
        /// throws SuperNotCalledException when an override does not call the base method.
        /// </summary>
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnRestart() { }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnConfigurationChanged(Configuration newConfig) { }

        public virtual void SetContentView(int layoutResID)
        {
            Content = LayoutInflater.Inflate(layoutResID, null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Content?.Seek(v => v.Id == id, false);
        }

        public void Finish()
        {
            DeviceHost.Post(() => DeviceHost.Finish(this));
        }

        public void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == DeviceHost.Ui?.Main)
                action();
            else
                DeviceHost.Post(action);
        }
    }

    public class Application : Context
    {
        public virtual void OnCreate() { }
    }

    public class ActionBar
    {
        /// <summary>
        /// Does nothing in this stub; Android's ActionBar.Hide hides the action bar.
        /// </summary>
        public void Hide() { }
    }

    /// <summary>
    /// A dialog on its activity's screen until a button or Dismiss closes it, or the activity
    /// finishes.
    /// </summary>
    public class AlertDialog
    {
        internal string Title, Message, PositiveText, NegativeText;
        internal EventHandler<DialogClickEventArgs> Positive, Negative;
        private Activity owner;

        internal void Open(Context context)
        {
            owner = (Activity)context;
            owner.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            owner.Dialogs.Remove(this);
        }

        public class Builder
        {
            private readonly AlertDialog dialog = new AlertDialog();
            private readonly Context context;

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.PositiveText = text;
                dialog.Positive = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.NegativeText = text;
                dialog.Negative = handler;
                return this;
            }

            public AlertDialog Show()
            {
                dialog.Open(context);
                return dialog;
            }
        }
    }

    /// <summary>
    /// A spinner: Progress stays 0 and Back does not close it.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        /// <summary>
        /// Always 0 and read-only in this stub, unlike Android's ProgressDialog, whose Progress can
        /// be set and returns the value set.
        /// </summary>
        public int Progress => 0;

        public static ProgressDialog Show(Context context, string title, string message)
        {
            ProgressDialog dialog = new ProgressDialog { Title = title, Message = message };
            dialog.Open(context);
            return dialog;
        }
    }
}
