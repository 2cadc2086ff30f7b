/*
 * Describes the reply to a sign-in token request. The DataMember names match the service's
 * snake_case fields, and the license details come back nested as a LicenseDetail object.
 */
using System;
using System.Runtime.Serialization;

namespace Cyrabex.Common.ServiceCenter
{
	[DataContract]
	public class TokenResponse : ActionResponse<TokenResponse>
	{
		public TokenResponse () : base ()
		{
			// The method name is appended to the base URL, so with the default base the request
			// goes to the end path followed by "token".
			MethodName = "token";
		}

		[DataMember(Name = "access_token")]
		public string AccessToken { get; set; }

		[DataMember(Name = "error")]
		public string Error { get; set; }

		[DataMember(Name = "id")]
		public int Id { get; set; }

		[DataMember(Name = "instance_url")]
		public string InstanceUrl { get; set; }

		[DataMember(Name = "issued_at")]
		public DateTime IssuedAt { get; set; }

		[DataMember(Name = "license_details")]
		public LicenseDetail LicenseDetails { get; set; }

		[DataMember(Name = "signature")]
		public string Signature { get; set; }

		[DataMember(Name = "status")]
		public string Status { get; set; }
	}

	[DataContract]
	public class LicenseDetail
	{
		public LicenseDetail () {}

		[DataMember]
		public string LicenseFailureCause { get; set; }

		[DataMember]
		public int LicenseSeatNum { get; set; }

		[DataMember]
		public int LicensesPurchased { get; set; }

		[DataMember]
		public bool UserIsLicensed { get; set; }
	}
}
