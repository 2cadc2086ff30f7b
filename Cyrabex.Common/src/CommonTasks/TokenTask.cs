using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class TokenTask : BaseTask
    {
        /// <summary>
        /// Ends with an IsTokenAliveResponse whose data tells whether the token is alive.
        /// </summary>
        public void IsTokenAliveTask(string token)
        {
            var response = new IsTokenAliveResponse();
            Get(response, token, () => OnProcessComplete("success", null, response));
        }
    }
}
