/*
 * Sends GET and POST requests through WebClient and reports completion only through the handlers
 * the caller passes in. The base URL is fixed at construction. It is either the URL given, or
 * ServiceCallManager.UserServiceUrl plus the end path, so that static must be set first. GET
 * requests carry their data as a query string. POST requests carry the request as a JSON body and,
 * when Token is set, the token as a query value.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Cyrabex.Common.ServiceCenter
{
    public class RestServiceHelper
    {
        private readonly string RequestURL;
		public Action<object> CallbackMethod;

		public RestServiceHelper(string url)
        {
            RequestURL = url;
        }
        public RestServiceHelper()
        {
            RequestURL = ServiceCallManager.UserServiceUrl + "/" + ServiceCallManager.EndUrl;
        }

        public string Token { get; set; }

        public void GetJson(string methodName, Dictionary<string, string> data, OpenReadCompletedEventHandler completedEventHandler,
		        params string[] args)
        {
	        var webClient = new WebClient();
	        // The method name is a format string filled from args, then the dictionary is appended
	        // as a query string with its values URL-escaped.
	        var url = AppendDataToUrlQueryString(RequestURL + string.Format(methodName, args), data);
	        webClient.OpenReadCompleted += completedEventHandler;
	        webClient.OpenReadAsync(new Uri(url));
        }

		public void PostJson (string methodName, BaseRequest request, UploadStringCompletedEventHandler completedEventHandler, params string[] args)
        {
            var webClient = new WebClient();
            webClient.Headers ["Accept"] = "application/json";
            webClient.Headers ["Content-Type"] = "application/json";

            var body = JsonConvert.SerializeObject (request);
            webClient.UploadStringCompleted += completedEventHandler;
		    var url = RequestURL + methodName;
		    // A token goes as the access_token query value, as it does on the GET calls.
		    if (!string.IsNullOrEmpty(Token))
			    url = AppendDataToUrlQueryString(url, new Dictionary<string, string> { { "access_token", Token } });
            webClient.UploadStringAsync(new Uri (url), RequestMethodType.POST.ToString(), body);
        }

        /// <summary>
        /// Writes each pair as "&amp;key=value" and then turns the first "&amp;" into "?", so
        /// {a:"1", b:"x y"} gives "?a=1&amp;b=x%20y". Null or empty parameters leave the URL
        /// unchanged.
        /// </summary>
        private static string AppendDataToUrlQueryString(string url, Dictionary<string, string> parameters)
        {
	        var requestParam = new StringBuilder();
	        if (parameters != null)
	        {
		        foreach (var kp in parameters)
		        {
			        requestParam.AppendFormat("&{0}={1}", kp.Key, Uri.EscapeDataString(kp.Value ?? string.Empty));
		        }
		        if (requestParam.Length > 0)
		        {
			        requestParam.Replace("&", "?", 0, 1);
		        }
	        }
	        return url + requestParam;
        }
    }
}
