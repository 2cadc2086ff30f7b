using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class LogoutTask : BaseTask
    {
        /// <summary>
        /// Ends with a LogoutResponse; data 0 means the token is now signed out.
        /// </summary>
        public void Logout(string token)
        {
            var response = new LogoutResponse();
            Get(response, token, () => OnProcessComplete("success", null, response));
        }
    }
}
