// Stand-in for the Android host: text, buttons, images, layouts, lists, grids and their adapters (Android.Widget).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }

        public float TextSize { get; set; }

        internal override string Describe()
        {
            return "\"" + text.Replace("\n", "\\n") + "\"";
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        internal string Image; // the drawable's name or "bitmap WxH"

        public ImageView(Context context) : base(context)
        {
        }

        public void SetImageResource(int resId)
        {
            Image = DeviceHost.Drawables[resId];
        }

        public void SetImageBitmap(Bitmap bm)
        {
            Image = bm == null ? null : "bitmap " + bm.Width + "x" + bm.Height;
        }

        internal override string Describe()
        {
            return Image == null ? null : "image=" + Image;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public abstract class BaseAdapter
    {
        internal readonly List<AdapterView> Views = new List<AdapterView>();

        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// The lists and grids bound to this adapter rebuild their rows on the UI thread.
        /// </summary>
        public void NotifyDataSetChanged()
        {
            foreach (AdapterView view in Views.ToArray())
                view.Refresh();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    /// <summary>
    /// Its children are its rows, one per adapter item, made by GetView.
    /// </summary>
    public class AdapterView : ViewGroup
    {
        private BaseAdapter adapter;

        public AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public BaseAdapter Adapter
        {
            set
            {
                adapter?.Views.Remove(this);
                adapter = value;
                adapter?.Views.Add(this);
                Refresh();
            }
        }

        /// <summary>
        /// Rows are built at the next turn of the UI thread, as at Android's next layout pass.
        /// </summary>
        internal void Refresh()
        {
            DeviceHost.Post(() =>
            {
                RemoveAllViews();
                // Every item gets its row built on each refresh, and GetView always receives a
                // null convertView. Android differs: it builds only the rows on screen and hands
                // recycled rows back as convertView.
                for (int i = 0; adapter != null && i < adapter.Count; i++)
                {
                    View row = adapter.GetView(i, null, this);
                    if (row != null)
                        AddView(row);
                }
            });
        }

        internal bool TapItem(int position)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public class GridView : AdapterView
    {
        public GridView(Context context) : base(context)
        {
        }

        public int NumColumns { get; set; }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }
    }
}
