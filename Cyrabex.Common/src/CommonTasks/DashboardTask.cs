/*
 * Fetches the user's applications through BaseTask.Get. On a reply it replaces ssoinstancelist,
 * turning a null list into an empty one, and then reports "success". On a failed call the list
 * keeps its previous contents.
 */
using System.Collections.Generic;
using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class DashboardTask : BaseTask
    {
        /// <summary>
        /// The applications the user may use, filled before "success".
        /// </summary>
        public List<SSOInstanceView> ssoinstancelist = new List<SSOInstanceView>();

        public void GetApplicationsList(string token)
        {
            var response = new ApplicationsListResponse();
            Get(response, token, () =>
            {
                ssoinstancelist = response.data ?? new List<SSOInstanceView>();
                OnProcessComplete("success", null, response);
            });
        }
    }
}
