/*
 * Checks a user-entered service address by downloading from its end path, and on success stores
 * the address as ServiceCallManager.UserServiceUrl for later requests. Malformed input fails at
 * once, and a failed download fails later. Both failures go through OnProcessComplete with the
 * invalid-address message. Success passes "success" and the response holding the accepted URL.
 */
using System;
using System.Net;
using Cyrabex.Common.CommonTasks;
using Cyrabex.Common.ServiceCenter.Response;

namespace Cyrabex.Common
{
    public class ServiceURLValidationTask : BaseTask
    {
        public void ServiceURLValidation(string url)
        {
		    var response = new IsServiceURLValidResponse ();
            var validUrlString = (url.Trim() + "/" + CommonAccess.WebServiceEndUrl.Substring(0, CommonAccess.WebServiceEndUrl.Length - 1)).Trim();
            if(Uri.IsWellFormedUriString(validUrlString, UriKind.Absolute) || Uri.IsWellFormedUriString("https://" + validUrlString, UriKind.Absolute)){
                if(validUrlString.Substring(0,4) != "http"){
                    validUrlString = "https://" +validUrlString;
                    url = ("https://" + url.Trim()).Trim();
	            }

			    var webclient = new WebClient();
                // The handler is attached before the download starts, so no completion is missed.
                webclient.DownloadStringCompleted += (sender, e) => {
                
                    if(e.Error == null){
				        response.validUrl = url;
                        ServiceCenter.ServiceCallManager.UserServiceUrl = url.Trim();
                        OnProcessComplete("success", null,response);
                        return;
                    }else{
                        OnProcessComplete(string.Empty, CommonAccess.InvalidServiceURLMessage,response);
                        return;
                    }
                };
                webclient.DownloadStringAsync(new Uri(validUrlString));
            }else{ 
                 OnProcessComplete(string.Empty, CommonAccess.InvalidServiceURLMessage,response);
            }
        }
    }
}
