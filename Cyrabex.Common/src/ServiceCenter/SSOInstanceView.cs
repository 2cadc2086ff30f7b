/*
 * Holds one SSO instance as the service describes it. The fields cover its access key, callback
 * and target site, display details, and license counts kept as strings. The class only carries
 * data and has no behaviour of its own.
 */
using System.Runtime.Serialization;
namespace Cyrabex.Common.ServiceCenter{
	/// <summary>
	/// No DataMember here gives a Name, so each property name is its serialized name, and renaming
	/// a property changes the field it binds to.
	/// </summary>
	[DataContract]
	public class SSOInstanceView
	{
		public SSOInstanceView () {}

		[DataMember]
		public string AccessKey { get; set; }

		[DataMember]
		public bool AutoSignOnEnabled { get; set; }

		[DataMember]
		public string CallBackUrl { get; set; }

		[DataMember]
		public bool CredentialsPopulated { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public bool Hidden { get; set; }

		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public string LicenseCostPerUser { get; set; }

		[DataMember]
		public string LicensesConsumed { get; set; }

		[DataMember]
		public string LicensesInUse { get; set; }

		[DataMember]
		public string LicensesPurchased { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool ShowCostEnabled { get; set; }

		[DataMember]
		public string SmallImageFileName { get; set; }

		[DataMember]
		public int SsoConnectorId { get; set; }

		[DataMember]
		public int SsoEnterpriseInstanceId { get; set; }

		[DataMember]
		public string TargetSiteUrl { get; set; }

		[DataMember]
		public string TargetUser { get; set; }
	}
}
