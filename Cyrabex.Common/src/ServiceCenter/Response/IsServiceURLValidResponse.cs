/*
 * Carries the address accepted by ServiceURLValidationTask, in validUrl, along with the base
 * response data.
 */
using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.ServiceCenter.Response
{
    public class IsServiceURLValidResponse : ActionResponse<bool>
    {
        public IsServiceURLValidResponse() : base() {
            
        }

        public string validUrl { get; set; }
    }
}
