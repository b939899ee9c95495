/*
 * Holds search criteria as plain properties. Each enum criterion also has a private value and flag
 * pair, and only the property setter raises the flag, so a value equal to the enum's default still
 * counts as chosen. Callers fill the properties, or build a filter from a recommendation query
 * value object, and then the query builders ask the Has methods and IsPolicyRefEmpty which
 * criteria to apply. No method ever lowers a flag once it is raised.
 */
using System;
using System.Collections.Generic;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The search criteria the query builders turn into SQL: device, group, policy, task,
    /// recommendation and time filters, paging and sort order. A Has method tells whether a
    /// criterion is given; enum filters count as given once they are set. A time range is given
    /// by its start; its end is the time the filter was made unless set.
    /// </summary>
    public class QueryFilter : BaseDataObjects
    {
        /// <summary>
        /// The enum filters below keep a value plus a flag. An unset enum field reads as its
        /// default value, so the value alone could not show whether a caller chose it.
        /// </summary>
        private CredentialsSetFilter credentialsSetFilter;
        private bool hasCredentialsSetFilter;
        private IsManagedFilter isManagedFilter;
        private bool hasIsManagedFilter;
        private DeviceConnectivityStateFilter deviceConnectivityStateFilter;
        private bool hasDeviceConnectivityStateFilter;
        private IsHdapDiscoveredFilter isDeviceHdapDiscoveredFilter;
        private bool hasIsDeviceHdapDiscoveredFilter;
        private IsAuthorizedFilter isDeviceAuthorizedFilter;
        private bool hasIsDeviceAuthorizedFilter;
        private PolicyStateFilter policyStateFilter;
        private bool hasPolicyStateFilter;
        private RecommendationStateFilter recommendationStateFilter;
        private bool hasRecommendationStateFilter;
        private TaskStateFilter taskStateFilter;
        private bool hasTaskStateFilter;

        /// <summary>
        /// Every string criterion starts empty, which the string Has tests read as not given, and
        /// StartTime starts at MinValue so HasTimeRange is false. PolicyRef stays null, so
        /// IsPolicyRefEmpty starts true.
        /// </summary>
        public QueryFilter()
        {
            this.DeviceName = string.Empty;
            this.HostName = string.Empty;
            this.IPAddress = string.Empty;
            this.ModelName = string.Empty;
            this.FWVersion = string.Empty;
            this.NetworkModelName = string.Empty;
            this.NetworkFWVersion = string.Empty;
            this.GroupName = string.Empty;
            this.PolicyName = string.Empty;
            this.LastUsedPolicyName = string.Empty;
            this.AssessmentName = string.Empty;
            this.TaskName = string.Empty;
            this.TasksPolicyName = string.Empty;
            this.NumberOfRecords = -1;
            this.StartTime = DateTime.MinValue;
            this.EndTime = DateTime.Now;
            // These collections are made here and most have private setters, so PolicyIDs, TaskIDs
            // and AssessmentAndPolicyUniqueIDs are never null, and their Has tests read Count
            // without a null check.
            this.DeviceIDs = new Dictionary<Guid, DBNodeIdenity>();
            this.PolicyIDs = new List<Guid>();
            this.TaskIDs = new List<Guid>();
            this.AssessmentAndPolicyUniqueIDs = new List<Guid>();
            this.SortFilters = new List<SortFilter>();
            // An empty label reference gives false from both label Has tests; its public setter
            // may null it, which both tests allow.
            this.PolicyLabelRef = new PolicyLabelReference();
        }

        #region device criteria

        /// <summary>
        /// Keyed by device ID, and AddDeviceID keeps each ID once. The public setter can replace
        /// the map or null it, and HasDeviceIDs reads null as no devices.
        /// </summary>
        public Dictionary<Guid, DBNodeIdenity> DeviceIDs { get; set; }

        public string DeviceName { get; set; }

        public string HostName { get; set; }

        public string IPAddress { get; set; }

        public string ModelName { get; set; }

        public string FWVersion { get; set; }

        public string NetworkModelName { get; set; }

        public string NetworkFWVersion { get; set; }

        /// <summary>
        /// HasCredentialStateFilter is true when any of these three is true; with all three false,
        /// the default, there is no credential criterion.
        /// </summary>
        public bool DeviceCredentialsStatusValid { get; set; }

        public bool DeviceCredentialsStatusInValid { get; set; }

        public bool DeviceCredentialsStatusNotTried { get; set; }

        /// <summary>
        /// HasIsDeviceSupportedFilter combines these three the same way, and
        /// HasUIDeviceStatusFilter combines the three UI status flags that follow.
        /// </summary>
        public bool DeviceSupportedStatusSuccess { get; set; }

        public bool DeviceSupportedStatusError { get; set; }

        public bool DeviceSupportedStatusNoInfo { get; set; }

        public bool DeviceUIStatusSuccess { get; set; }

        public bool DeviceUIStatusError { get; set; }

        public bool DeviceUIStatusNoInfo { get; set; }

        /// <summary>
        /// Any one of the eleven extended status flags from here on makes
        /// HasUIDeviceExtendedStatusFilter true.
        /// </summary>
        public bool DeviceUIExtendedStatusSuccess { get; set; }

        public bool DeviceUIExtendedStatusNoInformation { get; set; }

        public bool DeviceUIExtendedStatusError { get; set; }

        public bool DeviceUIExtendedStatusErrorNetworkConnection { get; set; }

        public bool DeviceUIExtendedStatusErrorCredentialsFailedSNMP { get; set; }

        public bool DeviceUIExtendedStatusErrorCredentialsFailedAdmin { get; set; }

        public bool DeviceUIExtendedStatusErrorNotSupported { get; set; }

        public bool DeviceUIExtendedStatusErrorEWS { get; set; }

        public bool DeviceUIExtendedStatusErrorNotAuthorized { get; set; }

        public bool DeviceUIExtendedStatusErrorLicenseRequired { get; set; }

        public bool DeviceUIExtendedStatusErrorHostResolution { get; set; }

        /// <summary>
        /// Any assignment, even of the enum's default, raises the flag, and only a new QueryFilter
        /// lowers it again.
        /// </summary>
        public CredentialsSetFilter CredentialsSetFilter
        {
            get { return this.credentialsSetFilter; }
            set { this.credentialsSetFilter = value; this.hasCredentialsSetFilter = true; }
        }

        public IsManagedFilter IsManagedFilter
        {
            get { return this.isManagedFilter; }
            set { this.isManagedFilter = value; this.hasIsManagedFilter = true; }
        }

        public DeviceConnectivityStateFilter DeviceConnectivityStateFilter
        {
            get { return this.deviceConnectivityStateFilter; }
            set { this.deviceConnectivityStateFilter = value; this.hasDeviceConnectivityStateFilter = true; }
        }

        public IsHdapDiscoveredFilter IsDeviceHdapDiscoveredFilter
        {
            get { return this.isDeviceHdapDiscoveredFilter; }
            set { this.isDeviceHdapDiscoveredFilter = value; this.hasIsDeviceHdapDiscoveredFilter = true; }
        }

        public IsAuthorizedFilter IsDeviceAuthorizedFilter
        {
            get { return this.isDeviceAuthorizedFilter; }
            set { this.isDeviceAuthorizedFilter = value; this.hasIsDeviceAuthorizedFilter = true; }
        }

        #endregion

        #region group, policy and task criteria

        /// <summary>
        /// Guid.Empty means no group. GroupName has its own test, so a filter can give both an ID
        /// and a name.
        /// </summary>
        public Guid GroupID { get; set; }

        public string GroupName { get; set; }

        /// <summary>
        /// IsPolicyRefEmpty tests only for null. A reference whose PolicyDBRef is Guid.Empty is
        /// therefore not empty there, but HasValidPolicyDatabaseID still returns false for it.
        /// </summary>
        public PolicyReference PolicyRef { get; set; }

        public string PolicyName { get; set; }

        public string LastUsedPolicyName { get; set; }

        public List<Guid> PolicyIDs { get; private set; }

        public PolicyLabelReference PolicyLabelRef { get; set; }

        public PolicyStateFilter PolicyStateFilter
        {
            get { return this.policyStateFilter; }
            set { this.policyStateFilter = value; this.hasPolicyStateFilter = true; }
        }

        public string AssessmentName { get; set; }

        public List<Guid> TaskIDs { get; private set; }

        public string TaskName { get; set; }

        public string TasksPolicyName { get; set; }

        /// <summary>
        /// Guid.Empty, the default, leaves HasTaskParentIDFilter false.
        /// </summary>
        public Guid TaskParentID { get; set; }

        public TaskStateFilter TaskStateFilter
        {
            get { return this.taskStateFilter; }
            set { this.taskStateFilter = value; this.hasTaskStateFilter = true; }
        }

        #endregion

        #region recommendation and assessment criteria

        public bool High { get; set; }

        public bool Medium { get; set; }

        public bool Low { get; set; }

        public bool Passed { get; set; }

        public bool NotAssessed { get; set; }

        public bool OnlyIncludeCurrentRecommendations { get; set; }

        public List<Guid> AssessmentAndPolicyUniqueIDs { get; private set; }

        public RecommendationStateFilter RecommendationStateFilter
        {
            get { return this.recommendationStateFilter; }
            set { this.recommendationStateFilter = value; this.hasRecommendationStateFilter = true; }
        }

        /// <summary>
        /// HasTimeRange reads only StartTime. For example, if StartTime stays at MinValue and
        /// EndTime is set to yesterday, the filter still reports no time range.
        /// </summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        #endregion

        #region paging and sorting

        /// <summary>
        /// Most rows to return; -1 returns all.
        /// </summary>
        public int NumberOfRecords { get; set; }

        /// <summary>
        /// First and last row number (from 1) of a page; paging is on when EndRecord is above 0.
        /// </summary>
        public int StartRecord { get; set; }

        /// <summary>
        /// With StartRecord 11 and EndRecord 20, a page holds rows 11 to 20, ten rows. EndRecord 0,
        /// the default, leaves paging off whatever StartRecord holds.
        /// </summary>
        public int EndRecord { get; set; }

        public List<SortFilter> SortFilters { get; private set; }

        #endregion

        #region criteria tests

        public bool HasDeviceIDs()
        {
            return this.DeviceIDs != null && this.DeviceIDs.Count > 0;
        }

        public bool HasDeviceName()
        {
            return !string.IsNullOrEmpty(this.DeviceName);
        }

        public bool HasDeviceHostName()
        {
            return !string.IsNullOrEmpty(this.HostName);
        }

        public bool HasIpAddress()
        {
            return !string.IsNullOrEmpty(this.IPAddress);
        }

        public bool HasDeviceModelName()
        {
            return !string.IsNullOrEmpty(this.ModelName);
        }

        public bool HasDeviceFWVersion()
        {
            return !string.IsNullOrEmpty(this.FWVersion);
        }

        public bool HasNetworkModelName()
        {
            return !string.IsNullOrEmpty(this.NetworkModelName);
        }

        public bool HasNetworkFWVersion()
        {
            return !string.IsNullOrEmpty(this.NetworkFWVersion);
        }

        /// <summary>
        /// Tests LastUsedPolicyName, not PolicyName, alongside the IP address, device name and host
        /// name.
        /// </summary>
        public bool HasIPAddressOrNameOrPolicyFilter()
        {
            return this.HasIpAddress() || this.HasDeviceName() || this.HasDeviceHostName() || this.HasLastUsedPolicyName();
        }

        public bool HasCredentialStateFilter()
        {
            return this.DeviceCredentialsStatusValid || this.DeviceCredentialsStatusInValid || this.DeviceCredentialsStatusNotTried;
        }

        public bool HasIsDeviceSupportedFilter()
        {
            return this.DeviceSupportedStatusSuccess || this.DeviceSupportedStatusError || this.DeviceSupportedStatusNoInfo;
        }

        public bool HasUIDeviceStatusFilter()
        {
            return this.DeviceUIStatusSuccess || this.DeviceUIStatusError || this.DeviceUIStatusNoInfo;
        }

        public bool HasUIDeviceExtendedStatusFilter()
        {
            return this.DeviceUIExtendedStatusSuccess || this.DeviceUIExtendedStatusNoInformation || this.DeviceUIExtendedStatusError
                || this.DeviceUIExtendedStatusErrorNetworkConnection || this.DeviceUIExtendedStatusErrorCredentialsFailedSNMP
                || this.DeviceUIExtendedStatusErrorCredentialsFailedAdmin || this.DeviceUIExtendedStatusErrorNotSupported
                || this.DeviceUIExtendedStatusErrorEWS || this.DeviceUIExtendedStatusErrorNotAuthorized
                || this.DeviceUIExtendedStatusErrorLicenseRequired || this.DeviceUIExtendedStatusErrorHostResolution;
        }

        public bool HasCredentialSetFilter()
        {
            return this.hasCredentialsSetFilter;
        }

        public bool HasIsManagedFilter()
        {
            return this.hasIsManagedFilter;
        }

        public bool HasDeviceConnectivityStateFilter()
        {
            return this.hasDeviceConnectivityStateFilter;
        }

        public bool HasDeviceWasHdapDiscoveredFilter()
        {
            return this.hasIsDeviceHdapDiscoveredFilter;
        }

        public bool HasIsDeviceAuthorizedFilter()
        {
            return this.hasIsDeviceAuthorizedFilter;
        }

        public bool HasGroup()
        {
            // Only the ID is tested here; a name alone does not make this true.
            return this.GroupID != Guid.Empty;
        }

        public bool HasGroupName()
        {
            return !string.IsNullOrEmpty(this.GroupName);
        }

        public bool IsPolicyRefEmpty()
        {
            return this.PolicyRef == null;
        }

        public bool HasValidPolicyDatabaseID()
        {
            // Needs both a reference and a non-empty database ID.
            return this.PolicyRef != null && this.PolicyRef.PolicyDBRef != Guid.Empty;
        }

        public bool HasPolicyName()
        {
            return !string.IsNullOrEmpty(this.PolicyName);
        }

        public bool HasLastUsedPolicyName()
        {
            return !string.IsNullOrEmpty(this.LastUsedPolicyName);
        }

        public bool HasPolicyIDs()
        {
            return this.PolicyIDs.Count > 0;
        }

        public bool HasPolicyLabelName()
        {
            return this.PolicyLabelRef != null && !string.IsNullOrEmpty(this.PolicyLabelRef.PolicyLabelName);
        }

        public bool HasFeatureUsageName()
        {
            return this.PolicyLabelRef != null && !string.IsNullOrEmpty(this.PolicyLabelRef.UsageReferenceName);
        }

        public bool HasPolicyStateFilters()
        {
            return this.hasPolicyStateFilter;
        }

        public bool HasTaskIDs()
        {
            return this.TaskIDs.Count > 0;
        }

        public bool HasTaskName()
        {
            return !string.IsNullOrEmpty(this.TaskName);
        }

        public bool HasTasksPolicyName()
        {
            return !string.IsNullOrEmpty(this.TasksPolicyName);
        }

        public bool HasTaskParentIDFilter()
        {
            return this.TaskParentID != Guid.Empty;
        }

        public bool HasTaskStatusFilter()
        {
            return this.hasTaskStateFilter;
        }

        public bool HasPLHighMediumLowAssessmentStatusFilters()
        {
            // Only the three severity flags count here. HasAssessmentFilters also counts Passed
            // and NotAssessed, so a filter with only Passed set is true there and false here.
            return this.High || this.Medium || this.Low;
        }

        public bool HasAssessmentFilters()
        {
            return this.High || this.Medium || this.Low || this.Passed || this.NotAssessed;
        }

        public bool HasRecommenadationStateFilter()
        {
            return this.hasRecommendationStateFilter;
        }

        public bool HasAssessmentAndPolicyUniqueIDs()
        {
            return this.AssessmentAndPolicyUniqueIDs.Count > 0;
        }

        public bool HasTimeRange()
        {
            // Strictly later than MinValue; setting StartTime to MinValue itself still gives no
            // range.
            return this.StartTime > DateTime.MinValue;
        }

        public bool HasPagingFilter()
        {
            return this.EndRecord > 0;
        }

        #endregion

        /// <summary>
        /// A filter with the criteria of a recommendation query value object.
        /// </summary>
        public QueryFilter(QueryFilterRecommendationVO vo)
            : this()
        {
            // The device IDs are copied first, then the recommendation fields, each through its
            // property.
            this.CopyFromVO(vo);
            this.GroupID = vo.GroupID;
            // Assigning through the property raises the flag, so a filter made this way always
            // reports a recommendation state criterion, even when the value object held the enum's
            // default.
            this.RecommendationStateFilter = vo.RecommendationStateFilter;
            this.OnlyIncludeCurrentRecommendations = vo.OnlyIncludeCurrentRecommendations;
        }

        /// <summary>
        /// Takes the device IDs of a query value object.
        /// </summary>
        protected void CopyFromVO(QueryFilterVO vo)
        {
            // A null value object or a null device map leaves the devices unchanged.
            if (vo != null && vo.DeviceIDs != null)
            {
                // Only the keys are used; AddDeviceID builds a new DBNodeIdenity from each ID
                // rather than taking the value object's entries.
                foreach (Guid deviceID in vo.DeviceIDs.Keys)
                {
                    this.AddDeviceID(deviceID);
                }
            }
        }

        public void AddDeviceID(Guid deviceID)
        {
            // A repeated ID is ignored and the first entry stays.
            if (!this.DeviceIDs.ContainsKey(deviceID))
            {
                this.DeviceIDs.Add(deviceID, new DBNodeIdenity(deviceID));
            }
        }

        public Dictionary<Guid, DBNodeIdenity> GetDeviceIDs()
        {
            // Returns the filter's own map, so changes made through it change this filter.
            return this.DeviceIDs;
        }

        public void ClearAssessmentAndPolicyUniqueIDs()
        {
            // Clears the list in place; the same instance stays, so code that holds it sees it
            // empty.
            this.AssessmentAndPolicyUniqueIDs.Clear();
        }
    }
}
