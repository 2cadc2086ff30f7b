using System;
using System.Text;
using Android.App;
using Android.Webkit;
using Cyrabex.Android.Common;
using Cyrabex.Common.CommonTasks;

namespace Cyrabex.Android.HelpClasses
{
    /// <summary>
    /// Takes over an application's web view once its sign-on data is made: on success the data and
    /// the signature are posted to the application's callback URL, which signs the user on;
    /// otherwise the task's message is shown. Links keep loading inside the web view.
    /// </summary>
    public class MyWebViewClient : WebViewClient
    {
        public MyWebViewClient(WebView webView, string url, string callBackUrl, string data, string signature, UIEventHandlerArgs e, Activity context)
        {
            if (e.Message == "success")
            {
                var postData = "data=" + Uri.EscapeDataString(data) + "&signature=" + Uri.EscapeDataString(signature);
                webView.PostUrl(callBackUrl, Encoding.UTF8.GetBytes(postData));
            }
            else
            {
                UICommon.ShowOkMessage(e.UIMessage, context, (s1, e1) =>
                {
                }, "Cyrabex SSO");
            }
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            view.LoadUrl(url);
            return true;
        }
    }
}
