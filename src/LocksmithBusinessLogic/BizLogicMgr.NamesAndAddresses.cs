/*
 * Checks that the names of device filters, roles, scheduled tasks, groups and policies are unique
 * among active records, picks the candidate IP address that best matches a target, resolves host
 * names to addresses, loads active filters and roles as value objects, builds generated names,
 * resets scheduled-task run status and soft-deletes a policy's assessment log. Each database
 * helper opens its own DBSession and closes it in a finally block, so no session is shared between
 * calls. The five duplicate-name checks share one two-mode pattern selected by
 * maxNumberOfInstances. IP matching runs from TryGetBestIpAddress through IPV4MatchLevel to
 * IsValidIPAddress.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using Common;
using DataObjects;
using BusinessObjects;
using PolicyManager;
using CAManager;
using EapDeviceLib;
using LocksmithCore;
using System.Linq;
using System.Net.Sockets;

#endregion

namespace LocksmithBusinessLogic
{
    public sealed partial class BizLogicMgr
    {
        #region Check for duplicate namefor requested object type (helper functions)
        /// <summary>
        /// DeviceFilterNameHasDuplicate determines if there are duplicate names in the filter - when supplied with ID
        /// </summary>
        private bool HasDuplicateDeviceFilterName(String name, int maxNumberOfInstances, Guid instanceID)
        {
            // Declared outside the try so the finally can close it even when a count query throws;
            // it stays null if the DBSession constructor itself fails, and then nothing is closed.
            DBSession session = null;
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - HasDuplicateDeviceFilterName: " + name +
                                                        " max cnt:" + maxNumberOfInstances);
                session = new DBSession();
                int nameCnt = 0;
                // maxNumberOfInstances selects the mode: 0 treats any active record with this name
                // as a duplicate and ignores instanceID; 1 allows the name once, provided that
                // record is instanceID itself.
                switch (maxNumberOfInstances)
                {
                        // we are checking for any duplicates
                    case 0:
                        // Only State.Active records are counted, so names held by records in any
                        // other state do not block reuse.
                        nameCnt = session.GetCount(typeof (QueryFilterDevice), DB_COLUMN_QUERY_NAME, name,
                                                   DB_COLUMN_STATE, (byte) State.Active);
                        if (nameCnt > 0) return true;

                        return false;

                        // we are checking that the name being used is not a duplicate
                        // of another Filter
                    case 1:
                        int count = session.GetCount(typeof (QueryFilterDevice), DB_COLUMN_QUERY_NAME, name,
                                                     DB_COLUMN_STATE, (byte) State.Active);
                        // Example: checking name "Lab" for filter X. No active "Lab" rows returns
                        // false. One row triggers a second query. Two or more return true without
                        // checking IDs, because at least one of them must be a different record.
                        switch (count)
                        {
                            case 0: // this is a new name
                                return false;
                            case 1: // this name is found only once...so is this it and is the ID the same?
                                // Repeats the query with the ID column set to instanceID; a result
                                // of 1 means the single active row with this name is this
                                // instance, so keeping the name is not a duplicate.
                                nameCnt = session.GetCount(typeof (QueryFilterDevice), DB_COLUMN_QUERY_NAME, name, "ID",
                                                           instanceID, DB_COLUMN_STATE, (byte) State.Active);
                                if (nameCnt == 1) // name found for our ID
                                {
                                    return false;
                                }
                                return true;
                            default: // found a duplicate
                                return true;
                        }

                    default:
                        // Any mode other than 0 or 1 throws. This method has no catch, so this
                        // exception and any database error reach the caller unlogged, after the
                        // session is closed.
                        throw new ArgumentException("HasDuplicateDeviceFilterName - arg must be 0 or 1 ");
                }
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }

        /// <summary>
        /// HasDuplicateUserRoleName determines if there are duplicate role names - when supplied with ID
        /// </summary>
        private bool HasDuplicateUserRoleName(String name, int maxNumberOfInstances, Guid instanceID)
        {
            DBSession session = null;
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - HasDuplicateUserRoleName: " + name +
                                                        " max cnt:" + maxNumberOfInstances);
                session = new DBSession();
                int nameCnt = 0;
                switch (maxNumberOfInstances)
                {
                        // we are checking for any duplicates
                    case 0:
                        // Same two modes as the filter check, but against Role records matched on
                        // DB_COLUMN_NAME rather than DB_COLUMN_QUERY_NAME.
                        nameCnt = session.GetCount(typeof (Role), DB_COLUMN_NAME, name,
                                                   DB_COLUMN_STATE, (byte) State.Active);
                        if (nameCnt > 0) return true;

                        return false;

                        // we are checking that the name being used is not a duplicate
                        // of another Role
                    case 1:
                        int count = session.GetCount(typeof (Role), DB_COLUMN_NAME, name,
                                                     DB_COLUMN_STATE, (byte) State.Active);
                        switch (count)
                        {
                            case 0: // this is a new name
                                return false;
                            case 1: // this name is found only once...so is this it and is the ID the same?
                                // Exactly one active role has this name; it is acceptable only
                                // when its ID column equals instanceID.
                                nameCnt = session.GetCount(typeof (Role), DB_COLUMN_NAME, name, "ID", instanceID,
                                                           DB_COLUMN_STATE, (byte) State.Active);
                                if (nameCnt == 1) // name found for our ID
                                {
                                    return false;
                                }
                                return true;
                            default: // found a duplicate
                                return true;
                        }

                    default:
                        throw new ArgumentException("HasDuplicateUserRoleName - arg must be 0 or 1 ");
                }
            }
            catch (Exception ex)
            {
                // Unlike the filter check, failures are handed to
                // CheckAndMaybeThrowDBConnectionOrFullException first. If that returns, the error
                // is logged to DataLogger and the original exception is rethrown, including the
                // ArgumentException for a bad mode.
                helper.CheckAndMaybeThrowDBConnectionOrFullException(ex);
                Common.LocksmithLog.DataLogger.Error("BizLogicMgr.HasDuplicateUserRoleName unexpected error: " + name +
                                                     " Reason: " + ex.ToString());
                throw;
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }

        /// <summary>
        /// HasDuplicateTaskName determines if there are duplicate task names - when supplied with ID
        /// </summary>
        private bool HasDuplicateTaskName(String name, int maxNumberOfInstances, Guid instanceID)
        {
            DBSession session = null;
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - HasDuplicateTaskName: " + name +
                                                        " max cnt:" + maxNumberOfInstances);
                session = new DBSession();
                int nameCnt = 0;
                switch (maxNumberOfInstances)
                {
                        // we are checking for any duplicates
                    case 0:
                        // Checks ScheduledTask names. Mode 0 returns true as soon as any active
                        // task has the name, whatever instanceID is.
                        nameCnt = session.GetCount(typeof (ScheduledTask), DB_COLUMN_NAME, name,
                                                   DB_COLUMN_STATE, (byte) State.Active);
                        if (nameCnt > 0) return true;

                        return false;

                        // we are checking that the name being used is not a duplicate
                        // of another Task
                    case 1:
                        int count = session.GetCount(typeof (ScheduledTask), DB_COLUMN_NAME, name,
                                                     DB_COLUMN_STATE, (byte) State.Active);
                        switch (count)
                        {
                            case 0: // this is a new name
                                return false;
                            case 1: // this name is found only once...so is this it and is the ID the same?
                                // The count was 1, so this query shows whether that one task is
                                // instanceID.
                                nameCnt = session.GetCount(typeof (ScheduledTask), DB_COLUMN_NAME, name, "ID",
                                                           instanceID, DB_COLUMN_STATE, (byte) State.Active);
                                if (nameCnt == 1) // name found for our ID
                                {
                                    return false;
                                }
                                return true;
                            default: // found a duplicate
                                return true;
                        }

                    default:
                        throw new ArgumentException("HasDuplicateTaskName - arg must be 0 or 1 ");
                }
            }
            catch (Exception ex)
            {
                // Same failure handling as the role check: the exception is handed over, logged
                // and then rethrown.
                helper.CheckAndMaybeThrowDBConnectionOrFullException(ex);
                Common.LocksmithLog.DataLogger.Error("BizLogicMgr.HasDuplicateTaskName unexpected error: " + name +
                                                     " Reason: " + ex.ToString());
                throw;
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }

        /// <summary>
        /// HasDuplicateGroupName determines if there are duplicate group names - when supplied with ID
        /// </summary>
        internal bool HasDuplicateGroupName(String name, int maxNumberOfInstances, Guid instanceID)
        {
            DBSession session = null;
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - HasDuplicateGroupName: " + name +
                                                        " max cnt:" + maxNumberOfInstances);
                session = new DBSession();
                int nameCnt = 0;
                switch (maxNumberOfInstances)
                {
                        // we are checking for any duplicates
                    case 0:
                        // LSGroup names are checked the same way. This method is internal rather
                        // than private, so other code in the assembly can call it.
                        nameCnt = session.GetCount(typeof (LSGroup), DB_COLUMN_NAME, name,
                                                   DB_COLUMN_STATE, (byte) State.Active);
                        if (nameCnt > 0) return true;

                        return false;

                        // we are checking that the name being used is not a duplicate
                        // of another Group
                    case 1:
                        int count = session.GetCount(typeof (LSGroup), DB_COLUMN_NAME, name,
                                                     DB_COLUMN_STATE, (byte) State.Active);
                        switch (count)
                        {
                            case 0: // this is a new name
                                return false;
                            case 1: // this name is found only once...so is this it and is the ID the same?
                                    // Unlike the other checks, the instance match uses the
                                    // DB_COLUMN_GROUP_ID column rather than the literal "ID"
                                    // column.
                                    nameCnt = session.GetCount(typeof(LSGroup), DB_COLUMN_NAME, name, DB_COLUMN_GROUP_ID,
                                                           instanceID, DB_COLUMN_STATE, (byte) State.Active);
                                if (nameCnt == 1) // name found for our ID
                                {
                                    return false;
                                }
                                return true;
                            default: // found a duplicate
                                return true;
                        }

                    default:
                        throw new ArgumentException("HasDuplicateGroupName - arg must be 0 or 1 ");
                }
            }
            catch (Exception ex)
            {
                helper.CheckAndMaybeThrowDBConnectionOrFullException(ex);
                Common.LocksmithLog.DataLogger.Error("BizLogicMgr.HasDuplicateGroupName unexpected error: " + name +
                                                     " Reason: " + ex.ToString());
                throw;
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }


        /// <summary>
        /// PolicyNameHasDuplicate determines if there are duplicate names in a policy - when supplied with ID
        /// </summary>
        private bool HasDuplicatePolicyName(String name, int maxNumberOfInstances, Guid instanceID)
        {
            DBSession session = null;
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - HasDuplicatePolicyName: " + name +
                                                        " max cnt:" + maxNumberOfInstances);
                session = new DBSession();
                int nameCnt = 0;
                switch (maxNumberOfInstances)
                {
                        // we are checking for any duplicates
                    case 0:
                        // PolicyDB names follow the same two modes, counting only active policies.
                        nameCnt = session.GetCount(typeof (PolicyDB), DB_COLUMN_NAME, name,
                                                   DB_COLUMN_STATE, (byte) State.Active);
                        if (nameCnt > 0) return true;
                        return false;

                        // we are checking that the name being used is not a duplicate
                        // of another Policy
                    case 1:
                        int count = session.GetCount(typeof (PolicyDB), DB_COLUMN_NAME, name,
                                                     DB_COLUMN_STATE, (byte) State.Active);
                        switch (count)
                        {
                            case 0: // this is a new name
                                return false;
                            case 1: // this name is found only once...so is this it and is the ID the same?
                                // A single active policy with this name passes only if its ID
                                // column equals instanceID.
                                nameCnt = session.GetCount(typeof (PolicyDB), DB_COLUMN_NAME, name, "ID", instanceID,
                                                           DB_COLUMN_STATE, (byte) State.Active);
                                if (nameCnt == 1) // name found for our ID
                                {
                                    return false;
                                }
                                return true;
                            default: // found a duplicate
                                return true;
                        }

                    default:
                        throw new ArgumentException("HasDuplicatePolicyName - arg must be 0 or 1 ");
                }
            }
            catch (Exception ex)
            {
                helper.CheckAndMaybeThrowDBConnectionOrFullException(ex);
                Common.LocksmithLog.DataLogger.Error("BizLogicMgr.HasDuplicatePolicyName unexpected error: " + name +
                                                     " Reason: " + ex.ToString());
                throw;
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }
        #endregion

      
        #region IP Address Calculations
        /// gets best match where no guarentee that will even find one if none are good enough
        private bool TryGetBestIpAddress(String oneToManyCommaSeparatedIPAddress, String targetIPAddress,
                                         out String bestMatch)
        {
            Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - TryGetBestIpAddress: " + oneToManyCommaSeparatedIPAddress);
            // Set before any check so every false return leaves bestMatch empty.
            bestMatch = string.Empty;
            bool foundMatchBetterThanNone = false;
            int startingMatchLevel = 0;
            int addrMatchLevel = 0;
            string curBestMatch = string.Empty;

            // Splits the candidate list on commas. Input that yields no entries, or a single empty
            // entry, returns false before the target is examined.
            List<String> parsedIPAddrs = helper.GetListFromMultipleEncodings(oneToManyCommaSeparatedIPAddress,
                                                                             SharedConstants.CommaChar);
            if (parsedIPAddrs.Count == 0 || (parsedIPAddrs.Count == 1 && parsedIPAddrs[0].Equals(String.Empty)))
            {
                return false;
            }

            // Rejects a null or unparsable target, and IPv6 link-local, multicast or site-local
            // targets. Other IPv6 targets pass here but score 0 later unless they split into
            // enough period-separated parts.
            if (targetIPAddress == null || !IsValidIPAddress(targetIPAddress))
            {
                return false;
            }

            foreach (String strIPAddr in parsedIPAddrs)
            {
                // if we found one...set and continue on else go with less than perfect
                if (startingMatchLevel < (addrMatchLevel = IPV4MatchLevel(strIPAddr, targetIPAddress)))
                {
                    foundMatchBetterThanNone = true;
                    curBestMatch = strIPAddr;
                    startingMatchLevel = addrMatchLevel;
                }
            }
            // False means every candidate scored 0, including invalid entries, which
            // IPV4MatchLevel logs and scores 0.
            if (foundMatchBetterThanNone)
            {
                bestMatch = curBestMatch;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries the text as an IP literal first and otherwise as a host name. Returns false only
        /// when parsing fails for a reason other than format, or when the DNS lookup throws.
        /// </summary>
        private bool ConvertAddressesIfRequired(String address, out IList<IPAddress> ipAddresses)
        {
            IList<IPAddress> addresses = new List<IPAddress>();
            // The out parameter is assigned before any work, so the caller always receives a list,
            // empty on failure. Entries are added to that same list.
            ipAddresses = addresses;
            try
            {
                IPAddress addr = IPAddress.Parse(address);
                addresses.Add(addr);
            }
            catch (FormatException)
            {
                try
                {
                    // A FormatException means the text is not an IP literal, so it is resolved
                    // through DNS. Every returned address is added; if DNS returns none, the
                    // result is still true with an empty list.
                    IPHostEntry entry = Dns.GetHostEntry(address);
                    foreach (IPAddress ipAddr in entry.AddressList)
                    {
                        addresses.Add(ipAddr);
                        // Each resolved address is logged at Error level, together with the name
                        // it came from.
                        Common.LocksmithLog.ServiceLogger.Error("Converted import Address: " + address + " to: " +
                                                                ipAddr);
                    }
                }
                catch (Exception ex)
                {
                    Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr - ConvertAddressesIfRequired Error: " +
                                                            address + " " + ex.ToString());
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Reached by non-format failures, such as the ArgumentNullException that
                // IPAddress.Parse throws for a null address.
                Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr - ConvertAddressesIfRequired Error: " + address +
                                                        " " + ex.ToString());
                return false;
            }
            return true;
        }

        #endregion

      



        #region QueryFilterDevice

        /// <summary>
        /// Call this method to get a list of all Device Filter list.
        /// </summary>

        private List<QueryFilterDeviceVO> GetAllActiveDeviceFilterGroups()
        {
            DBSession session = null;
            List<QueryFilterDevice> filterList = null;
            List<QueryFilterDeviceVO> voList = new List<QueryFilterDeviceVO>();
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetAllActiveDeviceFilterGroups");
                session = new DBSession();
                // GetList returns an IList, and the cast requires it to be a
                // List<QueryFilterDevice>. Otherwise an InvalidCastException is thrown, which the
                // general catch below logs and rethrows.
                filterList = (List<QueryFilterDevice>) session.GetList(typeof (QueryFilterDevice), DB_COLUMN_STATE, (byte) State.Active);
                foreach (QueryFilterDevice filter in filterList)
                {
                    // Each entity is converted by VOHelper, so only value objects leave this
                    // method.
                    voList.Add(VOHelper.CreateQueryFilterDeviceVO(filter));
                }
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetAllActiveDeviceFilterGroups returning #: " +
                                                        voList.Count);
                return voList;
            }
            catch (ExceptionDatabaseConnection)
            {
                // Connection and full-database exceptions are rethrown without logging. Any other
                // exception is logged with its full text and then rethrown, so callers see the
                // original exception either way.
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception ex)
            {
                Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr - GetAllActiveDeviceFilterGroups - Unexpected Error: " +
                                         ex.ToString());
                throw;
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }

        #endregion

        #region Role

        /// <summary>
        /// Call this method to get list of all roles.
        /// </summary>

        private List<RoleVO> GetAllActiveUserRoles()
        {
            DBSession session = null;
            List<Role> rolesList = null;
            List<RoleVO> voList = new List<RoleVO>();
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetAllActiveUserRoles");
                session = new DBSession();
                // Same pattern for Role: only active roles are loaded, each is converted by
                // VOHelper.CreateRoleVO, and the same catch chain applies.
                rolesList = (List<Role>) session.GetList(typeof (Role), DB_COLUMN_STATE, (byte) State.Active);
                foreach (Role role in rolesList)
                {
                    voList.Add(VOHelper.CreateRoleVO(role));
                }
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetAllActiveUserRoles returning roles #: " +
                                                        voList.Count);
                return voList;
            }
            catch (ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception ex)
            {
                Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr - GetAllActiveUserRoles - Unexpected Error: " +
                                                        ex.ToString());
                throw;
            }
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }

        #endregion

        #region Generate A Random Name
        /// <summary>
        /// Appends "-" and a suffix to rootName. Nothing here checks the result against existing
        /// names.
        /// </summary>
        private String GenerateUniqueName(String rootName, bool useRandomNumber, int index)
        {
            if (useRandomNumber)
            {
                Random rand = new Random();
                // Random.Next's upper bound is exclusive, so the suffix runs from 1 to 998, e.g.
                // "Policy-417". A new Random is created on every call.
                int num = rand.Next(1, 999);
                return rootName + "-" + num;
            }
            // Otherwise the caller's index is used as given; for example, rootName "Task" with
            // index 3 gives "Task-3".
            return rootName + "-" + index;
        }
        #endregion

        #region InitScheduledTaskRemoveLastRunStatusInfo
        /// <summary>
        /// cnt counts attempts at loading the active tasks. Once they load, every active task has
        /// RunningTasksCount set to 0 and StatusMessage cleared, and each task is saved separately.
        /// </summary>
        private void InitScheduledTaskRemoveLastRunStatusInfo(int cnt)
        {
            DBSession session = null;
            IList list = null;
            // This local helper hides the class's helper field for the rest of the method.
            BizLogicMgrHelper helper = new BizLogicMgrHelper();
            Common.LocksmithLog.ServiceLogger.Debug("Initializing scheduled tasks - InitScheduledTaskRemoveLastRunStatusInfo()");
            try
            {
                session = new DBSession();
                list = session.GetList(typeof(ScheduledTask), DB_COLUMN_STATE, (byte)State.Active);
                // A null list means there is nothing to reset; returning here still runs the
                // finally and closes the session.
                if (list == null)
                {
                    return;
                }
            }
            catch (ExceptionDatabaseFull)
            {
                // Full-database and connection errors propagate at once, with no retry.
                throw;
            }
            catch (ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (Exception e)
            {
                // Other errors are handed to CheckAndMaybeThrowDBConnectionOrFullException first.
                // If that returns, the failure is logged as a warning and may be retried.
                helper.CheckAndMaybeThrowDBConnectionOrFullException(e);
                Common.LocksmithLog.ServiceLogger.Warn("Error - Initializing scheduled tasks - InitScheduledTaskRemoveLastRunStatusInfo()");
                // Retries recurse after sleeping WAIT_TIME_BETWEEN_RETRIES. Starting from cnt 0,
                // the attempts run with cnt 0, 1 and 2, so there are at most three. After the last
                // failure the error is logged and swallowed, and no task is changed.
                if (cnt < 2)
                {
                    System.Threading.Thread.Sleep(WAIT_TIME_BETWEEN_RETRIES);
                    // The nested attempt runs inside this catch, so this attempt's session is
                    // closed only after the nested call returns.
                    InitScheduledTaskRemoveLastRunStatusInfo(cnt + 1);
                    return;
                } 
                LocksmithLog.ServiceLogger.Error("Error - Initializing scheduled tasks - InitScheduledTaskRemoveLastRunStatusInfo(): " +
                                                 e.ToString());
                return;

            }
    
            finally
            {
                if (session != null)
                {
                    session.CloseSession();
                }
            }

            //reset scheduled task running counts
            if (list != null)
            {
                // Runs only after a successful load, once the session is already closed. Each Save
                // persists a single task, so if one throws, the tasks before it are already saved
                // and the rest are untouched.
                foreach (ScheduledTask t in list)
                {
                    t.RunningTasksCount = 0;
                    t.StatusMessage = String.Empty;
                    t.Save();
                }
            }
        }
#endregion

        #region Scheduled Task helper functions

        /// <summary>
        /// Returns true for any text IPAddress.Parse accepts, except IPv6 link-local, multicast and
        /// site-local addresses. IPv4 and other IPv6 addresses pass.
        /// </summary>
        private bool IsValidIPAddress(String ipAddress)
        {
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - IsValidIPAddress");

                IPAddress addr = IPAddress.Parse(ipAddress);

                if (addr.IsIPv6LinkLocal || addr.IsIPv6Multicast || addr.IsIPv6SiteLocal)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // Any parse failure, including null input, is logged at Error and reported as
                // false instead of thrown.
                Common.LocksmithLog.ServiceLogger.Error(
                    "BizLogicMgr - IsValidIPAddress - Error not a valid IP Address: " + ipAddress);
                return false;
            }
        }


        /// <summary>
        /// Determines the number of leading segments, from left to right, that match; the first
        /// segment is the most important, so counting stops at the first mismatch.
        /// </summary>
        /// <returns>the number of leading segments that match (at most 3).</returns>
        private int IPV4MatchLevel(String ipAddress, String targetIPAddress)
        {
            Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - IPV4MatchLevel: " + ipAddress + " compared to: " +
                                                    targetIPAddress);

            int matchCnt = 0;
            // Both inputs are validated on every call, so the target is re-checked and re-logged
            // once per candidate. Invalid input scores 0.
            if (!IsValidIPAddress(ipAddress) || !IsValidIPAddress(targetIPAddress))
            {
                Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr - IPV4MatchLevel: Error - only works on IP V4 address: " +
                                         ipAddress + " compared to: " + targetIPAddress);
                return 0;
            }
            // Both addresses are split on periods with the same helper that splits the candidate
            // list on commas.
            List<String> targetIPSegmentStrs = helper.GetListFromMultipleEncodings(targetIPAddress,
                                                                                   SharedConstants.PeriodChar);
            List<String> ipSegmentStrs = helper.GetListFromMultipleEncodings(ipAddress,
                                                                             SharedConstants.PeriodChar);
            // Both lists must have an entry at index Third. Text with too few period-separated
            // parts scores 0, such as IPv6 text or the short forms IPAddress.Parse accepts.
            if (ipSegmentStrs.Count <= (int) IPV4Segments.Third || targetIPSegmentStrs.Count <= (int) IPV4Segments.Third)
            {
                Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr - IPV4MatchLevel: Error - only works on IP V4 address: " +
                                         ipAddress + " compared to: " + targetIPAddress);
                return 0;
            }

            // if match at first segment
            if (ipSegmentStrs[(int) IPV4Segments.First].Equals(targetIPSegmentStrs[(int) IPV4Segments.First]))
            {
                matchCnt = 1;
            }
            else
            {
                return matchCnt;
            }
            if (ipSegmentStrs[(int) IPV4Segments.Second].Equals(targetIPSegmentStrs[(int) IPV4Segments.Second]))
            {
                matchCnt = 2;
            }
            else
            {
                return matchCnt;
            }
            if (ipSegmentStrs[(int) IPV4Segments.Third].Equals(targetIPSegmentStrs[(int) IPV4Segments.Third]))
            {
                matchCnt = 3;
            }
            else
            {
                return matchCnt;
            }
            Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr - IPV4MatchLevel returning match level of: " + matchCnt);
            return matchCnt;
        }
        #endregion

        #region Policy helpers
        #region DeleteAssessmentLogForPolicy
        /// <summary>
        /// Marks the policy's assessment log as deleted by setting its State and saving it, rather
        /// than removing it.
        /// </summary>
        private void DeleteAssessmentLogForPolicyInDB(Guid policyID)
        {
            Common.LocksmithLog.ServiceLogger.Debug("BizLogicMgr.DeleteAssessmentLogForPolicyInDB policy id: " +
                                 policyID.ToString());
            DBSession session = null;
            try
            {
                session = new DBSession();
                // The session's result is cast to DeviceAssessmentLog. A missing log is logged as
                // an error, and the method returns without throwing.
                DeviceAssessmentLog assessmentLog =
                    (DeviceAssessmentLog) session.GetDeviceAssessmentLogForPolicy(policyID);
                if (assessmentLog == null)
                {
                    Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr.DeleteAssessmentLogForPolicyInDB - did not find in DB");
                    return;
                }
                // A log already in State.Deleted is left alone, so repeated calls save at most
                // once.
                if (assessmentLog.State != State.Deleted)
                {
                    assessmentLog.State = State.Deleted;
                    assessmentLog.Save();
                    Common.LocksmithLog.ServiceLogger.Debug(
                        "BizLogicMgr.DeleteAssessmentLogForPolicyInDB succcessfully marked assessment log for deletion ");
                }
            }
            finally
            {
                // There is no catch, so any database or save exception reaches the caller after
                // the session is closed.
                if (session != null)
                {
                    session.CloseSession();
                }
            }
        }
        #endregion
        #endregion
    }
}
