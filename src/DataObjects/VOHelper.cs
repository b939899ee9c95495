/*
 * Copies business and data objects into the value objects the services return, one static method
 * per type, with no shared state. Most fields are copied one for one. Nested objects go through
 * the other methods here: a scheduled task or a group passes its device filter through
 * CreateQueryFilterDeviceVO, which in turn uses CreatePolicyReferenceVO for the filter's policy.
 * The email addresses, remaining devices, recommendation IDs, device IDs, sort filters and reasons
 * are rebuilt into new collections, so later changes to them on the value object do not reach the
 * source object.
 */
using System;
using System.Collections.Generic;
using BusinessObjects;
using Common;

namespace DataObjects
{
    /// <summary>
    /// Makes the value objects the services hand out from the data objects.
    /// </summary>
    public static class VOHelper
    {
        /// <summary>
        /// Copies the ID and eleven credential values, each paired with its Flag...Set property.
        /// The passwords and community names are copied as they are, without masking.
        /// </summary>
        public static CredentialsVO CreateCredentialsVO(Credentials c)
        {
            return new CredentialsVO
            {
                ID = c.ID,
                AdminPassword = c.AdminPassword,
                FlagAdminPasswordSet = c.FlagAdminPasswordSet,
                FileSystemPassword = c.FileSystemPassword,
                FlagFileSystemPasswordSet = c.FlagFileSystemPasswordSet,
                PjlPassword = c.PjlPassword,
                FlagPjlPasswordSet = c.FlagPjlPasswordSet,
                BootloaderPassword = c.BootloaderPassword,
                FlagBootloaderPasswordSet = c.FlagBootloaderPasswordSet,
                SnmpV1GetCommunityName = c.SnmpV1GetCommunityName,
                FlagSnmpV1GetCommunityNameSet = c.FlagSnmpV1GetCommunityNameSet,
                SnmpV1SetCommunityName = c.SnmpV1SetCommunityName,
                FlagSnmpV1SetCommunityNameSet = c.FlagSnmpV1SetCommunityNameSet,
                SnmpV3UserName = c.SnmpV3UserName,
                FlagSnmpV3UserNameSet = c.FlagSnmpV3UserNameSet,
                SnmpV3AuthenticationProtocol = c.SnmpV3AuthenticationProtocol,
                FlagSnmpV3AuthenticationProtocolSet = c.FlagSnmpV3AuthenticationProtocolSet,
                SnmpV3AuthenticationPassword = c.SnmpV3AuthenticationPassword,
                FlagSnmpV3AuthenticationPasswordSet = c.FlagSnmpV3AuthenticationPasswordSet,
                SnmpV3PrivacyProtocol = c.SnmpV3PrivacyProtocol,
                FlagSnmpV3PrivacyProtocolSet = c.FlagSnmpV3PrivacyProtocolSet,
                SnmpV3PrivacyPassword = c.SnmpV3PrivacyPassword,
                FlagSnmpV3PrivacyPasswordSet = c.FlagSnmpV3PrivacyPasswordSet
            };
        }

        /// <summary>
        /// The credentials as a set request that changes nothing (no update flag set).
        /// </summary>
        public static CredentialsSetRequestVO CreateCredentialsSetVO(Credentials c)
        {
            return new CredentialsSetRequestVO { CredentialsVO = CreateCredentialsVO(c) };
        }

        /// <summary>
        /// HasChildren comes from the child count: zero children gives false, one or more gives
        /// true. The child groups themselves are not copied, and GroupID becomes ID. Filter must
        /// not be null, because CreateQueryFilterDeviceVO reads its fields without a check.
        /// </summary>
        public static LSGroupVO CreateLSGroupVO(LSGroup group)
        {
            return new LSGroupVO
            {
                ID = group.GroupID,
                DBVersion = group.DBVersion,
                State = group.State,
                Name = group.Name,
                ParentID = group.ParentID,
                ParentName = group.ParentName,
                GroupType = group.GroupType,
                HasChildren = group.Children.Count > 0,
                IsAutoGroup = group.IsAutoGroup,
                GroupFilterCriteria = group.FilterValue,
                FilterVO = CreateQueryFilterDeviceVO(group.Filter)
            };
        }

        /// <summary>
        /// Builds the filter value object field by field; filter must not be null, because its ID
        /// is read first.
        /// </summary>
        public static QueryFilterDeviceVO CreateQueryFilterDeviceVO(QueryFilterDevice filter)
        {
            QueryFilterDeviceVO vo = new QueryFilterDeviceVO();
            vo.ID = filter.ID;
            vo.QueryName = filter.QueryName;
            // Only the keys of DeviceIDs are carried over, each passed in turn to AddDeviceID; the
            // values stored against those keys are dropped.
            foreach (Guid deviceID in filter.DeviceIDs.Keys)
            {
                vo.AddDeviceID(deviceID);
            }
            vo.GroupID = filter.GroupID;
            vo.GroupName = filter.GroupName;
            // A filter with no policy reference yields a null PolicyRefVO instead of calling
            // CreatePolicyReferenceVO, which would dereference it.
            vo.PolicyRefVO = filter.PolicyRef != null ? CreatePolicyReferenceVO(filter.PolicyRef) : null;
            vo.NotAssessed = filter.NotAssessed;
            vo.DeviceSupportedStatusSuccess = filter.DeviceSupportedStatusSuccess;
            vo.DeviceSupportedStatusError = filter.DeviceSupportedStatusError;
            vo.DeviceSupportedStatusNoInfo = filter.DeviceSupportedStatusNoInfo;
            // A fresh list is always made, so a filter with no sort filters still gives an empty
            // list rather than null. Entries are added in the order SortFilters enumerates them.
            vo.SortFilterVOs = new List<SortFilterVO>();
            foreach (SortFilter sort in filter.SortFilters)
            {
                vo.SortFilterVOs.Add(new SortFilterVO { TableAndFieldName = sort.TableAndFieldName, Type = sort.Type });
            }
            return vo;
        }

        /// <summary>
        /// Carries only the database reference and the name of the policy.
        /// </summary>
        public static PolicyReferenceVO CreatePolicyReferenceVO(PolicyReference policyRef)
        {
            return new PolicyReferenceVO { PolicyDBRef = policyRef.PolicyDBRef, PolicyName = policyRef.PolicyName };
        }

        public static ServerReferenceVO CreateServerReferenceVO(ServerReference serverRef)
        {
            return new ServerReferenceVO();
        }

        /// <summary>
        /// The device reference carries only the IP address of the recommendation's connection, and
        /// RecState becomes RecommendationState. DeviceRef, its ConnectionRef and PolicyRef must
        /// all be present, since each is dereferenced without a check.
        /// </summary>
        public static RecommendationVO CreateRecommendationVO(Recommendation recommendation)
        {
            RecommendationVO vo = new RecommendationVO
            {
                DeviceRefVO = new DeviceReferenceVO { IpAddress = recommendation.DeviceRef.ConnectionRef.ConnectionRefIPAddress },
                PolicyRefVO = CreatePolicyReferenceVO(recommendation.PolicyRef),
                AssessmentItemId = recommendation.AssessmentItemId,
                Severity = recommendation.Severity,
                RecommendationState = recommendation.RecState,
                Date = recommendation.Date,
                ReasonVOs = new List<ReasonVO>()
            };
            // Each Reason becomes a ReasonVO in the same order, with its values copied into a
            // dictionary of its own.
            foreach (Reason reason in recommendation.Reasons)
            {
                ReasonVO reasonVO = new ReasonVO
                {
                    PolicyItemId = reason.PolicyItemId,
                    ReasonId = reason.ReasonId,
                    AssessmentStatus = reason.AssessmentStatus,
                    ReasonValuesVO = new Dictionary<ReasonValueName, ReasonValueVO>()
                };
                // Only LabelValue of each reason value is kept. The indexer assignment means a key
                // that appeared twice would leave the later value rather than throw.
                foreach (KeyValuePair<ReasonValueName, ReasonValue> value in reason.ReasonValues)
                {
                    reasonVO.ReasonValuesVO[value.Key] = new ReasonValueVO { LabelValue = value.Value.LabelValue };
                }
                vo.ReasonVOs.Add(reasonVO);
            }
            return vo;
        }

        public static RoleVO CreateRoleVO(Role role)
        {
            return new RoleVO { ID = role.ID, Name = role.Name };
        }

        /// <summary>
        /// EmailAddresses is copied into a new list, so editing the value object's addresses leaves
        /// the reports object unchanged. The section switches, such as ExecutiveSummary and
        /// Remediation, are copied one for one.
        /// </summary>
        public static ScheduledReportsVO CreateScheduledReportsVO(ScheduledReports reports)
        {
            return new ScheduledReportsVO
            {
                ID = reports.ID,
                Name = reports.Name,
                GroupID = reports.GroupID,
                IsPDF = reports.IsPDF,
                IsCSV = reports.IsCSV,
                EmailAddresses = new List<string>(reports.EmailAddresses),
                FileLocation = reports.FileLocation,
                OverWriteFileName = reports.OverWriteFileName,
                CreatedDate = reports.CreatedDate,
                ScheduledBy = reports.ScheduledBy,
                ExecutiveSummary = reports.ExecutiveSummary,
                DevicesAssessed = reports.DevicesAssessed,
                DevicesNotAssessed = reports.DevicesNotAssessed,
                PolicyItemsAssessed = reports.PolicyItemsAssessed,
                Recommendation = reports.Recommendation,
                Remediation = reports.Remediation
            };
        }

        /// <summary>
        /// Copies the task's own fields first, then fills each optional part only when the task has
        /// it: schedule, device filter, scheduled reports and discovery. A part the task lacks
        /// leaves that property as the value object's constructor set it. DevicesRemaining and
        /// RecommendationIDs are new collections built from the task's, so a change on one side
        /// does not reach the other.
        /// </summary>
        public static ScheduledTaskVO CreateScheduledTaskVO(ScheduledTask task)
        {
            ScheduledTaskVO vo = new ScheduledTaskVO
            {
                ID = task.ID,
                Name = task.Name,
                ParentName = task.ParentName,
                ParentID = task.ParentID,
                State = task.State,
                Status = task.Status,
                StatusMessage = task.StatusMessage,
                ErrorMessage = task.ErrorMessage,
                TaskJob = task.TaskJob,
                TaskType = task.TaskType,
                TaskProcessingStep = task.TaskProcessingStep,
                LastRunDate = task.LastRunDate,
                NextRunDate = task.NextRunDate,
                RunCount = task.RunCount,
                RunningTasksCount = task.RunningTasksCount,
                BlockingFlag = task.BlockingFlag,
                SendEmail = task.SendEmail,
                DevicesRemaining = new Dictionary<string, Guid>(task.DevicesRemaining),
                RecommendationIDs = new List<Guid>(task.RecommendationIDs)
            };
            // The schedule value object carries only the state, start time and repeat cycle.
            if (task.Schedule != null)
            {
                vo.ScheduleVO = new ScheduleVO { State = task.Schedule.State, StartTime = task.Schedule.StartTime, RepeatCycle = task.Schedule.RepeatCycle };
            }
            if (task.QueryFilterDevice != null)
            {
                vo.QueryFilterDeviceVO = CreateQueryFilterDeviceVO(task.QueryFilterDevice);
            }
            if (task.ScheduledReports != null)
            {
                vo.ScheduledReportsVO = CreateScheduledReportsVO(task.ScheduledReports);
            }
            // The discovery settings are copied field by field; IPAddresses is assigned directly
            // rather than rebuilt like the collections above.
            if (task.Discovery != null)
            {
                vo.DiscoveryVO = new DiscoveryVO
                {
                    DiscoveryType = task.Discovery.DiscoveryType,
                    StartIPRange = task.Discovery.StartIPRange,
                    EndIPRange = task.Discovery.EndIPRange,
                    GroupID = task.Discovery.GroupID,
                    IPAddresses = task.Discovery.IPAddresses,
                    Hops = task.Discovery.Hops
                };
            }
            return vo;
        }

        /// <summary>
        /// Copies the stored configuration field for field, including the SMTP password and the
        /// licence session and security tokens. HdapCertThumbprint is written as
        /// HdapConnectCertThumbprint, the pairing SaveServerConfig reads back the other way.
        /// </summary>
        public static ServerConfigVO CreateServerConfigVO(ServerConfig config)
        {
            return new ServerConfigVO
            {
                ID = config.ID,
                ReportOnly = config.ReportOnly,
                ResolveIpToHostName = config.ResolveIpToHostName,
                GlobalCredentialID = config.GlobalCredentialID,
                UseHdapListener = config.UseHdapListener,
                HdapAuthenticationMode = config.HdapAuthenticationMode,
                HdapConnectCertThumbprint = config.HdapCertThumbprint,
                DoSerialNumberAuthenticationHdap = config.DoSerialNumberAuthenticationHdap,
                DoAutoAssessmentOnHdapAnnouncement = config.DoAutoAssessmentOnHdapAnnouncement,
                ActiveHdapPolicyID = config.ActiveHdapPolicyID,
                SmtpServer = config.SmtpServer,
                SmtpPort = config.SmtpPort,
                SmtpDomain = config.SmtpDomain,
                SmtpEnableSSL = config.SmtpEnableSSL,
                SmtpFromAddress = config.SmtpFromAddress,
                SmtpUsername = config.SmtpUsername,
                SmtpPassword = config.SmtpPassword,
                SmtpUseDefaultCredentials = config.SmtpUseDefaultCredentials,
                SmtpRecipients = config.SmtpRecipients,
                SmtpSubjectLine = config.SmtpSubjectLine,
                NumberLicensesTotal = config.NumberLicensesTotal,
                NumberLicensesAssigned = config.NumberLicensesAssigned,
                NumberLicensesAvailable = config.NumberLicensesAvailable,
                NumberDaysUntilLicenseExpire = config.NumberDaysUntilLicenseExpire,
                LastTimeConnectedToLicenseServer = config.LastTimeConnectedToLicenseServer,
                LicenseServerConnectionStatus = config.LicenseServerConnectionStatus,
                LicenseSession = config.LicenseSession,
                LicenseServerSecurityToken = config.LicenseServerSecurityToken,
                LicenseSecurityToken = config.LicenseSecurityToken
            };
        }

        /// <summary>
        /// Only the name is carried; the thread, status and task that the TaskInfo holds stay
        /// behind.
        /// </summary>
        public static TaskInfoVO CreateTaskInfoVO(TaskInfo taskInfo)
        {
            return new TaskInfoVO { Name = taskInfo.Name };
        }
    }
}
