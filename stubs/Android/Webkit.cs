// Stand-in for the Android host: a web view that fetches pages over HTTP and keeps their URL, title or error (no rendering).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Views;

namespace Android.Webkit
{
    public class WebSettings
    {
        /// <summary>
        /// These settings are only stored: none of them changes how a page is fetched, and no
        /// script ever runs, unlike in Android's web view.
        /// </summary>
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool LoadsImagesAutomatically { get; set; }
        public bool PluginsEnabled { get; set; }
        public bool UseWideViewPort { get; set; }
    }

    public class WebViewClient
    {
        /// <summary>
        /// Never asked: pages are not rendered, so there are no links to follow.
        /// </summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    /// <summary>
    /// Each load becomes the current history entry when it starts; it is fetched off the UI thread
    /// (an outstanding operation for the device's idle wait), then gets its final URL and
    /// &lt;title&gt;, or its error.
    /// </summary>
    public class WebView : View
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly List<Page> history = new List<Page>();
        private int current = -1;
        private int loads;
        private WebViewClient client = new WebViewClient();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public void SetWebViewClient(WebViewClient client)
        {
            this.client = client;
        }

        public void LoadUrl(string url)
        {
            Load(url, null);
        }

        public void PostUrl(string url, byte[] postData)
        {
            Load(url, postData);
        }

        public bool CanGoBack()
        {
            return current > 0;
        }

        public bool CanGoForward()
        {
            return current < history.Count - 1;
        }

        public void GoBack()
        {
            if (CanGoBack())
                Show(--current);
        }

        public void GoForward()
        {
            if (CanGoForward())
                Show(++current);
        }

        internal override string Describe()
        {
            if (current < 0)
                return "url=";
            Page page = history[current];
            return "url=" + page.Url + " title=\"" + page.Title + "\"" + (page.Error == null ? string.Empty : " error=\"" + page.Error + "\"");
        }

        private void Show(int index)
        {
            string url = history[index].Url;
            DeviceHost.Post(() =>
            {
                client.OnPageStarted(this, url, null);
                // Going back or forward repeats both callbacks for the stored URL without fetching
                // the page again or changing its title or error.
                client.OnPageFinished(this, url);
            });
        }

        private void Load(string url, byte[] postData)
        {
            Looper ui = DeviceHost.Ui;
            Page page = new Page { Url = url, Title = string.Empty };
            history.RemoveRange(current + 1, history.Count - current - 1);
            history.Add(page);
            current = history.Count - 1;
            int load = ++loads;
            ui.OperationStarted();
            ui.Post(_ => client.OnPageStarted(this, url, null), null);
            Task.Run(async () =>
            {
                string finalUrl = url, title = string.Empty, error = null;
                try
                {
                    using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
                    {
                        if (postData != null)
                        {
                            request.Content = new ByteArrayContent(postData);
                            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        }
                        using (HttpResponseMessage response = await Http.SendAsync(request))
                        {
                            finalUrl = response.RequestMessage.RequestUri.ToString();
                            Match match = Regex.Match(await response.Content.ReadAsStringAsync(), "<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                            title = match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value.Trim()) : string.Empty;
                            if (!response.IsSuccessStatusCode)
                                error = "HTTP " + (int)response.StatusCode;
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                ui.Post(_ =>
                {
                    page.Url = finalUrl;
                    page.Title = title;
                    page.Error = error;
                    // A newer load has stopped this one: no finish for it.
                    if (load == loads)
                        client.OnPageFinished(this, finalUrl);
                }, null);
                ui.OperationCompleted();
            });
        }

        private sealed class Page
        {
            public string Url, Title, Error;
        }
    }
}
