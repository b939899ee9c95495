/*
 * Builds one-time scheduled tasks and hands each to CreateTask. The task kinds are remediation,
 * certificate, device CSR, assessment, background and Hdap discovery. Every builder fills a fresh
 * ScheduledTaskVO with parent info, target device IDs, policy reference and recommendation IDs,
 * then attaches a ScheduleVO that is Pending, starts now and runs Once. The test helpers find or
 * create a device by IP, mark it managed and licensed, store credentials, and then run a
 * synchronous assessment through CreateAssessmentTask before reading back the stored
 * recommendations. The certificate readers turn X509 certificates, taken from the machine store or
 * from base64, into CertInfoVO lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using BusinessObjects;
using Common;
using DataObjects;
using EapDeviceLib;
using LocksmithCore;
using LocksmithBusinessLogic.Properties;
using System.Security.Cryptography.X509Certificates;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// This Class contains all the BusinessServices/BuisnessMiddleware
    /// </summary>
    public sealed partial class BizLogicMgr
    {
        /// <summary>
        /// Creates an automatic remediation task
        /// </summary>
        public void CreateRemediationTask(IList<Recommendation> recommendations,
                                            Device device,
                                            bool onlyAutomaticRemediation,
                                            PolicyReferenceVO policyRefVO,
                                            bool isSynchronousProcessing,
                                            Guid parentTaskID,
                                            string parentTaskName,
                                            TaskJob job,
                                            string deviceCredentialType = "")
        {
            // Both recommendations and device are dereferenced here, before the empty check, so
            // neither may be null. The job value is logged through its ToString.
            string logMessage = "BizLogicMgr - CreateRemediationTask - process recommendations for: " + device.ConnectionInfoString() + "  #recs passed in: " + recommendations.Count + " isSynchronous: " + isSynchronousProcessing.ToString() + "  job: " + (job).ToString();
            LocksmithLog.ServiceLogger.Debug(logMessage);

            // An empty list returns before any task object is built, so CreateTask is never
            // reached and no task exists for the device.
            if (recommendations.Count < 1)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - CreateRemediationTask - no recommendations to process, skipping");
                return;
            }

            ScheduledTaskVO taskVO = new ScheduledTaskVO();

            taskVO.TaskJob = job;
            taskVO.ParentID = parentTaskID;
            taskVO.ParentName = parentTaskName;

            // BlockingFlag mirrors isSynchronousProcessing one to one, and the same flag is also
            // passed as the last argument to CreateTask.
            if (isSynchronousProcessing)
            {
                taskVO.BlockingFlag = true;
            }
            else
            {
                taskVO.BlockingFlag = false;
            }

            taskVO.TaskType = TaskType.Immediate;

            // Dictionary.Add throws on an existing key, so both dictionaries are guarded. The
            // trimmed-IP entry is added only when the device ID was newly added.
            if (!taskVO.QueryFilterDeviceVO.DeviceIDs.ContainsKey(device.ID))
            {
                taskVO.QueryFilterDeviceVO.DeviceIDs.Add(device.ID, new DBNodeIdenityVO(device.ID));
                if (!taskVO.DevicesRemaining.ContainsKey(device.IPAddress.Trim()))
                {
                    taskVO.DevicesRemaining.Add(device.IPAddress.Trim(),
                        device.ID);
                }
            }

            // Only the IDs of the recommendations are stored on the task, not the recommendation
            // objects. Duplicate recommendations in the input are added once each, as many times
            // as they occur.
            foreach (Recommendation remediation in recommendations)
            {
                taskVO.RecommendationIDs.Add(remediation.ID);
            }

            taskVO.QueryFilterDeviceVO.PolicyRefVO = policyRefVO;
            taskVO.NextRunDate = DateTime.Now;
            // The resource format receives the untrimmed device IP, and deviceCredentialType is
            // appended afterwards. With the default empty string, the name is just the formatted
            // resource text.
            taskVO.Name = string.Format(Resources.AutoSetTask, device.IPAddress) + deviceCredentialType;

            // Each builder in this class creates the same schedule shape: Pending state, a start
            // time of now, and RepeatCycle.Once.
            ScheduleVO scheduleVO = new ScheduleVO
            {
                State = State.Pending,
                StartTime = DateTime.Now,
                RepeatCycle = RepeatCycle.Once
            };

            taskVO.ScheduleVO = scheduleVO;

            logMessage = "BizLogicMgr - CreateRemediationTask - Created task " + taskVO.Name + "  to process recommendations for: " + device.ConnectionInfoString() + " #recs: " + recommendations.Count;
            LocksmithLog.ServiceLogger.Debug(logMessage);

            // The third argument is fixed at true here. The assessment builder instead passes the
            // negation of isSynchronousProcessing in that position.
            CreateTask(taskVO, false, true, isSynchronousProcessing);
        }

        /// <summary>
        /// This Function creates an immediate assessment task for specified devices.
        /// </summary>
        /// <param name="devices">devices</param>
        public void CreateAssessmentTask(IList<Guid> devices, PolicyReferenceVO policyRefVO, bool isSynchronousProcessing, Guid parentTaskID, string parentTaskName, TaskJob job, string deviceIp)
        {
            // Here devices.Count is the number of IDs passed in, before duplicates are collapsed.
            string logMessage = "BizLogicMgr - CreateAssessment Task for device guids: " + devices.Count + " synch: " + isSynchronousProcessing.ToString() + " persisted: " + (!isSynchronousProcessing).ToString();
            LocksmithLog.ServiceLogger.Debug(logMessage);

            ScheduledTaskVO taskVO = new ScheduledTaskVO();

            taskVO.ParentID = parentTaskID;
            taskVO.TaskJob = job;
            taskVO.ParentName = parentTaskName;
            // Unlike the remediation builders, this one sets TaskProcessingStep to Discovery and
            // leaves TaskType, BlockingFlag and DevicesRemaining at the ScheduledTaskVO defaults.
            taskVO.TaskProcessingStep = TaskProcessingStep.Discovery;

            foreach (Guid deviceId in devices)
            {
                // Repeated GUIDs collapse into one entry. For example, an input of [A, B, A]
                // yields two device IDs on the filter.
                if (!taskVO.QueryFilterDeviceVO.DeviceIDs.ContainsKey(deviceId))
                {
                    taskVO.QueryFilterDeviceVO.DeviceIDs.Add(deviceId, new DBNodeIdenityVO(deviceId));
                }
            }

            taskVO.QueryFilterDeviceVO.PolicyRefVO = policyRefVO;
            taskVO.NextRunDate = DateTime.Now;
            // The task name holds only the single deviceIp string, even when several devices are
            // targeted.
            taskVO.Name = string.Format(Resources.SystemGeneratedAssessmentTaskName, deviceIp);

            ScheduleVO scheduleVO = new ScheduleVO
            {
                State = State.Pending,
                StartTime = DateTime.Now,
                RepeatCycle = RepeatCycle.Once
            };

            taskVO.ScheduleVO = scheduleVO;

            // The third argument flips with the sync flag. With isSynchronousProcessing true the
            // call is CreateTask(task, false, false, true), and with it false the call is
            // CreateTask(task, false, true, false). The log line above labels this negated value
            // as persisted.
            CreateTask(taskVO, false, !isSynchronousProcessing, isSynchronousProcessing);

        }

        /// <summary>
        /// This Function creates an immediate assessment task for specified devices.
        /// </summary>
        /// <param name="devices">devices</param>
        public void CreateAssessmentTask(IList<Device> devices,
            PolicyReferenceVO policyRefVO
            , bool isSynchronousProcessing
            , Guid parentTaskID
            , string parentTaskName
            , TaskJob job)
        {

            // This overload only projects devices to their IDs and logs each one, then delegates
            // to the Guid overload.
            IList<Guid> devicesGuids = new List<Guid>();
            // deviceIp is never assigned from the devices, so the delegated call formats the
            // assessment task name with an empty IP.
            string deviceIp = string.Empty;

            string logMessage = "BizLogicMgr - CreateAssessment Task for devices  synch: " + isSynchronousProcessing.ToString() + " persisted: " + (!isSynchronousProcessing).ToString();
            LocksmithLog.ServiceLogger.Debug(logMessage);

            foreach (Device device in devices)
            {
                LocksmithLog.ServiceLogger.Debug("CreateAssessmentTask adding Device: " + device.ConnectionInfoString());
                devicesGuids.Add(device.ID);
            }

            // Parent ID, name, job and sync flag pass through unchanged, so both overloads produce
            // the same task apart from the name text.
            CreateAssessmentTask(devicesGuids, policyRefVO, isSynchronousProcessing, parentTaskID, parentTaskName, job, deviceIp);
        }

        /// <summary>
        /// Creates an automatic certificate remediation task
        /// </summary>
        public void CreateCertificateTask(IList<Recommendation> recommendations,
                                            Device device,
                                            bool onlyAutomaticRemediation,
                                            PolicyReferenceVO policyRefVO,
                                            bool isSynchronousProcessing,
                                            Guid parentTaskID,
                                            string parentTaskName,
                                            TaskJob job)
        {

            // Unlike the remediation and CSR logs, this message does not include the
            // recommendation count.
            string logMessage = "BizLogicMgr - CreateCertificateTask - process certificate  for: " + device.ConnectionInfoString() + " isSynchronous: " + isSynchronousProcessing.ToString() + "  job: " + (job).ToString();
            LocksmithLog.ServiceLogger.Debug(logMessage);

            // With no recommendations the method returns early, so no certificate task is created.
            if (recommendations.Count < 1)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - CreateCertificateTask - no recommendations to process, skipping");
                return;
            }

            ScheduledTaskVO taskVO = new ScheduledTaskVO();

            taskVO.TaskJob = job;
            taskVO.ParentID = parentTaskID;
            taskVO.ParentName = parentTaskName;

            if (isSynchronousProcessing)
            {
                taskVO.BlockingFlag = true;
            }
            else
            {
                taskVO.BlockingFlag = false;
            }

            taskVO.TaskType = TaskType.Immediate;

            // The device is registered on the query filter by ID and in DevicesRemaining by
            // trimmed IP. This is the same guard pattern as the remediation task.
            if (!taskVO.QueryFilterDeviceVO.DeviceIDs.ContainsKey(device.ID))
            {
                taskVO.QueryFilterDeviceVO.DeviceIDs.Add(device.ID, new DBNodeIdenityVO(device.ID));
                if (!taskVO.DevicesRemaining.ContainsKey(device.IPAddress.Trim()))
                {
                    taskVO.DevicesRemaining.Add(device.IPAddress.Trim(),
                        device.ID);
                }
            }

            foreach (Recommendation remediation in recommendations)
            {
                taskVO.RecommendationIDs.Add(remediation.ID);
            }

            taskVO.QueryFilterDeviceVO.PolicyRefVO = policyRefVO;
            taskVO.NextRunDate = DateTime.Now;
            // The name uses the same AutoSetTask resource as the remediation task, with no suffix
            // appended, so it cannot be told apart from a remediation task by name alone.
            taskVO.Name = string.Format(Resources.AutoSetTask, device.IPAddress);

            ScheduleVO scheduleVO = new ScheduleVO
            {
                State = State.Pending,
                StartTime = DateTime.Now,
                RepeatCycle = RepeatCycle.Once
            };

            taskVO.ScheduleVO = scheduleVO;

            logMessage = "BizLogicMgr - CreateCertificateTask - Created task " + taskVO.Name + "  to process recommendations for: " + device.ConnectionInfoString() + " #recs: " + recommendations.Count;
            LocksmithLog.ServiceLogger.Debug(logMessage);

            // The arguments match CreateRemediationTask, with the last argument taken from the
            // sync flag.
            CreateTask(taskVO, false, true, isSynchronousProcessing);
        }

        /// <summary>
        /// Creates an automatic device CSR task
        /// </summary>
        public void CreateDeviceCsrTask(IList<Recommendation> recommendations,
                                            Device device,
                                            bool onlyAutomaticRemediation,
                                            PolicyReferenceVO policyRefVO,
                                            bool isSynchronousProcessing,
                                            Guid parentTaskID,
                                            string parentTaskName,
                                            TaskJob job)
        {
            string logMessage = "BizLogicMgr - CreateDeviceCsrTask - process recommendations for: " + device.ConnectionInfoString() + "  #recs passed in: " + recommendations.Count + " isSynchronous: " + isSynchronousProcessing.ToString() + "  job: " + (job).ToString();
            LocksmithLog.ServiceLogger.Debug(logMessage);

            // The CSR task follows the same steps as the certificate task: an early return on an
            // empty list, a blocking flag from the sync flag, and an immediate task for one
            // device.
            if (recommendations.Count < 1)
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - CreateDeviceCsrTask - no recommendations to process, skipping");
                return;
            }

            ScheduledTaskVO taskVO = new ScheduledTaskVO();

            taskVO.TaskJob = job;
            taskVO.ParentID = parentTaskID;
            taskVO.ParentName = parentTaskName;

            if (isSynchronousProcessing)
            {
                taskVO.BlockingFlag = true;
            }
            else
            {
                taskVO.BlockingFlag = false;
            }

            taskVO.TaskType = TaskType.Immediate;

            // Only this single device is placed in both the filter and DevicesRemaining.
            if (!taskVO.QueryFilterDeviceVO.DeviceIDs.ContainsKey(device.ID))
            {
                taskVO.QueryFilterDeviceVO.DeviceIDs.Add(device.ID, new DBNodeIdenityVO(device.ID));
                if (!taskVO.DevicesRemaining.ContainsKey(device.IPAddress.Trim()))
                {
                    taskVO.DevicesRemaining.Add(device.IPAddress.Trim(),
                        device.ID);
                }
            }

            foreach (Recommendation remediation in recommendations)
            {
                taskVO.RecommendationIDs.Add(remediation.ID);
            }

            taskVO.QueryFilterDeviceVO.PolicyRefVO = policyRefVO;
            taskVO.NextRunDate = DateTime.Now;
            // The name is built from the same AutoSetTask resource with the untrimmed IP.
            taskVO.Name = string.Format(Resources.AutoSetTask, device.IPAddress);

            ScheduleVO scheduleVO = new ScheduleVO
            {
                State = State.Pending,
                StartTime = DateTime.Now,
                RepeatCycle = RepeatCycle.Once
            };

            taskVO.ScheduleVO = scheduleVO;

            logMessage = "BizLogicMgr - CreateDeviceCsrTask " + taskVO.Name + "  to process recommendations for: " + device.ConnectionInfoString() + " #recs: " + recommendations.Count;
            LocksmithLog.ServiceLogger.Debug(logMessage);

            // CreateTask receives the same flags as the other single-device recommendation tasks.
            CreateTask(taskVO, false, true, isSynchronousProcessing);
        }


        /// <summary>
        /// Builds a task with no devices, policy reference or recommendations. Only the job, the
        /// Discovery step, a resource name and a once-only schedule are set.
        /// </summary>
        public void CreateBackgroundTask(TaskJob job)
        {
            string logMessage = "BizLogicMgr - CreateBackgroundTask Task: " + (job).ToString();
            LocksmithLog.ServiceLogger.Debug(logMessage);

            ScheduledTaskVO taskVO = new ScheduledTaskVO();
            // An empty parent ID and parent name mark this task as having no parent task.
            taskVO.ParentID = Guid.Empty;
            taskVO.TaskJob = job;
            taskVO.ParentName = string.Empty;
            taskVO.TaskProcessingStep = TaskProcessingStep.Discovery;
            // string.Format receives no arguments here, so the result is the resource text itself.
            taskVO.Name = string.Format(Resources.SystemGeneratedBackgroundTaskName);
            taskVO.NextRunDate = DateTime.Now;

            ScheduleVO scheduleVO = new ScheduleVO
            {
                State = State.Pending,
                StartTime = DateTime.Now,
                RepeatCycle = RepeatCycle.Once
            };

            taskVO.ScheduleVO = scheduleVO;

            // The last argument is always false here, so a background task is never created in the
            // synchronous mode the other builders can request.
            CreateTask(taskVO, false, true, false);
        }

        /// <summary>
        /// This Function creates an immediate Hdap discovery task for the specified device.
        /// </summary>
        /// <param name="device">device</param>
        public void CreateHdapDiscoveryTask(Device device)
        {
            LocksmithLog.ServiceLogger.Debug("BizLogicMgr - CreateDiscoveryTask Task for device: " + device.ConnectionInfoString());

            ScheduledTaskVO taskVO = new ScheduledTaskVO();
            // The job is fixed to HdapDiscovery, so callers supply only the device.
            taskVO.TaskJob = TaskJob.HdapDiscovery;
            taskVO.TaskProcessingStep = TaskProcessingStep.Discovery;
            taskVO.TaskType = TaskType.Immediate;
            taskVO.ParentID = Guid.Empty;
            taskVO.ParentName = string.Empty;
            // This literal name is overwritten further down by the resource-formatted name that
            // includes the device IP.
            taskVO.Name = "Hdap Discovery";

            if (!taskVO.QueryFilterDeviceVO.DeviceIDs.ContainsKey(device.ID))
            {
                taskVO.QueryFilterDeviceVO.DeviceIDs.Add(device.ID, new DBNodeIdenityVO(device.ID));
            }

            // This writes into the PolicyRefVO that the new task already holds, rather than
            // assigning a new reference. The policy comes from the server configuration's active
            // Hdap policy ID, not from the caller.
            taskVO.QueryFilterDeviceVO.PolicyRefVO.PolicyDBRef = serverConfig.ActiveHdapPolicyID;
            taskVO.NextRunDate = DateTime.Now;
            taskVO.Name = string.Format(Resources.SystemGeneratedDiscoveryTaskName, device.IPAddress);

            ScheduleVO scheduleVO = new ScheduleVO
            {
                State = State.Pending,
                StartTime = DateTime.Now,
                RepeatCycle = RepeatCycle.Once
            };

            taskVO.ScheduleVO = scheduleVO;

            // This is the only builder here that passes false as the third argument
            // unconditionally and true as the last.
            CreateTask(taskVO, false, false, true);
        }

        /// <summary>
        /// GetServerVersion:
        /// returns the application main version
        /// </summary>
        /// <returns></returns>
        public string GetServerVersion()
        {
            // The two engine version values are read but do not take part in the result.
            string xmlDataVersion = EapDeviceManager.Instance.XmlDataVersion;
            string deviceEngineVersion = EapDeviceManager.Instance.DllEngineVersion;

            // The returned text is the executing assembly's four-part Major.Minor.Build.Revision
            // version string.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Finds the device by IP or creates it. The device is then marked managed and licensed,
        /// the requested credentials are stored on it, it is saved, and its ID is returned.
        /// </summary>
        public Guid TestAddDevice(string deviceIP,
            CredentialsSetRequestVO credentialsSetRequestVO)
        {
            Device device;
            bool deviceNew;

            LocksmithLog.ServiceLogger.Debug("TestAddDevice -  Starting: " + deviceIP);

            try
            {
                // The parsed address is discarded; only whether parsing succeeds matters. A null
                // or malformed string throws inside Parse and is rethrown as an ArgumentException
                // carrying the given text.
                IPAddress.Parse(deviceIP);
            }
            catch (Exception)
            {
                throw new ArgumentException("TestAddDevice - Invalid IP address: " + deviceIP);
            }

            // Only the IP is supplied as a lookup key, and every other identifier is empty. A
            // false result means the device could be neither found nor created, and this becomes
            // an ArgumentException.
            if (!TryGetDevice(string.Empty
            ,string.Empty
            ,string.Empty
            ,deviceIP
            ,string.Empty
            ,Guid.Empty
            ,true//create = true
            ,false
            ,false
            ,true//setDeviceRetryInfo = true
            ,true//resetToInitialAssessmentState = true
            ,out device
            ,out deviceNew))
            {
                LocksmithLog.ServiceLogger.Error("TestAddDevice -  TryGetDevice Error  IpAddress: " + deviceIP);
                throw new ArgumentException("TestAddDevice - Cannot find/create a device " + deviceIP);
            }

            // The device is licensed unconditionally, with the licensing time set to the local
            // current time.
            device.IsManaged = true;
            device.IsLicensed = true;
            device.IsLicensedWhen = DateTime.Now;

            // The credential set from the request is resolved through UpdateCredentials first. It
            // is then copied onto the device's own credentials object with false as the second
            // argument.
            Credentials credentials = UpdateCredentials(credentialsSetRequestVO);

            device.Credentials.CopyFrom(credentials, false);

            // The device is saved before logging and returning, so the returned ID refers to a
            // stored record.
            device.Save();

            if (deviceNew)
            {
                LocksmithLog.ServiceLogger.Debug("TestAddDevice -  Successfull create device: " + deviceIP + " " + device.ID.ToString());
            }
            else
            {
                // Finding an existing device is logged at Warn level, while creating a new one is
                // logged at Debug.
                LocksmithLog.ServiceLogger.Warn("TestAddDevice -  Successfull found device: " + deviceIP + " " + device.ID.ToString());
            }

            return device.ID;
        }

        /// <summary>
        /// Runs a full test pass for one policy against one device. The steps are: validate the IP,
        /// load and verify the policy, find or create and license the device, run a synchronous
        /// assessment, reload the device, and log the recommendations stored for that policy and
        /// device. It returns the device ID, not the recommendations.
        /// </summary>
        public Guid TestRemediationRecommendations(Guid policyID,
            string deviceIP,
            CredentialsSetRequestVO credentialsSetRequestVO)
        {
            Guid deviceID = Guid.Empty;
            State policyState;
            PolicyState verificationState;
            PolicyVO policyVO;
            PolicyFramework.Policy policy;
            PolicyReferenceVO policyRefVO;
            Device device;
            bool deviceNew;
            IList<Device> devices = new List<Device>();
            Credentials credentials;
            IList<RecommendationVO> recommendations;

            // The outer handlers log and rethrow every exception, including the ArgumentExceptions
            // thrown inside for a bad IP or an unverified policy, which are logged as Unknown
            // Error.
            try
            {
                LocksmithLog.ServiceLogger.Debug("TestRemediationRecommendations -  Starting: " + deviceIP + "  PolicyID: " + policyID.ToString());

                try
                {
                    IPAddress.Parse(deviceIP);
                }
                catch (Exception)
                {
                    throw new ArgumentException("TestRemediationRecommendations - Invalid IP address: " + deviceIP);
                }

                // Failing verification is detected through the verificationState out value, not
                // through an exception.
                policyVO = Instance.GetPolicy(policyID,
                    false,
                    false,
                    false,
                    string.Empty,
                    string.Empty,
                    out policyState,
                    out verificationState);

                // Any state other than Verified aborts the test before a device is touched. The
                // error message takes the policy ID from the loaded policyVO.
                if (verificationState != PolicyState.Verified)
                {
                    LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations -  Get Policy Error invalid: " + policyVO.PolicyMetaDataVO.ID.ToString());
                    throw new ArgumentException("TestRemediationRecommendations - Invalid Policy: " + policyVO.PolicyMetaDataVO.ID.ToString());
                }

                // The verified policy is wrapped as PolicyDB, then PolicyReference, then
                // PolicyReferenceVO, so it can be set on the assessment task's query filter.
                policyRefVO = VOHelper.CreatePolicyReferenceVO(new PolicyReference(new PolicyDB(policyVO)));
                // The Policy object is used only for its name in a later log message.
                policy = new PolicyFramework.Policy(policyVO);


                // The device lookup, licensing, credential copy and save match TestAddDevice.
                if (!TryGetDevice(string.Empty
                    , string.Empty
                    , string.Empty
                    , deviceIP
                    , string.Empty
                    , Guid.Empty
                    , true //create = true
                    , false
                    , false
                    , true //setDeviceRetryInfo = true
                    , true //resetToInitialAssessmentState = true
                    , out device
                    , out deviceNew))
                {
                    LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations -  TryGetDevice Error  IpAddress: " + deviceIP);
                    throw new ArgumentException("TestRemediationRecommendations - Cannot find/create a device " + deviceIP);
                }

                device.IsManaged = true;
                device.IsLicensed = true;
                device.IsLicensedWhen = DateTime.Now;

                credentials = UpdateCredentials(credentialsSetRequestVO);

                device.Credentials.CopyFrom(credentials, false);

                device.Save();

                deviceID = device.ID;

                devices.Add(device);

                // The device overload is called with isSynchronousProcessing true, an empty parent
                // and the TestPolicyReference job. This makes CreateTask receive false as its
                // third argument and true as its last.
                CreateAssessmentTask(devices, policyRefVO,
                    true,
                    Guid.Empty,
                    string.Empty,
                    TaskJob.TestPolicyReference);

                try
                {
                    // The reloaded device is discarded. This call only checks that the device can
                    // still be read. Database exceptions are logged here and again by the outer
                    // handlers.
                    Device.Get(device.ID, typeof(Device));
                }
                catch (ExceptionDatabaseConnection)
                {
                    LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations - Error DB connection");
                    throw;
                }
                catch (ExceptionDatabaseFull)
                {
                    LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations - Error DB Full");
                    throw;
                }
                catch (Exception ex)
                {
                    LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations - Device.Get Error " + device.ID.ToString() + " : " + ex.ToString());
                    throw;
                }

                // The filter limits the lookup to recommendations stored for exactly this policy
                // ID and this device.
                QueryFilterRecommendation queryFilter = new QueryFilterRecommendation();
                queryFilter.PolicyIDs.Add(policyID);
                queryFilter.DeviceIDs.Add(device.ID, new DBNodeIdenity(device.ID));

                recommendations = Instance.GetRecommendationVOList(queryFilter);

                LocksmithLog.ServiceLogger.Debug("TestRemediationRecommendations - Recommendations created for device and policy: " + device.IPAddress + " " + policy.PolicyName);

                // The counter equals the number of recommendations returned and is used only for
                // the completion log. With three recommendations it reports 3, and with none it
                // reports 0.
                int ii = 0;
                foreach (RecommendationVO testRecommendationVO in recommendations)
                {
                    LocksmithLog.ServiceLogger.Debug(testRecommendationVO.DebugString());
                    LocksmithLog.ServiceLogger.Debug("----");
                    ii++;
                }

                LocksmithLog.ServiceLogger.Debug("TestRemediationRecommendations -  completed # rec generated: " + ii);

                // deviceID was set after the save, so it is the saved device's ID.
                return deviceID;
            }
            catch (ExceptionDatabaseConnection)
            {
                LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations - Error DB connection");
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations - Error DB Full");
                throw;
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("TestRemediationRecommendations - Unknown Error " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads every certificate in the local machine's personal (My) store and maps each to a
        /// CertInfoVO. An unexpected error is logged, and the certificates converted before it are
        /// still returned.
        /// </summary>
        public List<CertInfoVO> GetCerts()
        {
            List<CertInfoVO> certList = new List<CertInfoVO>();
            CertInfoVO certInfo;

            // The LocalMachine store is opened read-only, so nothing in the store is changed.
            // Close in the finally block runs whether or not the loop fails.
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadOnly);

                foreach (X509Certificate2 cert in store.Certificates)
                {
                    // The VO starts from friendly name, subject distinguished name and thumbprint.
                    // The fields below add the remaining details.
                    certInfo = new CertInfoVO(cert.FriendlyName, cert.SubjectName.Name, cert.Thumbprint);
                    certInfo.Version = cert.Version.ToString();
                    certInfo.SignatureAlgorithm = cert.SignatureAlgorithm.FriendlyName;
                    certInfo.Issuer = cert.IssuerName.Name;
                    // IssuedTo is the subject's simple name, because forIssuer is false.
                    certInfo.IssuedTo = cert.GetNameInfo(X509NameType.SimpleName, forIssuer: false);
                    certInfo.SerialNumber = cert.GetSerialNumberString();
                    certInfo.NotBefore = cert.GetEffectiveDateString();
                    certInfo.NotAfter = cert.GetExpirationDateString();
                    certInfo.PublicKey = cert.GetPublicKeyString();
                    // GetRSAPublicKey returns null for non-RSA keys. For those certificates, key
                    // size and key algorithm stay unset on the VO.
                    var rsaPublicKey = cert.GetRSAPublicKey();
                    if (rsaPublicKey != null)
                    {
                        certInfo.PublicKeyAlgorithmSize = rsaPublicKey.KeySize.ToString();
                        certInfo.PublicKeyAlgorithm = rsaPublicKey.KeyExchangeAlgorithm;
                    }
                    certInfo.HasPrivateKey = cert.HasPrivateKey;
                    // Each extension is rendered as readable multi-line text through
                    // AsnEncodedData.Format. Oid.FriendlyName can be null for an OID with no
                    // registered friendly name.
                    foreach (X509Extension extension in cert.Extensions)
                    {
                        BusinessObjects.Extension ext = new BusinessObjects.Extension();
                        ext.IsCritical = extension.Critical;
                        ext.Field = extension.Oid.FriendlyName;
                        ext.Value = new System.Security.Cryptography.AsnEncodedData(extension.Oid, extension.RawData).Format(multiLine: true);
                        certInfo.Extensions.Add(ext);
                    }
                    certList.Add(certInfo);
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
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.GetCerts - unexpected ERROR: " + ex.ToString());
            }
            finally
            {
                store.Close();
            }

            return certList;
        }

        /// <summary>
        /// Decodes one certificate from base64 and returns a list holding its CertInfoVO. On any
        /// failure the list comes back empty instead of an exception being thrown.
        /// </summary>
        public List<CertInfoVO> GetCert(string base64)
        {
            List<CertInfoVO> certList = new List<CertInfoVO>();
            CertInfoVO certInfo;

            try
            {
                // A malformed base64 string throws FormatException here, which the general handler
                // logs. Bytes that are not a certificate throw CryptographicException, which is
                // logged on its own.
                X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(base64));
                certInfo = new CertInfoVO(cert.FriendlyName, cert.SubjectName.Name, cert.Thumbprint);
                // SimpleName is the issuer's simple name, because forIssuer is true. IssuedTo
                // below holds the subject's simple name.
                certInfo.SimpleName = cert.GetNameInfo(X509NameType.SimpleName, forIssuer: true);

                certInfo.Version = cert.Version.ToString();
                certInfo.SignatureAlgorithm = cert.SignatureAlgorithm.FriendlyName;
                certInfo.Issuer = cert.IssuerName.Name;
                certInfo.IssuedTo = cert.GetNameInfo(X509NameType.SimpleName, forIssuer: false);
                certInfo.SerialNumber = cert.GetSerialNumberString();
                certInfo.NotBefore = cert.GetEffectiveDateString();
                certInfo.NotAfter = cert.GetExpirationDateString();
                certInfo.PublicKey = cert.GetPublicKeyString();
                // As in GetCerts, a non-RSA key leaves the key size and algorithm fields unset.
                var rsaPublicKey = cert.GetRSAPublicKey();
                if (rsaPublicKey != null)
                {
                    certInfo.PublicKeyAlgorithmSize = rsaPublicKey.KeySize.ToString();
                    certInfo.PublicKeyAlgorithm = rsaPublicKey.KeyExchangeAlgorithm;
                }
                certInfo.HasPrivateKey = cert.HasPrivateKey;
                // Extensions are copied as in GetCerts, with criticality, OID friendly name and
                // formatted multi-line value.
                foreach (X509Extension extension in cert.Extensions)
                {
                    BusinessObjects.Extension ext = new BusinessObjects.Extension();
                    ext.IsCritical = extension.Critical;
                    ext.Field = extension.Oid.FriendlyName;
                    ext.Value = new System.Security.Cryptography.AsnEncodedData(extension.Oid, extension.RawData).Format(multiLine: true);
                    certInfo.Extensions.Add(ext);
                }
                certList.Add(certInfo);
                // On success the list always holds exactly one entry.
                return certList;
            }
            catch (System.Security.Cryptography.CryptographicException crypEx)
            {
                LocksmithLog.ServiceLogger.Error(crypEx.ToString());
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.GetCert - unexpected ERROR: " + ex.ToString());
            }

            // This is reached only after an exception, so the returned list is empty.
            return certList;
        }
    }
}
