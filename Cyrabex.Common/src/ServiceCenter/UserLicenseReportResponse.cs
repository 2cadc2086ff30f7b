/*
 * Describes the user license report: whether the SSO product is licensed, counts of purchased,
 * assigned and waiting licenses, and one SSOLicenseAssignment per user. The constructor sets the
 * method name and the token query value, so a new instance is ready to pass to
 * ServiceCallManager.GetData. The counts are doubles as sent by the service.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Cyrabex.Common;

namespace Cyrabex.Common.ServiceCenter
{
	[DataContract]
	public class UserLicenseReportResponse : ActionResponse<UserLicenseReportResponse>
	{
		public UserLicenseReportResponse () : base()
		{
			MethodName = "getUserLicenseReportData";
			// The token is read only once, when the object is built, so CommonAccess.AccessToken
			// must be set before that. A null token still sends "access_token=", because null
			// values are written as empty strings.
			RestParams.Add ("access_token", CommonAccess.AccessToken);
		}

		[DataMember(Name= "IsSSOProductLicensed")]
		public bool IsSSOProductLicensed { get; set; }

		[DataMember(Name= "LicenseAssignments")]
		public List<SSOLicenseAssignment> LicenseAssignments { get; set; }

		[DataMember(Name= "UserLicensesPurchased")]
		public double UserLicensesPurchased { get; set; }

		[DataMember(Name= "UsersWaitingForLicense")]
		public double UsersWaitingForLicense { get; set; }

		[DataMember(Name= "UsersWithLicense")]
		public double UsersWithLicense { get; set; }
	}

	[DataContract]
	public class SSOLicenseAssignment
	{
		public SSOLicenseAssignment () {}

		[DataMember(Name= "ADAccountDisabled")]
		public bool ADAccountDisabled { get; set; }

		[DataMember(Name= "ADDomain")]
		public string ADDomain { get; set; }

		[DataMember(Name= "ADFullname")]
		public string ADFullname { get; set; }

		[DataMember(Name= "ADLastLogonDate")]
		public string ADLastLogonDate { get; set; }

		[DataMember(Name= "ADManagerDisplayName")]
		public string ADManagerDisplayName { get; set; }

		[DataMember(Name= "ADUser")]
		public string ADUser { get; set; }

		[DataMember(Name= "IsLicensed")]
		public bool IsLicensed { get; set; }

		[DataMember(Name= "SSOStatus")]
		public string SSOStatus { get; set; }

		[DataMember(Name= "WhenAddedToSSO")]
		public string WhenAddedToSSO { get; set; }
	}
}
