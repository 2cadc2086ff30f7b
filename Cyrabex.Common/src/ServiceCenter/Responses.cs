/*
 * Each subclass only fixes the method name and the type of data. For example, a LogoutResponse is
 * filled with an int and an ApplicationsListResponse with a list of SSOInstanceView. Adding a call
 * means adding a subclass here and a task that sends it.
 */
using System.Collections.Generic;

namespace Cyrabex.Common.ServiceCenter
{
    // GET methods the tasks call; data is the JSON reply.
    public class IsTokenAliveResponse : ActionResponse<bool>
    {
        public IsTokenAliveResponse()
        {
            MethodName = "isTokenAlive";
        }
    }

    public class AuthUserDisplayResponse : ActionResponse<string>
    {
        public AuthUserDisplayResponse()
        {
            MethodName = "getAuthorizedUser";
        }
    }

    public class LogoutResponse : ActionResponse<int>
    {
        public LogoutResponse()
        {
            MethodName = "logout";
        }
    }

    public class GfsEncryptResponse : ActionResponse<string>
    {
        public GfsEncryptResponse()
        {
            MethodName = "gfsEncrypt";
        }
    }

    public class ApplicationsListResponse : ActionResponse<List<SSOInstanceView>>
    {
        public ApplicationsListResponse()
        {
            MethodName = "getApplications";
        }
    }
}
