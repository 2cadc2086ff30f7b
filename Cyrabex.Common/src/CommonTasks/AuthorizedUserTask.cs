using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class AuthorizedUserTask : BaseTask
    {
        /// <summary>
        /// Ends with an AuthUserDisplayResponse whose data is the user's display name.
        /// </summary>
        public void GetAuthorizedUser(string token)
        {
            var response = new AuthUserDisplayResponse();
            Get(response, token, () => OnProcessComplete("success", null, response));
        }
    }
}
