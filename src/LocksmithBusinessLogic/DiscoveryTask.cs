/*
 * Runs one discovery worker: after shared task checks, it builds SNMP credentials from the global
 * credential record and starts the discovery engine over a subnet or over IP ranges, with the
 * engine's events wired back to this object. For an explicit IP list it first creates or merges a
 * device per address and adds those devices to the task's group. Update events deliver batches of
 * found printers, which OnDiscoveryUpdate merges into devices, licenses, saves and groups while
 * counting them. The completion event waits until that count reaches the engine's total, then
 * resolves host names, deletes duplicates, marks the task finished and starts auto-group filtering
 * in the background.
 */
namespace LocksmithBusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using Common;
    using DataObjects;
    using HP.IndependentDiscovery;
    using LocksmithBusinessLogic.Properties;
    using LocksmithCore;
    using TaskManager;

    /// <summary>
    /// A class which holds the details for the DiscoveryTask. Derives from Task.
    /// </summary>
    class DiscoveryTask : Task
    {
        //Maximum number of 10 second waits for pending discovery updates.
        private const long MAX_WAIT = 65535;
        /// <summary>
        /// Lets OnDiscoveryUpdate handle one batch at a time, so the shared address list and
        /// counter are changed by one batch at a time.
        /// </summary>
        private readonly object _discoveryTaskLock = new object();
        /// <summary>
        /// Started once the early checks pass and stopped at the end of OnDiscoveryComplete, so the
        /// logged total covers the discovery itself.
        /// </summary>
        private Stopwatch sw = new Stopwatch();

        /// <summary>
        /// OnDiscoveryComplete waits on this for up to 10 seconds per pass and then rechecks the
        /// processed count, so the wait acts as a polling interval.
        /// </summary>
        private readonly AutoResetEvent _processingCompletion;
        /// <summary>
        /// Sum of the sizes of all update batches received; it is added in a finally block so
        /// failed batches count too, and is compared with the engine's total in
        /// OnDiscoveryComplete.
        /// </summary>
        private int _numberOfProcessedDevices;
        /// <summary>
        /// IP addresses of devices handled during updates, in arrival order and possibly repeated;
        /// host name resolution and duplicate removal both walk this list.
        /// </summary>
        private List<string> processedDevices;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="taskBase">The TaskBase object being used.</param>
        public DiscoveryTask(DataObjects.TaskBase taskBase)
            : base(taskBase)
        {
            _processingCompletion = new AutoResetEvent(false);
            _numberOfProcessedDevices = 0;
            processedDevices = new List<string>();
        }

        /// <summary>
        /// Executes the DiscoveryTask.
        /// </summary>
        /// <param name="o"></param>
        internal override void ExecuteTask(object o)
        {
            // The argument is ignored; both overloads do the same work.
            ExecuteTask();
        }
        
        /// <summary>
        /// Executes the Discovery task.
        /// </summary>
        internal override void ExecuteTask()
        {
            bool isParentTaskStopping = false;
            shutdownMsg = string.Empty;
            List<Guid> currentGroupDeviceIds = new List<Guid>();

            Common.LocksmithLog.ServiceLogger.Debug("DiscoveryTask - ExecuteTask Started:  " + TaskBase.Name
                    + " job: " + TaskBase.TaskJob.ToString() + " processing step: " + TaskBase.TaskProcessingStep.ToString()
                    + " for task dbID: " + TaskBase.ID.ToString());

            try
            {
                // Each of these base-class checks can end the run early; a false result returns
                // before any discovery is started.
                if (ShutDown())
                    return;

                if (!ProcessTask())
                    return;

                if (!DatabaseStatus())
                    return;

                // The out flag marks a parent task that has created worker tasks, as the log below
                // reports; such a task returns without running discovery itself.
                if (!OptimizeNumberOfTasksAndSetupCheckPointRestart(out isParentTaskStopping))
                    return;

                if (isParentTaskStopping)
                {
                    Common.LocksmithLog.ServiceLogger.Debug(" Parent task stopping, created workers: " + taskBase.Name);
                    return;
                }

                Common.LocksmithLog.ServiceLogger.Debug(" worker task: " + taskBase.Name + "  remaining # devices to process: " + taskBase.DevicesRemaining.Count);

                // Started here rather than at the top, so the total time logged on completion
                // leaves out the early checks.
                sw.Start();

                UpdateWorkerTaskState();

                RegisterTask();

                //1. Start Black Box Discover
                //      Pass in Individual Address(s)
                // 2.  Give Black Box Callback  and Credentials
                LocksmithDiscoveryObject discObject = new LocksmithDiscoveryObject();
                discObject.TaskID = taskBase.ID;
                // Handlers are attached before either StartDiscovery call, so events raised once
                // the engine starts reach this task.
                discObject.DiscoveryUpdate += OnDiscoveryUpdate;
                discObject.DiscoveryCompleted += OnDiscoveryComplete;
                DiscoveryFacade disc = new DiscoveryFacade();

                disc.NotificationSlice = 10;

                //Create Discovery Credential List
                Guid credential = BizLogicMgr.Instance.ServerConfig.GlobalCredentialID;

                // The global credential may be missing; every credential step below checks cred
                // for null, so discovery then runs with an empty SNMPv1 list and no SNMPv3 entry.
                Credentials cred = (Credentials)Credentials.Get(credential, typeof(Credentials));

                DiscoveryCredentials discCreds = new DiscoveryCredentials();
                List<string> v1Creds = new List<string>();

                if (cred != null && cred.FlagSnmpV1GetCommunityNameSet)
                    v1Creds.Add(cred.SnmpV1GetCommunityName);

                if (cred != null && cred.FlagSnmpV1SetCommunityNameSet)
                    v1Creds.Add(cred.SnmpV1SetCommunityName);

                // The v1 array holds zero, one or two community names, get first and then set,
                // each added only when its flag is set.
                discCreds.snmpV1credentials = v1Creds.ToArray();

                // A single SNMPv3 entry is built, and only when the authentication password flag
                // is set.
                if (cred != null && cred.FlagSnmpV3AuthenticationPasswordSet)
                {
                    SnmpV3Credential[] v3creds = {new SnmpV3Credential()};
                    v3creds[0].authPassword = cred.SnmpV3AuthenticationPassword;
                    v3creds[0].privPassword = cred.SnmpV3PrivacyPassword;

                    // Any authentication protocol other than None is sent as Sha1, and any privacy
                    // protocol other than Aes128 is sent as None; for example, a non-None
                    // authentication protocol with Aes128 privacy goes out as Sha1 with Aes128.
                    v3creds[0].snmpV3AuthenticationProtocolType =
                        cred.SnmpV3AuthenticationProtocol == LSSnmpV3AuthenticationProtocolType.None
                            ? HP.IndependentDiscovery.SnmpV3AuthenticationProtocolType.None
                            : HP.IndependentDiscovery.SnmpV3AuthenticationProtocolType.Sha1;
                    v3creds[0].snmpV3PrivacyProtocolType = cred.SnmpV3PrivacyProtocol ==
                                                           LSSnmpV3PrivacyProtocolType.Aes128
                        ? HP.IndependentDiscovery.SnmpV3PrivacyProtocolType.Aes128
                        : HP.IndependentDiscovery.SnmpV3PrivacyProtocolType.None;
                    v3creds[0].userName = cred.SnmpV3UserName;
                    discCreds.snmpV3credentials = v3creds;
                }

                // Check DiscoveryVo.DiscoveryType
                //    Subnet
                if (taskBase.Discovery.DiscoveryType == Common.DiscoveryTaskType.Subnet)
                {
                    // Subnet discovery passes no ranges, a true flag and the configured hop count;
                    // every other discovery type goes through the range overload below.
                    disc.StartDiscovery(taskBase.Discovery.ID, null, true, taskBase.Discovery.Hops, discCreds, discObject);
                }
                else
                {
                    IPRangeCollection ipRanges = new IPRangeCollection();

                    // A non-empty address list takes priority over the start and end range, and
                    // each listed address becomes a single-address range.
                    if (!string.IsNullOrEmpty(taskBase.Discovery.IPAddresses))
                    {
                        String[] ipAddrs = taskBase.Discovery.IPAddresses.Split(new [] {';'});
                        LSGroup group, parent;

                        // The group is checked before any device is created, so an unknown group
                        // throws an ArgumentException here, which the general catch below handles.
                        if ( !BizLogicMgr.Instance.FindGroup(taskBase.Discovery.GroupID, out group, out parent))
                        {
                            throw new System.ArgumentException("Invalid Group ID, not found: " + taskBase.Discovery.GroupID);
                        }
                       
                        foreach (string ipAddr in ipAddrs)
                        {
                           
                            string[] split = ipAddr.Split(new[] { ':' });
                            string inetAddr = split[0];
                            string hostname = string.Empty;
                            bool useHostname = false;

                            if (split.Length > 1 && !string.IsNullOrEmpty(split[1]))
                            {
                                hostname = split[1];
                                useHostname = true;
                            }

                            bool isLicensed;
                            // create or update device obj
                            Device newDevice = BizLogicMgr.Instance.SelectDeviceAndMergeData(string.Empty, string.Empty, string.Empty, inetAddr, hostname, string.Empty, Guid.Empty, true, useHostname, false, out isLicensed);
                            
                            // Only devices the merge reports as licensed are marked new, saved and
                            // added to the group; every address, licensed or not, is still added
                            // to the scan ranges.
                            if (isLicensed)
                            {
                                int leftover;

                                // CheckOut asks for one license; the device is marked licensed
                                // only when the call succeeds and reports a leftover of zero.
                                if (LicenseMgr.Instance.CheckOut(1, out leftover) && leftover == 0)
                                {
                                    newDevice.SetToLicensed();
                                }

                                newDevice.IsNewDevice = true;
                                if (!string.IsNullOrEmpty(hostname))
                                {
                                    newDevice.HostName = hostname;
                                }

                                newDevice.Save();
                                
                                currentGroupDeviceIds.Add(newDevice.ID);
                            }
                            ipRanges.Add(new IPRange(inetAddr,inetAddr));
                        }
                        // All saved devices from the list are added to the group in one call after
                        // the loop.
                        BizLogicMgr.Instance.AddDevicesToGroup(group.GroupID, currentGroupDeviceIds);
                    }
                    else
                    {
                        // Without an address list, the task's start and end addresses form one
                        // range.
                        ipRanges.Add(new IPRange(taskBase.Discovery.StartIPRange, taskBase.Discovery.EndIPRange));
                    }

              

                    //    IP Range
                    disc.StartDiscovery(taskBase.Discovery.ID, ipRanges,  discCreds, discObject);
                }
                // Devices found by the scan are handled by the update and completion handlers
                // attached above, not here.
                Common.LocksmithLog.ServiceLogger.Debug("DiscoveryTask - ExecuteTask Ended:  " + taskBase.Name
                        + " job: " + taskBase.TaskJob.ToString() + " for task: " + taskBase.ID.ToString());
            }
            catch (ExceptionDatabaseConnection)
            {
                // Each database catch records a final status, reports the error, writes the
                // message to the service log and the Windows event log, and then unregisters the
                // task with that status.
                finalTaskStatus = TaskStatus.AbortedDatabaseConnection;
                ProcessTaskError(string.Format(Resources.DatabaseConnectiveError), finalTaskStatus);
                shutdownMsg = string.Format(Resources.DatabaseConnectiveError);
                Common.LocksmithLog.ServiceLogger.Error("DiscoveryTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);

                // Server errors are critical enough to shut down the system.
                BizLogicMgr.Instance.HasCriticalDBError = true;

                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
            }
            catch (ExceptionDatabaseFull)
            {
                finalTaskStatus = TaskStatus.AbortedDatabaseFull;
                ProcessTaskError(string.Format(Resources.DatabaseErrorFull), finalTaskStatus);
                shutdownMsg = string.Format(Resources.DatabaseErrorFull);
                Common.LocksmithLog.ServiceLogger.Error("DiscoveryTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);

                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
            }
            catch (ExceptionDatabase exception)
            {
                finalTaskStatus = TaskStatus.AbortedDatabase;
                ProcessTaskError(string.Format(Resources.DatabaseError, exception.ToString()), finalTaskStatus);
                shutdownMsg = string.Format(Resources.DatabaseError, exception.ToString());
                Common.LocksmithLog.ServiceLogger.Error("DiscoveryTask: " + shutdownMsg);
                System.Diagnostics.EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);

                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
            }
            catch (ExceptionNoDevicesFound)
            {
                // A run with no devices is logged at debug level only, with no event log entry.
                finalTaskStatus = TaskStatus.NoDevicesFound;
                ProcessTaskError(string.Format(Resources.TaskInvalidFilterNoDevices), finalTaskStatus);
                shutdownMsg = string.Format(Resources.TaskInvalidFilterNoDevices);
                Common.LocksmithLog.ServiceLogger.Debug("DiscoveryTask: " + shutdownMsg);
                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
            }
            catch (ExceptionLicenses e)
            {
                // A license shortage also updates the license manager's status and appends the
                // exception message to the task message.
                finalTaskStatus = TaskStatus.AbortedLicense;
                ProcessTaskError(string.Format(Resources.TaskLicenseError), finalTaskStatus);
                shutdownMsg = string.Format(Resources.TaskLicenseError) + e.Message;
                Common.LocksmithLog.ServiceLogger.Warn("DiscoveryTask: " + shutdownMsg);

                // set LicenseMgr status to warning to tell UI to show dialog about being out of licenses and to buy more with the link to the ls site.
                LicenseMgr.Instance.UpdateStatusNotEnoughLicenses();

                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
            }
            catch (ExceptionNoValidRecommendations l)
            {
                finalTaskStatus = TaskStatus.NoValidRecommendations;
                ProcessTaskError(string.Format(Resources.TaskNoValidRecommendations), finalTaskStatus);
                shutdownMsg = string.Format(Resources.TaskNoValidRecommendations) + l.Message;
                Common.LocksmithLog.ServiceLogger.Warn("DiscoveryTask: " + shutdownMsg);
                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
            }

            catch (ExceptionCertificateProcessing d)
            {
                finalTaskStatus = TaskStatus.CantSendCertificate;
                ProcessTaskError(string.Format(Resources.TaskCertificateProcessingError), finalTaskStatus);
                shutdownMsg = string.Format(Resources.TaskCertificateProcessingError);
                Common.LocksmithLog.ServiceLogger.Warn("DiscoveryTask: " + d.Message);
            }

            catch (Exception e)
            {
                // Any other exception, including the ArgumentException for a missing group, lands
                // here; its full text goes to the service log while the task message stays
                // generic.
                finalTaskStatus = TaskStatus.CantSendCertificate;
                ProcessTaskError(string.Format(Resources.TaskError, Resources.InternalError), finalTaskStatus);
                shutdownMsg = string.Format(Resources.TaskError, Resources.InternalError);
                Common.LocksmithLog.ServiceLogger.Error("DiscoveryTask: " + e.ToString());
                System.Diagnostics.EventLog.WriteEntry("Fleet Guard Service", shutdownMsg, System.Diagnostics.EventLogEntryType.Error);
                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
            }
        }

        private void OnDiscoveryUpdate(object sender, EventArgs eventArgs)
        {
            // The batch arrives as the sender, not in the event args, so the engine must raise
            // this event with the printer collection as its sender.
            PrinterIdentificationTicketCollection devices = (PrinterIdentificationTicketCollection) sender;
            LSGroup group, parent;
              
            // This should work once working on discovery multithreaded.
            lock (_discoveryTaskLock)
            {
                try
                {

                    // The group is looked up again for every batch; if it is missing, the
                    // exception is caught below and the whole batch is skipped, though still
                    // counted.
                    if (!BizLogicMgr.Instance.FindGroup(taskBase.Discovery.GroupID, out group, out parent))
                    {
                        throw new System.ArgumentException("Invalid Group ID, not found: " + taskBase.Discovery.GroupID);
                    }
                    Common.LocksmithLog.ServiceLogger.Debug("OnDiscoveryUpdate - Found " + devices.Count.ToString() + " uder the task "+ taskBase.ID);

                    int licensedDevices = 0;
                    int unlicensedDevices = 0;


                    List<Guid> currentGroupDeviceIds = new List<Guid>();

                    foreach (PrinterIdentificationTicket printer in devices)
                    {
                        bool isLicensed;
                        string hostname = string.Empty;
                        // Null serial, model and MAC values become empty strings before the merge;
                        // the host name argument stays empty, and the printer's own host name is
                        // passed separately.
                        Device newDevice = BizLogicMgr.Instance.SelectDeviceAndMergeData(printer.SerialNumber ?? "",
                            printer.ModelName ?? "", printer.MacAddress ?? "", printer.IPv4Address, hostname,
                            printer.HostName, Guid.Empty, true, true, false, out isLicensed);

                        // A null result skips the device, but it still counts as processed because
                        // the counter adds the whole batch size.
                        if (newDevice != null)
                        {
                            newDevice.DeviceFWVersion = printer.PrinterFirmwareVersion ?? "";
                            newDevice.NetworkFWVersion = printer.NicVersion ?? "";
                            // The serial number is stored trimmed; a null or empty one is stored
                            // as empty.
                            newDevice.SerialNumber = (!string.IsNullOrEmpty(printer.SerialNumber)) ? printer.SerialNumber.Trim() ?? "" : string.Empty;
                            newDevice.DeviceHostName = printer.SytemName?? "";

                            // A device the merge reports as licensed is marked new; an unlicensed
                            // device that is not managed is also sent to the checkout below, while
                            // a managed unlicensed device takes no license.
                            if (isLicensed)
                            {
                                isLicensed = true;
                                newDevice.IsNewDevice = true;
                            }
                            else if (!newDevice.IsManaged)
                            {
                                isLicensed = true;
                            }
                            

                            // Host name and model are filled from the printer only when the stored
                            // value is an empty string, not when it is null or already set.
                            if (newDevice.HostName != null && newDevice.HostName.Length == 0 && !string.IsNullOrEmpty(printer.HostName))
                                newDevice.HostName = printer.HostName;
                            if (newDevice.Model != null && newDevice.Model.Length == 0 && !string.IsNullOrEmpty(printer.ModelName))
                                newDevice.Model = printer.ModelName;

                        
                            // update lic stats
                            if (isLicensed)
                            {
                                int leftover;

                                // Same checkout rule as in ExecuteTask: one license per device,
                                // marked licensed only on success with a leftover of zero.
                                if (LicenseMgr.Instance.CheckOut(1, out leftover) && leftover == 0)
                                {
                                    newDevice.SetToLicensed();
                                    licensedDevices++;
                                }
                                else
                                {
                                    unlicensedDevices++;
                                }
                            }

                            // The address is recorded before Save, so a device whose save throws
                            // still appears in the list used for host name resolution and
                            // duplicate removal.
                            processedDevices.Add(newDevice.IPAddress);
                            newDevice.Save();
                            currentGroupDeviceIds.Add(newDevice.ID);
                        }
                        else
                        {
                            Common.LocksmithLog.ServiceLogger.Error("BizLogicMgr - SelectDeviceAndMergeData Error - returned null- skipping");
                        }
                    }
                    // The group is updated only after the whole batch; an exception partway
                    // through leaves the earlier devices saved but not added to the group.
                    BizLogicMgr.Instance.AddDevicesToGroup(group.GroupID, currentGroupDeviceIds);

                }
                catch (Exception e)
                {
                    Common.LocksmithLog.ServiceLogger.Error("DiscoveryTask - OnDiscovery Update Exception: -", e);
                }
                finally
                {
                    // Counted in finally so the wait in OnDiscoveryComplete can end even when a
                    // batch fails; for example, batches of 10 and 5 bring the count to 15.
                    _numberOfProcessedDevices += devices.Count;
                }
            }
        }

        private void OnDiscoveryComplete(object sender, EventArgs eventArgs)
        {
            try
            {
                Common.LocksmithLog.ServiceLogger.Debug("DiscoveryTask - OnDiscoveryComplete event received for task - " + taskBase.Name);
                // Counts 10-second waits; the loop breaks once this passes MAX_WAIT (65535), that
                // is after 65536 waits, or at most about 655,360 seconds, roughly 7.6 days.
                long waitCount = 0;
                shutdownMsg = string.Format(Resources.TaskFinishedTalkingWithPrinters);

                var discEvntArg = eventArgs as DiscoveryEventArgs;
                int totalDiscoveredPrinters = 0;

                // If the args are not DiscoveryEventArgs the total stays 0 and the wait loop is
                // skipped.
                if (discEvntArg != null)
                {
                    totalDiscoveredPrinters = discEvntArg.TotalDiscoveredDevices;

                }

                // Need to wait to make sure that all the printers are processed prior to completing the discovery
                while (_numberOfProcessedDevices < totalDiscoveredPrinters)
                {
                    // This just insures that we won't sit here forever: at most MAX_WAIT
                    // waits of 10 seconds each.
                    if (waitCount > MAX_WAIT)
                    {
                        Common.LocksmithLog.ServiceLogger.Warn("Waited too long for update to finish. Exiting the wait.");
                        break;
                    }

                    waitCount++;
                    // Each pass blocks for up to 10 seconds before the counter is read again, so
                    // completion can trail the last batch by up to that long.
                    _processingCompletion.WaitOne(10000);
                }

                // Now to Resolve Hostname
                //      All discovery devices should have been updated with SNMP details

                if (BizLogicMgr.Instance.ServerConfig.ResolveIpToHostName)
                {
                    Stopwatch timer = new Stopwatch();
                    timer.Start();

                    // Resolution and duplicate removal run only if at least one device was
                    // counted; after a timed-out wait they work on whatever batches arrived.
                    if (_numberOfProcessedDevices > 0)
                    {
                        ResolveHostName();
                    }

                    timer.Stop();
                    Common.LocksmithLog.ServiceLogger.Debug("DiscoveryTask - Host Resoluton Time - " + timer.ElapsedMilliseconds + " ms");
                }

                // Remove Duplicate devices
                if (_numberOfProcessedDevices > 0)
                {
                    RemoveDuplicateDevices();
                }

                // The task is marked succeeded whether the wait finished or timed out.
                finalTaskStatus = TaskStatus.SucceededDiscoveryPhase;
                UnregisterAndSetTaskMsg(shutdownMsg, true, finalTaskStatus);
                sw.Stop();
                Common.LocksmithLog.ServiceLogger.Debug("DiscoveryTask - OnDiscoveryComplete event completed for task - " + taskBase.Name
                    + " . Total Devices - " + totalDiscoveredPrinters + "Total Time == " + sw.ElapsedMilliseconds + " ms");

                Common.LocksmithLog.ServiceLogger.Debug("DiscoveryTask - Apply filter on discovery complete ");
                // Auto-group filters run on a thread-pool task that is not awaited, so this
                // handler returns without waiting, and exceptions from the filters are not caught
                // here.
                System.Threading.Tasks.Task.Run(() => BizLogicMgr.Instance.ApplyFiltersOnAutoGroups());
            }
            catch (Exception e)
            {
                Common.LocksmithLog.ServiceLogger.Error("DiscoveryTask.ExecuteTask  - UnregisterAndSetTaskMsg Unexpected Exception: " + e.ToString());
            }
        }

        /// <summary>
        /// Resolves every recorded IP address to a host name and writes each non-empty result onto
        /// the active device with that address; addresses that do not resolve are left unchanged,
        /// and any exception is only logged.
        /// </summary>
        private void ResolveHostName()
        {
            try
            {
                using (IDnsResolver dnsResolver = new DnsResolverThreaded())
                {
                    dnsResolver.ResolveIPs = true;
                    Dictionary<string, string> resolvedHostNames;
                    List<string> unResolvedHostNames = null;

                    resolvedHostNames = dnsResolver.Resolve(processedDevices, DnsResolverStatic.AddressType.IP, ref unResolvedHostNames);
                    if (resolvedHostNames != null)
                    {
                        Device printer;
                        Dictionary<string, object> criteria;
                        foreach (KeyValuePair<string, string> resolvedHostName in resolvedHostNames)
                        {
                            if (!string.IsNullOrEmpty(resolvedHostName.Value))
                            {
                                printer = new Device();
                                criteria = new Dictionary<string, object> { { "IPAddress", resolvedHostName.Key }, { "State",  State.Active } };

                                // Fetches a single active device by address; the new Device
                                // created above serves only to reach its DB accessor.
                                printer = printer.DB.Get(typeof(Device), criteria) as Device;

                                if (printer != null)
                                {
                                    printer.HostName = resolvedHostName.Value;
                                    printer.Save();
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception e)
            {
                Common.LocksmithLog.ServiceLogger.Error("In ResolveHostName Exception", e);
            }
        }

      
        /// <summary>
        /// For each recorded address that has more than one active device, deletes at most one of
        /// them and returns the addresses of the deleted devices; an address repeated in
        /// processedDevices is handled again for each repeat.
        /// </summary>
        private List<string> RemoveDuplicateDevices()
        {
            DBSession session = new DBSession();

            List<string> duplicatesNotDeleted = new List<string>();

            foreach (string entry in processedDevices)
            {
                var criteria = new Dictionary<string, object>() { { "IPAddress", entry }, { "State", State.Active } };
                var duplicateDevices = session.GetList(typeof(Device), criteria);
                if (duplicateDevices != null && duplicateDevices.Count > 1)
                {
                    List<Device> devices = duplicateDevices.Cast<Device>().ToList();

                    // The newest device is chosen only when every device at the address has the
                    // same serial number; for example, of two devices with serial ABC at one
                    // address, the newer is deleted and the older kept.
                    var sDevice = devices.OrderByDescending(d => d.CreationTime).Where(device => devices.All(duplicateDevice => duplicateDevice.SerialNumber == device.SerialNumber && duplicateDevice.IPAddress == device.IPAddress)).FirstOrDefault();
                    if (sDevice != null)
                    {
                        duplicatesNotDeleted.Add(sDevice.IPAddress);
                        sDevice.Delete();
                    }
                    else
                    {
                        // Otherwise the first device with no serial, MAC or model is deleted; if
                        // none matches, every device at that address is kept.
                        var device = devices.Where(dev => string.IsNullOrEmpty(dev.SerialNumber) && string.IsNullOrEmpty(dev.MacAddress) && string.IsNullOrEmpty(dev.Model)).FirstOrDefault();
                        if (device != null)
                        {
                            duplicatesNotDeleted.Add(device.IPAddress);
                            device.Delete();
                        }
                    }
                }
            }
            return duplicatesNotDeleted;
        }
    }   

}
