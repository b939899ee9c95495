/*
 * Shared base for scheduled device tasks: subclasses implement ExecuteTask and call these helpers
 * to check shutdown, database and task-activity conditions, validate licenses, load the policy and
 * recommendations, register with the task manager and clean up.
 * OptimizeNumberOfTasksAndSetupCheckPointRestart is the expansion step. It picks the devices from
 * the task's query filter and resolves host names. It then either keeps the devices on the task
 * itself or splits them into named worker child tasks under a parent record. While devices are
 * processed, UpdateAndSaveRemainingDevices removes completed devices from the stored
 * remaining-device list in batches. ShouldLogStatus rate-limits pushes of workerTaskState to the
 * schedule manager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Net;
using System.Net.Mail;
using System.ServiceModel;

using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic.Properties;
using EapDeviceLib;
using LocksmithBusinessLogic;
using LocksmithCore;
using PolicyFramework;

namespace TaskManager
{
	/// <summary>
	/// One instance wraps one taskBase. Every status write goes through its scheduleTaskManager,
	/// and RegisterTask, UnRegisterTask and UpdateTaskStatus all use the same workerTaskState
	/// object.
	/// </summary>
	abstract class Task
	{
        /// <summary>
        /// Length kept free at the end of a task name for the ".prefix.number" suffix added by
        /// UpdateTaskName. Names of 68 or more characters are cut to 80 - 12 = 68 before the suffix
        /// is added.
        /// </summary>
        private const int NUM_CHARS_STRIP_OFF_FOR_TASK_CHUNKING = 12;  // used in the CreateWorkerTask function, when re-naming chunked child tasks
        /// <summary>
        /// Upper bound for worker task names. With a 3-letter prefix, two periods and a number of
        /// up to seven digits, a truncated 68-character base stays within it.
        /// </summary>
        private const int TASK_NAME_MAX_LEN = 80;

		//Private Fields
		private int intervalInSecondsToUpdateParentTaskStatus = 10; //parent task status updates are limited to one update per this # of seconds
		private TaskInfo taskInfo;
		private Dictionary<int, string> randomIpAddress = new Dictionary<int, string> ();
		/// <summary>
		/// Checkpoint buffer of device addresses whose result has arrived but which are not yet
		/// removed from the stored remaining-device list. Key and value are both the address. Its
		/// capacity equals the flush threshold, and it is flushed as soon as it reaches that size.
		/// </summary>
		private Dictionary<string, string> ipAddressesForCheckPoint = new Dictionary<string, string>(DataConstants.numberDevicesInEAPTaskCheckpointInterval);
		/// <summary>
		/// Set by RegisterTask and cleared by UnRegisterTask, so a task registers at most once and
		/// unregistration acts only after registration.
		/// </summary>
		private bool hasTaskRegistered = false;

		//Protected Internal Fields
		protected internal TaskStatus finalTaskStatus = TaskStatus.Unknown;
		/// <summary>
		/// Set by ShutDown, DatabaseStatus, ProcessTask and the no-valid-device path of
		/// OptimizeNumberOfTasksAndSetupCheckPointRestart when processing should stop.
		/// </summary>
		protected internal string shutdownMsg = null;
		protected internal TaskBase taskBase;
		//Internal Fields
		internal ScheduleTaskManager scheduleTaskManager = new ScheduleTaskManager();
		internal WorkerTaskState workerTaskState = new WorkerTaskState();
		/// <summary>
		/// DateTime.MaxValue marks that no status push has happened yet. ShouldLogStatus treats it
		/// as the first call and then stores the real time.
		/// </summary>
		internal DateTime lastTimeLoggingStatus = DateTime.MaxValue; // logic to write to ParentTask status only at most every intervalInSecondsToUpdateParentTaskStatus

		//Constructors
		protected internal Task(TaskBase taskBase)
		{
			this.taskBase = taskBase;
		}

		protected internal TaskBase TaskBase
		{
			get { return this.taskBase; }
		}

		//Internal Methods
		internal abstract void ExecuteTask(Object o);
		internal abstract void ExecuteTask();

        /// <summary>
        /// A child task with a non-empty parent name reports change records under the parent's
        /// name, so every chunk of one split job shares it. A task without a parent, or one whose
        /// parent name is empty, uses its own name.
        /// </summary>
        internal string GetChangeRecordTaskName()
        {
            if (taskBase.HasParent())
            {
                if (!string.IsNullOrEmpty(taskBase.ParentName))
                {
                    return taskBase.ParentName;
                }
            }
            return taskBase.Name;
        }

		/// <summary>
		/// Writes the message against this task's ID through the schedule manager.
		/// </summary>
		internal void SetTaskMsg(string msg)
		{
			scheduleTaskManager.LogMsgToScheduledTaskMgr(msg, taskBase.ID);
		}

        /// <summary>
        /// A report-only server configuration, or a single-client assessment or single-client
        /// certificate acquisition job, forbids remediation outright. Otherwise only
        /// ClientAssessment, ClientAssessmentAndRemediation and
        /// SingleClientAssessmentAndRemediation allow it, so for example a ClientRemediation job
        /// returns false here.
        /// </summary>
        internal bool AllowRemediation()
        {
            if (BizLogicMgr.Instance.ServerConfig.IsReportOnly() ||
                taskBase.TaskJob == Common.TaskJob.SingleClientAssessment ||
                taskBase.TaskJob == Common.TaskJob.SingleClientCertificateAcquisition)
            {
                return false;
            }
            else
            {
                return (taskBase.TaskJob == Common.TaskJob.ClientAssessment || taskBase.TaskJob == Common.TaskJob.ClientAssessmentAndRemediation || taskBase.TaskJob == Common.TaskJob.SingleClientAssessmentAndRemediation);
            }
        }

        /// <summary>
        /// Maps the current job to the job used for the remediation step. The two single-client
        /// jobs checked below give SingleClientRemediation, and every other job gives
        /// ClientRemediation.
        /// </summary>
        internal Common.TaskJob GetTaskJobForRemediation()
        {
            if (taskBase.TaskJob == Common.TaskJob.SingleClientAssessmentAndRemediation || taskBase.TaskJob == Common.TaskJob.SingleClientCertificateRemediation)
            {
                return Common.TaskJob.SingleClientRemediation;
            }
            else if (taskBase.TaskJob == Common.TaskJob.ClientAssessmentAndRemediation)
            {
                return Common.TaskJob.ClientRemediation;
            }
            return Common.TaskJob.ClientRemediation;
        }

        /// <summary>
        /// Same split as GetTaskJobForRemediation but for certificate remediation: the two
        /// single-client jobs give the single-client certificate job, and all others give the bulk
        /// one.
        /// </summary>
        internal Common.TaskJob GetTaskJobForCertificate()
        {
            if (taskBase.TaskJob == Common.TaskJob.SingleClientAssessmentAndRemediation || taskBase.TaskJob == Common.TaskJob.SingleClientCertificateRemediation)
            {
                return Common.TaskJob.SingleClientCertificateRemediation;
            }
            else
            {
                return Common.TaskJob.ClientCertificateRemediation;
            }
        }

        /// <summary>
        /// Only SingleClientAssessmentAndRemediation maps to the single-client device-certificate
        /// job. SingleClientCertificateRemediation, unlike in the two methods above, maps to the
        /// bulk one.
        /// </summary>
        internal Common.TaskJob GetTaskJobForDeviceCsr()
        {
            if (taskBase.TaskJob == Common.TaskJob.SingleClientAssessmentAndRemediation)
            {
                return Common.TaskJob.SingleClientDeviceCertificateRemediation;
            }
            return Common.TaskJob.ClientDeviceCertificateRemediation;
        }
		/// <summary>
		/// Called per device response. Success and the two failure codes all count as finished
		/// because the device answered; any other code leaves the device remaining. Once the buffer
		/// holds numberDevicesInEAPTaskCheckpointInterval addresses, they are removed together from
		/// storage and from taskBase. For example, with a threshold of 50, the 50th distinct
		/// address triggers one save and the buffer starts empty again. Addresses still buffered
		/// below the threshold are not saved by this method.
		/// </summary>
		internal void UpdateAndSaveRemainingDevices(McoTranslation.Message.McoDeviceRequest request, McoTranslation.Message.McoDeviceResponse response)
		{
            try
            {
                String iPAddress = request.DeviceAddress;
                LocksmithLog.ServiceLogger.Debug("Task - " + taskBase.Name  + " UpdateAndSaveRemainingDevices for device: " + iPAddress);
                // save all devices since communication was successful with device
                if (response.DeviceResultCode == DeviceResultCode.Success ||
                    response.DeviceResultCode == DeviceResultCode.FailedServer ||
                    response.DeviceResultCode == DeviceResultCode.FailedClient)
                {
                    // A device answering twice is buffered once, so the threshold counts distinct
                    // addresses.
                    if (!ipAddressesForCheckPoint.ContainsKey(iPAddress))
                    {
                        ipAddressesForCheckPoint.Add(iPAddress, iPAddress);
                    }

                    if (ipAddressesForCheckPoint.Count >= DataConstants.numberDevicesInEAPTaskCheckpointInterval)
                    {
                        // Storage is updated before memory. If the save throws, the in-memory list
                        // and the buffer are left unchanged.
                        scheduleTaskManager.RemoveDevicesRemainingOnTaskAndSave(ipAddressesForCheckPoint, taskBase.ID);
                        foreach (KeyValuePair<string, string> deviceCompleted in ipAddressesForCheckPoint)
                        {
                            taskBase.RemoveDeviceFromDevicesRemaining(deviceCompleted.Key);
                        }
                        ipAddressesForCheckPoint.Clear();
                    }
                }
            }
            catch (ExceptionDatabaseConnection)
            {
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("Task - UpdateAndSaveRemainingDevices unexpected error: " + e.ToString());
            }
        }

		/// <summary>
		/// Rate limiter for status pushes. The first call sleeps, records the time and returns
		/// true. Later calls return true, and restart the clock, only when at least the interval
		/// has passed since the last true result. With 10 seconds, a call 4 seconds later is
		/// refused and one 11 seconds later is allowed.
		/// </summary>
		private bool ShouldLogStatus()
		{
			bool shouldLog = false;
			
			if (!lastTimeLoggingStatus.Equals(DateTime.MaxValue))
			{
				DateTime dateTimeNow = DateTime.Now;
				TimeSpan diffTimeSpan = dateTimeNow - lastTimeLoggingStatus;
				TimeSpan intervalTimeSpan = new TimeSpan(0, 0, intervalInSecondsToUpdateParentTaskStatus);
                
				// TimeSpan.Compare returns 0 or 1 when the elapsed time is equal to or longer than
				// the interval, so exactly 10 seconds counts as due.
				if (0 <= TimeSpan.Compare(diffTimeSpan, intervalTimeSpan))
				{
					lastTimeLoggingStatus = DateTime.Now;
					shouldLog = true;
				}
			}
			else
			{
				// Next excludes its upper bound, so the first-call delay is 0 to 999 milliseconds
				// and blocks the calling thread.
				Random randNum = new Random ();
				int sleepTime = randNum.Next (0, 1000);  // workerTasks start to run at the same time, so we are adding a random sleep before the first logging of a worker

				Thread.Sleep (sleepTime);
					
				lastTimeLoggingStatus = DateTime.Now;
				shouldLog = true;
			}

			return shouldLog;
		}

		/// <summary>
		/// Returns taskBase.Shutdown, first recording the shutdown message when it is set. The
		/// method itself stops nothing.
		/// </summary>
		protected internal bool ShutDown()
		{
			//Check for Shutdown condition
			if (taskBase.Shutdown)
			{
				LocksmithLog.ServiceLogger.Debug("Task - Shutdown before registration " + taskBase.Name);
                this.shutdownMsg = string.Format(Resources.TaskShutdown);
				this.finalTaskStatus = Common.TaskStatus.Running;
			}

			//return true to shutdown
			return taskBase.Shutdown;
		}

		/// <summary>
		/// The client data for this EAP request is released first, then a final status push is
		/// attempted, which the rate limiter may skip. After that the remaining-device list is
		/// cleared in storage and then in memory, along with the recommendation-to-EAP mapping.
		/// </summary>
		protected internal void Cleanup(Guid eapRequestId)
		{
			EapDeviceManager.Instance.ClearRequestedClientData(eapRequestId);
			
			this.UpdateTaskStatus();
			// Do post task clean up
			scheduleTaskManager.ClearDevicesRemainingOnTaskAndSave(taskBase.ID);  // clean up remaining devices for represented task
			this.taskBase.ClearDevicesRemaining();  // clean up the in memory representation of device remaining for represented task
            this.taskBase.ClearRecommendationsToEapID();
		}

		/// <summary>
		/// Pushes workerTaskState only when ShouldLogStatus allows it, then calls
		/// ResetCounterAfterParentUpdate on it. Refused calls leave the state untouched.
		/// </summary>
		private void UpdateTaskStatus()
		{
			if (ShouldLogStatus())
			{
				scheduleTaskManager.UpdateTaskWorkRemainingStatus(workerTaskState);
				workerTaskState.ResetCounterAfterParentUpdate();
			}
		}

		/// <summary>
		/// Returns false, with the database error text as shutdown message, when the business logic
		/// manager reports a critical database error or a server configuration that failed to
		/// initialize.
		/// </summary>
		protected internal bool DatabaseStatus()
		{
			if ((BizLogicMgr.Instance.HasCriticalDBError) || (!BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized))
			{
				LocksmithLog.ServiceLogger.Error("Task Has Critical DB Error OR ServerConfig was not succesfully initialized - shutting down ");
				this.shutdownMsg = string.Format(Resources.DatabaseConnectiveError);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Jobs excluded by the condition below skip the check and always proceed. For other jobs,
		/// the task must exist in storage with State.Active, and if it has a parent, the parent
		/// must exist and be active too; otherwise the shutdown message is set and false is
		/// returned. For example, an active worker whose parent was deactivated stops here.
		/// </summary>
		protected internal bool ProcessTask()
		{
			bool shouldProcess = true;

            if (taskBase.TaskJob != Common.TaskJob.ClientDeviceCertificateAcquisition && taskBase.TaskJob != Common.TaskJob.SingleClientRemediation && taskBase.TaskJob != Common.TaskJob.SingleClientAssessmentAndRemediation && taskBase.TaskJob != Common.TaskJob.SingleClientCertificateRemediation)
			{
				ScheduledTask task = BaseDataObjects.Get(taskBase.ID, typeof(ScheduledTask)) as ScheduledTask;
				if ((task != null) && (task.State == State.Active))
				{
					if (task.ParentID != Guid.Empty)
					{
						ScheduledTask parent = BaseDataObjects.Get(task.ParentID, typeof(ScheduledTask)) as ScheduledTask;
						if ((parent == null) || (parent.State != State.Active))
						{
							shouldProcess = false;
						}
					}
				}
				else
				{
					shouldProcess = false;
				}
			}

			if (shouldProcess == false)
			{
                this.shutdownMsg = string.Format(Resources.TaskShutdown);
				LocksmithLog.ServiceLogger.Debug("Task - DoWork Shutdown  before registration because the task or its parent is not in an active state. " + taskBase.Name);
			}

			return shouldProcess;
		}

		/// <summary>
		/// taskInfo is set only here, and UnRegisterTask does nothing while it is null, so a task
		/// that skips this call is not unregistered by this class.
		/// </summary>
		protected internal void UpdateWorkerTaskState()
		{
			this.taskInfo = new TaskInfo(taskBase.Name, Thread.CurrentThread, taskBase);

			workerTaskState.NumDevices = taskBase.DevicesRemaining.Count;
			workerTaskState.TaskInfo = taskInfo;
			workerTaskState.ParentID = taskBase.ParentID;

			// Debug Logging
			LocksmithLog.ServiceLogger.Debug("Task: " + taskBase.Name + "  workerTaskState: " + workerTaskState.DebugString ());
		}

		/// <summary>
		/// Expansion step. Every path that returns true marks the task TaskExpanded, so later runs
		/// and the created workers take the early return. isParentTask is true only on the two
		/// paths that create worker tasks. The method returns false only when host-name resolution
		/// leaves no devices; no devices at all, or only unlicensed ones, throw instead.
		/// </summary>
		protected internal bool OptimizeNumberOfTasksAndSetupCheckPointRestart(out bool isParentTask)
		{
			Dictionary<Guid, Guid> dictParentTaskAndDeviceMap = new Dictionary<Guid, Guid>();
			EAPScheduledTask originalEAPTask = new EAPScheduledTask (taskBase);
			EAPScheduledTask newTask;
			int workerTaskNum = 0;
			isParentTask = false;
			IList<DeviceSummary> devicesToProcess = null;
			IList<DeviceSummary> devicesMissingRequiredLicense = null;
			String taskNamePrefixRandom = this.CreateRandomTaskPrefix (3, true);  // first 3 characters are random letters to help identify which chunks belong together

			// Don't do optimization business from the perspective of the newly instantiated child task that was already optimized
			if (taskBase.TaskProcessingStep == TaskProcessingStep.TaskExpanded)
			{
				LocksmithLog.ServiceLogger.Debug ("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart - already expanded returning - " + taskBase.Name + "  type: " + taskBase.TaskType.ToString() + "  ProcessingStep: " + taskBase.TaskProcessingStep.ToString());
				return true;
			}

            // Discovery and device-certificate acquisition are not split by device. The parent
            // gets exactly one worker named "<name>.<prefix>.0" and is marked running and
            // expanded, while a worker of these jobs returns at once.
            if (taskBase.TaskJob == Common.TaskJob.DeviceDiscovery || taskBase.TaskJob == Common.TaskJob.DeviceCertificateAcquisition)
			{
                if (taskBase.TaskType == Common.TaskType.Worker)
				{
					return true;
				}

                LocksmithLog.ServiceLogger.Debug("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart Initialized Parent Task Status to running ");
                scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(Common.TaskStatus.Running, taskBase.ID);

				//reset spread as 1 since discovery should just require one task to be created
				isParentTask = true;
				newTask = CreateWorkerTask (originalEAPTask, true);
				newTask.Name = UpdateTaskName (new StringBuilder (newTask.Name), taskNamePrefixRandom, workerTaskNum, TASK_NAME_MAX_LEN);
				workerTaskNum++;
				ScheduleTaskForProcessing (newTask);

                scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(taskBase.ID, Common.TaskProcessingStep.TaskExpanded);
                taskBase.TaskProcessingStep = Common.TaskProcessingStep.TaskExpanded;
                taskBase.Status = Common.TaskStatus.Running;
				LocksmithLog.ServiceLogger.Debug ("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart - Done");

				return true;
			}

			// License filtering applies only to the jobs that NeedsLicenses lists. Unlicensed
			// devices come back in a separate list and are flagged on their stored records before
			// the emptiness checks.
			devicesToProcess = GetDevicesToProcess (NeedsLicenses(), out devicesMissingRequiredLicense);
			LocksmithLog.ServiceLogger.Debug ("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart # devices in device summary: " + devicesToProcess.Count);

			// validate that there are devices to process
			UpdateDevicesMissingRequiredLicenseState (devicesMissingRequiredLicense);

			// Checked before the plain empty case, so a filter matching only unlicensed devices
			// reports a license problem rather than no devices.
			if ((devicesToProcess.Count <= 0) && (devicesMissingRequiredLicense.Count > 0))
			{
				throw new ExceptionNoLicensedDevicesFound();
			}
				
			if (devicesToProcess.Count <= 0)
			{
				throw new ExceptionNoDevicesFound();
			}
				
			LocksmithLog.ServiceLogger.Debug ("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart - " + taskBase.Name + "  starting # devices to process: " + devicesToProcess.Count + "  max # devices in EAP request: " + DataConstants.numberDevicesInEAPRequest);

            // Host names are resolved for every job except these three. Resolution may change a
            // device's IP and drops devices whose resolution failed, so the list can be empty
            // afterwards.
            if (taskBase.TaskJob != Common.TaskJob.ClientDeviceCertificateAcquisition && taskBase.TaskJob != Common.TaskJob.SingleClientRemediation && taskBase.TaskJob != Common.TaskJob.SingleClientAssessmentAndRemediation)
			{
                this.ResolveHostNameToIpAddress(ref devicesToProcess);
                this.UpdateDevicesWithHostNameResolutionResults(ref devicesToProcess);
			}

            // Unlike the earlier empty checks, this one does not throw: it records
            // ErrorNoValidDevices with its message on the task and returns false.
            if (devicesToProcess.Count == 0)
            {
                LocksmithLog.ServiceLogger.Error("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart There are no valid devices to process - skipping ");
                this.shutdownMsg = string.Format(Resources.TaskNoValidDevices);
                this.finalTaskStatus = Common.TaskStatus.ErrorNoValidDevices;
                this.scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(this.finalTaskStatus, this.shutdownMsg, taskBase.ID);
                return false;
            }

            // These remediation and acquisition jobs are not split. Every device is added to this
            // task's own remaining list, and the task itself is marked running and expanded, with
            // isParentTask left false.
            if ((taskBase.TaskJob == Common.TaskJob.ClientCertificateRemediation) ||
                (taskBase.TaskJob == Common.TaskJob.SingleClientCertificateRemediation) ||
                (taskBase.TaskJob == Common.TaskJob.ClientRemediation) ||
                (taskBase.TaskJob == Common.TaskJob.SingleClientRemediation) ||
                (taskBase.TaskJob == Common.TaskJob.ClientDeviceCertificateRemediation) ||
                (taskBase.TaskJob == Common.TaskJob.SingleClientDeviceCertificateRemediation) ||
                (taskBase.TaskJob == Common.TaskJob.ClientCertificateAcquisition) ||
                (taskBase.TaskJob == Common.TaskJob.ClientDeviceCertificateAcquisition) ||
                (taskBase.TaskJob == Common.TaskJob.ClientAssessmentAndRemediation) ||
                (taskBase.TaskJob == Common.TaskJob.SingleClientAssessmentAndRemediation))
            {
                foreach (DeviceSummary device in devicesToProcess)
                {
                    taskBase.AddDeviceToDevicesRemaining(device.IPAddress, device.ID);
                }
                LocksmithLog.ServiceLogger.Debug("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart Initialized Task Status to running - set to expanded and returning ");
                scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(Common.TaskStatus.Running, string.Empty, taskBase.ID, TaskProcessingStep.TaskExpanded);
                taskBase.TaskProcessingStep = Common.TaskProcessingStep.TaskExpanded;
                return true;
            }

			//Create Parent Task
			LocksmithLog.ServiceLogger.Debug ("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart Adding parent for task: " + taskBase.Name);
			// CreateParentTaskState sizes the parent's progress counters from the device count
			// according to the job type.
			scheduleTaskManager.AddParentTask (CreateParentTaskState (devicesToProcess.Count));
			isParentTask = true;
            
			//Updating Parent Task Status to in progress
			LocksmithLog.ServiceLogger.Debug ("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart Initialized Parent Task Status to running ");
            scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(Common.TaskStatus.Running, taskBase.ID);

			//Create worker tasks
			//Create first worker task
			newTask = CreateWorkerTask (originalEAPTask);
			newTask.Name = UpdateTaskName (new StringBuilder (newTask.Name), taskNamePrefixRandom, workerTaskNum, TASK_NAME_MAX_LEN);
			workerTaskNum++;
			int indexDevice = 0;
			foreach (DeviceSummary device in devicesToProcess)
			{
				if (DataConstants.numberDevicesInEAPRequest != 0)
				// zero is a magic internal-use only number for function testing purposes.  0 means don't split into child tasks.
				{
					if (indexDevice >= DataConstants.numberDevicesInEAPRequest)
					{
						ScheduleTaskForProcessing(newTask);
						newTask = CreateWorkerTask (originalEAPTask);
						newTask.Name = UpdateTaskName (new StringBuilder (newTask.Name), taskNamePrefixRandom, workerTaskNum, TASK_NAME_MAX_LEN);
						workerTaskNum++;
						indexDevice = 0;
					}
				}

				// A device ID already in the worker's filter is not added twice, but its address
				// is still added to the remaining list.
				if (!newTask.QueryFilterDevice.DeviceIDs.ContainsKey(device.ID))
				{
					newTask.QueryFilterDevice.AddDevice(device.ID);
				}

				newTask.AddDeviceToDevicesRemaining(device.IPAddress, device.ID);
				indexDevice++;
			}
			// The last, partly filled worker is scheduled here, because the loop schedules a
			// worker only when the next one starts.
			if(indexDevice > 0) ScheduleTaskForProcessing(newTask);

            // Marking the parent TaskExpanded, in storage and in memory, makes a later run take
            // the early return instead of splitting again.
            scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(taskBase.ID, Common.TaskProcessingStep.TaskExpanded);
            taskBase.TaskProcessingStep = Common.TaskProcessingStep.TaskExpanded;
            taskBase.Status = Common.TaskStatus.Running;

			LocksmithLog.ServiceLogger.Debug ("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart - Done");

			return true;
		}

		/// <summary>
		/// Only workers write the final status and message on their own record. Every task then
		/// unregisters, which does nothing unless it was registered.
		/// </summary>
		protected internal void UnregisterAndSetTaskMsg(string msg, bool propagateStatusMsgToParent, Common.TaskStatus finalTaskStatus)
		{
			LocksmithLog.ServiceLogger.Debug("Task - UnregisterAndSetTaskMsg - " + taskBase.Name + " -  with msg: " + msg);
            if (taskBase.TaskType == Common.TaskType.Worker)
			{
				scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr(finalTaskStatus, msg, taskBase.ID);
			}
			UnRegisterTask(msg, propagateStatusMsgToParent, finalTaskStatus);
		}

		/// <summary>
		/// Throws ExceptionLicenses when LicenseMgr reports that the assigned licenses are not
		/// valid; returns normally otherwise.
		/// </summary>
		protected internal void ValidateLicenses()
		{
			// Check to see if we have a valid license for the requested device task
			if (!LicenseMgr.Instance.HasValidLicensesForAssignedDevices())
			{
				LocksmithLog.ServiceLogger.Error("Task.ValidateLicenses - # licenses error (The number of license that have been assigned is greater than the total number of device licenses or License server is not responding)");
				throw new ExceptionLicenses();
			}
		}

        /// <summary>
        /// Any failure while writing the status is logged and swallowed, so the caller's error
        /// handling continues.
        /// </summary>
        protected internal void ProcessTaskError(string errorMsg, Common.TaskStatus newStatus)
		{
			try
			{
				scheduleTaskManager.UpdateTaskStatusToScheduledTaskMgr (newStatus, errorMsg, taskBase.ID);
			}
			catch (Exception e)
			{
				LocksmithLog.ServiceLogger.Error ("EAP.ProcessTaskError unexpected Error - skipping so the error can be logged: " + e.ToString());
			}
		}
		
		/// <summary>
		/// Throws ArgumentException when there is no query filter. Throws ExceptionInvalidPolicy
		/// when the filter has no policy, the lookup fails, or the policy or its device state is
		/// not active. When updatePolicyStatus is true, it first sleeps and afterwards records the
		/// policy's last-used time.
		/// </summary>
		protected internal Policy GetPolicyFromTasksQueryFilter(bool updatePolicyStatus)
		{
			if (taskBase.QueryFilterDevice == null)
			{
				String errorMsg = "Task GetPolicyFromTasksQueryFilter - Invalid Auguments ";
				
				LocksmithLog.ServiceLogger.Error (errorMsg);

				throw new ArgumentException(errorMsg);
			}

            if (taskBase.QueryFilterDevice.IsPolicyRefEmpty())
			{
				String errorMsg = "Task GetPolicyFromTasksQueryFilter - Error cannot find policy ";

				LocksmithLog.ServiceLogger.Error (errorMsg);

				throw new ExceptionInvalidPolicy(errorMsg);
			}

            if (updatePolicyStatus)
            {
                // The delay is 1 to 5000 ms, so tasks started at the same moment reach the policy
                // lookup and the last-used update at different times.
                int randomWaitTimeMilliSeconds = GenerateRandomWaitPeriod(5000);
                Thread.Sleep(randomWaitTimeMilliSeconds);
            }

			PolicyState state;
			Common.State deviceState;
			PolicyVO curPolicyVO;
		
			try
			{
                curPolicyVO = BizLogicMgr.Instance.GetPolicy(taskBase.GetQueryFilterDevice().PolicyRef.PolicyDBRef, false, false, false, string.Empty, string.Empty, out deviceState, out state);
			}
			catch (Exception)
			{
				LocksmithLog.ServiceLogger.Error ("Task GetPolicyFromTasksQueryFilter - unexpected error getting policy, skipping");
				throw new ExceptionInvalidPolicy(string.Empty);
			}

			if ((deviceState != Common.State.Active) || (state != Common.PolicyState.Active))
			{
				LocksmithLog.ServiceLogger.Error("Task GetPolicyFromTasksQueryFilter - Policy is not active/valid, skipping processing and stopping the task");
                throw new ExceptionInvalidPolicy(taskBase.GetQueryFilterDevice().PolicyRef.PolicyName);
			}	

			// Only update the LastUsed field if we are not a report. In addition, we must do this
			// synchronously because the chunked parent tasks could actually collide when calculating
			// the max because they are working off the same database object.
			if (updatePolicyStatus)
			{
				BizLogicMgr.Instance.UpdatePolicyLastUsedTime (curPolicyVO);
			}
	
			return new Policy (curPolicyVO);
		}

		/// <summary>
		/// Loads each recommendation ID from storage. IDs that are not found are skipped, and
		/// database connection and full-database errors propagate. Any other load error aborts with
		/// ExceptionNoValidRecommendations. If nothing is collected, for example because every ID
		/// was missing, the same exception is thrown; a null ID list also throws.
		/// </summary>
		protected internal List<Recommendation> GetRecommendationsToProcess()
		{
			List<Recommendation> lstRecommendations = new List<Recommendation>();
			LocksmithLog.ServiceLogger.Debug ("Task - GetRecommendationsFromTask ");
					
			if (taskBase.RecommendationIDs == null || taskBase.RecommendationIDs.Count < 0)
			{
				String errorMsg = "Task GetRecommendationsFromTask - " + taskBase.Name + " no recommendations ";
				LocksmithLog.ServiceLogger.Error (errorMsg);
				throw new ExceptionNoValidRecommendations(errorMsg);
			}
				
			foreach (Guid recommendationId in taskBase.RecommendationIDs)
			{
				Recommendation curRecommendation;
				try
				{
					try
					{
						curRecommendation = BaseDataObjects.Get (recommendationId, typeof(Recommendation)) as Recommendation;
					}
					catch (ExceptionNotFound)
					{
						//continue with work if we hit an invalid recommendation id 
						continue;
					}
					lstRecommendations.Add(curRecommendation);
				}
				catch (ExceptionDatabaseConnection)
				{
					throw;
				}
				catch (ExceptionDatabaseFull)
				{
					throw;
				}
				catch (Exception e)
				{
					LocksmithLog.ServiceLogger.Error ("Task - GetRecommendationsFromTask - GetRecommendation error: " + e.ToString());
					
					//only in the case of internal resources throwable
					throw new ExceptionNoValidRecommendations();
				}
			}
			
			if (lstRecommendations.Count == 0)
			{
				LocksmithLog.ServiceLogger.Debug("Task - CreateClientSetRequest - No recommendations ");
				throw new ExceptionNoValidRecommendations();
			}

			return lstRecommendations;
		}

		/// <summary>
		/// Registers workerTaskState with a new EAPTaskManager. Repeated calls do nothing until
		/// UnRegisterTask clears the flag.
		/// </summary>
		protected internal void RegisterTask()
		{
			if (!this.hasTaskRegistered)
			{
				LocksmithLog.ServiceLogger.Debug("Task.RegisterTask: " + taskBase.Name);
                
				EAPTaskManager taskManager = new EAPTaskManager();
				taskManager.Register(this.workerTaskState);

				this.hasTaskRegistered = true;
				LocksmithLog.ServiceLogger.Debug("Task.RegisterTask Done: " + taskBase.Name);
			}
		}

		//Private Methods
		private bool NeedsLicenses()
		{
			// Only these four assessment and remediation jobs request license filtering; every
			// other job logs and returns false.
			switch (taskBase.TaskJob)
			{
				case Common.TaskJob.SingleClientAssessment:
				case Common.TaskJob.ClientAssessment:
				case Common.TaskJob.ClientRemediation:
				case Common.TaskJob.ClientCertificateRemediation:
					return true;
			}

			LocksmithLog.ServiceLogger.Debug("Task - no license check needed for task job: " + taskBase.TaskJob.ToString());

			return false;
		}

		/// <summary>
		/// Asks the business logic manager for the devices matching the task's query filter,
		/// passing checkLicenses on. Devices missing a required license come back through the out
		/// list.
		/// </summary>
		private IList<DeviceSummary> GetDevicesToProcess(bool checkLicenses, out IList<DeviceSummary> devicesMissingRequiredLicense)
		{
			IList<DeviceSummary> devicesToProcess = null;

			// Determine the devices of interest
            devicesToProcess = BizLogicMgr.Instance.GetDeviceSummaryList(taskBase.QueryFilterDevice, checkLicenses, out devicesMissingRequiredLicense);
			LocksmithLog.ServiceLogger.Debug ("Task - GetDevicesToProcess - " + taskBase.Name + "  # devices to process: " + devicesToProcess.Count);

			return devicesToProcess;
		}

		/// <summary>
		/// Counters are sized by job. The jobs in the first group set both the assessment and
		/// certificate counts to numDevices, the next groups set only one count, and any unlisted
		/// job counts as assessment. For example, ClientRemediation with 250 devices gives 0, 250
		/// and 0.
		/// </summary>
		private ParentTaskState CreateParentTaskState (int numDevices)
		{
			int assessCount = 0;
			int certCount = 0;
			int discoveryCount = 0;

			switch (taskBase.TaskJob)
			{
				case Common.TaskJob.SingleClientCertificateAcquisition:
				case Common.TaskJob.ClientAssessment:
				case Common.TaskJob.ClientAssessmentAndRemediation:
				case Common.TaskJob.SingleClientAssessmentAndRemediation:
					assessCount = numDevices;
					certCount = numDevices;
					break;
				case Common.TaskJob.SingleClientAssessment:
					assessCount = numDevices;
					break;
				case Common.TaskJob.ClientRemediation:
				case Common.TaskJob.SingleClientRemediation:
				case Common.TaskJob.ClientCertificateAcquisition:
					certCount = numDevices;
					break;
				case Common.TaskJob.DeviceDiscovery:
				case Common.TaskJob.ClientDeviceCertificateAcquisition:
				case Common.TaskJob.SingleClientDeviceCertificateAcquisition:
					discoveryCount = numDevices;
					break;
				default:
					assessCount = numDevices;
					break;
			}
			
			return new ParentTaskState(taskBase.ID, taskBase.TaskJob, assessCount, certCount, discoveryCount, taskBase.Name, TaskStatus.Unknown);		
		}

		/// <summary>
		/// Converts the worker to a scheduled-task value object and creates it through the business
		/// logic manager, passing this task's blocking flag to the new task.
		/// </summary>
		private void ScheduleTaskForProcessing(EAPScheduledTask newTask)
		{
			//Schedule Worker Tasks
			LocksmithLog.ServiceLogger.Debug("Task.OptimizeNumberOfTasksAndSetupCheckPointRestart - Creating another worker task: " + newTask.Name + " containing # devices: " + newTask.QueryFilterDevice.DeviceIDs.Count);

			ScheduledTask scheduledNewTask = newTask as ScheduledTask;
			ScheduledTaskVO scheduledNewTaskVO = VOHelper.CreateScheduledTaskVO (scheduledNewTask);
			BizLogicMgr.Instance.CreateTask(scheduledNewTaskVO, false, true, taskBase.IsTaskBlocking());
		}

		/// <summary>
		/// Copies the original task, resets it for chunking, and links it to the original as a
		/// Worker child already at TaskExpanded, so the worker skips expansion when it runs. The
		/// name is reset to the original's; callers append the suffix afterwards.
		/// </summary>
		protected internal EAPScheduledTask CreateWorkerTask(EAPScheduledTask originalEAPTask, bool copyFlag = false)
		{
			EAPScheduledTask newTask = new EAPScheduledTask(originalEAPTask);
			newTask.ResetForChunking();

			newTask.ParentID = originalEAPTask.ID;
			newTask.Name = originalEAPTask.Name;
			newTask.TaskType =  Common.TaskType.Worker;
            newTask.TaskProcessingStep = TaskProcessingStep.TaskExpanded;

			return newTask;
		}

		/// <summary>
		/// Only devices reporting a host name are resolved; the others keep their stored IP
		/// address.
		/// </summary>
		private void ResolveHostNameToIpAddress(ref IList<DeviceSummary> deviceSummarys)
		{
			foreach (DeviceSummary device in deviceSummarys)
			{
				// Only process if host name and IP address exists
				if (device.HasHostName())
				{
					ResolveHostName(device);
				}
			}
		}

		/// <summary>
		/// Looks the host name up in DNS. If the device's current IP is among the returned
		/// addresses, it is kept. Otherwise the first returned address replaces it and
		/// IpAddressChanged is set; for example, a name that now resolves to two other addresses
		/// takes the first of them. A failed lookup is logged and leaves the device unchanged.
		/// </summary>
		private void ResolveHostName(DeviceSummary deviceSummary)
		{
            LocksmithLog.ServiceLogger.Debug("Task - ResolveHostName trying for: " + deviceSummary.HostName);
			bool resolved = false;
            IPHostEntry hostEntry = null;
			try
			{
                hostEntry = Dns.GetHostEntry(deviceSummary.HostName);
				resolved = true;
			}
			catch (Exception e)
			{
				LocksmithLog.ServiceLogger.Warn("Task - Error trying to ResolveHostName for: " + deviceSummary.HostName + " " + e.ToString());
			}

			if (resolved)
			{
				string address = string.Empty;
				string oAddress = string.Empty;
				bool firstTime = true;
				bool match = false;

				foreach (IPAddress ipAddress in hostEntry.AddressList)
				{
					address = ipAddress.ToString();
					
					// Get the first IP address
					if (firstTime)
					{
						firstTime = false;
						oAddress = address;
					}
					
					// Check for match
					if (deviceSummary.IPAddress.Equals(address))
					{
						match = true;
						break;
					}
				}
				
				// Update IP Address
				if (match == false)
				{
					deviceSummary.IPAddress = oAddress;
					deviceSummary.IpAddressChanged = true;
				}
                LocksmithLog.ServiceLogger.Debug("Task - ResolveHostName for: " + deviceSummary.HostName + " to: " + deviceSummary.IPAddress);
			}
			else
			{
				LocksmithLog.ServiceLogger.Warn("Task - Unable to ResolveHostName for: " + deviceSummary.HostName);
			}
		}

		private void UpdateDevicesWithHostNameResolutionResults(ref IList<DeviceSummary> deviceSummarys)
		{
			// Update device objects of any IP address changes
			List<DeviceSummary> workList = new List<DeviceSummary>(deviceSummarys);
			foreach (DeviceSummary ds in workList)
			{
				Device device = BaseDataObjects.Get(ds.ID, typeof(Device)) as Device;
				// Writes the newly resolved IP to the stored device record.
				if (ds.IpAddressChanged)
				{
                    LocksmithLog.ServiceLogger.Debug("Task.UpdateDevicesWithHostNameResolutionResults - IP address changed for device = [" + ds.HostName + "] old IP = [" + device.IPAddress + "] new IP = [" + ds.IPAddress + "]");
					device.IPAddress = ds.IPAddress;
					device.Save();
				}
				
				// If hostname resolution failed remove the device
				if (ds.HostNameResolutionFailed)
				{
					deviceSummarys.Remove(ds);
				}
				
				// Update device hostnameresolutionfailed status
				if (ds.HostNameResolutionFailed != device.HostnameResolutionFailed)
				{
					device.HostnameResolutionFailed = ds.HostNameResolutionFailed;
					device.Save();
				}
			}
		}

		/// <summary>
		/// Appends ".&lt;prefix&gt;.&lt;taskNum&gt;" to the name. A name shorter than 68 characters
		/// is kept whole, so a 20-character name becomes 20 + 1 + 3 + 1 + 1 = 26 characters for
		/// worker 0. A longer name is first cut to 68 characters, so a 75-character name becomes 74
		/// characters for worker 3. The first branch appends to the passed builder itself.
		/// </summary>
		private String UpdateTaskName(StringBuilder name, String prefix, int taskNum, int maxNameLength)
		{
            StringBuilder newNameBuilder = new StringBuilder();
            string newName = string.Empty;  

            if (name.Length < (maxNameLength - NUM_CHARS_STRIP_OFF_FOR_TASK_CHUNKING))
            {
                newNameBuilder = name.Append (SharedConstants.PeriodChar).Append(prefix).Append(SharedConstants.PeriodChar).Append (Convert.ToString (taskNum));
            }
            else
            {
                string oldName = name.ToString().Substring(0, (TASK_NAME_MAX_LEN - NUM_CHARS_STRIP_OFF_FOR_TASK_CHUNKING));

                newNameBuilder = new StringBuilder (oldName).Append (SharedConstants.PeriodChar).Append(prefix).Append(SharedConstants.PeriodChar).Append (Convert.ToString (taskNum));
            }
            newName = newNameBuilder.ToString();

            return newName;
		}

		/// <summary>
		/// Each character code is 65 plus 26 times a random fraction, floored, giving codes 65 to
		/// 90, the uppercase letters A to Z; lowerCase then lowers the whole string. A new Random
		/// is created on each call.
		/// </summary>
		private String CreateRandomTaskPrefix(int size, bool lowerCase)
		{
			StringBuilder builder = new StringBuilder();
			Random random = new Random();
			char first;

			for (int i = 0; i < size; i++)
			{
				first = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
				builder.Append(first);
			}

			if (lowerCase)
			{
				return builder.ToString().ToLower();
			}

			return builder.ToString();		
		}


		/// <summary>
		/// Sets NotLicensedForAssessmentError on each listed device's stored record. Database
		/// connection and full-database errors stop the loop and propagate. Any other error for one
		/// device is logged, and the remaining devices are still processed.
		/// </summary>
		private void UpdateDevicesMissingRequiredLicenseState(IList<DeviceSummary> devicesMissingRequiredLicense)
		{
			foreach (DeviceSummary ds in devicesMissingRequiredLicense)
			{
				try
				{
					Device device = BaseDataObjects.Get(ds.ID, typeof(Device)) as Device;
					device.NotLicensedForAssessmentError = true;
					device.Save();
					LocksmithLog.ServiceLogger.Debug("Task.UpdateDevicesMissingRequiredLicenseState NotLicensedForAssessmentError set to true: " + ds.IPAddress);
				}
				catch (ExceptionDatabaseConnection)
				{
					throw;
				}
				catch (ExceptionDatabaseFull)
				{
					throw;
				}
				catch (Exception e)
				{
					LocksmithLog.ServiceLogger.Error("Task.UpdateDevicesMissingRequiredLicenseState unexpected exception skipping: " + ds.IPAddress + " " + ds.ID + " " + e.ToString());
				}
			}
		}
			
		/// <summary>
		/// Acts only after RegisterTask has run and UpdateWorkerTaskState has set taskInfo, and
		/// then clears the flag so a second call does nothing. Errors from the task manager are
		/// logged and not rethrown, which leaves the flag set.
		/// </summary>
		private void UnRegisterTask(string msg, bool propagateStatusMsgToParent, Common.TaskStatus finaltaskstatus)
		{
			try
			{
				if ((this.hasTaskRegistered) && (this.taskInfo != null))
				{
					LocksmithLog.ServiceLogger.Debug("Task.UnRegisterTask: " + taskBase.Name);
                    EAPTaskManager taskManager = new EAPTaskManager();
                    taskManager.Unregister(this.workerTaskState, msg, propagateStatusMsgToParent, finaltaskstatus);
					this.hasTaskRegistered = false;
				}
			}
			catch (Exception e)
			{
				LocksmithLog.ServiceLogger.Error("Task unRegister error: " + e.ToString());
			}
        }

        /// <summary>
        /// Returns a delay from 1 to max milliseconds, or 1 when max is zero or negative. The seed
        /// comes from four cryptographic random bytes, and masking the top byte with 0x7f keeps bit
        /// 31 clear so the seed is non-negative. Next excludes its upper bound, hence max + 1: with
        /// max 5000 the result is 1 to 5000.
        /// </summary>
        private int GenerateRandomWaitPeriod(int max)
        {
            int randomWaitPeriodMilliSeconds = 10;
            if (max <= 0)
            {
                return 1;
            }
            // Generate a random seed using CNG
            byte[] randomBytes = new byte[4]; // 32 bits = 4 bytes
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            int seed = ((randomBytes[0] & 0x7f) << 24) | randomBytes[1] << 16 | randomBytes[2] << 8 | randomBytes[3];

            Random r = new Random(seed);
            randomWaitPeriodMilliSeconds = r.Next(1, (max + 1));

            return randomWaitPeriodMilliSeconds;
        }
	}
}
