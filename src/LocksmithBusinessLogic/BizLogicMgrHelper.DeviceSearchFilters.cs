/*
 * Builds pieces of SQL WHERE clauses for device and recommendation searches from a QueryFilter,
 * and resolves a group filter into a flat list of device GUIDs. Each Add* helper checks one
 * condition on the filter. When that condition applies, the helper returns a new fragment that
 * starts with the base WHERE text if no entry exists yet, or with the supplied conjunction
 * otherwise, followed by a condition constant and in some cases a quoted value list closed with '
 * ) '. The boolean output lets the flag from one helper be passed into the next, so that across a
 * chain the base WHERE text appears once and later fragments are joined by the conjunction. The
 * isDeviceSearchQuery flag picks device constants or recommendation constants, and some filters
 * add nothing outside device searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataObjects;
using Common;
using static Common.LocksmithLog;

namespace LocksmithBusinessLogic
{
    public partial class BizLogicMgrHelper
    {
        #region query filter for devices

        /// <summary>
        /// Collects device GUIDs from parentGroup's own filter and then from every descendant,
        /// depth first through Children. The dictionary is used as a set keyed by GUID, so a device
        /// listed in several groups of the tree ends up in it once. results must be non-null and
        /// may already hold entries, which are kept.
        /// </summary>
        private void GetDevicesFromGroupAndSubGroups(LSGroup parentGroup, ref Dictionary<Guid, Guid> results)
        {
            // GetDeviceIDs supplies this group's own devices; only the keys are kept, and the
            // DBNodeIdenity values are ignored.
            foreach (KeyValuePair<Guid, DBNodeIdenity> kvp in parentGroup.Filter.GetDeviceIDs())
            {
                // The ContainsKey check is needed because Dictionary.Add throws ArgumentException
                // on a duplicate key, for example a device present in both a group and one of its
                // sub groups.
                if (!results.ContainsKey(kvp.Key))
                {
                    results.Add(kvp.Key, kvp.Key);
                }
            }

            foreach (KeyValuePair<Guid, LSGroup> kvp in parentGroup.Children)
            {
                // Each call descends one level; a group with no children ends that branch of the
                // walk.
                GetDevicesFromGroupAndSubGroups(kvp.Value, ref results);
            }
        }

        /// <summary>
        /// Get a list of device ids for the group of the query filter and its sub groups,
        /// or the device ids of the filter itself when no matching group is found
        /// </summary>
        /// <param name="filter"></param>
        public IList<Guid> GetDeviceListFromGroupFilter(QueryFilter filter)
        {
            // deviceIDList is the flat result handed back to the caller, while deviceIDs below
            // removes duplicates during the tree walk.
            List<Guid> deviceIDList = new List<Guid>();
            Dictionary<Guid, Guid> deviceIDs = new Dictionary<Guid, Guid>();

            LSGroup groupFound, parentGroup;
            // When FindGroup succeeds, the walk starts at the group returned through parentGroup;
            // groupFound is not read in this method.
            if (BizLogicMgr.Instance.FindGroup(filter.GroupID, out parentGroup, out groupFound))
            {
                GetDevicesFromGroupAndSubGroups(parentGroup, ref deviceIDs);
                // Copies the collected keys out; the order follows dictionary enumeration rather
                // than any sort.
                foreach (KeyValuePair<Guid, Guid> kvp in deviceIDs)
                {
                    deviceIDList.Add(kvp.Key);
                }
            }
            else
            {
                // No Matching groupid found - so use the list of device guids
                foreach (KeyValuePair<Guid, DBNodeIdenity> kvp in filter.DeviceIDs)
                {
                    // This fallback copies the filter's keys as they are, without the dedup
                    // dictionary; an empty DeviceIDs yields an empty list, never null.
                    deviceIDList.Add(kvp.Key);
                }
            }
            ServiceLogger.Debug("BizLogicMgr - GetDeviceListFromGroupFilter: # device guids returned: " + deviceIDList.Count);

            return deviceIDList;
        }

        /// <summary>
        /// Adds the has-credentials condition when the filter asks for it; otherwise it returns an
        /// empty builder and echoes hasWhereClauseEntry. Example: with hasWhereClauseEntry false,
        /// the fragment is QUERY_WHERE_CLAUSE_BASE followed by QUERY_WHERE_DEVICE_HAS_CREDENTIALS,
        /// and the output flag becomes true.
        /// </summary>
        private void AddDeviceSearchWhereStatementForHasCredentialSet(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            // A new builder is returned even when nothing is added, so the caller can append the
            // fragment without a null check.
            queryAddition = new StringBuilder();
            // The flag is copied first so the output is defined on the path where the filter is
            // absent, since C# requires every out parameter to be assigned before return.
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasCredentialSetFilter())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    // An earlier entry exists, so this condition is joined with the caller's
                    // conjunction instead of opening a second WHERE.
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_WHERE_DEVICE_HAS_CREDENTIALS);

                // The flag is set only after text was appended; this tells later helpers to start
                // with the conjunction.
                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Builds a list of credential status codes, each written as the enum's integer inside
        /// single quotes. Selected flags are written in the fixed order Failed, Success, NotTried,
        /// and Unknown is always appended last, so the list is never empty even when none of the
        /// three flags is set. Example: Valid and NotTried selected gives Success, NotTried,
        /// Unknown, separated by COMMA_WITH_SPACES, then ' ) '.
        /// </summary>
        private void AddDeviceSearchWhereStatementForHasValidCredentialStatus(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasCredentialStateFilter())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_WHERE_DEVICE_CREDENTIALS_STATUS_LIST_START);

                // listCount only decides whether a separator goes before the next value; it counts
                // the values written so far.
                int listCount = 0;
                if (searchQuery.DeviceCredentialsStatusInValid)
                {
                    // Convert.ToInt32 on the enum yields its underlying number, so the condition
                    // compares against integer codes written as quoted text.
                    queryAddition.Append("'").Append(Convert.ToInt32(LSCredentialStatus.Failed)).Append("'");
                    listCount = 1;
                }
                if (searchQuery.DeviceCredentialsStatusValid)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(LSCredentialStatus.Success)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceCredentialsStatusNotTried)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(LSCredentialStatus.NotTried)).Append("'");
                    listCount++;
                }
                // Always add unknown
                if (listCount > 0)
                {
                    queryAddition.Append(COMMA_WITH_SPACES);
                }
                // Unknown is written whatever the flags say, so devices with an unknown credential
                // status match any credential-status search.
                queryAddition.Append("'").Append(Convert.ToInt32(LSCredentialStatus.Unknown)).Append("'");
                listCount++;
                
                // Closes the list that QUERY_WHERE_DEVICE_CREDENTIALS_STATUS_LIST_START begins.
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Adds the managed-device condition as one constant, with no values taken from the filter;
        /// when HasIsManagedFilter is false, nothing is appended and the flag passes through.
        /// </summary>
        private void AddDeviceSearchWhereStatementForIsManaged(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasIsManagedFilter())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_WHERE_DEVICE_IS_MANAGED);

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Follows the same list pattern as the credential status filter, but over supported
        /// status. Supported, NotSupported and NoInformation are written in that order when their
        /// flags are set, and Unknown is always written. Example: only DeviceSupportedStatusError
        /// set gives NotSupported then Unknown.
        /// </summary>
        private void AddDeviceSearchWhereStatementForIsSupported(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasIsDeviceSupportedFilter())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_WHERE_DEVICE_SUPPORTED_LIST_START);

                int listCount = 0;
                if (searchQuery.DeviceSupportedStatusSuccess)
                {
                    queryAddition.Append("'").Append(Convert.ToInt32(LSSupportedStatus.Supported)).Append("'");
                    listCount = 1;
                }
                if (searchQuery.DeviceSupportedStatusError)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(LSSupportedStatus.NotSupported)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceSupportedStatusNoInfo)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(LSSupportedStatus.NoInformation)).Append("'");
                    listCount++;
                }
                
                // Add unknown
                if (listCount > 0)
                {
                    queryAddition.Append(COMMA_WITH_SPACES);
                }
                // Unknown is written even when no flag above was set, which leaves a list of a
                // single value.
                queryAddition.Append("'").Append(Convert.ToInt32(LSSupportedStatus.Unknown)).Append("'");
                listCount++;
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Builds the UI status list: Completed for the Success flag, then Error and NoInfo, with
        /// NotTried always appended last. Example: Success and NoInfo set gives Completed, NoInfo,
        /// NotTried, joined by the separator and closed with ' ) '.
        /// </summary>
        private void AddDeviceSearchWhereStatementForUIDeviceStatus(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasUIDeviceStatusFilter())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_WHERE_DEVICE_UI_STATUS_LIST_START);

                int listCount = 0;
                // The Success flag maps to UIDeviceStatus.Completed, so the flag name and the enum
                // member differ.
                if (searchQuery.DeviceUIStatusSuccess)
                {
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatus.Completed)).Append("'");
                    listCount = 1;
                }
                if (searchQuery.DeviceUIStatusError)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatus.Error)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIStatusNoInfo)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatus.NoInfo)).Append("'");
                    listCount++;
                }
                if (listCount > 0)
                {
                    queryAddition.Append(COMMA_WITH_SPACES);
                }
                // NotTried is the value always included in this list, whereas the credential and
                // supported lists always include Unknown.
                queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatus.NotTried)).Append("'");
                listCount++;
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Builds the extended UI status list, with up to ten optional codes in the fixed order
        /// below, each added when its flag is set, and NotTried always appended last. Flag names
        /// and enum names differ in places: DeviceUIExtendedStatusSuccess writes Completed, and
        /// DeviceUIExtendedStatusErrorLicenseRequired writes License_Required. Check the pairing
        /// when adding a status. Example: ErrorEWS and ErrorHostResolution set gives Error_EWS,
        /// ErrorHostResolution, NotTried.
        /// </summary>
        private void AddDeviceSearchWhereStatementForUIDeviceExtendedStatus(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasUIDeviceExtendedStatusFilter())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_WHERE_DEVICE_EXTENDED_UI_STATUS_LIST_START);

                int listCount = 0;
                if (searchQuery.DeviceUIExtendedStatusSuccess)
                {
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.Completed)).Append("'");
                    listCount = 1;
                }
                if (searchQuery.DeviceUIExtendedStatusNoInformation)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.NoInfo)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorNetworkConnection)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.ErrorNetworkConnection)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorCredentialsFailedSNMP)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.ErrorCredentials_FailedSNMP)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorNotSupported)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.ErrorNotSupported)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorEWS)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.Error_EWS)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorCredentialsFailedAdmin)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.ErrorCredentials_FailedAdmin)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorNotAuthorized)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.ErrorNotAuthorized)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorLicenseRequired)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.License_Required)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusError)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    // The plain Error flag writes only the general Error code; it does not add any
                    // of the more specific error codes above.
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.Error)).Append("'");
                    listCount++;
                }
                if (searchQuery.DeviceUIExtendedStatusErrorHostResolution)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.ErrorHostResolution)).Append("'");
                    listCount++;
                }
                
                if (listCount > 0)
                {
                    queryAddition.Append(COMMA_WITH_SPACES);
                }
                // Appended regardless of the flags, so devices never tried always satisfy this
                // condition once it is active.
                queryAddition.Append("'").Append(Convert.ToInt32(UIDeviceStatusExtended.NotTried)).Append("'");
                listCount++;
                // Closes the list that QUERY_WHERE_DEVICE_EXTENDED_UI_STATUS_LIST_START begins.
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }
        }
        
        /// <summary>
        /// The connectivity condition uses one fixed constant; no value from the filter is written
        /// into the fragment.
        /// </summary>
        private void AddDeviceSearchWhereStatementForDeviceConnectivityStatus(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasDeviceConnectivityStateFilter())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_WHERE_UI_DEVICE_CONNECTIVITY_STATUS);

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Uses the host-name constant for device searches. Other searches get
        /// QUERY_RECOMMENDATIONS_WHERE_NAME_LIKE, the same constant the device-name filter uses in
        /// that case.
        /// </summary>
        private void AddHostNameFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasDeviceHostName())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                if (isDeviceSearchQuery)
                {
                    queryAddition.Append(QUERY_DEVICE_WHERE_HOST_NAME_LIKE);
                }
                else
                {
                    queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_NAME_LIKE);
                }
                hasWhereClauseEntryOut = true;
            }
        }
        
        /// <summary>
        /// Device-name condition: QUERY_DEVICE_WHERE_NAME_LIKE for device searches, and the
        /// recommendations name constant otherwise.
        /// </summary>
        private void AddDeviceNameFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasDeviceName())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                
                if (isDeviceSearchQuery)
                {
                    queryAddition.Append(QUERY_DEVICE_WHERE_NAME_LIKE);
                }
                else
                {
                    queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_NAME_LIKE);
                }
                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Model filtering applies only to device searches. With isDeviceSearchQuery false, nothing
        /// is appended and the flag is returned unchanged, even when a model name is set.
        /// </summary>
        private void AddDeviceModelFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasDeviceModelName())
            {
                // The WHERE or conjunction choice sits inside this check, so no conjunction is
                // emitted on its own when the condition itself is skipped.
                if (isDeviceSearchQuery)
                {
                    // add 'where' if this is the first where entry
                    if (hasWhereClauseEntry)
                    {
                        queryAddition.Append(sqlStatementConjunction);
                    }
                    else
                    {
                        queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                    }
                    
                    queryAddition.Append(QUERY_DEVICE_WHERE_MODEL_LIKE);

                    hasWhereClauseEntryOut = true;
                }

            }
        }
        
        /// <summary>
        /// The network model condition follows the same device-search-only rule as the model
        /// filter.
        /// </summary>
        private void AddNetworkModelFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasNetworkModelName())
            {
                if (isDeviceSearchQuery)
                {
                    // add 'where' if this is the first where entry
                    if (hasWhereClauseEntry)
                    {
                        queryAddition.Append(sqlStatementConjunction);
                    }
                    else
                    {
                        queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                    }

                    queryAddition.Append(QUERY_DEVICE_WHERE_NETWORK_MODEL_LIKE);

                    hasWhereClauseEntryOut = true;
                }
            }
        }


        /// <summary>
        /// The device firmware version condition is added only for device searches; other searches
        /// return an empty fragment.
        /// </summary>
        private void AddDeviceFWVersionFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasDeviceFWVersion())
            {
                if (isDeviceSearchQuery)
                {
                    // add 'where' if this is the first where entry
                    if (hasWhereClauseEntry)
                    {
                        queryAddition.Append(sqlStatementConjunction);
                    }
                    else
                    {
                        queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                    }
                    queryAddition.Append(QUERY_DEVICE_WHERE_DEVICE_FW_VERSION_LIKE);

                    hasWhereClauseEntryOut = true;
                }

            }
        }
        
        /// <summary>
        /// The network firmware version condition is likewise added only for device searches; only
        /// the constant is written, with no value from the filter.
        /// </summary>
        private void AddNetworkFWVersionFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasNetworkFWVersion())
            {
                if (isDeviceSearchQuery)
                {
                    // add 'where' if this is the first where entry
                    if (hasWhereClauseEntry)
                    {
                        queryAddition.Append(sqlStatementConjunction);
                    }
                    else
                    {
                        queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                    }

                    queryAddition.Append(QUERY_DEVICE_WHERE_NETWORK_FW_VERSION_LIKE);

                    hasWhereClauseEntryOut = true;
                }

            }
        }

        /// <summary>
        /// Adds the policy name condition for both search kinds: the device constant for device
        /// searches, and QUERY_RECOMMENDATIONS_WHERE_POLICY_NAME_LIKE otherwise.
        /// </summary>
        private void AddLastPolicyNameUsedFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasLastUsedPolicyName())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                
                if (isDeviceSearchQuery)
                {
                    queryAddition.Append(QUERY_DEVICE_WHERE_POLICY_NAME_LIKE);
                }
                else
                {
                    queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_POLICY_NAME_LIKE);
                }
                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Adds the task name condition for either search kind and always uses the device constant,
        /// because isDeviceSearchQuery is not consulted here.
        /// </summary>
        private void AddTaskNameUsedFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasTaskName() )
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                queryAddition.Append(QUERY_DEVICE_WHERE_TASK_NAME_LIKE);
                hasWhereClauseEntryOut = true;
            }
        }
        
        /// <summary>
        /// For device searches this uses the label constant; other searches get the same
        /// recommendations policy-name constant as AddLastPolicyNameUsedFilter.
        /// </summary>
        private void AddLastPolicyLabelNameUsedFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasPolicyLabelName())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                if (isDeviceSearchQuery)
                {
                    queryAddition.Append(QUERY_DEVICE_WHERE_POLICY_LABEL_NAME_LIKE);
                }
                else
                {
                    queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_POLICY_NAME_LIKE);
                }

                hasWhereClauseEntryOut = true;
            }
        }
        
        /// <summary>
        /// Adds the IP address condition, with separate constants for device searches and
        /// recommendation searches.
        /// </summary>
        private void AddIPAddressFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasIpAddress())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }

                if (isDeviceSearchQuery)
                {
                    queryAddition.Append(QUERY_DEVICE_WHERE_IPADDRESS_LIKE);
                }
                else
                {
                    queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_IPADDRESS_LIKE);
                }

                hasWhereClauseEntryOut = true;
            }
        }

        /// <summary>
        /// Writes a quoted GUID list against assessment-and-policy unique IDs. includeIds picks the
        /// inclusive list start, and forUpdateCommand then picks the update-statement variant. With
        /// includeIds false, the NOT list start is used and forUpdateCommand has no effect.
        /// Example: two IDs a and b give 'a', the separator, 'b', then ' ) '.
        /// </summary>
        private void AddAssessmentPolicyUniqueIDFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, bool includeIds, bool forUpdateCommand, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasAssessmentAndPolicyUniqueIDs())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                if (includeIds)
                {
                    if(forUpdateCommand)
                    {
                        queryAddition.Append(QUERY_UPDATE_RECOMMENDATIONS_WHERE_ASSESSMENT_LOG_UNIQUE_IDS_LIST_START);
                    }
                    else
                    {
                        queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_ASSESSMENT_LOG_UNIQUE_IDS_LIST_START);
                    }
                }
                else
                {
                    queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_ASSESSMENT_LOG_UNIQUE_IDS_NOT_LIST_START);
                }

                
                int listCount = 0;
                // Each GUID is written with Guid.ToString(), the default hyphenated 36-character
                // form, inside single quotes.
                foreach (Guid id in searchQuery.AssessmentAndPolicyUniqueIDs)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(id.ToString()).Append("'");
                    listCount++;
                }
                // Closes the list opened by whichever START constant was chosen above.
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }

        }
        /// <summary>
        /// Builds the policy ID list. It always uses the recommendations constant whatever
        /// isDeviceSearchQuery is, and quotes and separates each GUID as the assessment ID filter
        /// does.
        /// </summary>
        private void AddPolicyIDFilter(bool isDeviceSearchQuery, QueryFilter searchQuery, String queryIn, bool hasWhereClauseEntry, String sqlStatementConjunction, out StringBuilder queryAddition, out bool hasWhereClauseEntryOut)
        {
            queryAddition = new StringBuilder();
            hasWhereClauseEntryOut = hasWhereClauseEntry;
            if (searchQuery.HasPolicyIDs())
            {
                // add 'where' if this is the first where entry
                if (hasWhereClauseEntry)
                {
                    queryAddition.Append(sqlStatementConjunction);
                }
                else
                {
                    queryAddition.Append(QUERY_WHERE_CLAUSE_BASE);
                }
                queryAddition.Append(QUERY_RECOMMENDATIONS_WHERE_POLICY_IDS_LIST_START);

                // The first ID is written without a separator and each later one is preceded by
                // it, so n IDs give n-1 separators.
                int listCount = 0;
                foreach (Guid id in searchQuery.PolicyIDs)
                {
                    if (listCount > 0)
                    {
                        queryAddition.Append(COMMA_WITH_SPACES);
                    }
                    queryAddition.Append("'").Append(id.ToString()).Append("'");
                    listCount++;
                }
                queryAddition.Append(" ) ");

                hasWhereClauseEntryOut = true;
            }
        }
        #endregion
    }
}
