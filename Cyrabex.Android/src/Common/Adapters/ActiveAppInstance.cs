using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Webkit;

namespace Cyrabex.Android.Common.Adapters
{
    /// <summary>
    /// One open application: what is shown in the active list and what is needed to reopen it.
    /// </summary>
    public class ActiveAppInstance
    {
        public ActiveAppInstance() { }
        // Basic info of a application instance spawned
        public int appId { get; set; }
        public string appName { get; set; }
        public string imageUrl { get; set; }
        public string signatureKey { get; set; }
        public string url { get; set; }
        public string callBackUrl { get; set; }
        public Intent AppInstanceActivity { get; set; }//For switch the webview and the layout
        public ImageView RemoveButton { get; set; }//Removal of application instance
        public WebView webview { get; set; }
        public bool IsActive { get; set; }//To disable the information icon 
    }
}
