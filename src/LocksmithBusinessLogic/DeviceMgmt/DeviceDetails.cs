/*
 * Serializable device record built for data contract use. Every property carries [DataMember], so
 * each one is written and read under its own property name. Renaming a property therefore changes
 * its serialized element name.
 */
using BusinessObjects;
using Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LocksmithBusinessLogic.DeviceMgmt
{
	[DataContract]
	public class DeviceDetails
	{
		[DataMember]
		public Guid Id { get; set; }
		[DataMember]
		public string MacAddress { get; set; }
		[DataMember]
		public string IPAddress { get; set; }
		[DataMember]
		public string HostName { get; set; }
		[DataMember]
		public string DeviceHostName { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Model { get; set; }
		[DataMember]
		public string NetworkModel { get; set; }
		[DataMember]
		public string DeviceFWVersion { get; set; }
		[DataMember]
		public string NetworkFWVersion { get; set; }
		/// <summary>
		/// This is non-nullable, so a record that never sets it or LastAssessed carries
		/// DateTime.MinValue rather than an empty value.
		/// </summary>
		[DataMember]
		public DateTime CreatedDate { get; set; }
		[DataMember]
		public DateTime LastAssessed { get; set; }
		[DataMember]
		public string LastAssessedPolicyName { get; set; }
		[DataMember]
		public string SerialNumber { get; set; }
		[DataMember]
		public bool IsLicensed { get; set; }
		[DataMember]
		public UIDeviceStatusExtended DeviceStatusExtended { get; set; }
		[DataMember]
		public LSCredentialStatus CredentialStatus { get; set; }
		[DataMember]
		public UIAssessmentStatus AssessmentStatus { get; set; }
		[DataMember]
		public UIDeviceStatus DeviceStatus { get; set; }
		/// <summary>
		/// Members with an explicit Order are serialized after all members without one. So this
		/// member and EnforceSslCertifcateValidation come last, in Order sequence, while the rest
		/// are written alphabetically.
		/// </summary>
		[DataMember(Order = 21)]
		public LSSupportedStatus DeviceSupportedStatus { get; set; }

		[DataMember]
		public int NumberRecommendations { get; set; }
		[DataMember]
		public bool HasCredentialsSet { get; set; }
		[DataMember]
		public bool WasHdapDiscovered { get; set; }
		[DataMember]
		public bool IsAuthorized { get; set; }
		[DataMember]
		public bool IsNewDevice { get; set; }
		[DataMember(Order = 32)]
		public bool EnforceSslCertifcateValidation { get; set; }

		/// <summary>
		/// This is null unless assigned, and is then serialized as a null list rather than an empty
		/// one.
		/// </summary>
		[DataMember]
		public List<LSGroupVO> Groups { get; set; }
	}
}
