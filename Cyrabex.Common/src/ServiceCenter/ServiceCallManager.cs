/*
 * Chooses where each request goes and hands it to a new RestServiceHelper, with the response
 * object's ClientRequestCompleted as the completion handler. A response that sets
 * OverrideUrlPolicy and has a non-empty Url is sent to that address. Any other response goes to
 * the shared UserServiceUrl plus the end path. The GET call passes the response's RestParams and
 * Args. The POST calls send a serialized request, and one of them also sends a token.
 */
using System;

namespace Cyrabex.Common.ServiceCenter
{
    public class ServiceCallManager
    {
		internal static string EndUrl = CommonAccess.WebServiceEndUrl;

        public ServiceCallManager ()
        {
        }

        public static string UserServiceUrl { get; set; }

        /// <summary>
        /// GET Request
        /// </summary>
        public static void GetData<T>(ActionResponse<T> response)
        {
            RestServiceHelper client;

            // An override URL becomes the whole base, and the method name is appended to it with
            // no end path, so it needs its own trailing slash.
            if (response.OverrideUrlPolicy && !string.IsNullOrEmpty(response.Url))
                client = new RestServiceHelper(response.Url);
            else
                client = new RestServiceHelper();


            // Without Args the method name is formatted with no arguments, so it must contain no
            // placeholders.
            if (response.Args == null)
                client.GetJson(response.MethodName,response.RestParams,
							   response.ClientRequestCompleted);
            else
                client.GetJson(response.MethodName, response.RestParams,
							   response.ClientRequestCompleted, response.Args);
         }

        /// <summary>
        /// POST Request without token setting
        /// </summary>
        public static void PostData<T>(ActionResponse<T> response, BaseRequest request)
        {
            RestServiceHelper client;

            if (response.OverrideUrlPolicy && !string.IsNullOrEmpty(response.Url))
                client = new RestServiceHelper(response.Url);
            else
                client = new RestServiceHelper();

            client.PostJson(response.MethodName, request,response.ClientRequestCompleted);
           
        }

        /// <summary>
        /// POST Request With Token
        /// </summary>
        public static void PostData<T>(ActionResponse<T> response, BaseRequest request, string authToken)
        {
            RestServiceHelper client;

            if (response.OverrideUrlPolicy && !string.IsNullOrEmpty(response.Url))
                client = new RestServiceHelper(response.Url);
            else
                client = new RestServiceHelper();

            // PostJson sends the token with the request.
            client.Token = authToken;
            
			client.PostJson(response.MethodName, request,response.ClientRequestCompleted);
        }
    }

    public delegate void DataFilledCompletedHandler();
    public delegate void ErrorHandler(Exception exception);

    public enum RequestMethodType
    {
		GET,
		POST
    }

}
