/*
 * WCF service operations for devices, serial number filters and the group tree on the partial
 * Locksmith class. Every operation follows the same sequence: it logs entry, takes the thread's
 * current Windows identity, and asks the BizLogicMgr singleton whether that identity holds a
 * Permission. It then validates its arguments and hands the real work to the matching BizLogicMgr
 * method. On the way out, known service exceptions are turned into typed WCF faults. Anything else
 * is logged as an error, written to the Windows event log and returned as an untyped
 * FaultException.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using BusinessObjects;
using System.Data;
using Common;
using LocksmithCore;
using DataObjects;

using System.Diagnostics;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// Main entry point of the service. Security Manager.
    /// </summary>
    public partial class Locksmith
    {
        /// <summary>
        ///  Save Device object to database
        /// </summary>
        /// <param name="deviceVO">device obj to save</param>
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultNotFound))]
        [OperationContract]
        public void SaveDevice(DeviceVO deviceVO)
        {
            // The try covers the permission and argument checks too. The ExceptionPermissionDenied
            // and ArgumentException thrown below are therefore caught by this same try and
            // converted into faults like any error from BizLogicMgr.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SaveDevice");

                // WindowsIdentity.GetCurrent returns the identity of the executing thread. It is
                // the remote caller only when the service runs this operation under impersonation;
                // otherwise it is the service process account.
                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // SaveDevice and GetDeviceDataSet both use MANAGE_DEVICES, but with the two
                // boolean arguments reversed: false,true here and true,false there.
                Permission perm = new Permission(PermissionType.MANAGE_DEVICES, false, true);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                // Authorization runs before argument validation. An unauthorized caller who sends
                // a null device gets a permission fault, not an invalid argument fault.
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - SaveDevice - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // throw an argum. exception if need be
                if (deviceVO == null || deviceVO.ID.Equals(Guid.Empty))
                {
                    // The null test comes first and || short-circuits, so deviceVO.ID is never
                    // read on a null object. A device whose ID is Guid.Empty is rejected the same
                    // way as a null one.
                    string tmpMsg = "Invalid argument - SaveDevice";
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new System.ArgumentException(tmpMsg);
                }

                // Any ExceptionDatabaseConnection, ExceptionDatabaseFull, ExceptionNotFound or
                // ArgumentException raised by BizLogicMgr during the save lands in the matching
                // catch below.
                BizLogicMgr.Instance.SaveDevice(deviceVO);
                LocksmithLog.ServiceLogger.Debug("WCF - SaveDevice - done");
            }
            catch (ExceptionDatabaseConnection ex)
            {
                // The exception message becomes the FaultReason text the client sees. The fault
                // detail object is built with no data. A throw from inside a catch clause is not
                // caught by the sibling catch clauses, so this FaultException leaves the method.
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                // Typed faults are logged only at Debug level, unlike the catch-all, which logs at
                // Error. Apart from the Error line written before a permission denial, these
                // failures leave no trace when debug logging is off.
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (System.ArgumentException ex)
            {
                // This clause also receives subclasses such as ArgumentNullException or
                // ArgumentOutOfRangeException thrown by BizLogicMgr. Those are reported to the
                // client as FaultInvalidArgument, just like the local checks.
                FaultReason fr = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionNotFound ex)
            {
                // SaveDevice is the only operation in this file that declares FaultNotFound and
                // catches ExceptionNotFound. In the other operations that exception reaches the
                // catch-all and becomes an untyped fault.
                FaultReason fr = new FaultReason(ex.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.Exception ex)
            {
                // A FaultException thrown from below is also an Exception. It is caught here and
                // rewrapped as a new untyped fault that keeps only its message.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                // Any exception not matched by a typed catch above is returned to this caller as
                // an untyped fault. It is first written to the service log and to the Windows
                // event log under "Fleet Policy Service".
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        ///  Retrieve the devices matching the given filter as a DataSet.
        /// </summary>
        /// <param name="filterVO">device query filter</param>
        /// <returns></returns>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [OperationContract]
        public DataSet GetDeviceDataSet(QueryFilterDeviceVO filterVO)
        {
            try
            {
                // Each operation logs a "WCF - name" debug line on entry, which makes it possible
                // to match log output to the operation that produced it.
                LocksmithLog.ServiceLogger.Debug("WCF - GetDeviceDataSet");

                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Reading the device list uses the same permission type as saving a device, with
                // the boolean arguments set to true,false. GetRootGroups and GetGroupChildren use
                // that same pair.
                Permission perm = new Permission(PermissionType.MANAGE_DEVICES, true, false);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - GetDeviceDataSet - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // Only a null filter is rejected here. The filter's contents are not inspected and
                // go straight on to QueryFilterDevice and BizLogicMgr.
                if (filterVO == null)
                {
                    string tmpMsg = "Invalid argument - null - GetDeviceDataSet";
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new System.ArgumentException(tmpMsg);
                }

                // The VO is wrapped in a QueryFilterDevice before the query, and the extra
                // argument is false. The DataSet is returned as built, with no completion log
                // line.
                return BizLogicMgr.Instance.GetDataSet(new QueryFilterDevice(filterVO), false);
            }
            catch (ExceptionDatabaseConnection ex)
            {
                // GetDeviceDataSet declares no FaultNotFound. An ExceptionNotFound from the query
                // skips these typed clauses and comes back as an untyped fault.
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (System.ArgumentException ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.Exception ex)
            {
                // Only this catch-all writes to the Windows event log. Every unexpected error
                // therefore produces three records: a service log Error line, an event log entry
                // under "Fleet Policy Service", and the fault returned to the client.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Import Devices from XML input
        /// </summary>
        /// <param name="entries">list of devices</param>
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [OperationContract]
        public DeviceImportResultsVO ImportDevicesXML(string entries, Guid groupID)
        {
            try
            {
                // Holds the import result so that it can be logged before it is returned.
                DeviceImportResultsVO vo;

                LocksmithLog.ServiceLogger.Debug("WCF - ImportDevices - Group ID");

                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Importing devices into a group needs ADD_DEVICES_TO_GROUP with false,true. The
                // three serial number filter operations below require the same permission.
                Permission perm = new Permission(PermissionType.ADD_DEVICES_TO_GROUP, false, true);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - ImportDevices - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // Whitespace is trimmed only for this test. For example, entries of "  \n " trims
                // to length 0 and is rejected, while "<x/>" with any groupID other than Guid.Empty
                // passes. The groupID is checked only for being non-empty, not for existing.
                if (entries == null || (entries.Trim().Length == 0) || groupID.Equals(Guid.Empty))
                {
                    string tmpMsg = "Invalid argument - ImportDevices";
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new System.ArgumentException(tmpMsg);
                }
                // The untrimmed entries string and the groupID are passed on unchanged, with true
                // as the third argument. All parsing of the XML happens inside BizLogicMgr.
                vo = BizLogicMgr.Instance.ImportDevicesXML(entries, groupID, true);
                // vo is dereferenced here, so BizLogicMgr must return a non-null result. A null
                // would raise NullReferenceException, which reaches the catch-all and is
                // returned as an untyped fault.
                LocksmithLog.ServiceLogger.Debug("WCF - ImportDevices - completed returning: " + vo.DebugInfo());
                // The result object goes back to the client as BizLogicMgr returned it.
                return vo;
            }
            catch (ExceptionDatabaseConnection ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (System.ArgumentException ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        ///  Retrieve the current Serial Number filters.
        /// </summary>
        /// <returns></returns>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [OperationContract]
        public string GetSerialNumberFilters()
        {
            try
            {
                // Receives the filter text from BizLogicMgr; it is only logged and returned here.
                string filterStr;

                LocksmithLog.ServiceLogger.Debug("WCF - GetSerialNumberFilters ");

                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Reading the filters requires the same permission, with the same flags, as
                // clearing or saving them. A caller who may only view devices cannot read them.
                Permission perm = new Permission(PermissionType.ADD_DEVICES_TO_GROUP, false, true);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - GetSerialNumberFilters - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // GetSerialNumberFilters has no FaultInvalidArgument contract and no
                // ArgumentException catch. An ArgumentException from below therefore falls through
                // to the catch-all and is returned as an untyped fault.
                filterStr = BizLogicMgr.Instance.GetSerialNumberFilters();
                // The whole filter string is written to the debug log, so a large filter list
                // produces a correspondingly long log line.
                LocksmithLog.ServiceLogger.Debug("WCF - GetSerialNumberFilters - completed returning: " + filterStr);
                return filterStr;
            }
            catch (ExceptionDatabaseConnection ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        ///  Remove current Serial Number filters.
        /// </summary>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [OperationContract]
        public void ClearSerialNumberFilters()
        {
            try
            {

                LocksmithLog.ServiceLogger.Debug("WCF - ClearSerialNumberFilters ");

                // Clearing takes no input, so the permission check is the only gate before the
                // call below.
                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Same permission and flags as GetSerialNumberFilters and SaveSerialNumberFilters.
                Permission perm = new Permission(PermissionType.ADD_DEVICES_TO_GROUP, false, true);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - ClearSerialNumberFilters - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // ClearSerialNumberFilters, GetRootGroups and SaveSerialNumberFilters take no
                // arguments that can be missing or have no validation fault. Any exception outside
                // the typed list is returned as an untyped fault.
                BizLogicMgr.Instance.ClearSerialNumberFilters();
                // The method returns nothing, so the log text ends after "returning: " with no
                // value appended.
                LocksmithLog.ServiceLogger.Debug("WCF - ClearSerialNumberFilters - completed returning: ");

            }
            catch (ExceptionDatabaseConnection ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Create Serial Number filters. Clears old SNF entries.
        /// </summary>
        /// <param name="entries">list of SerialNumbers</param>
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [OperationContract]
        public void SaveSerialNumberFilters(string entries)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SaveSerialNumberFilters - Group ID");

                // Same identity lookup as the other operations; the filter list is not tied to any
                // group here.
                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Saving filters uses ADD_DEVICES_TO_GROUP with false,true, the same permission as
                // the import operation.
                Permission perm = new Permission(PermissionType.ADD_DEVICES_TO_GROUP, false, true);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - SaveSerialNumberFilters - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // A null, empty or whitespace-only list such as " \t " is rejected before
                // BizLogicMgr is called. This method makes no change for that input.
                if (entries == null || (entries.Trim().Length == 0))
                {
                    string tmpMsg = "Invalid argument - SaveSerialNumberFilters";
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new System.ArgumentException(tmpMsg);
                }

                // The original string, including any leading or trailing whitespace, is passed on.
                // The trim above served only the emptiness test.
                BizLogicMgr.Instance.SaveSerialNumberFilters(entries);
                LocksmithLog.ServiceLogger.Debug("WCF - SaveSerialNumberFilters - completed returning ");

            }
            catch (ExceptionDatabaseConnection ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (System.ArgumentException ex)
            {
                // Invalid input from the check above, and any ArgumentException raised while
                // BizLogicMgr processes the entries, both reach the client as
                // FaultInvalidArgument.
                FaultReason fr = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Retrieve Root Groups
        /// </summary>
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [OperationContract]
        public IList<LSGroupVO> GetRootGroups()
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetRootGroups");

                // GetRootGroups has no parameters, so the only checks before the data call are
                // authorization and the logging around it.
                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Listing root groups uses VIEW_ROOT_GROUPS with true,false. GetGroupChildren
                // requires the same permission to walk down the tree.
                Permission perm = new Permission(PermissionType.VIEW_ROOT_GROUPS, true, false);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - GetRootGroups - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // The list from BizLogicMgr is returned as is, with no completion log.
                return BizLogicMgr.Instance.GetRootGroups();
            }
            catch (ExceptionDatabaseConnection ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
        /// <summary>
        /// Retrieve the child groups of the given group.
        /// </summary> 
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [OperationContract]
        public IList<LSGroupVO> GetGroupChildren(Guid groupID)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetGroupChildren");

                System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Child groups are guarded by the root group permission, so any caller who can
                // list the roots can also expand every level below them through this operation.
                Permission perm = new Permission(PermissionType.VIEW_ROOT_GROUPS, true, false);
                bool permitted = BizLogicMgr.Instance.Authorized(perm, windowsIdentity);
                if (permitted == false)
                {
                    string tmpMsg = "Permission Error - GetGroupChildren - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new ExceptionPermissionDenied(tmpMsg);
                }

                // Only Guid.Empty is rejected. A non-empty ID that matches no group passes this
                // check, and the result for it depends entirely on BizLogicMgr.GetGroupChildren.
                if (groupID.Equals(System.Guid.Empty))
                {
                    string tmpMsg = "Invalid argument - GetGroupChildren";
                    LocksmithLog.ServiceLogger.Error(tmpMsg);
                    throw new System.ArgumentException(tmpMsg);
                }

                // Returns the children list from BizLogicMgr directly to the client.
                return BizLogicMgr.Instance.GetGroupChildren(groupID);
            }
            catch (ExceptionDatabaseConnection ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, fr);
            }
            catch (ExceptionDatabaseFull ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, fr);
            }
            catch (ExceptionPermissionDenied ex)
            {
                FaultReason fr = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, fr);
            }
            catch (System.ArgumentException ex)
            {
                // Here the ArgumentException clause comes after the permission clause. Like the
                // other clauses it maps the exception message into the FaultReason of a
                // FaultInvalidArgument.
                FaultReason fr = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, fr);
            }
            catch (System.Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry("Fleet Policy Service", "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                // As in every operation, the client receives only the message text of an
                // unexpected error. The full stack trace stays in the service log.
                throw new FaultException(new FaultReason(ex.Message));
            }
        }
    }
}
