/*
 * Flat data contract describing one device for export. Every property is a [DataMember] with no
 * explicit Order, so the serializer writes them alphabetically by name, whatever their declaration
 * order. Most status and capability members are plain int, bool, string or DateTime values. Only
 * ConnectivityStatusText and DeviceStatusText use other named types.
 */
using Common;
using System;
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.DeviceMgmt
{
	[DataContract]
	public class DeviceExportDetails
	{
		[DataMember]
		public int MaxAssessmentStatus { get; set; }

		[DataMember]
		public int ConnectivityStatus { get; set; }

		[DataMember]
		public bool IsManaged { get; set; }

		[DataMember]
		public int IsDeviceSupported { get; set; }

		[DataMember]
		public int HasValidCredentials { get; set; }

		/// <summary>
		/// This is declared as int even though it has the same name as the UIDeviceStatusExtended
		/// type used in DeviceDetails. Where that name appears in a type position, it still
		/// resolves to the type, not to this property.
		/// </summary>
		[DataMember]
		public int UIDeviceStatusExtended { get; set; }
		[DataMember]
		public bool IsLicensed { get; set; }

		[DataMember]
		public bool IsAuthorized { get; set; }

		[DataMember]
		public bool IsNewDevice { get; set; }

		[DataMember]
		public string SerialNumber { get; set; }

		[DataMember]
		public string DeviceName { get; set; }

		[DataMember]
		public string IpAddress { get; set; }

		[DataMember]
		public string MacAddress { get; set; }

		[DataMember]
		public string HostName { get; set; }

		[DataMember]
		public bool WasHdapDiscovered { get; set; }

		[DataMember]
		public string LastPolicyName { get; set; }

		[DataMember]
		public int NumberRecommendations { get; set; }

		[DataMember]
		public int NetworkFWIsSupported { get; set; }

		/// <summary>
		/// Like LastChangedWhen and CreatedDate, this is non-nullable, so an unset value is
		/// exported as DateTime.MinValue.
		/// </summary>
		[DataMember]
		public DateTime LastAssessedDate { get; set; }

		[DataMember]
		public string Model { get; set; }

		[DataMember]
		public bool HasCredentialsSet { get; set; }

		[DataMember]
		public int NetworkModelIsSupported { get; set; }

		[DataMember]
		public int ModelIsSupported { get; set; }

		[DataMember]
		public int FWIsSupported { get; set; }

		[DataMember]
		public string NetworkModel { get; set; }

		[DataMember]
		public string DeviceFWVersion { get; set; }

		[DataMember]
		public string NetworkFWVersion { get; set; }

		[DataMember]
		public string NetworkAddress { get; set; }

		[DataMember]
		public bool NotLicensedForAssessmentError { get; set; }

		[DataMember]
		public bool CannotAccessEWS { get; set; }

		[DataMember]
		public int AdminCredentialWorks { get; set; }

		[DataMember]
		public int SnmpV1ReadWorks { get; set; }

		[DataMember]
		public int SnmpV1ReadWriteWorks { get; set; }

		[DataMember]
		public int SnmpV3Works { get; set; }

		[DataMember]
		public int PjlCredentialWorks { get; set; }

		[DataMember]
		public int BootLoaderCredentialWorks { get; set; }

		[DataMember]
		public int DiskEncryptionCredentialWorks { get; set; }

		[DataMember]
		public int SslValidCert { get; set; }

		[DataMember]
		public DateTime LastChangedWhen { get; set; }

		[DataMember]
		public DateTime CreatedDate { get; set; }

		[DataMember]
		public bool EnforceSslCertifcateValidation { get; set; }

		[DataMember]
		public string DeviceHostName { get; set; }

		/// <summary>
		/// The declared type is ConnectivityStatus, the same name as the int property above. In
		/// this type position the name resolves to the type, so the two do not clash.
		/// </summary>
		[DataMember]
		public ConnectivityStatus ConnectivityStatusText { get; set; }

		[DataMember]
		public UIAssessmentStatus DeviceStatusText { get; set; }
	}
}
