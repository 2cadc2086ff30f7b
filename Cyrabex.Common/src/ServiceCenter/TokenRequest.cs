using Newtonsoft.Json;

namespace Cyrabex.Common.ServiceCenter
{
    public class TokenRequest : BaseRequest
    {
        /// <summary>
        /// The JsonProperty names fix the JSON keys, so renaming a C# property does not change what
        /// is posted, for example UserName is always sent as "username".
        /// </summary>
        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        [JsonProperty("grant_type")]
        public string GrantType { get; set; }

        [JsonProperty("domain")]
        public string Domain { get; set; }

        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
