/*
 * Exposes two WCF test operations: one registers a device by IP address with a credentials set and
 * returns its id, and the other starts an assessment task for a list of devices under one policy.
 * Both hand the real work to the shared BizLogicMgr.Instance and turn each known domain exception
 * into a typed FaultException<T> that matches a FaultContract declared on the operation. Anything
 * else is logged, written to the Windows event log and rethrown as an untyped FaultException that
 * carries only the message. TestExecuteTaskNow checks permission first, then its arguments, and
 * then looks up the policy before it creates the task.
 */
#pragma warning disable 1591

namespace LocksmithBusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using BusinessObjects;
    using Common;
    using DataObjects;
    using LocksmithCore;

    /// <summary>
    /// Locksmith Service class
    /// </summary>
    public partial class Locksmith
    {
        #region Test methods

        /// <summary>
        /// Adds a device for testing.
        /// </summary>
        /// <param name="deviceIP">deviceIP address</param>
        /// <param name="credentialsSetRequestVO">credentialsSetRequestVO to use for this device</param>
        /// <returns>deviceId</returns>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="FaultDatabaseConnection"></exception>
        /// <exception cref="FaultDatabaseFull"></exception>
        /// <exception cref="FaultInvalidArgument"></exception>
        /// <exception cref="FaultInvalidOperation"></exception>
        /// <exception cref="FaultPermissionDenied"></exception>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultInvalidArgument))]
        [FaultContract(typeof(FaultInvalidOperation))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        public Guid TestAddDevice(string deviceIP, CredentialsSetRequestVO credentialsSetRequestVO)
        {
            // id stays Guid.Empty unless the business layer returns a value; a successful call
            // returns from inside the try block.
            var id = Guid.Empty;
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - TestAddDevice");
                // Only null is rejected here, so an empty IP string still reaches the business
                // layer. The ArgumentException thrown below is caught by this method's own
                // ArgumentException handler and becomes FaultInvalidArgument.
                if (deviceIP == null || credentialsSetRequestVO == null)
                {
                    var error = "Invalid argument - TestAddDevice";
                    LocksmithLog.ServiceLogger.Error(error);
                    throw new ArgumentException(error);
                }

                // The returned device id is logged before it is returned, so the debug log links
                // the call to the id it produced.
                id = BizLogicMgr.Instance.TestAddDevice(deviceIP, credentialsSetRequestVO);
                LocksmithLog.ServiceLogger.Debug("WCF - TestAddDevice - done deviceId: " + id);
                return id;
            }
            catch (ExceptionDatabaseConnection ex1)
            {
                // A database connection failure maps to FaultDatabaseConnection. The fault detail
                // object is empty, so the exception message reaches the client only through the
                // FaultReason.
                FaultReason reason = new FaultReason(ex1.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF TestAddDevice: " + ex1.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex2)
            {
                // A full database maps to FaultDatabaseFull, with the message kept in the
                // FaultReason.
                FaultReason reason = new FaultReason(ex2.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF TestAddDevice Exception: " + ex2.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex3)
            {
                // A permission failure from the business layer maps to FaultPermissionDenied.
                FaultReason reason = new FaultReason(ex3.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF TestAddDevice Exception: " + ex3.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (ArgumentException ex4)
            {
                // This handler catches ArgumentException and its subclasses, including the one
                // raised by the null check above. The more specific domain handlers before it keep
                // their own fault types.
                FaultReason reason = new FaultReason(ex4.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF TestAddDevice Exception: " + ex4.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionInvalidOperation ex5)
            {
                // An invalid-operation exception maps to FaultInvalidOperation.
                FaultReason reason = new FaultReason(ex5.Message);
                FaultInvalidOperation fault = new FaultInvalidOperation();
                LocksmithLog.ServiceLogger.Debug("WCF TestAddDevice Exception: " + ex5.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidOperation>(fault, reason);
            }
            catch (Exception ex)
            {
                // Fallback for any exception not matched above: the full exception text goes to
                // the service log and the message goes to the Windows event log. The client then
                // receives a plain FaultException, which is not one of the declared fault
                // contracts.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                System.Diagnostics.EventLog.WriteEntry("JetAdvantage Security Manager", "WCF TestAddDevice Unhandled exception: " + ex.Message, System.Diagnostics.EventLogEntryType.Error);

                throw new FaultException(new FaultReason(ex.Message));
            }

            return id;
        }

        /// <summary>
        /// Executes the task now.
        /// </summary>
        /// <param name="deviceIds">The deviceIds.</param>
        /// <param name="policyID">The policy ID.</param>
        /// <param name="job">The job.</param>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="FaultDatabaseConnection"></exception>
        /// <exception cref="FaultDatabaseFull"></exception>
        /// <exception cref="FaultDuplicateName"></exception>
        /// <exception cref="FaultInvalidArgument"></exception>
        /// <exception cref="FaultNotFound"></exception>
        /// <exception cref="FaultPermissionDenied"></exception>
        /// <exception cref="FaultTaskTimeInPast"></exception>
        [OperationContract]
        [FaultContract(typeof(FaultPermissionDenied))]
        [FaultContract(typeof(FaultDatabaseConnection))]
        [FaultContract(typeof(FaultNotFound))]
        [FaultContract(typeof(FaultDatabaseFull))]
        [FaultContract(typeof(FaultTaskTimeInPast))]
        [FaultContract(typeof(FaultDuplicateName))]
        [FaultContract(typeof(FaultInvalidArgument))]
        public void TestExecuteTaskNow(List<Guid> deviceIds, Guid policyID, TaskJob job)
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("WCF - TestExecuteTaskNow");
                var user = System.Security.Principal.WindowsIdentity.GetCurrent();
                // The check needs the RunAssessment permission for the Windows identity the
                // current call runs under.
                var permission = new Permission(PermissionType.RunAssessment, false, true);

                // Authorization runs before argument validation, so a caller without permission
                // gets FaultPermissionDenied even when the arguments are also invalid.
                if (BizLogicMgr.Instance.Authorized(permission, user) == false)
                {
                    string error = "Permission Error - TestExecuteTaskNow - for user:  " + user.Name;
                    LocksmithLog.ServiceLogger.Error(error);
                    throw new ExceptionPermissionDenied(error);
                }

                // The call is rejected if policyID is Guid.Empty or if the device list is null or
                // has no entries. For example, one device with an empty policy id is rejected, and
                // so is a valid policy with an empty list. The individual device ids in the list
                // are not checked here.
                if (policyID.Equals(Guid.Empty) || deviceIds == null || deviceIds.Count == 0)
                {
                    var error = "Invalid argument - TestExecuteTaskNow";
                    LocksmithLog.ServiceLogger.Error(error);
                    throw new ArgumentException(error);
                }

                // Get the policy that the user wants to execute
                State state;
                PolicyState policyState;
                // The state and policyState outputs are not used later in this method.
                PolicyVO policyVO = BizLogicMgr.Instance.GetPolicy(policyID, false, false, false, string.Empty, string.Empty, out state, out policyState);
                // The policy is wrapped in turn as PolicyDB, then PolicyReference, then
                // PolicyReferenceVO, which is the form CreateAssessmentTask takes. A missing
                // policy reaches the client as FaultNotFound only if the business layer throws
                // ExceptionNotFound.
                PolicyReferenceVO policyReferenceVO = VOHelper.CreatePolicyReferenceVO(new PolicyReference(new PolicyDB(policyVO)));
   
                // Create an assessment task for these devices
                BizLogicMgr.Instance.CreateAssessmentTask(deviceIds, policyReferenceVO, true, Guid.Empty, string.Empty, job, "testDevice");

                // This line is logged only after task creation returns without throwing.
                LocksmithLog.ServiceLogger.Debug("WCF - TestExecuteTaskNow - done");
            }
            catch (ExceptionDatabaseConnection ex)
            {
                // Unlike every other handler in this file, a connection failure here also sets
                // HasCriticalDBError on the shared manager. That flag stays set after this call
                // ends.
                BizLogicMgr.Instance.HasCriticalDBError = true;
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseConnection fault = new FaultDatabaseConnection();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseConnection>(fault, reason);
            }
            catch (ExceptionDatabaseFull ex)
            {
                // A full database maps to FaultDatabaseFull, with the message in the FaultReason.
                FaultReason reason = new FaultReason(ex.Message);
                FaultDatabaseFull fault = new FaultDatabaseFull();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDatabaseFull>(fault, reason);
            }
            catch (ExceptionDuplicateName ex)
            {
                // A duplicate-name error raised while the task is created maps to
                // FaultDuplicateName.
                FaultReason reason = new FaultReason(ex.Message);
                FaultDuplicateName fault = new FaultDuplicateName();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultDuplicateName>(fault, reason);
            }
            catch (ExceptionTaskTimeInPast ex)
            {
                // A task time in the past maps to FaultTaskTimeInPast.
                FaultReason reason = new FaultReason(ex.Message);
                FaultTaskTimeInPast fault = new FaultTaskTimeInPast();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultTaskTimeInPast>(fault, reason);
            }
            catch (ArgumentException ex)
            {
                // This handler also receives the ArgumentException thrown by the validation step
                // above.
                FaultReason reason = new FaultReason(ex.Message);
                FaultInvalidArgument fault = new FaultInvalidArgument();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultInvalidArgument>(fault, reason);
            }
            catch (ExceptionNotFound ex)
            {
                // ExceptionNotFound, for example for an unknown policy or device if the business
                // layer raises it, maps to FaultNotFound.
                FaultReason reason = new FaultReason(ex.Message);
                FaultNotFound fault = new FaultNotFound();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultNotFound>(fault, reason);
            }
            catch (ExceptionPermissionDenied ex)
            {
                // The ExceptionPermissionDenied thrown by the authorization check above ends up
                // here as FaultPermissionDenied.
                FaultReason reason = new FaultReason(ex.Message);
                FaultPermissionDenied fault = new FaultPermissionDenied();
                LocksmithLog.ServiceLogger.Debug("WCF Exception: " + ex.ToString() + " fault: " + fault.GetType().ToString());
                throw new FaultException<FaultPermissionDenied>(fault, reason);
            }
            catch (Exception ex)
            {
                // Same fallback as in TestAddDevice: the error is logged and written to the event
                // log, then returned as an untyped FaultException.
                LocksmithLog.ServiceLogger.Error(ex.ToString());
                System.Diagnostics.EventLog.WriteEntry("JetAdvantage Security Manager", "Unhandled exception: " + ex.Message, System.Diagnostics.EventLogEntryType.Error);

                throw new FaultException(new FaultReason(ex.Message));
            }
	}

        #endregion Test methods
    }
}
