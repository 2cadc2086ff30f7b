using Cyrabex.Common.ServiceCenter;

namespace Cyrabex.Common.CommonTasks
{
    public class GfsEncryptTask : BaseTask
    {
        /// <summary>
        /// The encrypted sign-on data, filled before "success".
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Fetches the sign-on data of the application whose AccessKey is signature.
        /// </summary>
        public void GetGfsEncryptData(string token, string signature, int type)
        {
            var response = new GfsEncryptResponse();
            response.RestParams["signature"] = signature;
            response.RestParams["type"] = type.ToString();
            Get(response, token, () =>
            {
                Data = response.data;
                OnProcessComplete("success", null, response);
            });
        }
    }
}
