namespace AssessmentRemediation
{
    using System;
    using System.Linq;

    using Common;
    using DataObjects;
    using EapDeviceLib;
    using LocksmithCore;
    using LocksmithLog = Common.LocksmithLog;
    using LocksmithBusinessLogic.Properties;

    using TaskManager;

    /// <summary>
    /// handles response from a device data operation as found in a protocol policy
    /// </summary>
    internal class VerificationMcoResponseMgr : McoResponseManager
    {

        public VerificationMcoResponseMgr()
        {
        }

        /// <summary>
        /// process the response for a given device
        /// </summary>
        /// <param name="mcoResponse"></param>
        /// <param name="task"></param>
        /// <param name="deviceRequested"></param>
        internal override void ProcessDeviceResponse(McoDatResponse mcoResponse, Task task, Device deviceRequested )
        {
            try
            {
                LocksmithLog.ServiceLogger.Debug("=============== VerificationMcoResponseMgr.ProcessDeviceResponse  Processing Supported Device -  task job: "
                                            + task.TaskBase.TaskJob.ToString());

                //****************************************************************
                //                 UPDATE DEVICE VALUES RETURNED 
                //****************************************************************
                Device deviceFromDb  = this.GetDevice(mcoResponse);
                // A reply that matches no stored device is counted as error or skip, so the task's
                // totals still add up.
                if (deviceFromDb == null)
                {
                    UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                    return;
                }

                //  device has been deleted, skipping
                if (deviceFromDb.State == State.DELETED)
                {
                    LocksmithLog.ServiceLogger.Debug("VerificationMcoResponseMgr.ProcessDeviceResponse   Supported Device deleted skipping: " + deviceFromDb.IPAddress);
                    UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                    return;
                }

                //  check if the responding device is POSTURE enabled, if not update the database
                //  update records to show change and exit 
                if ( ! DetermineDeviceStatusAndUpdate(mcoResponse, deviceFromDb, task))
                {
                    LocksmithLog.ServiceLogger.Debug("Device not supported or cannot access. Skipping processing device: " + deviceFromDb.IPAddress);

                    // fire off new request if we have a new set of credentials to try from the retry list
                    if (deviceFromDb.IsCredentialRetryRequired)
                    {
                        CreateDeviceWorkerTask(task, deviceFromDb);
                    }

                    UpdateTaskCountWithErrorOrSkipDeviceProcessing(task);
                    return;
                }

                // Counted only after the device passes every check above.
                task.workerTaskState.NumDicoveryDevicesCompleted += 1;
                
                //  retained existing credential type of userpass on save if it was already set even if we are using keychain
                if (!deviceFromDb.IsCredentialRetryRequired)
                {
                    // if the device has been authentican with KB data, it should have been assigned a model at this point!
                    // setting credentialtype to user_pass was overriding device.Model with model associated to credentialset.
                    deviceFromDb.Credentialtype = CredentialType.USER_PASS;
                    deviceFromDb.Save();
                }
            }
            catch (LocksmithCore.ExceptionMissingDeviceIdentityInfo)
            {
                string msg = string.Format(Resources.TaskMissingIdentityInfo);  

                LocksmithLog.ServiceLogger.Error("VerificationDatResponseMgr.ProcessDeviceResponse - ExceptionMissingDeviceIdentityInfo: ");
                task.SetTaskMsg(msg);
                // The device is marked as missing components so it shows why it was not processed.
                this.SetDeviceConnectivityStatus(deviceRequested, ConnectivityStatus.MISSING_DEVICE_COMPONENTS);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("VerificationMcoResponseMgr.ProcessDeviceResponse (device supported) - Unexpected exception: " + e.ToString());
            }
        }
    }
}
