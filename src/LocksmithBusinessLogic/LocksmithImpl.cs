/*
 * Exposes server configuration and license administration as WCF operations on the partial
 * Locksmith service class. Each operation logs the call, checks a permission for the current
 * Windows identity where needed, validates its arguments, and hands the work to the BizLogicMgr or
 * LicenseMgr singletons. Every operation has the same shape: the work sits in a try block,
 * followed by a chain of catch clauses that turn domain exceptions into the typed WCF faults named
 * in the method's FaultContract attributes. A database connection failure also sets the shared
 * HasCriticalDBError flag on BizLogicMgr.Instance before its fault is thrown. Any exception not
 * matched earlier is logged, written to the Windows event log, and rethrown as an untyped
 * FaultException that carries only its message.
 */
using Common;
using Common.Main;
using DataObjects;
using LocksmithCore;
using BusinessObjects;
using Microsoft.Practices.Unity;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TaskManager;

namespace LocksmithBusinessLogic
{
    public partial class Locksmith
    {
        #region ServerConfig

        /// <summary>
        /// Returns the configuration object held by BizLogicMgr.Instance. Unlike the other
        /// operations in this file, it checks no Permission before reading. The attributes declare
        /// the four typed faults a client may receive from it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public ServerConfigVO GetServerConfig()
        {
            // The only real work is one property read on the singleton, so the catch clauses below
            // exist to map whatever that getter raises; exceptions of types not listed fall
            // through to the general Exception clause.
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - GetServerConfig");

                return BizLogicMgr.Instance.ServerConfigVO;
            }
            catch (ExceptionDatabaseConnection consEx)
            {
                // Only database connection failures set this shared flag; the other catch blocks
                // leave it unchanged, so it is raised only after a connection-type error in one of
                // these operations.
                BizLogicMgr.Instance.HasCriticalDBError = true;
                // The exception message becomes the fault reason the client sees. The detail
                // object is built with its parameterless constructor, so the client learns the
                // error category from the fault type and the specifics from the reason text.
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                // This is logged at Debug level only, and ToString includes the stack trace, while
                // the client receives just the message.
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                // Throwing FaultException<T> with a type listed in a FaultContract attribute lets
                // a WCF client catch this case as FaultException<FaultDatabaseConnection> instead
                // of as a generic fault.
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull consEx)
            {
                // Same mapping as the connection case but without touching HasCriticalDBError, so
                // a full database does not raise the critical flag.
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionNotFound consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // Catch-all for anything not matched above. C# tests catch clauses in order and
                // takes the first match, and it rejects a specific clause placed after a more
                // general one, so this clause must stay last.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                // Unexpected errors are also written to the Windows event log under the source
                // named by Constants.SRV_NAME, so they show up outside the service's own log.
                EventLog.WriteEntry(Constants.SRV_NAME, "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                // A plain FaultException has no detail type, so the client gets only the message
                // text and cannot tell these errors apart by fault type.
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Stores a new server configuration after checking the ServerSetup permission and
        /// requiring a non-empty ID. It can end in six typed faults, including invalid argument and
        /// invalid operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public void SaveServerConfig(ServerConfigVO serverConfigVO)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - SaveServerConfig");
                // Takes the Windows identity the current thread runs under. Authorized checks this
                // identity, and its Name appears only in the error message.
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                // ServerSetup is the permission type required here. The same Permission
                // construction also guards AddLicenseFile.
                Permission permission = new Permission(PermissionType.ServerSetup, false, true);

                // The permission check runs before argument validation, so an unauthorized caller
                // who also passes null gets FaultPermissionDenied rather than
                // FaultInvalidArgument.
                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    string paramterError = "Permission Error - SaveServerConfig - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    // Thrown inside the try so the ExceptionPermissionDenied clause below turns it
                    // into a FaultPermissionDenied fault. It is logged once here at Error level
                    // and again at Debug level in the catch.
                    throw new ExceptionPermissionDenied(paramterError);
                }

                // Null is checked first so the ID access cannot throw a NullReferenceException. An
                // ID still at default(Guid) equals Guid.Empty and is rejected too, yielding
                // FaultInvalidArgument with the reason "Invalid argument - SaveServerConfig".
                if (null == serverConfigVO || serverConfigVO.ID.Equals(Guid.Empty))
                {
                    string paramterError = "Invalid argument - SaveServerConfig";
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    // ArgumentException is the internal signal for bad input; the
                    // ArgumentException clause below maps it to FaultInvalidArgument.
                    throw new ArgumentException(paramterError);
                }

                // The second argument is passed as true, and BizLogicMgr decides what it controls.
                // Exceptions from the save, such as database or invalid-operation errors, reach
                // the catch clauses below.
                BizLogicMgr.Instance.SaveServerConfig(serverConfigVO, true);

                // Reached only when the save returned without throwing, so this line marks a
                // completed save in the log.
                LocksmithLog.ServiceLogger.Debug("WCF - SaveServerConfig - done");
            }
            catch (ExceptionDatabaseConnection consEx)
            {
                // Same shared-flag update as in GetServerConfig, so a connection loss during a
                // save is also recorded on BizLogicMgr.Instance.
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException consEx)
            {
                // Catches both the validation error thrown above and any ArgumentException raised
                // by the calls made in the try. Catch matches derived types, so subtypes such as
                // ArgumentNullException also end here.
                FaultReason reason = new FaultReason(consEx.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ExceptionInvalidOperation consEx)
            {
                // The method body throws no ExceptionInvalidOperation itself; this clause covers
                // any raised by the calls it makes.
                FaultReason reason = new FaultReason(consEx.Message);
                FaultInvalidOperation fault = new FaultInvalidOperation();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, reason);
            }
            catch (Exception ex)
            {
                // Anything else, including errors from the identity lookup, is logged at Error
                // level here before the untyped fault is thrown.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry(Constants.SRV_NAME, "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        #endregion

        #region LicenseMgmt

        /// <summary>
        /// Hands raw license file bytes and their file name to LicenseMgr after a ServerSetup
        /// permission check, and returns whatever AddLicense reports. Every failure path throws a
        /// fault, so false can come only from AddLicense itself.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidOperation))]
        public bool AddLicenseFile(byte[] licenseFile, string fileName)
        {
            // Starts as false but is overwritten by the AddLicense result before the only return.
            // Every catch block throws, so this initial value is never returned.
            bool retVal = false;

            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - AddLicenseFile");
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                Permission permission = new Permission(PermissionType.ServerSetup, false, true);

                // The permission is checked before the bytes are inspected, so an unauthorized
                // caller gets FaultPermissionDenied whatever the payload is.
                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    string paramterError = "Permission Error - AddLicenseFile - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    throw new ExceptionPermissionDenied(paramterError);
                }

                // An empty array is rejected the same way as null, so a zero-length upload gets
                // FaultInvalidArgument. fileName is not checked and may be null or empty.
                if (null == licenseFile || licenseFile.Length < 1)
                {
                    string paramterError = "Invalid argument - AddLicenseFile";
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    throw new ArgumentException(paramterError);
                }

                // The bytes and the name are passed on unchanged. Any check of the license content
                // happens inside LicenseMgr and comes back here as one of the caught exceptions.
                retVal = LicenseMgr.Instance.AddLicense(licenseFile, fileName);

                // If fileName is null, string concatenation treats it as empty, so the log line
                // just ends with "done: ".
                LocksmithLog.ServiceLogger.Debug("WCF - AddLicenseFile - done: " + fileName);

                return retVal;
            }
            catch (ExceptionDatabaseConnection consEx)
            {
                // Same shared-flag update as the other operations, so a connection loss while
                // adding a license is also recorded.
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException consEx)
            {
                // Covers the empty-file check above and any ArgumentException raised inside
                // AddLicense; both reach the client as FaultInvalidArgument.
                FaultReason reason = new FaultReason(consEx.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ExceptionInvalidOperation consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultInvalidOperation fault = new FaultInvalidOperation();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry(Constants.SRV_NAME, "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Runs license assignment for the devices described by the filter, guarded by the
        /// LicenseAdmin permission, and returns the results object built by BizLogicMgr.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public AssignLicenseResultsVO AssignLicenses(QueryFilterDeviceVO filterVO)
        {
            AssignLicenseResultsVO assignLicenseResultsVO;
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - AssignLicenses");
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                // LicenseAdmin, not ServerSetup, is the permission type used by this and the
                // remaining license operations.
                Permission permission = new Permission(PermissionType.LicenseAdmin, false, true);

                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    string paramterError = "Permission Error - AssignLicenses - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    throw new ExceptionPermissionDenied(paramterError);
                }

                // Only a null filter is rejected. A filter with any content, including empty
                // criteria, is passed straight to BizLogicMgr.
                if (null == filterVO)
                {
                    string paramterError = "Invalid argument - null - AssignLicenses";
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    throw new ArgumentException(paramterError);
                }

                // This method has no clause for ExceptionNotFound or ExceptionInvalidOperation.
                // Unless those derive from a type caught below, they land in the general Exception
                // catch and reach the client as an untyped FaultException.
                assignLicenseResultsVO = BizLogicMgr.Instance.AssignLicenses(filterVO);

                return assignLicenseResultsVO;
            }
            catch (ExceptionDatabaseConnection consEx)
            {
                // The connection flag is set here as well, so a failed assignment run is recorded
                // like the other operations.
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry(Constants.SRV_NAME, "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Asks BizLogicMgr to reset its license context for a caller who holds LicenseAdmin. The
        /// method returns nothing, so success shows only as the absence of a fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public void ResetLicenseContext()
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - ResetLicenseContext");
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                Permission permission = new Permission(PermissionType.LicenseAdmin, false, true);

                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    string paramterError = "Permission Error - ResetLicenseContext - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    throw new ExceptionPermissionDenied(paramterError);
                }

                // There are no arguments to validate, so the ArgumentException clause below sees
                // only exceptions raised by the reset itself.
                BizLogicMgr.Instance.ResetLicenseContext();
            }
            catch (ExceptionDatabaseConnection consEx)
            {
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ArgumentException consEx)
            {
                // Any ArgumentException from the reset is still turned into a typed
                // FaultInvalidArgument rather than an untyped fault.
                FaultReason reason = new FaultReason(consEx.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionPermissionDenied consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry(Constants.SRV_NAME, "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Returns the boolean result of BizLogicMgr's license server test for a LicenseAdmin
        /// caller. A false result and a thrown fault are separate outcomes, and the client must
        /// handle each.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultPermissionDenied))]
        public bool TestLicenseServer()
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - TestLicenseServer");
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                Permission permission = new Permission(PermissionType.LicenseAdmin, false, true);

                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    string paramterError = "Permission Error - TestLicenseServer - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    throw new ExceptionPermissionDenied(paramterError);
                }

                // The result is returned straight from the try. This method has no
                // ArgumentException clause, so one raised by the test becomes an untyped
                // FaultException through the general catch.
                return BizLogicMgr.Instance.TestLicenseServer();
            }
            catch (ExceptionDatabaseConnection consEx)
            {
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionPermissionDenied consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // Like the other operations, unexpected errors are logged, sent to the event log,
                // and reduced to their message for the client.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry(Constants.SRV_NAME, "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        /// <summary>
        /// Returns LicenseMgr's IsLicenseForCMPS answer to a caller who holds LicenseAdmin, with
        /// the same fault mapping as TestLicenseServer.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public bool IsLicenseCMPS()
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - IsLicenseCMPS");
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                Permission permission = new Permission(PermissionType.LicenseAdmin, false, true);

                if (!BizLogicMgr.Instance.Authorized(permission, windowsIdentity))
                {
                    // The logged text uses the name IsLicenseForCMPS, the LicenseMgr method this
                    // operation calls, so a log search for this denial should look for that
                    // string.
                    string paramterError = "Permission Error - IsLicenseForCMPS - for user:  " + windowsIdentity.Name;
                    LocksmithLog.ServiceLogger.Error(paramterError);
                    throw new ExceptionPermissionDenied(paramterError);
                }

                // Unlike the other license operations except AddLicenseFile, the answer comes from
                // LicenseMgr rather than BizLogicMgr, while the permission check still goes
                // through BizLogicMgr.Authorized.
                return LicenseMgr.Instance.IsLicenseForCMPS();
            }
            catch (ExceptionDatabaseConnection consEx)
            {
                // A connection failure while reading the license state also sets the shared
                // critical flag.
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionPermissionDenied consEx)
            {
                FaultReason reason = new FaultReason(consEx.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + consEx.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // Final catch-all for this operation. An ArgumentException or ExceptionNotFound
                // from LicenseMgr, unless it derives from a type caught above, ends here as an
                // untyped fault.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                EventLog.WriteEntry(Constants.SRV_NAME, "Unhandled exception: " + ex.Message, EventLogEntryType.Error);
                throw new FaultException(new FaultReason(ex.Message));
            }
        }

        #endregion LicenseMgmt
    }
}
