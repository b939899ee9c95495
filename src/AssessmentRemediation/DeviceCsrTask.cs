/*
 * Runs one pass of a device CSR collection task. After shutdown, database and license checks, a
 * parent task may split the work into worker tasks and stop. A worker task builds a CSR device
 * item from its first remaining device and submits one request covering all its remaining devices.
 * It then hands the responses to a response manager together with this task. Every exit, whether
 * normal, early or by exception, goes through the finally block, which unregisters the task with
 * the status and message chosen along the way.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Security.Cryptography.X509Certificates;

using EapDeviceLib;

using TaskManager;
using Common;

using DataObjects;
using LocksmithCore;

using EapXmlRepository;

using McoTranslation.Message;
using PolicyFramework;

using LocksmithBusinessLogic;
using Properties = LocksmithBusinessLogic.Properties;

namespace AssessmentRemediation
{
    class DeviceCsrTask : Task
    {
        #region constructors

        /// <summary>
        /// Attach to an existing Task base to manage 
        /// </summary>
        /// <param name="taskBase"></param>
        public DeviceCsrTask(TaskBase taskBase) :
            base(taskBase)
        {
        }

        #endregion

        /// <summary>
        /// This overload ignores its state object and runs the parameterless version, so the task
        /// can be started by a callback that passes one.
        /// </summary>
        internal override void ExecuteTask(object o)
        {
            ExecuteTask();
        }

        /// <summary>
        /// Device Csr Collection and autoassignment task.  One task.recommendation per device
        /// </summary>
        internal override void ExecuteTask()
        {
            // shutdownMsg is cleared first because the finally block always reports it;
            // finalTaskStatus is not reset here, so an early return reports whatever status it
            // already holds.
            bool hasWorkerTasks = false;
            shutdownMsg = String.Empty;
            Policy policy = null;

            LocksmithLog.ServiceLogger.Debug("DeviceCsrTask - ExecuteTask Started:  " + TaskBase.Name +
                                             " job: " + TaskBase.TaskJob + " processing step: " + TaskBase.TaskProcessingStep +
                                             " for task dbID: " + TaskBase.ID.ToString());

            Guid requestUId;
            AssessmentParser parser;
            DeviceItem csrDeviceItem;
            AssessmentResults assessmentResults;
            DeviceCsrMcoResponseMgr dcrMgr;
            DeviceCsrMcoRequest devRequest;

            try
            {
                // A return inside the try still runs the finally block, so even this early exit
                // unregisters the task.
                if (ShutDown()) return;

                // The task stops quietly when it should not run or the database is not usable; no
                // error status is set on this path.
                if (!ProcessTask() || !DatabaseStatus())
                    return;

                // An ExceptionLicenses thrown from here or later is handled below by recording a
                // license error and calling UpdateStatusNotEnoughLicenses.
                ValidateLicenses();

                // If this run spawned worker tasks, the parent stops here and the workers do the
                // device work; only a task without workers continues past this point.
                if (!OptimizeNumberOfTasksAndSetupCheckPointRestart(out hasWorkerTasks))
                    return;

                if (hasWorkerTasks)
                {
                    LocksmithLog.ServiceLogger.Debug(" Parent task stopping, created workers: " + taskBase.Name);
                    return;
                }
                LocksmithLog.ServiceLogger.Debug(" worker task: " + taskBase.Name + "  remaining # devices to process: " +
                                                 taskBase.DevicesRemaining.Count);

                // From here the task acts as a worker: it registers before any device
                // communication and is unregistered in the finally block on every exit.
                UpdateWorkerTaskState();

                RegisterTask();

                // The policy from the task's query filter drives the parser, and through it the
                // CSR device item built from the first remaining device.
                policy = GetPolicyFromTasksQueryFilter(false);
                parser = new AssessmentParser(policy);
                csrDeviceItem = GetCsrDeviceItem(parser);

                //Get assessment recomendations for device
                assessmentResults = new AssessmentResults(GetRecommendationsToProcess());
                // The response manager holds the assessment results, the policy and the CSR item;
                // its McoEvents are passed into the request below so that responses reach it.
                dcrMgr = new DeviceCsrMcoResponseMgr(assessmentResults, policy, csrDeviceItem);
                // One request covers every device still in DevicesRemaining, although the CSR item
                // was built from only the first of them.
                devRequest = new DeviceCsrMcoRequest(taskBase.DevicesRemaining, csrDeviceItem, parser);

                // This is the last shutdown check before the request is submitted.
                if (ShutDown()) return;

                // SubmitRequest returns an id, which is used after processing to clear the client
                // data kept for this request.
                requestUId = devRequest.SubmitRequest(dcrMgr.McoEvents);

                // The manager consumes the responses with access to both this task and the request
                // that produced them.
                dcrMgr.ProcessMcoResponses(this, devRequest);

                // This runs only after the responses are processed; an exception earlier in the
                // try skips it.
                EapDeviceManager.Instance.ClearRequestedClientData(requestUId);

                // If a shutdown was requested during processing, finalTaskStatus and the empty
                // message stay unchanged, so the task is not reported as completed.
                if (!ShutDown())
                {
                    shutdownMsg = string.Format(Properties.Resources.TaskFinishedTalkingWithPrinters);
                    finalTaskStatus = TaskStatus.TaskCompleteNoErrors;
                }

                LocksmithLog.ServiceLogger.Debug("DeviceCsrTask - ExecuteTask Ended:  " + taskBase.Name +
                                                 " job: " + taskBase.TaskJob + " for task: " + taskBase.ID.ToString());
            }
            catch (LocksmithCore.ExceptionDatabaseConnection)
            {
                // Each catch sets finalTaskStatus and shutdownMsg for the finally block to report.
                // Clauses are tried in order, so the Exception clause at the end gets only what no
                // specific clause matched.
                finalTaskStatus = TaskStatus.TaskErrorDatabaseConnection;
                ProcessTaskError(string.Format(Properties.Resources.DatabaseConnectiveError), TaskStatus.TaskErrorDatabaseConnection);

                shutdownMsg = string.Format(Properties.Resources.DatabaseConnectiveError);
                LocksmithLog.ServiceLogger.Error("DeviceCsrTask: " + shutdownMsg);
                // Connection, full-database, database-fault, EAP and unexpected errors also go to
                // the Windows event log; the other cases reach only the service log.
                System.Diagnostics.EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
                // Only a connection failure flags a critical database error on the shared business
                // logic manager.
                BizLogicMgr.Instance.HasCriticalDBError = true; 
            }
            catch (LocksmithCore.ExceptionDatabaseFull)
            {
                finalTaskStatus = TaskStatus.TaskErrorDatabaseFull;
                ProcessTaskError(string.Format(Properties.Resources.DatabaseErrorFull), TaskStatus.TaskErrorDatabaseFull);

                shutdownMsg = string.Format(Properties.Resources.DatabaseErrorFull);
                LocksmithLog.ServiceLogger.Error("DeviceCsrTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            catch (LocksmithCore.ExceptionDatabase es)
            {
                finalTaskStatus = TaskStatus.TaskErrorDBFault;
                // The exception's full text is embedded in both the task error and the logged
                // message.
                ProcessTaskError(string.Format(Properties.Resources.DatabaseError, es.ToString()), TaskStatus.TaskErrorDBFault);

                shutdownMsg = string.Format(Properties.Resources.DatabaseError, es.ToString());
                LocksmithLog.ServiceLogger.Error("DeviceCsrTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            catch (EapException eape)
            {
                finalTaskStatus = TaskStatus.TaskCompleteWithErrorEap;
                // The task error gets only eape.Message, while the logged message carries the full
                // eape.ToString().
                ProcessTaskError(string.Format(Properties.Resources.TaskEAPProcessingError, eape.Message), TaskStatus.TaskCompleteWithErrorEap);

                shutdownMsg = string.Format(Properties.Resources.TaskEAPProcessingError, eape.ToString());
                LocksmithLog.ServiceLogger.Error("DeviceCsrTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            catch (LocksmithCore.ExceptionNoDevicesFound)
            {
                // GetCsrDeviceItem also throws this when the first remaining device has no valid
                // id or record; the case is logged at debug level, not as an error.
                finalTaskStatus = TaskStatus.TaskCompleteWithErrorNoDevices;
                ProcessTaskError(string.Format(Properties.Resources.TaskInvalidFilterNoDevices), TaskStatus.TaskCompleteWithErrorNoDevices);

                shutdownMsg = string.Format(Properties.Resources.TaskInvalidFilterNoDevices);
                LocksmithLog.ServiceLogger.Debug("DeviceCsrTask: " + shutdownMsg);
            }
            catch (LocksmithCore.ExceptionInvalidPolicy ep)
            {
                finalTaskStatus = TaskStatus.TaskCompleteWithErrorInvalidPolicy;
                ProcessTaskError(string.Format(Properties.Resources.TaskInvalidPolicy), TaskStatus.TaskCompleteWithErrorInvalidPolicy);

                // For invalid policy, licenses and recommendations, the exception message is
                // appended to the resource text.
                shutdownMsg = string.Format(Properties.Resources.TaskInvalidPolicy) + ep.Message;
                LocksmithLog.ServiceLogger.Warn("DeviceCsrTask: " + shutdownMsg);
            }
            catch (LocksmithCore.ExceptionLicenses elicense)
            {
                finalTaskStatus = TaskStatus.TaskCompleteWithErrorLicense;
                ProcessTaskError(string.Format(Properties.Resources.TaskLicenseError), TaskStatus.TaskCompleteWithErrorLicense);

                shutdownMsg = string.Format(Properties.Resources.TaskLicenseError) + elicense.Message;
                LocksmithLog.ServiceLogger.Warn("DeviceCsrTask: " + shutdownMsg);
                LicenseMgr.Instance.UpdateStatusNotEnoughLicenses();
            }
            catch (LocksmithCore.ExceptionNoValidRecommendations ei)
            {
                finalTaskStatus = TaskStatus.TaskCompleteWithErrorNoRecommendations;
                ProcessTaskError(string.Format(Properties.Resources.TaskNoValidRecommendations), TaskStatus.TaskCompleteWithErrorNoRecommendations);

                shutdownMsg = string.Format(Properties.Resources.TaskNoValidRecommendations) + ei.Message;
                LocksmithLog.ServiceLogger.Warn("DeviceCsrTask: " + shutdownMsg);
            }
            catch (LocksmithCore.ExceptionCertificateProcessing ecp)
            {
                // Certificate processing failures share the EAP completion status but get their
                // own message; the exception text goes only to the service log.
                finalTaskStatus = TaskStatus.TaskCompleteWithErrorEap;
                ProcessTaskError(string.Format(Properties.Resources.TaskCertificateProcessingError), TaskStatus.TaskCompleteWithErrorEap);

                shutdownMsg = string.Format(Properties.Resources.TaskCertificateProcessingError);
                LocksmithLog.ServiceLogger.Warn("DeviceCsrTask: " + ecp.Message);

            }
            catch (Exception e)
            {
                // Any other exception is reported as a generic internal error with EAP status and
                // the full exception logged; this includes First() on an empty DevicesRemaining.
                finalTaskStatus = TaskStatus.TaskCompleteWithErrorEap;
                ProcessTaskError(string.Format(Properties.Resources.TaskError, Properties.Resources.InternalError), TaskStatus.TaskCompleteWithErrorEap);

                shutdownMsg = string.Format(Properties.Resources.TaskError, Properties.Resources.InternalError);
                LocksmithLog.ServiceLogger.Error("DeviceCsrTask: " + e.ToString());
                System.Diagnostics.EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", shutdownMsg, EventLogEntryType.Error);
            }
            finally
            {
                // Unregistration runs on every exit. A failure inside it is logged and swallowed
                // so it cannot escape after the error handling above.
                try
                {
                    UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
                }
                catch (Exception e)
                {
                    LocksmithLog.ServiceLogger.Error("DeviceCsrTask.ExecuteTask - UnregisterAndSetTaskMsg Unexpected Exception: " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Uses the first key of DevicesRemaining; an empty dictionary makes First() throw
        /// InvalidOperationException.
        /// </summary>
        private DeviceItem GetCsrDeviceItem(AssessmentParser assessmentParser)
        {
            Device device = null;
            Guid deviceId = Guid.Empty;

            // The looked-up value is the device's Guid; a Guid.Empty value is treated as meaning
            // there is no valid device.
            taskBase.DevicesRemaining.TryGetValue(taskBase.DevicesRemaining.Keys.First(), out deviceId);
            if (deviceId == Guid.Empty)
            {
                Common.LocksmithLog.ServiceLogger.Error("Got a Guid.Empty from taskBase.DevicesRemaining which means " + 
                    "that there was not a valid device ID");
                throw new LocksmithCore.ExceptionNoDevicesFound("Got a Guid.Empty from taskBase.DevicesRemaining");
            }
            // The Guid is resolved to a Device record; a missing record throws the same no-devices
            // exception, which ExecuteTask reports as TaskCompleteWithErrorNoDevices.
            device = (Device)BaseDataObjects.Get(deviceId, typeof(Device));
            if (device == null)
            {
                string msg = "Device ID " + deviceId + " not found"; 
                Common.LocksmithLog.ServiceLogger.Error(msg);
                throw new LocksmithCore.ExceptionNoDevicesFound(msg);
            }
            assessmentParser.CreateCsrItem(device);
            // The parser turns the loaded Device into the DeviceItem that the request and the
            // response manager use.
            return assessmentParser.CreateCsrItem(device);
        }

     }
}
