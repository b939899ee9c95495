/*
 * Queues device events from EAP and processes them on a worker thread, turning each device
 * response into stored credentials, connectivity, support and vendor status. McoEvents is the
 * producer and ProcessMcoResponses the consumer; the queue between them is the only shared state,
 * and it is guarded by mcoResponsesLock. For each response, stored credentials are updated first,
 * then a successful one goes to the subclass's ProcessDeviceResponse and a failed one goes through
 * ProcessRequestError. On the error path, VerifyCredentialsStatus steps the device's credential
 * type from Unknown to Global to Default and back to Unknown. When it flags a retry,
 * CreateDeviceWorkerTask queues a new task for that one device and undoes the completed-count
 * increment that the error path adds. Database connection and database-full exceptions are
 * rethrown throughout, while other exceptions are logged and the device is skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using EapDeviceLib;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.Mco;
using LocksmithCore;
using log4net;
using McoTranslation.Message;
using PolicyFramework;
using TaskManager;

namespace AssessmentRemediation
{
    /// <summary>
    ///     Description:  Manages events from EAP.  Events are stored in a queue
    ///                   and dequeued and processed in a manager thread.
    /// </summary>
    internal abstract class McoResponseManager
    {
        #region Declarations and Constants

        private const string ERROR_DATA = "ERROR";

        /// <summary>
        /// FIFO buffer between the event thread (McoEvents) and the processing loop
        /// (ProcessMcoResponses). It is only read or written while mcoResponsesLock is held,
        /// because Queue&lt;T&gt; is not synchronized.
        /// </summary>
        private readonly Queue<McoEapResponse> mcoResponses = new Queue<McoEapResponse>();
        /// <summary>
        /// Guards mcoResponses and is also the monitor that ProcessMcoResponses waits on.
        /// Monitor.Wait must be called on the same object that the lock statement took, or it
        /// throws SynchronizationLockException.
        /// </summary>
        private readonly object mcoResponsesLock = new object();

        #endregion Declarations and Constants

        #region Public Methods

        /// <summary>
        /// Producer side, called for every EAP event on the request, including the final
        /// McoRequestDone notice. eventInfo is dereferenced for logging inside the lock, so a null
        /// eventInfo throws before anything is enqueued, and the lock statement still releases the
        /// lock.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void McoEvents(Guid id, McoDevicesRequest request, McoEventInformation eventInfo)
        {
            // add the device to the manager queue
            lock (mcoResponsesLock)
            {
                LocksmithLog.ServiceLogger.Debug("ResponseManager Enqueue " + id.ToString());

                //for QA debugging
                LocksmithLog.ServiceLogger.DebugFormat("Eap DAT Event Id = {0}, EventType = {1}", id.ToString(), eventInfo.EventType.ToString());
                // No Monitor.Pulse follows the enqueue. A consumer that is already waiting
                // therefore sees the new event only when its timed wait ends, so each idle pickup
                // can lag by up to DataConstants.timeBetweenEapRetry.
                mcoResponses.Enqueue(new McoEapResponse(id, request, eventInfo));
            }
        }

        /// <summary>
        ///     Process Eap DAT responses - This method processes the responses dequeued from the response queue
        ///     until the EAP request is done or the task is shut down.
        /// </summary>
        /// <param name="task"></param>
        /// <param name="request"></param>
        internal void ProcessMcoResponses(Task task, McoDatRequest request)
        {
            // Counts responses that got as far as the device lookup, errors included. It feeds
            // only the debug-mode progress message, e.g. "3 of 10".
            int numDevicesCompleted = 0;
            // Declared outside the lock so that the dequeued item can be processed after the lock
            // is released. Holding the lock during database work would block McoEvents for the
            // whole device update.
            McoEapResponse taskRequestResponse = null;
            // Used only in debug mode to push per-device progress messages to the scheduled task's
            // log.
            ScheduleTaskManager STM = new ScheduleTaskManager();

            // A snapshot of DevicesRemaining taken before any response is processed. It stays
            // fixed as the progress denominator even though UpdateAndSaveRemainingDevices shrinks
            // the live collection.
            int numDevicesInTask = task.TaskBase.DevicesRemaining.Count;

            // There are two exits: the McoRequestDone break below, or the task's Shutdown flag.
            // Shutdown is only checked between responses and after each timed wait.
            while (!task.TaskBase.Shutdown)
            {
                // Dequeue responses
                lock (mcoResponsesLock)
                {
                    // On an empty queue the loop waits and then goes back to the top with
                    // continue. This rechecks Shutdown before trying to dequeue again.
                    if (mcoResponses.Count == 0)
                    {
                        LocksmithLog.ServiceLogger.Debug("ResponseManager Sleeping");
                        // The wait releases mcoResponsesLock, so McoEvents can enqueue meanwhile (a
                        // sleep holding it let this loop win the lock again and again, as in
                        // HPCMResponseManager). Shutdown is only rechecked after the wait, so the
                        // loop notices a shutdown at most one interval late.
                        Monitor.Wait(mcoResponsesLock, DataConstants.timeBetweenEapRetry);
                        continue;
                    }
                    // Only one response is taken per pass. Several events that arrive together are
                    // handled one per iteration, in arrival order.
                    taskRequestResponse = mcoResponses.Dequeue();
                    LocksmithLog.ServiceLogger.Debug("ResponseManager Dequeue " + taskRequestResponse.Guid.ToString());
                }

                // is this the notification that the EAP Request is complete
                if (taskRequestResponse.EventInfo.EventType == McoEventType.McoRequestDone)
                {
                    // The done event carries its own request, which is the one unregistered here.
                    // The break skips the shutdown block after the loop, so no cancel is sent for
                    // a request that finished normally.
                    McoEapEventManager.UnregisterFromEvents(taskRequestResponse.Request);
                    LocksmithLog.ServiceLogger.Debug("=============== McoResponseManager.ProcessMcoResponses -   EAP Request Done :" + request.Request.Id.ToString() + "   task job: " + task.TaskBase.TaskJob.ToString());
                    break;
                }
                LocksmithLog.ServiceLogger.Debug("=============== McoResponseManager.ProcessMcoResponses -   DeviceRequestCompleted :" + taskRequestResponse.Guid.ToString() + "  client request ID" + request.Request.Id.ToString());

                // a mco response was received
                DateTime methodUpdateBegin = DateTime.Now;

                // Both locals live outside the try so that the catch blocks and the timing log
                // after the try can use them. They stay null if the failure happens before they
                // are assigned.
                McoDeviceResponse deviceResponse = null;
                DataObjects.Device device = null;
                try
                {
                    // Every event other than McoRequestDone is assumed to carry
                    // McoDeviceResponseEventArgs. Any other args type throws InvalidCastException
                    // here, which the general catch logs before the response is skipped.
                    McoDeviceResponseEventArgs eventArgs = (McoDeviceResponseEventArgs)taskRequestResponse.EventInfo.EventArgs;
                    deviceResponse = eventArgs.McoDeviceResponse;

                    LocksmithLog.ServiceLogger.DebugFormat("=============== McoResponseManager.ProcessMcoResponses - DeviceResponse received for device address = {0} for DAT Client Request ID {1}", eventArgs.McoDeviceRequest.DeviceAddress, eventArgs.ClientRequestId.ToString());

                    // The wrapper gives the rest of the pipeline (connectivity conversion,
                    // identity parsing, MCO value lookup) one object to read from.
                    McoDatResponse response = new McoDatResponse(deviceResponse);

                    // The device's stored ID is found through request.Devices, keyed by the
                    // address EAP reports. The record is then loaded from the database, so the
                    // addresses in the response must match those sent in the request.
                    device = (DataObjects.Device)DataObjects.BaseDataObjects.Get(request.Devices[eventArgs.McoDeviceRequest.DeviceAddress], typeof(DataObjects.Device));
                    // Incremented before the result code is checked, so failed devices are counted
                    // in the progress message as well.
                    numDevicesCompleted++;

                    // The echo and progress message are diagnostics only; neither changes device
                    // state.
                    if (DataConstants.inDebugMode)
                    {
                        EchoDeviceResponse(deviceResponse, task.TaskBase.Name);
                        string msg = string.Format(LocksmithBusinessLogic.Properties.Resources.ProcessingDevice, numDevicesCompleted, numDevicesInTask, eventArgs.McoDeviceRequest.DeviceAddress.ToString());
                        STM.LogMsgToScheduledTaskMgr(msg, task.TaskBase.ID);
                    }

                    // Both branches call UpdateCredentialsOnDevice first. The credential statuses
                    // it saves (admin, SNMP v1 read/write, v3, EWS access) are exactly what
                    // UpdateDeviceCredentialsStatus reads later in the error and success handling.
                    if (response.DeviceResponse.DeviceResultCode == DeviceResultCode.eapSuccess)
                    {
                        UpdateCredentialsOnDevice(device, request, deviceResponse);
                        ProcessDeviceResponse(response, task, device);
                    }
                    else
                    {
                        //errors are in query string and device errors are in the MCO response like verify credential result
                        UpdateCredentialsOnDevice(device, request, deviceResponse);
                        // Failure path: connectivity, support, vendor and credential statuses are
                        // recorded, possibly with a retry task. The task's completed count is then
                        // bumped for this device's job type.
                        ProcessRequestError(response, task, device, eventArgs.McoDeviceRequest);
                        UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                    }

                    // Runs for both outcomes but only when no exception occurred, because every
                    // catch below ends in continue or a rethrow.
                    task.UpdateAndSaveRemainingDevices(eventArgs.McoDeviceRequest, deviceResponse);
                }
                catch (ExceptionMissingDeviceIdentityInfo)
                {
                    // The resource string is formatted with no arguments, so it is used as a fixed
                    // message.
                    string msg = string.Format(LocksmithBusinessLogic.Properties.Resources.TaskMissingIdentityInfo, new object[0]);
                    LocksmithLog.ServiceLogger.Error("McoResponseManager.ProcessMcoResponses - ExceptionMissingDeviceIdentityInfo: ");
                    task.SetTaskMsg(msg);

                    // do not throw just skip this result
                    SetDeviceConnectivityStatus(device, ConnectivityStatus.communicationFailure);
                    // The device is marked communicationFailure and the loop moves on.
                    // UpdateAndSaveRemainingDevices and the timing log are skipped for this
                    // response.
                    continue;
                }
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    //for Eap_1207,database connection lost
                    //if we response back, eap core will still keep calling ishpdevice() and delete its eap_state file
                    //only by re-throw, will lead it stop
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    // A full database is treated like a lost connection. It leaves the loop and
                    // propagates to the caller, so no further responses are processed and the EAP
                    // request is not cancelled here.
                    throw;
                }
                catch (System.Exception exc)
                {
                    // Any other failure (bad cast, missing address key, failed device load,
                    // subclass errors) drops only this response and processing continues with the
                    // next one.
                    LocksmithLog.ServiceLogger.Error("McoResponseManager.ProcessMcoResponses - Unexpected exception: " + exc.ToString());
                    continue;
                }

                // Elapsed time for one device, logged as separate minute, second and millisecond
                // parts. TimeSpan.Minutes is the minutes component, not total minutes, so
                // durations over an hour lose the hours.
                DateTime methodUpdateEnd = DateTime.Now;
                TimeSpan processingTime = methodUpdateEnd - methodUpdateBegin;
                StringBuilder msgB = new StringBuilder();
                // device and deviceResponse are both non-null here, because reaching this line
                // means the try block finished.
                msgB.Append("ResponseManager.McoResponseManager - Done processing device: ").Append(device.IPAddress.ToString()).Append(" status: ");
                msgB.Append(deviceResponse.DeviceResultCode.ToString()).Append("  ");
                msgB.Append(" Time min: ").Append(processingTime.Minutes).Append("  sec: ").Append(processingTime.Seconds).Append(" millisec: ").Append(processingTime.Milliseconds);

                LocksmithLog.ServiceLogger.Debug(msgB.ToString());
            }    // Get next response message from queue...

            // Task has been shutdown - cancel the EAP request and unregister from its events
            if (task.TaskBase.Shutdown)
            {
                LocksmithLog.ServiceLogger.Debug("McoResponseManager.ProcessMcoResponses  Shutting down sending Cancel request to EAP & unregister for events -  task job: " + task.TaskBase.TaskJob.ToString());
                try
                {
                    // Both calls share one try block. If CancelRequest throws, unregistering is
                    // skipped too, and the exception is only logged at debug level.
                    EapDeviceManager.Instance.CancelRequest(request.Request.Id);
                    McoEapEventManager.UnregisterFromEvents(request.Request);
                }
                catch (Exception)
                {
                    LocksmithLog.ServiceLogger.Debug("McoResponseManager.ProcessMcoResponses  catching EAP cancel exception: " + task.TaskBase.TaskJob.ToString());
                }
            }
        }

        #endregion Public Methods

        #region Abstract Methods

        /// <summary>
        /// Success hook for subclasses. It is called only for eapSuccess responses and only after
        /// the device's stored credentials and credential statuses have been updated from the same
        /// response.
        /// </summary>
        internal abstract void ProcessDeviceResponse(McoDatResponse response, Task task, DataObjects.Device device);

        #endregion Abstract Methods

        #region General Response Methods
        /// <summary>
        /// ProcessRequestError
        /// Process Errors in the Device response MCO - this is a device error
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="task"></param>
        /// <param name="deviceRequested"></param>
        /// <param name="request"></param>
        private void ProcessRequestError(McoDatResponse dr, Task task, DataObjects.Device deviceRequested, McoDeviceRequest request)
        {
            // Sequence: convert the result code into a connectivity status (and possibly stop
            // there), resolve which device record to update, then set connectivity, support,
            // vendor and credential status. Last come the assessment summary, the save and an
            // optional retry task.
            string taskName = task.taskBase.Name;
            LocksmithLog.ServiceLogger.Debug("ResponseManager.ProcessRequestError " + taskName);
            LocksmithLog.ServiceLogger.Debug("          ProcessRequestError " + taskName + " - Error returned for device: " + request.DeviceAddress.ToString() +
                "  code: " + dr.DeviceResponse.DeviceResultCode.ToString());

            bool connectedToDevice;
            bool okToUpdateDeviceStatus;
            bool matchedViaIdentity;
            bool deviceFound = false;
            bool foundViaIdentity = false;
            ConnectivityStatus newConnectStatus;

            DataObjects.Device device = null;
            VendorType vt = VendorType.Unknown;

            // in all cases update the status - decide what status to update based on the return code
            try
            {
                // okToUpdateDeviceStatus is false only for eapUnreachable. In that case the method
                // returns without touching the device, so an unreachable device keeps whatever
                // status it had before.
                newConnectStatus = this.ConvertConnectivityStatus(dr, taskName, out connectedToDevice, out okToUpdateDeviceStatus);
                LocksmithLog.ServiceLogger.Debug(" -- Error returned from EAP:  connectivity status: " + newConnectStatus.ToString() + " :ok update device: " +
                    okToUpdateDeviceStatus.ToString() + " :connectedToDevice: " + connectedToDevice.ToString());
                if (!okToUpdateDeviceStatus)
                {
                    return;
                }
            }
            catch (Exception exc)
            {
                LocksmithLog.ServiceLogger.Error("ResponseManager.ProcessRequestError - unexpected Error Updating connectivity status - skipping: " + 
                    request.DeviceAddress.ToString() + " id: " + deviceRequested.ID.ToString() + "  " + exc.ToString());
                // A failure during conversion skips the whole device update. Unlike the blocks
                // below, this catch does not rethrow database exceptions.
                return;
            }

            // look up the device first via identity since we support dynamic addressing
            if (task.TaskBase.TaskJob == TaskJob.Assessment || task.TaskBase.TaskJob == TaskJob.DiscoveryAndAssess)
            {
                try
                {
                    // The identity is parsed from the response even when the device was not
                    // reached. Its fields are only used below when connectedToDevice is true.
                    DeviceIdentity deviceIdentity = GetDeviceIdentity(dr);
                    if (connectedToDevice)
                    {
                        try
                        {
                            //determine IP address, parse is static, convert IP string to host name not here, 
                            //anyway device should not come back with host name since wrapper only accept IP address
                            string ip = string.Empty;
                            // Exactly one of ip and hostname is filled, based on whether the
                            // reported address parses as an IP address. The other stays empty when
                            // it is passed to TryGetDevice.
                            string hostname = string.Empty;
                            IPAddress symbolicIpAddress = null;
                            //EAP might always resolve it to an IP to keep DAT compatible
                            if (IPAddress.TryParse(request.DeviceAddress, out symbolicIpAddress) == true)
                            {
                                ip = request.DeviceAddress;
                            }
                            else
                            {
                                hostname = request.DeviceAddress;
                            }

                            // The lookup combines serial number, model, MAC, address and the
                            // requested device ID. On success, the found record (which may differ
                            // from the requested one) becomes the record updated below.
                            if (!BizLogicMgr.Instance.TryGetDevice(deviceIdentity.DeviceSerialNumber, deviceIdentity.ModelName, deviceIdentity.MacAddress, ip, hostname, deviceRequested.ID, true, true, false, false, false, out device, out matchedViaIdentity))
                            {
                                LocksmithLog.ServiceLogger.Error("ResponseManager.ProcessRequestError TryGetDevice Error unable to find device - serial#: " + deviceIdentity.DeviceSerialNumber + " model: " + deviceIdentity.ModelName + " mac: " + deviceIdentity.MacAddress + " Address: " + request.DeviceAddress);
                                // A failed lookup sets deviceFound. The check below uses that flag
                                // to fall back to the originally requested device.
                                deviceFound = true;
                            }
                        }
                        //for Eap_1207
                        catch (LocksmithCore.ExceptionDatabaseConnection)
                        {
                            throw;
                        }
                        catch (LocksmithCore.ExceptionDatabaseFull)
                        {
                            throw;
                        }
                        catch (Exception exc)
                        {
                            // Non-database errors from the lookup are only logged at debug level.
                            // Processing continues with whatever device the lookup left behind.
                            LocksmithLog.ServiceLogger.Debug("ResponseManager.ProcessRequestError Unexpected Error with TryGetDevice " + exc.ToString());
                        }
                    }

                    // Use the requested record when the device was not reached or the identity
                    // lookup failed.
                    if (!connectedToDevice || deviceFound)
                    {
                        LocksmithLog.ServiceLogger.Debug("ResponseManager.ProcessRequestError Getting device via DB identity: " + taskName);
                        device = deviceRequested;
                    }

                    // update this for all cases no matter what - when we are able to connect to the device
                    if (connectedToDevice)
                    {
                        // Firmware and network model come straight from the identity parsed out of
                        // this response, and they overwrite stored values even when these are
                        // empty.
                        device.NetworkFWVersion = deviceIdentity.NetworkFWVersion;
                        device.NetworkModel = deviceIdentity.NetworkModelName;
                        device.DeviceFWVersion = deviceIdentity.PrinterFWVersion;
                    }
                }
                //for Eap_1207, database is full
                catch (LocksmithCore.ExceptionDatabaseConnection)
                {
                    throw;
                }
                catch (LocksmithCore.ExceptionDatabaseFull)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    // Identity problems abandon this device's update without saving anything.
                    // Database connection and full errors still propagate.
                    LocksmithLog.ServiceLogger.Error("ResponseManager.ProcessRequestError - unexpected Error finding device skipping: " + request.DeviceAddress.ToString() +
                           " id: " + deviceRequested.ID.ToString() + "  " + exc.ToString() + "  " + exc.ToString());
                    return;
                }
            }
            else
            {
                // must be remediate, refresh or retry assessment which are done off the device IP address
                device = deviceRequested;
            }

            // do the vendor type and support matching
            DeviceAssessmentSummary das;
            try
            {
                // Created inside the try so that a failure in the summary type is logged like any
                // other update error.
                das = new DeviceAssessmentSummary();
                // Status computed by ConvertConnectivityStatus above, e.g. communicationFailure
                // for eapCommunicationError, or connected for an authentication failure.
                device.ConnectivityStatus = newConnectStatus;
                // Support flags are only changed for the result codes UpdateDeviceSupportedStatus
                // handles. For example, eapFailed leaves the flags as they were.
                UpdateDeviceSupportedStatus(dr.DeviceResponse, taskName, device);
                // Vendor type is set before UpdateDeviceCredentialsStatus because that method
                // chooses its rules by VendorType. A response with no usable MvType value keeps
                // the stored vendor type.
                if (DetermineVendorTypeFromDatResponse(dr, out vt))
                {
                    device.VendorType = vt;
                }

                // Resets IsCredentialRetryRequired and may advance the credential type, setting
                // the flag again. The boolean result is not used on this path.
                UpdateDeviceCredentialsStatus(dr.DeviceResponse, task, device);

                // calculate individual recommendations that failed and individual solutions assessment statuses for the device -
                das.UpdateRecommendationAssessmentStatusForDevice(device);

                // The save comes before the retry check, so the advanced credential type and the
                // retry flag are stored before CreateDeviceWorkerTask builds a task that names
                // itself after the credential type.
                device.Save();
                LocksmithLog.ServiceLogger.Debug("ResponseManager.ProcessRequestError Saving connection status for device " + device.IPAddress + " status: " + device.ConnectivityStatus.ToString());

                // CreateDeviceWorkerTask also decrements the task's completed counts. The caller's
                // UpdateTaskCountWithErrorOrSkipDeviceProcessing then increments them, so a
                // retried device nets zero completed.
                if (device.IsCredentialRetryRequired)
                {
                    CreateDeviceWorkerTask(task, device);
                }

                // foundViaIdentity is never set in this method, so the warning depends only on the
                // retry flag: a credential failure with no retry left is logged.
                if (!foundViaIdentity && !device.IsCredentialRetryRequired)
                {
                    BizLogicMgr.FunctionLog.Warn("HPSM: Credential failed for device :" + device.IPAddress.ToString(), null);
                }
            }
            //for Eap_1207, database connection lost
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Non-database failures while updating status are logged, and the method returns
                // normally. The caller still counts the device and updates the remaining-device
                // list.
                LocksmithLog.ServiceLogger.Error("ResponseManager.ProcessRequestError - unexpected Error updating device status device skipping: " + device.IPAddress + "  " + exc.ToString());
            }
        }
       
        /// <summary>
        /// UpdateDeviceCredentialsStatus
        /// </summary>
        /// <param name="deviceResponse"></param>
        /// <param name="task"></param>
        /// <param name="device"></param>
        /// <returns></returns>        
        private bool UpdateDeviceCredentialsStatus(McoDeviceResponse deviceResponse, Task task, DataObjects.Device device)
        {
            // The result is true unless a credential step is in progress. Two cases give false:
            // for VendorType.Zebra, neither SNMP v1 status works; otherwise, the Global-credential
            // SNMPv3 probe is started or a failing check stays on a non-Unknown credential type.
            string taskName = task.taskBase.Name;
            // Cleared first so that only a VerifyCredentialsStatus call in this pass can request a
            // retry.
            device.IsCredentialRetryRequired = false;
           
            // Loaded once. Only the first non-Zebra branch reads its SNMPv3 fields.
            Credentials globalCreds = (Credentials)BaseDataObjects.Get(BizLogicMgr.Instance.ServerConfig.GlobalCredentialID, typeof(Credentials));
            bool validCredentials = true;
            LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCredentialsStatus: CannotAccessEWS = " + device.CannotAccessEWS.ToString() + " AdminCredentialsWorks = " + device.AdminCredentialWorks.ToString() + " SnmpV1ReadWriteWorks = " + device.SnmpV1ReadWriteWorks.ToString() + " SnmpV1ReadWorks = " + device.SnmpV1ReadWorks.ToString());

            // For VendorType.Zebra, only SNMP v1 matters. EWS, admin and v3 results are ignored,
            // and the credential type advances only when both SNMP v1 read and read/write fail.
            if (device.VendorType == VendorType.Zebra)
            {
                if (device.SnmpV1ReadWorks != LSCredentialStatus.works && device.SnmpV1ReadWriteWorks != LSCredentialStatus.works)
                {
                    VerifyCredentialsStatus(device);
                    validCredentials = false;
                }
            }
            else
            {
                //LS credentials work, mean EWS is admin accesible
                if (!(device.CannotAccessEWS) &&
                    device.AdminCredentialWorks == LSCredentialStatus.works &&
                    device.SnmpV1ReadWriteWorks == LSCredentialStatus.works &&
                    device.SnmpV1ReadWorks == LSCredentialStatus.works &&
                    device.SnmpV3Works != LSCredentialStatus.works)
                {
                    // All v1 and admin checks pass and only v3 is missing. The device is moved to
                    // Global credentials for a retry only if the global set has some SNMPv3 value
                    // and the device is still on Unknown; otherwise the credentials count as
                    // valid.
                    if ((!string.IsNullOrEmpty(globalCreds.SnmpV3UserName) || 
                        !string.IsNullOrEmpty(globalCreds.SnmpV3AuthenticationPassword) || 
                        !string.IsNullOrEmpty(globalCreds.SnmpV3PrivacyPassword)) && 
                        device.Credentialtype == CredentialType.Unknown)
                    {
                        VerifyCredentialsStatus(device);
                        validCredentials = false;
                    }
                }
                else if ( device.CannotAccessEWS || // Trying to check if EWS is admin accessible
                        device.AdminCredentialWorks != LSCredentialStatus.works ||
                        device.SnmpV1ReadWriteWorks != LSCredentialStatus.works ||
                        device.SnmpV1ReadWorks != LSCredentialStatus.works ||
                        device.SnmpV3Works != LSCredentialStatus.works )
                {
                    // For example, a device on Global whose admin check failed moves to Default
                    // with a retry flagged; the type is not Unknown, so the recheck gives false.
                    // From Default it moves back to Unknown with no retry, and the result stays
                    // true, which ends the cycle.
                    VerifyCredentialsStatus(device);

                    if (device.Credentialtype != CredentialType.Unknown)
                    {
                        // VerifyCredentialsStatus does not change any of these statuses, so in
                        // this branch the recheck always gives false. At least one of them already
                        // failed to reach this point.
                        validCredentials = !device.CannotAccessEWS &&
                                            device.AdminCredentialWorks == LSCredentialStatus.works &&
                                            device.SnmpV1ReadWriteWorks == LSCredentialStatus.works &&
                                            device.SnmpV1ReadWorks == LSCredentialStatus.works &&
                                            device.SnmpV3Works == LSCredentialStatus.works;
                    }       
                }
                else if (device.Credentialtype != CredentialType.Unknown)
                {
                    // Reached only when every check works, so for a non-Unknown credential type
                    // this evaluates to true.
                    validCredentials = !device.CannotAccessEWS &&
                                            device.AdminCredentialWorks == LSCredentialStatus.works &&
                                            device.SnmpV1ReadWriteWorks == LSCredentialStatus.works &&
                                            device.SnmpV1ReadWorks == LSCredentialStatus.works &&
                                            device.SnmpV3Works == LSCredentialStatus.works;
                }            
            }
            return validCredentials;
        }

        /// <summary>
        /// VerifyCredentialsStatus
        /// </summary>
        /// <param name="device"></param>
        private void VerifyCredentialsStatus(DataObjects.Device device)
        {
            // Both stored credential sets are loaded by the IDs in the server configuration. A
            // null result for either one stops the credential type from advancing past that step.
            Credentials defaultCreds = (Credentials)BaseDataObjects.Get(BizLogicMgr.Instance.ServerConfig.DefaultCredentialID, typeof(Credentials));
            Credentials globalCreds = (Credentials)BaseDataObjects.Get(BizLogicMgr.Instance.ServerConfig.GlobalCredentialID, typeof(Credentials));
            // A cycle with three steps. Unknown becomes Global with a retry if global credentials
            // exist; Global becomes Default with a retry if default credentials exist; Default
            // becomes Unknown with no retry if the device has its own credentials. When the needed
            // set is missing, the type stays where it is and no retry is requested.
            switch (device.Credentialtype)
            {
                case CredentialType.Unknown:
                    if (globalCreds != null)
                    {
                        device.Credentialtype = CredentialType.Global;
                        device.IsCredentialRetryRequired = true;
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCredentialsStatus- GlobalCredentials are NULL ");
                    }
                    break;
                case CredentialType.Global:
                    if (defaultCreds != null)
                    {
                        device.Credentialtype = CredentialType.Default;
                        device.IsCredentialRetryRequired = true;
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCredentialsStatus- DefaultCredentials are NULL ");
                    }
                    break;
                case CredentialType.Default:
                    if (device.Credentials != null)
                    {
                        device.Credentialtype = CredentialType.Unknown;
                        // This is the step that ends a round of retries: after Default, the device
                        // goes back to Unknown and no further worker task is created.
                        device.IsCredentialRetryRequired = false;
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCredentialsStatus- device Credentials are NULL ");
                    }
                    break;
                default:
                    // Any credential type outside the three handled values is only logged and left
                    // unchanged.
                    LocksmithLog.ServiceLogger.Error("ResponseManager - TaskCredentialType apart from default and Global :  " + device.Credentialtype.ToString());
                    break;
            }
        }

        /// <summary>
        /// UpdateCredentialsOnDevice
        /// </summary>
        /// <param name="device"></param>
        /// <param name="request"></param>
        /// <param name="deviceResponse"></param>
        private void UpdateCredentialsOnDevice(DataObjects.Device device, McoDatRequest request, McoDeviceResponse deviceResponse)
        {
            // Order matters. UpdateDeviceCredential runs first because it reads each credential's
            // previous status to decide whether to copy flags from the stored Global or Default
            // set. Only after that are the statuses and timestamps overwritten from this response.
            LocksmithLog.ServiceLogger.Debug("ResponseManager - UpdateCredentials: update credentials in database on success for Device:" + device.ID);

            // It is very important to know which credential was sent to the Eap 
            // Since these are the credentials that were verified successfully on the Device,
            // if the Eap discovers that other credentials work with the device then the DAT
            // Response maps will contain different credentials and the credentials for the device
            // will not be set correctly i.e. If you send the wrong credential into this service
            // then you are going to set the Devices credentials stored in SQL Server with the wrong information.
            bool isChanged = false;
            // These are the credentials that were actually sent for this device's address. When no
            // request entry matches, the result is null and every UpdateDeviceCredential call
            // below only logs an error.
            DeviceCredentials requestCredentials = GetRequestedCredential(device, request);
            Credentials defaultCredentialStored = (Credentials)BaseDataObjects.Get(BizLogicMgr.Instance.ServerConfig.DefaultCredentialID, typeof(Credentials));
            Credentials globalCredentialStored = (Credentials)BaseDataObjects.Get(BizLogicMgr.Instance.ServerConfig.GlobalCredentialID, typeof(Credentials));

            // isChanged is passed along the four calls, so it ends up true once any of them
            // replaced a stored credential value.
            isChanged = UpdateDeviceCredential(device, requestCredentials, deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadResponse, CredentialsMCO.SnmpV1Read, defaultCredentialStored, globalCredentialStored, isChanged);
            isChanged = UpdateDeviceCredential(device, requestCredentials, deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadWriteWriteResponse, CredentialsMCO.SnmpV1ReadWriteWrite, defaultCredentialStored, globalCredentialStored, isChanged);
            isChanged = UpdateDeviceCredential(device, requestCredentials, deviceResponse.DeviceAuthenticationResponse.SnmpV3Response, CredentialsMCO.SnmpV3, defaultCredentialStored, globalCredentialStored, isChanged);
            isChanged = UpdateDeviceCredential(device, requestCredentials, deviceResponse.DeviceAuthenticationResponse.AdminResponse, CredentialsMCO.Ews, defaultCredentialStored, globalCredentialStored, isChanged);

            // Handle EWSConnectionChecker MCO Response, update the device status given the check happened at the very beginning
            device.CannotAccessEWS = deviceResponse.DeviceAuthenticationResponse.AdminConnectionResponse == CredentialAuthenticationResponse.eapError;

            //update time also
            LSCredentialStatus newStatus;
            DateTime lastUpdatedTime;

            // Each status goes through UpdateCredentialAndTime, so each call writes the current
            // time as the status time.
            UpdateCredentialAndTime(deviceResponse.DeviceAuthenticationResponse.AdminResponse,
                                      device.AdminCredentialWorks, device.AdminCredentialWorksWhen,
                                      out newStatus, out lastUpdatedTime);
            device.AdminCredentialWorks = newStatus;
            device.AdminCredentialWorksWhen = lastUpdatedTime;

            UpdateCredentialAndTime(deviceResponse.DeviceAuthenticationResponse.SnmpV3Response,
                                    device.SnmpV3Works, device.SnmpV3WorksWhen,
                                    out newStatus, out lastUpdatedTime);
            // A v3 result that maps to noCredentials (blocked) keeps the previous v3 status and
            // time. The admin and v1 statuses, in contrast, take noCredentials directly.
            if (newStatus != LSCredentialStatus.noCredentials)
            {
                device.SnmpV3Works = newStatus;
                device.SnmpV3WorksWhen = lastUpdatedTime;
            }

            UpdateCredentialAndTime(deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadResponse,
                                      device.SnmpV1ReadWorks, device.SnmpV1ReadWorksWhen,
                                      out newStatus, out lastUpdatedTime);
            device.SnmpV1ReadWorks = newStatus;
            device.SnmpV1ReadWorksWhen = lastUpdatedTime;

            // This case can happen when a Write-Only credential is available, we
            // authenticated as an SnmpRead credential type, thus couldn't verify any SnmpReadWrite test
            if ((device.SnmpV1ReadWorks != LSCredentialStatus.works)
                && (deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadWriteReadResponse == CredentialAuthenticationResponse.eapSuccess))
            {
                // The read check failed but the read/write read check succeeded. The set community
                // name is copied into the get community field, and the read status is recomputed
                // from the read/write read result, which is eapSuccess and so gives works.
                UpdateSnmpWriteCredentialOnRead(device, requestCredentials, defaultCredentialStored, globalCredentialStored, isChanged);

                UpdateCredentialAndTime(deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadWriteReadResponse,
                                    device.SnmpV1ReadWorks, device.SnmpV1ReadWorksWhen,
                                    out newStatus, out lastUpdatedTime);

                device.SnmpV1ReadWorks = newStatus;
                device.SnmpV1ReadWorksWhen = lastUpdatedTime;
            }

            // The read status used in the test below is the final one, including the read/write
            // read override above.
            UpdateCredentialAndTime(deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadWriteWriteResponse,
                                    device.SnmpV1ReadWriteWorks, device.SnmpV1ReadWriteWorksWhen,
                                    out newStatus, out lastUpdatedTime);

            // When the write test fails while the read works and the device reports read only mode,
            // the device is marked as having read only access.
            if (newStatus == LSCredentialStatus.doesNotWork && (device.SnmpV1ReadWorks == LSCredentialStatus.works) && deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadOnlyMode)
            {
                // For example, write check eapFailure gives doesNotWork, read works, and the
                // device reports read-only mode, so the read/write status becomes readOnlyAccess
                // instead of doesNotWork.
                device.SnmpV1ReadWriteWorks = LSCredentialStatus.readOnlyAccess;
                device.SnmpV1ReadWriteWorksWhen = lastUpdatedTime;
            }
            else
            {
                device.SnmpV1ReadWriteWorks = newStatus;
                device.SnmpV1ReadWriteWorksWhen = lastUpdatedTime;
            }
            // A single save covers both the credential values changed by UpdateDeviceCredential
            // and all the statuses and timestamps set here.
            device.Save();

            LocksmithLog.ServiceLogger.Debug("ResponseManager - UpdateCredentials: credentials updated/checked for Device:" + device.ID);
            LocksmithLog.ServiceLogger.DebugFormat("ResponseManager::UpdateCredentialsOnDevice - Device: {0} REQUESTED CredentialType: {1} ... RESPONSE SnmpRead: {2}, SnmpReadWrite-Read: {3}, SnmpReadWrite-Write: {4}, V3: {5}, admin: {6}",
                device.IPAddress,
                device.Credentialtype,
                deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadResponse,
                deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadWriteReadResponse,
                deviceResponse.DeviceAuthenticationResponse.SnmpV1ReadWriteWriteResponse,
                deviceResponse.DeviceAuthenticationResponse.SnmpV3Response,
                deviceResponse.DeviceAuthenticationResponse.AdminResponse);
        }

        /// <summary>
        /// UpdateCredentialAndTime
        /// </summary>
        /// <param name="EAPCredentialStatus"></param>
        /// <param name="currentDeviceCredentialStatus"></param>
        /// <param name="currentDeviceUpdateTime"></param>
        /// <param name="newCredentialStatus"></param>
        /// <param name="lastDeviceUpdateTime"></param>
        private void UpdateCredentialAndTime(CredentialAuthenticationResponse EAPCredentialStatus,
                                                LSCredentialStatus currentDeviceCredentialStatus, DateTime currentDeviceUpdateTime,
                                                out LSCredentialStatus newCredentialStatus, out DateTime lastDeviceUpdateTime)
        {
            // The first branch handles every non-blocked response and a blocked response on a
            // device whose status is still unknown. In both cases the status is mapped through
            // ConvertEAPCredentialToLS and stamped with the current time.
            if (EAPCredentialStatus != CredentialAuthenticationResponse.eapCredentialBlocked || currentDeviceCredentialStatus == LSCredentialStatus.unknown)
            {
                lastDeviceUpdateTime = System.DateTime.Now;
                newCredentialStatus = ConvertEAPCredentialToLS(EAPCredentialStatus);
                return;
            }

            if (EAPCredentialStatus == CredentialAuthenticationResponse.eapCredentialBlocked)
            {
                // A blocked response on a device with a known status also becomes noCredentials.
                // For example, stored works plus eapCredentialBlocked gives noCredentials with a
                // new timestamp.
                newCredentialStatus = LSCredentialStatus.noCredentials;
                lastDeviceUpdateTime = System.DateTime.Now;
            }
            else if (EAPCredentialStatus == CredentialAuthenticationResponse.eapTimeout)
            {
                newCredentialStatus = LSCredentialStatus.timedOut;
                lastDeviceUpdateTime = System.DateTime.Now;
            }
            else
            {
                newCredentialStatus = currentDeviceCredentialStatus;
                lastDeviceUpdateTime = currentDeviceUpdateTime;
            }
        }
        #endregion

        #region Credential, DevieIdentity, Device methods

        /// <summary>
        /// ConvertEAPCredentialToLS - converts the EAP credential authentication response to the credential status
        /// </summary>
        /// <param name="eapCredential"></param>
        /// <returns></returns>
        private LSCredentialStatus ConvertEAPCredentialToLS(CredentialAuthenticationResponse eapCredential)
        {
            // eapError and eapFailure both map to doesNotWork. Values not listed here are logged
            // as errors and reported as unknown, and that status then goes straight onto the
            // device.
            switch (eapCredential)
            {
                case CredentialAuthenticationResponse.eapError:
                case CredentialAuthenticationResponse.eapFailure:
                    return LSCredentialStatus.doesNotWork;
                case CredentialAuthenticationResponse.eapSuccess:
                    return LSCredentialStatus.works;
                case CredentialAuthenticationResponse.eapCredentialBlocked:
                    return LSCredentialStatus.noCredentials;
                case CredentialAuthenticationResponse.eapTimeout:
                    return LSCredentialStatus.timedOut;
                default:
                    LocksmithLog.ServiceLogger.Error("ResponseManager - ConvertEAPCredentialToLS unexpected EAPCredential:  " + eapCredential.ToString());
                    return LSCredentialStatus.unknown;
            }
        }
        
        /// <summary>
        /// Handles one credential kind per call. Only on eapSuccess, and only when the requested
        /// values differ from the stored ones, are the requested values copied onto the device.
        /// When the previous status was not works and the device is on Default or Global
        /// credentials, the matching "set" flags are also copied from that stored credential set.
        /// </summary>
        private bool UpdateDeviceCredential(DataObjects.Device device, DeviceCredentials requestCredentials, CredentialAuthenticationResponse credentialWorks, CredentialsMCO verifyMco,
                                                        Credentials defaultCredentials, Credentials globalCredentials, bool isChanged)
        {
            //update the device credential with the matching one - if one didn't match, then flag it 
            if (requestCredentials != null)
            {
                switch(verifyMco)
                {
                    case CredentialsMCO.SnmpV1Read:
                        if (credentialWorks == CredentialAuthenticationResponse.eapSuccess)
                        {
                            // String.Equals is called on the stored value, so the device's stored
                            // community name must be non-null for the comparison to run.
                            if (!device.Credentials.SnmpV1GetCommunityName.Equals(requestCredentials.SnmpGetCommunityName))
                            {
                                device.Credentials.SnmpV1GetCommunityName = requestCredentials.SnmpGetCommunityName;

                                // if it didn't work, it may be because we are required to use some other credentials
                                if (device.SnmpV1ReadWorks != LSCredentialStatus.works && device.Credentialtype == CredentialType.Default)
                                {
                                    // The flags are copied from the stored set the device is
                                    // currently using, so the device's flags match where the
                                    // working value came from.
                                    device.Credentials.FlagSnmpV1GetCommunityNameSet = defaultCredentials.FlagSnmpV1GetCommunityNameSet;
                                }
                                else if (device.SnmpV1ReadWorks != LSCredentialStatus.works && device.Credentialtype == CredentialType.Global)
                                {
                                    device.Credentials.FlagSnmpV1GetCommunityNameSet = globalCredentials.FlagSnmpV1GetCommunityNameSet;
                                }
                                LocksmithLog.ServiceLogger.DebugFormat("ResponseManager - UpdateDeviceCredential: SNMP V1/v2 Read mco verified successfully for device {0} ", device.ID);

                                if (!isChanged)
                                {
                                    isChanged = true;
                                }
                            }
                        }
                        break;
                    
                    case CredentialsMCO.SnmpV1ReadWriteWrite:

                        if (credentialWorks == CredentialAuthenticationResponse.eapSuccess)
                        {
                            // Read/write success replaces both community names when either of them
                            // differs, so the pair is always stored together.
                            if (!device.Credentials.SnmpV1GetCommunityName.Equals(requestCredentials.SnmpGetCommunityName) ||
                                !device.Credentials.SnmpV1SetCommunityName.Equals(requestCredentials.SnmpSetCommunityName))
                            {
                                device.Credentials.SnmpV1GetCommunityName = requestCredentials.SnmpGetCommunityName;
                                device.Credentials.SnmpV1SetCommunityName = requestCredentials.SnmpSetCommunityName;
                                // corresponding flags are set in stored credentials
                                if (device.SnmpV1ReadWriteWorks != LSCredentialStatus.works && device.Credentialtype == CredentialType.Default)
                                {
                                    device.Credentials.FlagSnmpV1GetCommunityNameSet = defaultCredentials.FlagSnmpV1GetCommunityNameSet;
                                    device.Credentials.FlagSnmpV1SetCommunityNameSet = defaultCredentials.FlagSnmpV1SetCommunityNameSet;
                                }
                                else if (device.SnmpV1ReadWriteWorks != LSCredentialStatus.works && device.Credentialtype == CredentialType.Global)
                                {
                                    device.Credentials.FlagSnmpV1GetCommunityNameSet = globalCredentials.FlagSnmpV1GetCommunityNameSet;
                                    device.Credentials.FlagSnmpV1SetCommunityNameSet = globalCredentials.FlagSnmpV1SetCommunityNameSet;
                                }
                                LocksmithLog.ServiceLogger.DebugFormat("ResponseManager - UpdateDeviceCredential: SNMP V1/V2 Read/Write mco verified successfully for device {0} ", device.ID);

                                if (!isChanged)
                                {
                                    isChanged = true;
                                }
                            }
                        }
                        break;

                    case CredentialsMCO.SnmpV3:

                        // The mapping to the stored enums has two values each. Anything other than
                        // MD5 is stored as SHA1, and anything other than des56 as aes128. It is
                        // computed before the success check but only used when the check
                        // succeeded.
                        LSSnmpV3AuthenticationProtocolType saveSnmpV3AuthenticationProtocol = (requestCredentials.SnmpV3AuthenticationProtocol == DeviceCredentials.SnmpV3AuthenticationProtocolType.MD5 ? LSSnmpV3AuthenticationProtocolType.MD5 : LSSnmpV3AuthenticationProtocolType.SHA1);
                        LSSnmpV3PrivacyProtocolType saveSnmpV3PrivacyProtocol = (requestCredentials.SnmpV3PrivacyProtocol == DeviceCredentials.SnmpV3PrivacyProtocolType.des56 ? LSSnmpV3PrivacyProtocolType.des56 : LSSnmpV3PrivacyProtocolType.aes128);
                        if (credentialWorks == CredentialAuthenticationResponse.eapSuccess)
                        {
                            // Any difference in user name, either password or either protocol
                            // replaces the whole SNMPv3 set, so the five values are always written
                            // together.
                            if (!device.Credentials.SnmpV3UserName.Equals(requestCredentials.SnmpV3Username) ||
                                !device.Credentials.SnmpV3AuthenticationPassword.Equals(requestCredentials.SnmpV3AuthenticationPassword) ||
                                !device.Credentials.SnmpV3PrivacyPassword.Equals(requestCredentials.SnmpV3PrivacyPassword) ||
                                (device.Credentials.SnmpV3AuthenticationProtocol != saveSnmpV3AuthenticationProtocol) ||
                                (device.Credentials.SnmpV3PrivacyProtocol != saveSnmpV3PrivacyProtocol)
                               )
                            {
                                device.Credentials.SnmpV3UserName = requestCredentials.SnmpV3Username;
                                device.Credentials.SnmpV3AuthenticationPassword = requestCredentials.SnmpV3AuthenticationPassword;
                                device.Credentials.SnmpV3PrivacyPassword = requestCredentials.SnmpV3PrivacyPassword;
                                device.Credentials.SnmpV3AuthenticationProtocol = saveSnmpV3AuthenticationProtocol;
                                device.Credentials.SnmpV3PrivacyProtocol = saveSnmpV3PrivacyProtocol;

                                // corresponding flags are set in stored credentials
                                if (device.SnmpV3Works != LSCredentialStatus.works && device.Credentialtype == CredentialType.Default)
                                {
                                    device.Credentials.FlagSnmpV3UserNameSet = defaultCredentials.FlagSnmpV3UserNameSet;
                                    device.Credentials.FlagSnmpV3AuthenticationPasswordSet = defaultCredentials.FlagSnmpV3AuthenticationPasswordSet;
                                    device.Credentials.FlagSnmpV3PrivacyProtocolSet = defaultCredentials.FlagSnmpV3PrivacyProtocolSet;
                                    device.Credentials.FlagSnmpV3PrivacyPasswordSet = defaultCredentials.FlagSnmpV3PrivacyPasswordSet;
                                    device.Credentials.FlagSnmpV3AuthenticationProtocolSet = defaultCredentials.FlagSnmpV3AuthenticationPasswordSet;
                                }
                                else if (device.SnmpV3Works != LSCredentialStatus.works && device.Credentialtype == CredentialType.Global)
                                {
                                    device.Credentials.FlagSnmpV3UserNameSet = globalCredentials.FlagSnmpV3UserNameSet;
                                    device.Credentials.FlagSnmpV3AuthenticationPasswordSet = globalCredentials.FlagSnmpV3AuthenticationPasswordSet;
                                    device.Credentials.FlagSnmpV3PrivacyProtocolSet = globalCredentials.FlagSnmpV3PrivacyProtocolSet;
                                    device.Credentials.FlagSnmpV3PrivacyPasswordSet = globalCredentials.FlagSnmpV3PrivacyPasswordSet;
                                    device.Credentials.FlagSnmpV3AuthenticationProtocolSet = globalCredentials.FlagSnmpV3AuthenticationPasswordSet;
                                }
                                LocksmithLog.ServiceLogger.DebugFormat("ResponseManager - UpdateDeviceCredential: SNMP V3 mco verified successfully for device {0} ", device.ID);

                                if (!isChanged)
                                {
                                    isChanged = true;
                                }
                            }
                        }
                        break;

                    case CredentialsMCO.Ews:
                        if (credentialWorks == CredentialAuthenticationResponse.eapSuccess)
                        {
                            // Only the admin password is compared and stored for the EWS
                            // credential kind.
                            if (!device.Credentials.AdminPassword.Equals(requestCredentials.AdminPassword))
                            {
                                device.Credentials.AdminPassword = requestCredentials.AdminPassword;

                                if (device.AdminCredentialWorks != LSCredentialStatus.works && device.Credentialtype == CredentialType.Default)
                                {
                                    device.Credentials.FlagAdminPasswordSet = defaultCredentials.FlagAdminPasswordSet;
                                }
                                else if (device.AdminCredentialWorks != LSCredentialStatus.works && device.Credentialtype == CredentialType.Global)
                                {
                                    device.Credentials.FlagAdminPasswordSet = globalCredentials.FlagAdminPasswordSet;
                                }
                                LocksmithLog.ServiceLogger.DebugFormat("ResponseManager - UpdateDeviceCredential: Admin mco verified successfully for device {0} ", device.ID);
                                if (!isChanged)
                                {
                                    isChanged = true;
                                }
                            }
                        }
                        break;
                    default:
                        // An unexpected credential kind changes nothing, and isChanged is returned
                        // as it came in.
                        LocksmithLog.ServiceLogger.Error("ResponseManager - UpdateDeviceCredential: not verify credential mco provided. Name: " + verifyMco);
                        break;
                }
            }
            else
            {
                LocksmithLog.ServiceLogger.Error("ResponseManager - UpdateDeviceCredential: failed to retrieve credential from request for device" + device.ID);
            }
            return isChanged;
        }

        /// <summary>
        /// UpdateSnmpWriteCredentialOnRead
        /// </summary>
        /// <param name="device"></param>
        /// <param name="requestCredentials"></param>
        /// <param name="defaultCredentials"></param>
        /// <param name="globalCredentials"></param>
        /// <param name="isChanged"></param>
        /// <returns></returns>
        private bool UpdateSnmpWriteCredentialOnRead(DataObjects.Device device, DeviceCredentials requestCredentials, Credentials defaultCredentials, Credentials globalCredentials, bool isChanged)
        {
            // The set community name is stored in the get community field. This is done because
            // the read/write read check succeeded with it when the plain read check did not.
            if (requestCredentials != null && !device.Credentials.SnmpV1GetCommunityName.Equals(requestCredentials.SnmpSetCommunityName))
            {
                device.Credentials.SnmpV1GetCommunityName = requestCredentials.SnmpSetCommunityName;
                // The get flag is taken from the set flag of the same source: the device's own
                // credentials when Unknown, or the stored Global or Default set. Other credential
                // types leave the flag unchanged.
                switch(device.Credentialtype)
                {
                    case CredentialType.Unknown:
                        device.Credentials.FlagSnmpV1GetCommunityNameSet = device.Credentials.FlagSnmpV1SetCommunityNameSet;
                        break;
                    case CredentialType.Global:
                        device.Credentials.FlagSnmpV1GetCommunityNameSet = globalCredentials.FlagSnmpV1SetCommunityNameSet;
                        break;
                    case CredentialType.Default:
                        device.Credentials.FlagSnmpV1GetCommunityNameSet = defaultCredentials.FlagSnmpV1SetCommunityNameSet;
                        break;
                }

                LocksmithLog.ServiceLogger.DebugFormat("ResponseManager - UpdateSnmpWriteCredentialOnRead: SNMP V1/v2 Read mco overwrite with Read/write mco successfully for device {0} ", device.ID);

                if ( !isChanged )
                {
                    isChanged = true;
                }
            }
            else
            {
                LocksmithLog.ServiceLogger.Error("ResponseManager - UpdateSnmpWriteCredentialOnRead: failed to retrieve credential from request for device" + device.ID);
            }

            return isChanged;
        }

        /// <summary>
        /// GetRequestedCredentials
        /// </summary>
        /// <param name="device"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        private DeviceCredentials GetRequestedCredential(DataObjects.Device device, McoDatRequest request)
        {
            // Matches the request's devices by exact string equality between the request address
            // and the device's stored IP address. If several match, the last one wins; if none
            // match, null is returned.
            DeviceCredentials credentials = null;

            // take the device address and find the credentials that were sent with the request for it
            foreach (var reqDevice in request.Request.Devices.Where(reqDevice => reqDevice.DeviceAddress.Equals(device.IPAddress)))
            {
                LocksmithLog.ServiceLogger.DebugFormat("ResponseManager - GetRequestedCredential: credentials created for device {0} ", device.ID);
                // The credentials are wrapped in a new DeviceCredentials, taken from the request
                // entry that was sent to EAP. They are not taken from the device's stored
                // credentials.
                credentials = new DeviceCredentials(reqDevice.DeviceCredentials);
            }

            return credentials;
        }
        #endregion

        #region Echo Methods

        /// <summary>
        /// Debug-only dump of a device response. Every failure inside it is caught and logged, so
        /// it cannot interrupt processing of the response.
        /// </summary>
        private void EchoDeviceResponse(McoDeviceResponse response, string taskName)
        {
            LocksmithLog.ServiceLogger.Debug("\n\n ==== EchoDeviceResponse - ResponseManager - " + taskName);
            try
            {
                // Device level result codes
                if (response == null)
                {
                    LocksmithLog.ServiceLogger.Debug("  reponse is null  ");
                }

                // Authentication failure and not-enough-credentials are logged as credential
                // errors; every other non-success code is logged as a device error.
                if (response.DeviceResultCode != DeviceResultCode.eapSuccess)
                {
                    if (response.DeviceResultCode == DeviceResultCode.eapAuthenticationFailure ||
                        response.DeviceResultCode == DeviceResultCode.eapNotEnoughDeviceCredentials)
                    {
                        LocksmithLog.ServiceLogger.Debug("  Device Credential error ");
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Debug("  Device error ");
                    }
                }

                if (response.McoResponses == null)
                {
                    LocksmithLog.ServiceLogger.Debug("  response.McoResponses is null ");
                }

                LocksmithLog.ServiceLogger.Debug("");

                LocksmithLog.ServiceLogger.Debug("  DeviceResponse Header:  ");
                LocksmithLog.ServiceLogger.Debug("    Result: " + response.DeviceResultCode.ToString());
                LocksmithLog.ServiceLogger.Debug("    Reason: " + response.DeviceResultReason.ToString());
                LocksmithLog.ServiceLogger.Debug("    Authenication: ");
                LocksmithLog.ServiceLogger.Debug("      ews: " + response.DeviceAuthenticationResponse.AdminConnectionResponse.ToString());
                LocksmithLog.ServiceLogger.Debug("      admin: " + response.DeviceAuthenticationResponse.AdminResponse.ToString());
                LocksmithLog.ServiceLogger.Debug("      snmpV1 read: " + response.DeviceAuthenticationResponse.SnmpV1ReadResponse.ToString());
                LocksmithLog.ServiceLogger.Debug("      snmpV1 read/write: " + response.DeviceAuthenticationResponse.SnmpV1ReadWriteWriteResponse.ToString());
                LocksmithLog.ServiceLogger.Debug("      snmpV3: " + response.DeviceAuthenticationResponse.SnmpV3Response.ToString());
                LocksmithLog.ServiceLogger.Debug("      ping: " + response.DeviceAuthenticationResponse.PingResponse.ToString());

                LocksmithLog.ServiceLogger.Debug("  CIs ------- ");
                if (response.DeviceResultCode == DeviceResultCode.eapSuccess)
                {
                    // The per-MCO detail is only listed for successful responses. Failed MCOs are
                    // logged by name and reason, without values.
                    foreach (var mcoResponse in response.McoResponses)
                    {
                        if (mcoResponse.Value.ResultCode == McoResultCode.mcosuccess )
                        {
                            LogConfigItemResponseData(mcoResponse.Key, mcoResponse.Value);
                        }
                        else
                        {
                            LocksmithLog.ServiceLogger.Debug("    Mco - Not Supported or Error: " + mcoResponse.Key.Name + " result reason: " + mcoResponse.Value.ResultReason);

                        }
                    }
                }
                else
                {
                    LocksmithLog.ServiceLogger.Debug(" ### Device not supported :  Error: " + response.DeviceResultCode.ToString());
                }
            }
            catch (Exception exc)
            {
                LocksmithLog.ServiceLogger.Error("ResponseManager.EchoDeviceResponse - Unexpected Exception: " + exc.ToString());
            }
        }

        /// <summary>
        /// Single MCOs log their value. List MCOs log each child's name and value, and their Value
        /// must be a List of Mco for the cast to succeed. Other MCO types log nothing.
        /// </summary>
        private void LogConfigItemResponseData(McoCommonLib.MCObjectModel.Mco mcoResponse, McoResponseResult result)
        {
            if (mcoResponse != null)
            {
                switch (mcoResponse.Type)
                {
                    case McoCommonLib.MCObjectModel.McoType.single:
                        LocksmithLog.ServiceLogger.Debug("      Mco Response: " + mcoResponse.Name + "  value: " + mcoResponse.Value.ToString() + " resultCode: " + result.ResultCode.ToString());
                        break;
                    case McoCommonLib.MCObjectModel.McoType.list:
                        LocksmithLog.ServiceLogger.Debug("      Mco Response: " + mcoResponse.Name + " resultCode: " + result.ResultCode.ToString());
                        foreach ( var item in (List<McoCommonLib.MCObjectModel.Mco>)mcoResponse.Value)
                        {
                            LocksmithLog.ServiceLogger.Debug("    name: " + item.Name + "  value: " + item.Value);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                LocksmithLog.ServiceLogger.Debug("      Mco Response:  - ERROR? is NULL value");
            }
        }
        #endregion
      
        #region Private Methods
        /// <summary>
        /// Both MAC and IP are required. Missing either one throws
        /// ExceptionMissingDeviceIdentityInfo. When this is called from ProcessDeviceResponse,
        /// ProcessMcoResponses catches it, marks the device communicationFailure and skips the
        /// response.
        /// </summary>
        protected internal DataObjects.Device GetDevice(McoDatResponse mcoResponse)
        {
            DeviceIdentity deviceIdentity = GetDeviceIdentity(mcoResponse);

            if (deviceIdentity.MacAddress.Equals(string.Empty))
            {
                // device should not show up without credentials or identity information.....
                LocksmithLog.ServiceLogger.Error("ResponseManager.GetDevice- Error invalid data - Mac address is empty, skipping");
                throw new ExceptionMissingDeviceIdentityInfo();
            }

            if (deviceIdentity.IpAddress.Equals(string.Empty))
            {
                // device should not show up without credentials or identity information.....
                LocksmithLog.ServiceLogger.Error("ResponseManager.GetDevice - Error invalid data - IP address is empty, skipping");
                throw new ExceptionMissingDeviceIdentityInfo();
            }

            bool newDevice;
            // Finds the stored device for this identity or creates one. newDevice is not used
            // here.
            DataObjects.Device device = deviceIdentity.GetDeviceOrCreate(out newDevice);
            if (device == null)
            {
                string msg = "ResponseManager.GetDevice - Error - skipping: Unable to find or create a device with Mac: " + deviceIdentity.MacAddress + "  ip: " + deviceIdentity.IpAddress;
                LocksmithLog.ServiceLogger.Error(msg);
                // This exception is not one of the types ProcessMcoResponses catches by name, so
                // there it reaches the general catch and the response is logged and dropped.
                throw new ExceptionCannotFindInDBOrCreateNewDevice(msg);
            }

            // Only non-empty identity fields overwrite stored values. An empty model name, for
            // example, keeps the stored model, and the device is saved only when at least one
            // field was written.
            bool changed = false;   // if one or more properties are changed we need to save the device
            if (!(deviceIdentity.PrinterName.Equals(string.Empty)))
            {
                device.Name = deviceIdentity.PrinterName;
                changed = true;
            }
            if (!(deviceIdentity.ModelName.Equals(string.Empty))) 
            {
                device.Model = deviceIdentity.ModelName;
                changed = true;
            }
            if (!(deviceIdentity.PrinterFWVersion.Equals(string.Empty))) 
            {
                device.DeviceFWVersion = deviceIdentity.PrinterFWVersion;
                changed = true;
            }
            if (!(deviceIdentity.NetworkModelName.Equals(string.Empty))) 
            { 
                device.NetworkModel = deviceIdentity.NetworkModelName; 
                changed = true;
            }
            if (!(deviceIdentity.NetworkFWVersion.Equals(string.Empty))) 
            { 
                device.NetworkFWVersion = deviceIdentity.NetworkFWVersion; 
                changed = true;
            }

            LocksmithLog.ServiceLogger.Debug("ResponseManager.GetDevice - Found device: " + device.ConnectionInfoString() + " name: " + device.Name);
            if (changed)
            {
                device.Save();
            }

            return device;
        }

        /// <summary>
        /// Identity fields are read by running the identity items of a parser built for the
        /// "PolicySetBlank" policy set against the response. Each item is matched by its identity
        /// name, and names not listed here are ignored.
        /// </summary>
        public DeviceIdentity GetDeviceIdentity(McoDatResponse resp)
        {
            DeviceIdentity deviceIdentity = new DeviceIdentity();
            AssessmentParser parser = new AssessmentParser("PolicySetBlank");
            List<DeviceItem> items = parser.CreateIdentityItems();
            foreach (var item in items)
            {
                if ( item.Identity.Name.Equals("DVMacAddress"))
                {
                    string macAddress = item.GetDeviceValue(resp).Value.ValueAsString(); 
                    // The comparison ignores case, so "Unknown" or "UNKNOWN" leaves the identity's
                    // MAC unset.
                    if (!(macAddress.ToUpper().Equals("unknown".ToUpper())))
                    {
                        deviceIdentity.MacAddress = macAddress;
                    }
                }
                else if ( item.Identity.Name.Equals("DVIpAddress")) 
                {
                    deviceIdentity.IpAddress = item.GetDeviceValue(resp).Value.ValueAsString(); 
                }
                else if (item.Identity.Name.Equals("DVSerialNumber"))
                {
                    string serialNumber = item.GetDeviceValue(resp).Value.ValueAsString();
                    // A serial number equal to the literal XXXXXXXXXX, or to unknown in any case,
                    // is not stored.
                    if (!(serialNumber.Equals("XXXXXXXXXX") || serialNumber.ToUpper().Equals("unknown".ToUpper())))
                    {
                        deviceIdentity.DeviceSerialNumber = serialNumber;
                    }
                }
                else if (item.Identity.Name.Equals("DVDeviceModel")) 
                { 
                    deviceIdentity.ModelName = item.GetDeviceValue(resp).Value.ValueAsString();
                }
                else if (item.Identity.Name.Equals("DVDeviceFirmwareVersion")) 
                { 
                    deviceIdentity.PrinterFWVersion = item.GetDeviceValue(resp).Value.ValueAsString();
                }
                else if ( item.Identity.Name.Equals("DVNetworkFirmwareVersion")) 
                { 
                    deviceIdentity.NetworkFWVersion = item.GetDeviceValue(resp).Value.ValueAsString();
                }
                else if ( item.Identity.Name.Equals("DVNetworkModelNumber")) 
                { 
                    deviceIdentity.NetworkModelName = item.GetDeviceValue(resp).Value.ValueAsString();
                }
                else if ( item.Identity.Name.Equals("DVDeviceName")) 
                { 
                    deviceIdentity.PrinterName = item.GetDeviceValue(resp).Value.ValueAsString();
                }
            }

            LocksmithLog.ServiceLogger.Debug("DatResponse.GetDeviceIdentity returning:  Ip: " + deviceIdentity.IpAddress + " mac: " + deviceIdentity.MacAddress + " printerName: " + deviceIdentity.PrinterName + 
                " serial#: " + deviceIdentity.DeviceSerialNumber + " modelName: " + deviceIdentity.ModelName + " printerFW: " + deviceIdentity.PrinterFWVersion + 
                " networkFW: " + deviceIdentity.NetworkFWVersion + " networkModel: " + deviceIdentity.NetworkModelName);

            return deviceIdentity;
        }
        #endregion

        #region Task Methods
        /// <summary>
        /// Adds one completed device to the counters for the task's job. AssessmentAndRemediation,
        /// ImmediateAssessReplay and InstantOnAssessment bump both assessment and remediation
        /// counters. Jobs not listed change nothing. UpdateTaskCountWithRetryDeviceProcessing
        /// undoes the same counters.
        /// </summary>
        protected internal void UpdateTaskCountWithErrorOrSkipDeviceProcessing(Task task)
        {
            switch (task.TaskBase.TaskJob)
            {
                case TaskJob.AssessmentAndRemediation:
                case TaskJob.ImmediateAssessReplay:
                case TaskJob.InstantOnAssessment:
                    task.workerTaskState.NumAssessmentDevicesCompleted++;
                    task.workerTaskState.NumRemediationDevicesCompleted++;
                    break;
                case TaskJob.Discovery:
                case TaskJob.DiscoveryAndAssess:
                case TaskJob.DiscoveryAndAssessReplay:
                    task.workerTaskState.NumDicoveryDevicesCompleted++;
                    break;
                case TaskJob.Assessment:
                    task.workerTaskState.NumAssessmentDevicesCompleted++;
                    break;
                case TaskJob.Remediation:
                case TaskJob.ImmediateRemediation:
                case TaskJob.ImmediateRemediationReplay:
                case TaskJob.RemediationRetryCredential:
                case TaskJob.RemediationRetryReboot:
                    task.workerTaskState.NumRemediationDevicesCompleted++;
                    break;
            }
        }

        /// <summary>
        /// DetermineDeviceStatusAndUpdate
        /// </summary>
        /// <param name="mcoResponse"></param>
        /// <param name="device"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        protected internal bool DetermineDeviceStatusAndUpdate(McoDatResponse mcoResponse, DataObjects.Device device, Task task)
        {
            bool connectedToDevice;
            bool okToUpdateDeviceStatus;

            bool validCredentials = false;
            VendorType vt = VendorType.Unknown;

            try
            {
                // Unlike ProcessRequestError, this path ignores okToUpdateDeviceStatus and
                // connectedToDevice, so an eapUnreachable code stores unknown here.
                device.ConnectivityStatus = this.ConvertConnectivityStatus(mcoResponse, task.taskBase.Name, out connectedToDevice, out okToUpdateDeviceStatus);
                UpdateDeviceSupportedStatus(mcoResponse.DeviceResponse, task.taskBase.Name, device);
                if (DetermineVendorTypeFromDatResponse(mcoResponse, out vt))
                {
                    device.VendorType = vt;
                }

                // Vendor type is set just before this call because the credential rules differ for
                // VendorType.Zebra.
                validCredentials = UpdateDeviceCredentialsStatus(mcoResponse.DeviceResponse, task, device);
                // SslValidCert must be updated before the certificate check below reads it.
                UpdateDeviceCertificateStatus(mcoResponse, device);

                // recommendation and solution assessment is still called even when credentials fail because certain recommendations have to
                // report that the device doesn't support the configuration item the mco was for
                if (validCredentials)
                {
                    // Valid credentials clear any retry that UpdateDeviceCredentialsStatus
                    // requested in the same call.
                    device.IsCredentialRetryRequired = false;
                }

                
                LocksmithLog.ServiceLogger.DebugFormat("Device status - Device:{0},validCredentials:{1}, IsCredentialRetryRequired:{2}, CredType:{3} ", device.IPAddress, validCredentials, device.IsCredentialRetryRequired, device.Credentialtype);

                // The warning is logged only when the credentials failed and no further credential
                // type is left to try.
                if ( !validCredentials && !(device.IsCredentialRetryRequired))
                {
                    BizLogicMgr.FunctionLog.Warn("HPSM: Credential failed for device :" + device.IPAddress.ToString(), null);
                }
                // If a non-database exception occurs before this save, nothing from this call is
                // persisted, but the checks below still run on the in-memory device.
                device.Save();
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception exc)
            {
                LocksmithLog.ServiceLogger.Error("ResponseManager.DetermineDeviceStatusAndUpdate - Unexpected Exception: " + exc.ToString());
            }

            // The certificate counts as acceptable unless validation is enforced and the last
            // verify-admin result did not give works.
            bool validCert = true;
            // If user doesn't select ignore certificate in the assessment, need to check valid bit
            if (device.EnforceSslCertifcateValidation && device.SslValidCert == LSCredentialStatus.works)
            {
                validCert = true;
            }
            else if (device.EnforceSslCertifcateValidation == false)
            {
                // Ignore certificate is checked, just use the valid credential
                validCert = true;
            }
            else
            {
                validCert = false;
            }

            LocksmithLog.ServiceLogger.Debug("ResponseManager.DetermineDeviceStatusAndUpdate Device IP == " + device.IPAddress + ", validCreds ==" + validCredentials);
            return (validCredentials && validCert && device.ModelIsSupported == LSSupportedStatus.works);
        }

        #endregion

        #region DAT Response Processing Methods

        /// <summary>
        /// Converts the device result code returned by EAP into a connectivity status.
        /// </summary>
        /// <param name="mcoResponse"></param>
        /// <param name="taskName"></param>
        /// <param name="connectedToDevice"></param>
        /// <param name="okToUpdateDeviceStatus"></param>
        /// <returns></returns>
        private ConnectivityStatus ConvertConnectivityStatus(McoDatResponse mcoResponse, string taskName, out bool connectedToDevice, out bool okToUpdateDeviceStatus)
        {
            // Both outputs start true and are lowered per case. Connected codes keep both true;
            // authentication failure, communication error, missing identity and unknown codes set
            // connectedToDevice false; only eapUnreachable also sets okToUpdateDeviceStatus false.
            connectedToDevice = true;
            okToUpdateDeviceStatus = true;
            DeviceResultCode result = mcoResponse.DeviceResponse.DeviceResultCode;
            DeviceResultReason reason = mcoResponse.DeviceResponse.DeviceResultReason;
            LocksmithLog.ServiceLogger.Debug("ResponseManager.ConvertConnectivityStatus - task name: " + taskName +
                " - Result code:  " + result.ToString() + " reason: " + reason.ToString());

            switch (result)
            {
                // we connected to the device - the verify credential mco decides the final status
                case DeviceResultCode.eapNotSupported:
                case DeviceResultCode.eapSuccess:
                case DeviceResultCode.eapFailed:
                case DeviceResultCode.eapDeviceError:
                    LocksmithLog.ServiceLogger.Debug("ResponseManager.ConvertConnectivityStatus - returning connectivity status:  " + ConnectivityStatus.connected.ToString());
                    // For codes where EAP reached the device, the final status comes from the
                    // verify-credential MCO, which gives connected or communicationFailure.
                    return this.CheckVerifyCredentialMco(mcoResponse);

                case DeviceResultCode.eapNotEnoughDeviceCredentials:
                case DeviceResultCode.eapAuthenticationFailure:
                    connectedToDevice = false;
                    LocksmithLog.ServiceLogger.Debug("ResponseManager.ConvertConnectivityStatus - returning connectivity status:  " + ConnectivityStatus.communicationFailure.ToString());
                    // Credential errors keep the connectivity status connected while reporting
                    // connectedToDevice false, so identity-based lookup in ProcessRequestError is
                    // skipped.
                    return ConnectivityStatus.connected; // deviceCredential Error - can get if HPCHM backs off due to failures.

                case DeviceResultCode.eapCommunicationError:
                    connectedToDevice = false;
                    LocksmithLog.ServiceLogger.Debug("ResponseManager.ConvertConnectivityStatus - returning connectivity status:  " + ConnectivityStatus.communicationFailure.ToString());
                    return ConnectivityStatus.communicationFailure;
                
                case DeviceResultCode.eapUnreachable:
                    connectedToDevice = false;
                    okToUpdateDeviceStatus = false;
                    LocksmithLog.ServiceLogger.Debug("ResponseManager.ConvertConnectivityStatus - returning connectivity status:  " + ConnectivityStatus.unknown.ToString());
                    // unknown is returned together with okToUpdateDeviceStatus false, so
                    // ProcessRequestError leaves the device untouched.
                    return ConnectivityStatus.unknown;  

                case DeviceResultCode.eapMissingDeviceidentity:
                    connectedToDevice = false;
                    LocksmithLog.ServiceLogger.Debug("ResponseManager.ConvertConnectivityStatus- returning connectivity status:  " + ConnectivityStatus.deviceExceptionNotFound.ToString());
                    return ConnectivityStatus.deviceExceptionNotFound;

                default:
                    connectedToDevice = false;
                    LocksmithLog.ServiceLogger.Error("ResponseManager.ConvertConnectivityStatus - DEFAULT returning connectivity status:  " + ConnectivityStatus.deviceExceptionNotFound.ToString());
                    return ConnectivityStatus.deviceExceptionNotFound;
            }
        }


        /// <summary>
        /// A missing verify-admin value counts as connected. communicationFailure is returned when
        /// the MCO failed outright, or when its reason is a credential authentication failure and
        /// both the admin connection and admin checks were blocked.
        /// </summary>
        private ConnectivityStatus CheckVerifyCredentialMco(McoDatResponse response)
        {
            DeviceValue verifyCredential = GetVerifyCredentialResponse(response);

            if (verifyCredential == null)
            {
                LocksmithLog.ServiceLogger.Debug("ResponseManager.ConvertConnectivityStatus::CheckVerifyCredential - deviceValue is NULL.");
                return ConnectivityStatus.connected; // Saying that the connection is good
            }          

            if ((McoResultCode.mcofailure == verifyCredential.Result) || ((McoResultReason.mcoDeviceCredentialAuthFailed == verifyCredential.Reason) && (response.DeviceResponse.DeviceAuthenticationResponse.AdminConnectionResponse == CredentialAuthenticationResponse.eapCredentialBlocked) && (response.DeviceResponse.DeviceAuthenticationResponse.AdminResponse == CredentialAuthenticationResponse.eapCredentialBlocked)))
            {
                LocksmithLog.ServiceLogger.Info("ResponseManager.ConvertConnectivityStatus::CheckVerifyCredential - Failed, result: " + verifyCredential.Result + ", reason: " + verifyCredential.Reason + " !!!");
                return ConnectivityStatus.communicationFailure;
            }
            return ConnectivityStatus.connected;
        }
      
        // Updates the model and network model supported status of the device from the device result code
        private void UpdateDeviceSupportedStatus(McoDeviceResponse deviceResponse, string taskName, DataObjects.Device device)
        {
            // eapNotSupported and eapDeviceError reset the support flags and mark the model
            // unsupported, and the firmware too when the reason is notAValidDevice. eapSuccess
            // sets model and network support from the two verify MCOs. Any other code leaves the
            // flags and time unchanged.
            bool modelSupported = false;
            bool networkModelSupported = false;

            switch (deviceResponse.DeviceResultCode)
            {

                case DeviceResultCode.eapNotSupported:
                case DeviceResultCode.eapDeviceError:
                    device.ResetDeviceSupportedFlagsAndTime();
                    device.ModelIsSupported = LSSupportedStatus.doesNotWork;
                    device.IsSupportedUpdatedWhen = DateTime.Now;
                    // check for specific devices that are not supported - reason 21903 is not a Laser, AIO, or lf MFP 
                    if (deviceResponse.DeviceResultReason == DeviceResultReason.notAValidDevice)
                    {
                        device.FWIsSupported = LSSupportedStatus.doesNotWork;                       
                    }
                    break;

                case DeviceResultCode.eapSuccess:
                    device.ResetDeviceSupportedFlagsAndTime();
                    device.IsSupportedUpdatedWhen = DateTime.Now; // want this no  matter what.....
                    // Missing verify MCOs count as supported, because GetSupportStatus defaults to
                    // true.
                    modelSupported = GetSupportStatus(deviceResponse, "VerifyLocksmithSupport");
                    networkModelSupported = GetSupportStatus(deviceResponse, "VerifyNetworkSupport");
                    if ( modelSupported)
                    {
                        device.ModelIsSupported = LSSupportedStatus.works;
                        
                    }
                    else
                    {
                        device.ModelIsSupported = LSSupportedStatus.doesNotWork;                       
                    }

                    if (networkModelSupported)
                    {
                        device.NetworkModelIsSupported = LSSupportedStatus.works;
                    }
                    else
                    {
                        device.NetworkModelIsSupported = LSSupportedStatus.doesNotWork;
                    }
                    break;

                case DeviceResultCode.eapNotAuthorized:
                case DeviceResultCode.eapCommunicationError: // didn't respond - device is unreachable
                    break;
            }
            LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceSupportedStatusFlagsAndWhen - task: " + taskName + "  - Result code:  " + deviceResponse.DeviceResultCode.ToString() +
                " reason: " + deviceResponse.DeviceResultReason.ToString() + " Model supported by LS: " + modelSupported.ToString() );
        }

        /// <summary>
        /// Only the first MCO whose name matches decides. mcofailure gives false and any other
        /// result code gives true. If no MCO matches, or the response is not eapSuccess, the answer
        /// is true.
        /// </summary>
        private bool GetSupportStatus(McoDeviceResponse deviceResponse, string configIdName)
        {
            bool modelSupported = true;
            if (deviceResponse.DeviceResultCode == DeviceResultCode.eapSuccess)
            {
                foreach (var mcoResponse in deviceResponse.McoResponses)
                {
                    if (mcoResponse.Key.Name.Equals(configIdName))      // verify that the least one mco matches an official Locksmith mco from the config ID
                    {
                        if (mcoResponse.Value.ResultCode != McoResultCode.mcofailure)
                        {
                            break;
                        }
                        else
                        {
                            modelSupported = false;
                            break;
                        }
                    }
                }
            }
            return modelSupported;
        }

        /// <summary>
        /// The certificate is marked invalid only when the verify-admin reason is a failure to
        /// establish a secure channel. Any other reason, success included, marks it works. Without
        /// a verify-admin value the stored status is left as it is.
        /// </summary>
        private void UpdateDeviceCertificateStatus(McoDatResponse response, DataObjects.Device device)
        {
            if (response == null)
            {
                LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCertificateStatus - response is NULL.");
            }

            if (device == null)
            {
                LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCertificateStatus - device is NULL.");
            }

            DeviceValue verifyCredential = GetVerifyCredentialResponse(response);

            if (verifyCredential == null)
            {
                LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCertificateStatus - deviceValue is NULL.");
                return;
            }

            if (verifyCredential.Reason == McoResultReason.mcoDeviceSecureChannelEstablishmentFailed)
            {
                device.SslValidCert = LSCredentialStatus.doesNotWork;
            }
            else
            {
                device.SslValidCert = LSCredentialStatus.works;  //works
            }
        }

        /// <summary>
        /// Returns the value of the first "DVVerifyAdmin" item from a parser built for
        /// "PolicySetBlank", or null when no such item exists.
        /// </summary>
        private DeviceValue GetVerifyCredentialResponse(McoDatResponse response)
        {
            DeviceValue verifyCredential = null;
            AssessmentParser parser = new AssessmentParser("PolicySetBlank");
            List<DeviceItem> verificationDeviceItems = parser.CreateVerificationItems();
            if (verificationDeviceItems == null)
            {
                LocksmithLog.ServiceLogger.Debug("ResponseManager.UpdateDeviceCertificateStatus - verificationDeviceItems is NULL.");
            }

            foreach (var item in verificationDeviceItems)
            {
                if (item.Identity.Name.Equals("DVVerifyAdmin"))
                {
                    verifyCredential = item.GetDeviceValue(response);
                    break;
                }
            }
            return verifyCredential;
        }
        
        /// <summary>
        /// Returns true whenever the MvType MCO was read successfully, even for an unrecognized
        /// vendor, which then maps to Unknown. A failed read returns false, so callers keep the
        /// vendor type they already had.
        /// </summary>
        private bool DetermineVendorTypeFromDatResponse(McoDatResponse response, out VendorType vendorType)
        {
            bool result = false;
            vendorType = VendorType.Unknown;
            bool valueReturnOnDevice;
            McoResultCode resultCode;
            McoResultReason resultReason;
            LabelValue labelValue ;
            ItemId itemid = new ItemId("MvType");
            bool mcoResult = response.TryMcoValue(itemid, out resultCode, out resultReason, out valueReturnOnDevice, out labelValue);
            if (mcoResult && resultCode == McoResultCode.mcosuccess)
            {
                // labelValue is string always
                switch (labelValue.ValueAsString().ToUpper())
                {
                    case "ZEBRA":
                        result = true;
                        vendorType = VendorType.Zebra;
                        break;
                    case "HP":
                        result = true;
                        vendorType = VendorType.HP;
                        break;
                    default:
                        result = true;  // it worked even though nothing is set
                        vendorType = VendorType.Unknown;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// CreateDeviceWorkerTask - creates a worker task that retries the device with the next credential type
        /// </summary>
        protected void CreateDeviceWorkerTask(Task task, DataObjects.Device device)
        {
            // Remediation, RemediationRetryCredential and RemediationRetryReboot get a remediation
            // retry. Other jobs copy the active parent task for this one device; an
            // InstantOnAssessment with no parent gets a new single-device assessment. Any
            // remaining job without an active parent gets nothing.
            ScheduledTask taskToPersist = null;

            if (task.TaskBase.TaskJob == TaskJob.Remediation ||
                task.TaskBase.TaskJob == TaskJob.RemediationRetryCredential ||
                task.TaskBase.TaskJob == TaskJob.RemediationRetryReboot)
            {
                CreateDeviceWorkerTaskForRemediation(task, device);
                return;
            }

            if (task.taskBase.ParentID != Guid.Empty)
            {
                // GetTaskFromDB returns null for a parent that is no longer active, and rethrows
                // database and unexpected errors. Here those errors reach the caller's catch in
                // ProcessRequestError.
                taskToPersist = GetTaskFromDB(task.taskBase.ParentID);
            }

            if (taskToPersist == null && task.TaskBase.TaskJob == TaskJob.InstantOnAssessment)
            {
                LocksmithLog.ServiceLogger.Debug("createDeviceWorkerTask - No parent task. It is Instant On Assesment task");
                
                IList<Guid> deviceIDs = new List<Guid>();
                // The task name is the device's IP address followed by the credential type, for
                // example the address followed by Global, so each credential step gets a distinct
                // name.
                string uniqueTaskName = device.IPAddress + device.Credentialtype.ToString();

                deviceIDs.Add(device.ID);
                Policy policy = null;

                try
                {
                    policy = task.GetPolicyFromTasksQueryFilter(false);
                    if (policy != null)
                    {
                        BizLogicMgr.Instance.CreateAssessmentTask(deviceIDs, VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)), task.TaskBase.IsTaskBlocking(), Guid.Empty,
                                                                string.Empty, TaskJob.InstantOnAssessment, uniqueTaskName);
                        // Completed counts are only reduced when a policy was found and the task
                        // was created without an exception.
                        UpdateTaskCountWithRetryDeviceProcessing(task);
                    }
                }
                catch (Exception exc)
                {
                    LocksmithLog.ServiceLogger.Error("createDeviceWorkerTask -Exception: ", exc);
                }
                return;
            }
            else if (taskToPersist == null)
            {
                LocksmithLog.ServiceLogger.Debug("createDeviceWorkerTask - No parent task , so returning doing nothing.");
                return;
            }

            // The retry task copies the parent, resets it for chunking and is made a worker that
            // starts again from the Discovery step.
            EAPScheduledTask taskToRetry = new EAPScheduledTask(taskToPersist);
            taskToRetry.ResetForChunking();
            taskToRetry.ParentID = taskToPersist.ID;
            taskToRetry.Name = taskToPersist.Name;

            taskToRetry.TaskType = TaskType.Worker;
            taskToRetry.TaskProcessingStep = TaskProcessingStep.Discovery;
            // The device is added to the query filter only when it is not already present, so it
            // is never listed twice.
            if (!taskToRetry.QueryFilterDevice.DeviceIDs.ContainsKey(device.ID))
            {
                taskToRetry.QueryFilterDevice.AddDevice(device.ID);
            }
            // All other devices are cleared from the copy so that the retry covers this device
            // alone.
            taskToRetry.ClearDevicesRemaining();
            taskToRetry.AddDeviceToDevicesRemaining(device.IPAddress, device.ID);
            ScheduledTaskVO scheduledTaskVO = VOHelper.CreateScheduledTaskVO(taskToRetry);

            LocksmithLog.ServiceLogger.Debug("createDeviceWorkerTask - Creating another worker task: " + scheduledTaskVO.Name + " containing # devices: " + taskToRetry.DevicesRemaining.Count);

            // The resource-formatted name replaces the name copied from the parent, and the
            // credential type is appended, so successive retries for the same device get different
            // names.
            scheduledTaskVO.Name = string.Format(LocksmithBusinessLogic.Properties.Resources.SystemGeneratedDiscoveryTaskName, device.IPAddress);  // put this back into the name so users don't see it
            scheduledTaskVO.Name = scheduledTaskVO.Name + device.Credentialtype.ToString();

            // Registers and schedules the retry task; the boolean options are passed through
            // unchanged to CreateTask.
            BizLogicMgr.Instance.CreateTask(scheduledTaskVO, false, true, false);

            LocksmithLog.ServiceLogger.Debug("createDeviceWorkerTask - Creating another worker task finished: " + scheduledTaskVO.Name + " containing devices: " + scheduledTaskVO.DevicesRemaining.Count
                + " Device ID - " + device.ID);

            // Has to be here - this decrements the number of devices once it is processed by the queue, If it was on the front of the queue it would get viewed as processed even though the
            // credentials haven't been verified yet.
            UpdateTaskCountWithRetryDeviceProcessing(task);

        }

        /// <summary>
        /// CreateDeviceWorkerTaskForRemediation
        /// </summary>
        /// <param name="task"></param>
        /// <param name="device"></param>
        protected void CreateDeviceWorkerTaskForRemediation(Task task, DataObjects.Device device)
        {
            // Builds a remediation retry for this one device, using the task's recommendations,
            // policy and parent, with the credential type as the name suffix. A null policy
            // creates nothing and leaves counts unchanged, and any exception is only logged.
            Policy policy = null;

            try
            {
                policy = task.GetPolicyFromTasksQueryFilter(false);
                if (policy != null)
                {
                    LocksmithLog.ServiceLogger.Debug("createDeviceWorkerTaskForRemediation - Creating retry remediation worker task for device =: " + device.IPAddress + " Cred Retry -" + device.Credentialtype);
                    BizLogicMgr.Instance.CreateRemediationTask(task.GetRecommendationsToProcess(), device, true, VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)),
                        task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForRemediation(), device.Credentialtype.ToString());

                    UpdateTaskCountWithRetryDeviceProcessing(task);
                }
            }
            catch (Exception exc)
            {
                LocksmithLog.ServiceLogger.Error("CreateDeviceWorkerTaskForRemediation -Exception: ", exc);
            }
        }

        /// <summary>
        /// The exact reverse of UpdateTaskCountWithErrorOrSkipDeviceProcessing, covering the same
        /// jobs and counters. A device handed to a retry task is therefore not counted as completed
        /// by this task.
        /// </summary>
        protected internal void UpdateTaskCountWithRetryDeviceProcessing(Task task)
        {
            switch (task.TaskBase.TaskJob)
            {
                case TaskJob.AssessmentAndRemediation:
                case TaskJob.ImmediateAssessReplay:
                case TaskJob.InstantOnAssessment:
                    task.workerTaskState.NumAssessmentDevicesCompleted--;
                    task.workerTaskState.NumRemediationDevicesCompleted--;
                    break;
                case TaskJob.Discovery:
                case TaskJob.DiscoveryAndAssess:
                case TaskJob.DiscoveryAndAssessReplay:
                    task.workerTaskState.NumDicoveryDevicesCompleted--;
                    break;
                case TaskJob.Assessment:
                    task.workerTaskState.NumAssessmentDevicesCompleted--;
                    break;
                case TaskJob.Remediation:
                case TaskJob.ImmediateRemediation:
                case TaskJob.ImmediateRemediationReplay:
                case TaskJob.RemediationRetryCredential:
                case TaskJob.RemediationRetryReboot:
                    task.workerTaskState.NumRemediationDevicesCompleted--;
                    break;
            }
        }

        /// <summary>
        /// GetTaskFromDB - gets the persisted task, returns null when it is not persisted or no longer active.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        private DataObjects.ScheduledTask GetTaskFromDB(Guid taskID)
        {
            // Returns null for an empty ID or for a task whose state is not Active. Every
            // exception is rethrown; unexpected ones are logged first.
            try
            {
                if (taskID.Equals(Guid.Empty))
                {
                    LocksmithLog.ServiceLogger.Debug("DatResponseManager.GetTaskFromDB- Skip logging - not persisted task - Maybe a testing task or Instant on task? ");
                    return null;
                }

                DataObjects.ScheduledTask persistedTask = (DataObjects.ScheduledTask)BaseDataObjects.Get(taskID, typeof(DataObjects.ScheduledTask));
                if (persistedTask.State != State.Active)
                {
                    LocksmithLog.ServiceLogger.Debug("DatResponseManager.GetTaskFromDB- Skip - task was deleted? ");
                    return null;
                }
                return persistedTask;
            }
            //for Eap_1207, connection lost
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception exc)
            {
                LocksmithLog.ServiceLogger.Error("DatResponseManager.GetTaskFromDB ScheduledTask Unexpected Error:- " + exc.ToString());
                throw;
            }
        }

        /// <summary>
        /// The device is saved twice: once with the new status, so the summary recomputation reads
        /// it, and again after the recommendation statuses change. A device that cannot be found is
        /// logged and skipped, and only database connection or full errors propagate.
        /// </summary>
        protected internal void SetDeviceConnectivityStatus(DataObjects.Device device, ConnectivityStatus connectivityStatus)
        {
            DeviceAssessmentSummary das = new DeviceAssessmentSummary();
            try
            {
                device.ConnectivityStatus = connectivityStatus;
                device.Save();

                // calculate individual recommendations that failed and individual solutions assessment statuses for the device -- need to do so for discovery only devices too
                das.UpdateRecommendationAssessmentStatusForDevice(device);

                device.Save();
                return;
            }
            //for Eap_1207, connection lost
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                throw;
            }
            catch (ExceptionNotFound)
            {
                LocksmithLog.ServiceLogger.Error("ResponseManager.SetDeviceConnectivityStatus - device not found - skipping: " + device.ID);
                return;

            }
            catch (Exception exc)
            {
                LocksmithLog.ServiceLogger.Error("ResponseManager.SetDeviceConnectivityStatus - unexpected Error finding device skipping: " + device.ID + "  " + exc.ToString());
                return;
            }
        }
        #endregion
    }
}
