/*
 * Signs in with a fixed order of steps. First the local field checks; the first missing field is
 * reported alone. Then the service address is probed by ServiceURLValidationTask. Only if that
 * succeeds is the token request posted. Every path ends in exactly one OnProcessComplete, and only
 * a reply carrying an access token counts as success.
 */
using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class LoginTask : BaseTask
    {
        /// <summary>
        /// Checks the fields and the address, then posts "token"; success carries the TokenResponse.
        /// </summary>
        public void LoginButtonClick(string clientId, string grantType, string domain, string username, string password, string serviceUrl)
        {
            // Checked in this order, so an empty domain and an empty user name report only
            // "domain". The password uses IsNullOrEmpty, so an all-space password passes.
            var missing = string.IsNullOrWhiteSpace(domain) ? "domain"
                : string.IsNullOrWhiteSpace(username) ? "user name"
                : string.IsNullOrEmpty(password) ? "password"
                : string.IsNullOrWhiteSpace(serviceUrl) ? "service address" : null;
            if (missing != null)
            {
                OnProcessComplete(string.Empty, "Please enter the " + missing + ".", null);
                return;
            }
            var validation = new ServiceURLValidationTask();
            // The handler is attached before ServiceURLValidation is called, so an outcome raised
            // during that call is not missed.
            validation.UIEventEnd += e =>
            {
                if (e.Message != "success")
                {
                    OnProcessComplete(string.Empty, e.UIMessage, null);
                    return;
                }
                var response = new TokenResponse();
                // A transport or JSON failure ends with the generic message and no response
                // object.
                response.ErrorOccurred = ex => OnProcessComplete(string.Empty, CommonAccess.ExceptionMessage, null);
                response.DataFilledCompleted = () =>
                {
                    var reply = response.data;
                    // A reply that parsed but has no token is a failure: the server's Error is
                    // shown, or the generic message when there is none.
                    if (string.IsNullOrEmpty(reply?.AccessToken))
                    {
                        OnProcessComplete(string.Empty, reply?.Error ?? CommonAccess.ExceptionMessage, reply);
                        return;
                    }
                    // The token is stored before success is raised, so handlers of that event
                    // already see it.
                    CommonAccess.AccessToken = reply.AccessToken;
                    OnProcessComplete("success", null, reply);
                };
                ServiceCallManager.PostData(response, new TokenRequest
                {
                    ClientId = clientId,
                    GrantType = grantType,
                    Domain = domain,
                    UserName = username,
                    Password = password
                });
            };
            validation.ServiceURLValidation(serviceUrl);
        }
    }
}
