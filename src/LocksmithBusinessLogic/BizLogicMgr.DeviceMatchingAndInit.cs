/*
 * Resolves a device record from the identifiers a caller reports, and brings the business logic
 * manager up at service or web start. TryGetDevice tries evidence from strongest to weakest:
 * serial and model, then MAC, then IP (a stricter query first, then IP alone), then host name,
 * then database id. It merges the caller's connection into whatever it finds and can create a
 * record when nothing matches, while a test mode matches on IP alone. The two Init overloads share
 * one sequence: set TLS protocols, attach a certificate callback only while app config and audit
 * logging load, then under bizLogicMgrLock shrink the DB log if configured, load groups, load or
 * create the keys and server configurations, and refresh and save local addresses before marking
 * the server config initialized. Database-full and connection failures during Init set
 * HasCriticalDBError and return, other failures end the process, and GetMetaData feeds
 * ValidateProductAndDB's check of the product id stored in the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Common;
using Common.AuditLogging;
using DataObjects;
using log4net.Config;
using LocksmithCore;
using TaskManager;
using AduitConstants = Common.AuditLogging.AuditDataConstants;
using System.ServiceProcess;
using System.Net.Security;
using System.Security.Cryptography;
using System.Net;
using System.Threading.Tasks;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// Business logic manager
    /// Manages the Device data in DB
    /// </summary>
    public sealed partial class BizLogicMgr
    {
        #region device management

        /// <summary>
        /// JD device entry
        /// o SerialNumber
        /// o Model
        /// </summary>

        public bool TryGetDevice
        (                             // Find if already device exists based on params
            String  serialNumber,     // device serial #
            String        model,      // device model
            String   macAddress,      // device Mac Address
            String    IpAddress,      // device IP Address
            String     hostName,      // device HostName
            System.Guid      dbId,    // ID assigned by DB
            bool okMatchOnIP,         // used when been to this IP before? Not 100%, but we have a match
            bool okMatchOnHostName,   // old JD (2.6.2 & previous) used HostName to connect
            bool okMatchOnDbID,       // ok if matching DbID
            bool  buildIfNotFound,    // True - build if not found
            bool    inTestMode,       // Allow multiple devices to be returned based on IP address find
            out Device  device,       // if found this contains the device
            out bool   newDeviceWasCreated      // true if built due to buildIfNotFound == true
        )
        {
            // The whole lookup, including any record creation, runs under bizLogicMgrLock, so two
            // TryGetDevice calls reporting the same new device cannot both miss every query and
            // each create a record; other BizLogicMgr methods that take this lock wait until the
            // lookup finishes.
            lock (bizLogicMgrLock)   // Critical section begin /////////////////
            {
                #region local data allocation
                // Declared before the try so the finally block can close it whichever branch
                // returns or throws.
                DBSession session = null;
                // Both out parameters are set before any work so every exit, including the generic
                // catch, leaves them defined; newDeviceWasCreated turns true only on the paths
                // that call CreateDeviceDB.
                newDeviceWasCreated = false;     // device is not new unless built
                device = null;

                // The five identifiers are trimmed once and only the trimmed copies are compared
                // and queried; this runs before the try, so a null argument throws
                // NullReferenceException straight to the caller instead of reaching the generic
                // catch that returns false.
                string mac = macAddress.Trim();
                string serial = serialNumber.Trim();
                string mod = model.Trim();
                string ip = IpAddress.Trim();
                string name = hostName.Trim();
                StringBuilder builder = new StringBuilder();
                #endregion


                try
                {
                    // Logs the untrimmed arguments with every flag, so the log shows exactly what
                    // the caller passed, including whitespace that the trimmed values lose.
                    LocksmithLog.ServiceLogger.Debug("TryGetDevice -serial#: " + serialNumber + " model: " + model +
                        " mac:" + macAddress + ": ip: " + IpAddress + "  hostName: " + hostName + " db id: " + dbId.ToString() + " okMatchOnIP: " + okMatchOnIP.ToString() + " okMatchOnHostName: " + okMatchOnHostName.ToString() + " okMatchOnDbID: " + okMatchOnDbID.ToString() + " buildIfNotFound: " + buildIfNotFound.ToString() + " inTestMode: " + inTestMode.ToString());

                    // connection used to query the device lists
                    Connection connection = new Connection(mac, ip, name);

                    // One session per call serves every list query below; the finally block closes
                    // it.
                    session = new DBSession();

                    // ----------------------------------------------
                    if (inTestMode)
                    {
                        // Bypass getting device
                        // - See if we can get device via IP only
                        IList devices = session.GetDeviceListViaConnection(connection, DeviceQueryMode.UseIPAddressOnly);

                        // Create device if not found
                        if (devices.Count == 0)
                        {
                            // Test mode skips serial/model, MAC and host name matching and looks
                            // only at IP; when no record has this IP a new one is created from the
                            // trimmed serial and model, without the placeholder checks used in the
                            // normal path.
                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - in test mode - building new device");
                            // If CreateDeviceDB returns null, the Count > 0 block is skipped and
                            // the branch still reaches its final return true, so in test mode a
                            // true result can come with device set to null.
                            device = CreateDeviceDB(serial, mod);
                           
                            if (device != null)
                            {
                                // The fresh record receives the caller's connection; the third
                                // argument is false here as on every path except the serial/model
                                // match and the single-record MAC update.
                                device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                                newDeviceWasCreated = true;
                                return true;
                            }
                        }

                        // Return first device found based on IP Address
                        if (devices.Count > 0)
                        {
                            // Several records can share an IP in test mode, so the count is logged
                            // before one of them is chosen.
                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - found device(s) - in test mode: " + connection.IPAddress + " # devices: " + devices.Count);

                            builder.Append("Devices returned from DB: ");
                            // ConnectionInfoString of each returned record is appended for the
                            // single debug line that follows.
                            foreach (Device d in devices)
                            {
                                builder.Append(d.ConnectionInfoString()).Append(" \n next device: ");
                            }
                            LocksmithLog.ServiceLogger.Debug(builder.ToString());

                            // Tells whether the loop below stopped on a record with a MAC; if it
                            // did, the connection has already been merged and the block after the
                            // loop is skipped.
                            Boolean found = false;

                            // Return the first device that
                            // have Mac address. There is sometimes
                            // a bogus chase device, which
                            // does not have Mac address.
                            foreach (Device d in devices)
                            {
                                // The first record with a non-empty MacAddress is taken, merged
                                // with the connection, and the loop stops there.
                                if (!d.MacAddress.Equals(String.Empty))
                                {
                                    device = d;
                                    if (device != null)
                                    {
                                        device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                                        LocksmithLog.ServiceLogger.Debug("TryGetDevice - in test mode - returning: " + d.IdInfoString());
                                        found = true;
                                        break;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                // Records with an empty MAC also overwrite device, so when none
                                // has a MAC the loop ends on the last record: for [A no MAC, B no
                                // MAC] device is B, while for [A no MAC, B with MAC, C] device is
                                // B with found set and C is never visited.
                                device = d;
                            }

                            // We haven't found a device with Mac Address,
                            // return the first device.
                            if (!found && device != null)
                            {
                                // Used only when no record in the list had a MAC: the connection
                                // is merged into the record the loop ended on.
                                device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                                LocksmithLog.ServiceLogger.Debug("TryGetDevice - in test mode - returning: " + device.IdInfoString());
                            }
                        }
                        // The test-mode branch returns here whichever sub-case ran, so none of the
                        // later lookups run in test mode.
                        return true;
                    }// ------------ no bypass ----------------
                    // We have a serial and model
                    else if ((!serial.Equals(String.Empty)) &&
                              (!serial.Equals("XXXXXXXXXX")) &&
                              (!serial.ToUpper().Equals("unknown".ToUpper(), StringComparison.OrdinalIgnoreCase)) &&
                              (!mod.Equals(String.Empty)) &&
                              (!mod.ToUpper().Equals("unknown".ToUpper(), StringComparison.OrdinalIgnoreCase)))
                    {
                        // Reached only when neither value is empty or "unknown" in any case and
                        // the serial is not the fixed run of X characters; the query filters on
                        // serial, model and the Activated state, so a deactivated record with the
                        // same pair is not returned and the search moves on to MAC.
                        device = (Device)session.Get(typeof(Device), "SerialNumber", serial, "Model", mod, DB_COLUMN_STATE, State.Activated);

                        // device is found based on {serial, model}
                        if (device != null)
                        {
                            // A serial/model hit ends the search at once, before any MAC, IP or
                            // host name evidence is looked at.
                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - device found via serial#: " + serialNumber + " model: " + model);
                            // One of two calls passing true as the third argument, the other being
                            // the single-record MAC update further down.
                            device.AddOrMergeConnection(connection, okMatchOnHostName, true, true);
                            return true;
                        }
                    }

                    // We have a mac address
                    if (!mac.Equals(String.Empty) &&
                        !mac.ToUpper().Equals("unknown".ToUpper(), StringComparison.OrdinalIgnoreCase))
                    {
                        // Reached when the serial/model lookup was skipped or found nothing; MAC
                        // matching is skipped when the MAC is empty or "unknown" in any case.
                        IList devices = session.GetDeviceListViaConnection(connection, DeviceQueryMode.UseMacAddressOnly);
                        // With no record holding this MAC the code falls through to IP; with one
                        // or more, the MAC branch returns true in every case except the moved-card
                        // case without buildIfNotFound, which returns false.
                        if (devices.Count > 0)
                        {
                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - device found via Mac address: " + connection.MacAddress);
                            builder.Append("Devices returned: ");
                            foreach (Device d in devices)
                            {
                                builder.Append(d.ConnectionInfoString()).Append(" \n next device: ");
                            }
                            LocksmithLog.ServiceLogger.Debug(builder.ToString());
                            // We have a mac match at least !
                            if (devices.Count == 1)
                            {
                                // Takes the single element of the list.
                                foreach (Device d in devices)
                                {
                                    device = d;
                                    break;
                                }

                                // If we don't think they moved the card, then we add the connection
                                // and pull the info from the device if we can get it.
                                if (device != null)
                                {

                                    // When both the stored record and the incoming values carry a
                                    // valid serial and model, yet the serial/model lookup above
                                    // did not return this record, the MAC is treated as having
                                    // moved to another device, and its connection is taken off the
                                    // old record before anything else.
                                    if (device.HasValidSerialNumberAndModel() && Device.IsValidSerialNumber(serial) && Device.IsValidModel(mod))
                                    {
                                        // Get rid of the connection
                                        device.RemoveConnection(mac);


                                        // build the device if we have to
                                        if (buildIfNotFound)
                                        {
                                            // The new record gets the incoming connection and
                                            // newDeviceWasCreated reports the creation; the old
                                            // record keeps everything it had apart from the MAC
                                            // connection.
                                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - Good serial/models both device & result;therefore must be new device (moved JetDirect Card)");
                                            device = CreateDeviceDB(serial, mod);
                                            device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                                            newDeviceWasCreated = true;
                                            return true;
                                        }
                                        else
                                        {
                                            // Without buildIfNotFound the method returns false,
                                            // but device is not reset and still refers to the old
                                            // record whose MAC connection was just removed, so
                                            // callers cannot treat a false result as meaning
                                            // device is null.
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // The record keeps the MAC because it or the incoming call
                                        // lacks a valid serial/model; the connection is merged and
                                        // the incoming serial and model are handed to
                                        // UpdateValidSerialNumberAndModel.
                                        device.AddOrMergeConnection(connection, okMatchOnHostName, true, true);
                                        device.UpdateValidSerialNumberAndModel(serial, mod);
                                    }
                                }
                            }
                            // More than one device, keep the one matching mac and IP address
                            else
                            {

                                // Several records claim this MAC; the loop keeps one and strips
                                // the MAC connection from the rest. deviceCount only marks the
                                // first iteration, where the first record becomes the provisional
                                // keeper.
                                int deviceCount = 0;
                                Device macDevice = null;
                                Connection conn = null;
                                foreach (Device tmpDev in devices)
                                {
                                    if (deviceCount == 0) macDevice = tmpDev;

                                    // A record whose connection matches both MAC and IP becomes
                                    // the keeper, and an earlier keeper it replaces loses its MAC
                                    // connection and is saved. Example [A, B, C] with only B
                                    // matching: A is kept provisionally, B displaces A (A loses
                                    // the MAC and is saved), C loses the MAC, and B is returned;
                                    // if none matches, A stays the keeper.
                                    if (tmpDev.TryGetConnectionMatchingMacAndIpAddress(mac, ip, ref conn))
                                    {
                                        // Keep the first one, remove all other connections
                                        if ((deviceCount != 0) && (!tmpDev.Equals(macDevice)))
                                        {
                                            macDevice.RemoveConnection(mac);
                                            macDevice.Save();
                                        }
                                        macDevice = tmpDev;
                                    }

                                    // Every record other than the current keeper loses its MAC
                                    // connection; when two records match both MAC and IP, the
                                    // later one wins and the earlier one is stripped when
                                    // displaced.
                                    if (!tmpDev.Equals(macDevice))
                                    {
                                        tmpDev.RemoveConnection(mac);

                                    }
                                    deviceCount++;
                                }
                                // The caller's connection is not merged in this branch; device is
                                // only the surviving record.
                                device = macDevice;
                            }
                            // In the several-records branch, the out parameter device is the
                            // record that kept the MAC.
                            return true;
                        }
                    }

                    // Try to match on IP address only if asked
                    if (okMatchOnIP && !ip.Equals(String.Empty))
                    {
                        // Try a lookup just on IP
                        // IP address is second strongest

                        IList devices = session.GetDeviceListViaConnection(connection, DeviceQueryMode.UseIPAddressIfNoMacAddress);
                        // We got a match on IP address
                        // if the mac is blank   (EWS cards do NOT give us macs!!!) 
                        if (devices.Count > 0)
                        {
                            // This block runs only when okMatchOnIP is set and an IP was given,
                            // after MAC matching found nothing or was skipped; the first query
                            // uses UseIPAddressIfNoMacAddress mode before any plain IP fallback.
                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - found via IP and blank mac: " + connection.IPAddress);
                            builder.Append("Devices returned: ");
                            foreach (Device d in devices)
                            {
                                builder.Append(d.ConnectionInfoString()).Append(" \n next device: ");
                            }
                            LocksmithLog.ServiceLogger.Debug(builder.ToString());
                            foreach (Device d in devices)
                            {
                                // Only the first record returned is used, even when several share
                                // the IP.
                                device = d;
                                break;
                            }

                            if (device != null)
                            {
                                // An IP match merges the connection and offers the incoming serial
                                // and model to the record, as the host name and DB id matches do.
                                device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                                device.UpdateValidSerialNumberAndModel(serial, mod);
                                return true;
                            }
                        }
                        else
                        {
                            // When the stricter query finds nothing, the same IP is retried in
                            // UseIPAddressOnly mode, so a record can still be matched on IP alone.
                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - NOT found via IP and blank mac: " + ip);
                            // No match on both ip and mac, try ip match only
                            devices = session.GetDeviceListViaConnection(connection, DeviceQueryMode.UseIPAddressOnly);

                            if (devices.Count > 0)
                            {
                                LocksmithLog.ServiceLogger.Debug("TryGetDevice - found via IP only: " + connection.IPAddress);
                                builder.Append("Devices returned: ");
                                foreach (Device d in devices)
                                {
                                    builder.Append(d.ConnectionInfoString()).Append(" \n next device: ");
                                }
                                LocksmithLog.ServiceLogger.Debug(builder.ToString());
                                // Again only the first record returned is used.
                                foreach (Device d in devices)
                                {
                                    device = d;
                                    break;
                                }
                                if (device != null)
                                {
                                    // Same merge and serial/model update as the stricter IP match.
                                    device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                                    device.UpdateValidSerialNumberAndModel(serial, mod);
                                    return true;
                                }
                            }
                            else
                            {
                                // Neither IP query matched; the search goes on to host name and DB
                                // id if those are allowed.
                                LocksmithLog.ServiceLogger.Debug("TryGetDevice - NOT found via IP only: " + ip);
                            }
                        }
                    }


                    // If we haven't found a match, check in with host name
                    if (okMatchOnHostName && !name.Equals(String.Empty))
                    {
                        // Runs only when okMatchOnHostName is set and a name was given; this is
                        // the only list query whose result is checked for null as well as for
                        // being empty.
                        IList devices = session.GetDeviceListViaConnection(connection, DeviceQueryMode.UseHostName);
                        if (devices != null && devices.Count > 0)
                        {
                            LocksmithLog.ServiceLogger.Debug("TryGetDevice - found via HostName " + connection.HostName);
                            builder.Append("Devices returned: ");
                            foreach (Device d in devices)
                            {
                                builder.Append(d.ConnectionInfoString()).Append(" \n next device: ");
                            }
                            LocksmithLog.ServiceLogger.Debug(builder.ToString());
                            foreach (Device d in devices)
                            {
                                // First record returned for the host name is used.
                                device = d;
                                break;
                            }
                            if (device != null)
                            {
                                // The host name match merges the connection and offers the
                                // incoming serial and model to the record.
                                device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                                device.UpdateValidSerialNumberAndModel(serial, mod);
                                return true;
                            }
                        }
                    }


                    // If we haven't found a match, check in with DBId
                    if (okMatchOnDbID)
                    {
                        // The DB id lookup goes through Instance.GetDevice rather than the local
                        // session; it runs only when okMatchOnDbID is set, whatever value dbId
                        // holds.
                        device = Instance.GetDevice(dbId);
                        if (device != null)
                        {
                            // A DB id match is treated like the weaker matches: connection merged,
                            // serial and model offered.
                            device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                            device.UpdateValidSerialNumberAndModel(serial, mod);
                            return true;
                        }
                    }


                    // To get here the following existed:
                    // o Not a serial/model found device
                    // o Not a mac found device
                    // o Not an ip (with blank mac) found device, or not ip found device
                    // o Not a host name found device
                    // o Not a db id found device


                    // If we didn't find the device, create it in case it's a new IP.
                    if (buildIfNotFound)
                    {
                        // Creation happens only after every allowed lookup has failed; serial and
                        // model are passed as trimmed even when they are empty or "unknown".
                        LocksmithLog.ServiceLogger.Debug("TryGetDevice - NOT found: building new device ");
                        device = CreateDeviceDB(serial, mod);
                        // If CreateDeviceDB returns null, control falls through and the method
                        // reports false with device null.
                        if (device != null)
                        {
                            device.AddOrMergeConnection(connection, okMatchOnHostName, false, true);
                            newDeviceWasCreated = true;
                            return true;
                        }
                    }

                    LocksmithLog.ServiceLogger.Debug("TryGetDevice - Not found");
                    // No match and no creation: false, and device is still null because every
                    // branch that set it has returned.
                    return false;
                }
                catch (ExceptionDatabaseConnection)
                {
                    // Database connection and database-full errors are rethrown unchanged so
                    // callers can react to them; only other exceptions become a false result.
                    throw;
                }
                catch (ExceptionDatabaseFull)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged with the trimmed MAC and raw IP, and device is
                    // cleared so a half-processed record is not handed back.
                    LocksmithLog.ServiceLogger.Error("TryGetDevice - Error -  mac: " + mac + " ip: " + IpAddress + " Unexplained exception: " + ex.ToString());
                    // SHOULD NEVER BE HERE
                    device = null;
                    return false;

                }
                // Other catches are handled by callers
                finally
                {
                    // The DB session attached to the returned device is closed here along with the
                    // lookup session, so the caller receives the device with that session already
                    // closed.
                    if ((device != null) && (device.DB != null))
                    {
                        device.DB.CloseSession();
                    }
                    if (session != null)
                    {
                        session.CloseSession();
                    }
                }

            }// Critical section END ///////////////////////
        }

        #endregion


        #region Initialization


        /// <summary>
        /// initialize the biz logic manager
        /// </summary>
        public void Init(out bool startSSLListner)
        {
            // Service start-up variant: besides the shared sequence it initializes the schedule
            // task manager, clears last-run status, logs the server version, creates user roles
            // and reports through startSSLListner whether to start the SSL listener.
            LocksmithLog.ServiceLogger.Info("Service Starting up - Init() ");

            // Allow the Task Manager to do the first check
            ScheduleTaskManager taskManager = new ScheduleTaskManager();
            // The instance is needed only to call InitializeFromAppConfig; the values read
            // afterwards are reached through DataConstants directly.
            DataConstants dataConstants = new DataConstants();
            // Defaults to true and is replaced only when the sequence completes, so after a
            // database-full or connection failure the caller still receives true.
            startSSLListner = true;
            // Stays false until every step inside the lock has succeeded; each catch below sets it
            // false again.
            serverConfigSuccessfullyInitialized = false;

            try
            {
                #region Windows Server 2008 TLS Protocol.
                // Protocols are set first so any outgoing connection made while loading
                // configuration already uses them.
                InitializeServicePointManager();
                #endregion

                #region Initializing TLS Validation Delegate on Service Startup.
                // The certificate callback is attached only for the two configuration steps that
                // follow and detached right after them; if either step throws, the detach is
                // skipped and the callback stays registered.
                InitializeTlsValidationDelegate();
                #endregion

                // Runs before the DataConstants values used later in this method, such as
                // manageDB, shrinkDB and DBConnectionString, are read.
                dataConstants.InitializeFromAppConfig();

                // Sets up service audit logging; the parameterless Init sets up web audit logging
                // instead.
                AduitConstants.InitializeServiceAppLogging();

                #region Reset TLS Validation Delegate on Service Startup.
                // Detaches the callback attached above; a new delegate over the same static method
                // compares equal, so the registered one is removed.
                ResetTlsValidationDelegate();
                #endregion

                // Logged before log4net is configured from app config on the next step.
                LocksmithLog.ServiceLogger.Info("Service Version:  " + GetServerVersion());

                // We control the writing of this file based
                // on the ability to get the server config
                XmlConfigurator.Configure();

                // The file loggers are created after log4net configuration so they pick up the
                // configured appenders.
                FunctionLog = new FileLogger(functionLogger);
                AuditLog = new FileLogger(auditLogger);

                // Everything that reads or creates shared state (groups, keys, server
                // configuration) runs under bizLogicMgrLock so other BizLogicMgr calls taking the
                // lock cannot interleave with it.
                lock (bizLogicMgrLock)
                {

                    // The DB log is shrunk only when both flags are set.
                    if (DataConstants.manageDB && DataConstants.shrinkDB)
                    {
                        // Both catches log and rethrow, so a shrink failure aborts start-up: a
                        // connection error reaches the database-connection handler below and any
                        // other error reaches the general handler, which exits the process.
                        try
                        {
                            LocksmithLog.ServiceLogger.Info("Shrinking the DB log file");
                            helper.ShrinkDBLogFile();
                        }
                        catch (ExceptionDatabaseConnection d)
                        {
                            LocksmithLog.ServiceLogger.Error("BizLogic.Init - DB connection error shrinking DB - skipping: " + d.Message);
                            throw;
                        }
                        catch (Exception d)
                        {
                            LocksmithLog.ServiceLogger.Error("Unexpected error shrinking DB - skipping: " + d.ToString());
                            throw;
                        }
                        // Reached only if shrinking completed.
                        LocksmithLog.ServiceLogger.Info("Service Starting up - Successfully shrink DB logs ");
                    }

                    // Be ready to load Groups.  We need this to validate ToD obejcts on load
                    taskManager.Init();


                    // remove last run info that may be invalid from reboots etc.
                    InitScheduledTaskRemoveLastRunStatusInfo(1); // we only have 1 schedule type currently




                    // Groups are loaded after the task manager is initialized; when the database
                    // holds no groups, root groups are created.
                    Groups = GetLSGroupsFromDB();
                    if (Groups.Groups.Count == 0)
                    {
                        InitRootGroups();
                    }

                    // Keys are loaded only if not already in memory, so calling Init again keeps
                    // the existing keys.
                    if (dataKeys == null)
                    {
                        LocksmithLog.ServiceLogger.Debug("Initializing Keys configuration");

                        try
                        {
                            dataKeys = GetKeysConfigPrivate();
                            LocksmithLog.ServiceLogger.Debug("Service Starting up - Successfully created data keys");
                        }
                        catch (ExceptionDatabaseConnection d)
                        {
                            // Rethrown to the outer connection handler, which flags a critical DB
                            // error without exiting.
                            LocksmithLog.ServiceLogger.Error("BizLogic.Init - DB connection error: " + d.Message);
                            throw;
                        }
                        catch (ExceptionNotFound e)
                        {
                            // ExceptionNotFound is the only case that leads to creating the keys
                            // configuration; a failure inside CreateKeysConfigPrivate is not
                            // caught by the sibling catches and reaches the outer handlers.
                            string msg = "Keys Configuration not found, creating one. " + e.ToString();
                            LocksmithLog.ServiceLogger.Debug(msg);
                            // if keys configuration not found, create one using default values.
                            dataKeys = CreateKeysConfigPrivate();
                        }
                        catch (Exception e)
                        {
                            // Any other load error writes the Windows event log and ends the
                            // process with exit code -1, so start-up does not go on without keys.
                            string msg = "Error loading Keys Configuration not found, exiting. " + e.ToString();
                            LocksmithLog.ServiceLogger.Error(msg);
                            EventLog.WriteEntry("HP JetAdvantage Security Manager", msg, EventLogEntryType.Error);
                            System.Environment.Exit(-1);
                        }
                    }

                    // Runs after keys are loaded and before the server configuration is read, so
                    // the record this call may update and save is the one read just below.
                    ChangeSmtpPasswordEncryption();

                    // Same load-or-create pattern as the keys, again skipped when serverConfig is
                    // already set.
                    if (serverConfig == null)
                    {
                        LocksmithLog.ServiceLogger.Debug("Initializing Server Configuration");

                        try
                        {
                            serverConfig = GetServerConfigPrivate();
                        }
                        catch (ExceptionDatabaseConnection d)
                        {
                            LocksmithLog.ServiceLogger.Error("BizLogic.Init - DB connection error: " + d.Message);
                            throw;
                        }
                        catch (ExceptionNotFound e)
                        {
                            string msg = "Server Configuration not found, creating one. " + e.ToString();
                            LocksmithLog.ServiceLogger.Debug(msg);
                            // if server configuration not found, create one using default values.
                            try
                            {
                                // If creation reports a duplicate, serverConfig stays null; the
                                // UpdateLocalAddresses call below then throws and the general
                                // handler ends the process.
                                serverConfig = CreateServerConfigPrivate();
                            }
                            catch (ExceptionDuplicateServerConfigCreation)
                            {
                                LocksmithLog.ServiceLogger.Error("Found Server Configuration when not expected skipping ");
                            }
                        }
                        catch (Exception e)
                        {
                            // Any other error loading the server configuration ends the process
                            // with -1 after writing the event log.
                            string msg = "Error loading Server Configuration not found, exiting. " + e.ToString();
                            LocksmithLog.ServiceLogger.Error(msg);
                            EventLog.WriteEntry("HP JetAdvantage Security Manager", msg, EventLogEntryType.Error);
                            System.Environment.Exit(-1);
                        }
                    }

                    // we would like to update the local addresses when the serievice comes up
                    // so that the certificates, when built from our backend for data base is current.
                    serverConfig.UpdateLocalAddresses();

                    try
                    {
                        // Persists the refreshed local addresses; a full database is logged,
                        // written to the event log and rethrown to the outer database-full
                        // handler.
                        serverConfig.Save();
                    }
                    catch (ExceptionDatabaseFull)
                    {
                        LocksmithLog.ServiceLogger.Error("BizLogic.Init - Error DB full, trying to save server config - skipping");
                        EventLog.WriteEntry("HP JetAdvantage Security Manager", ": DB full Error", EventLogEntryType.Error);
                        throw;
                    }

                    // Logs the summary of the server configuration now in memory.
                    string text = serverConfig.BuildDebugInfoString();
                    LocksmithLog.ServiceLogger.Info(text);

                    GetSerialNumberFilter();

                    // Set only after keys and server configuration are loaded and saved.
                    serverConfigSuccessfullyInitialized = true;
                    // The listener decision comes from the loaded configuration and replaces the
                    // default of true.
                    startSSLListner = serverConfig.StartSSLListner();

                    //Creation of User Roles and WebConfig
                    //file is moved to Service Start-up.
                    CreateUserRoles();

                    // Logged only when the whole sequence has run.
                    LocksmithLog.ServiceLogger.Info("Service  & ServerConfig Started successfully");
                }

            }
            #region Exception handling

            catch (ExceptionDatabaseFull e)
            {
                // A full database at any step sets HasCriticalDBError and returns normally, so the
                // process keeps running with serverConfigSuccessfullyInitialized false and the
                // exception message in the event log.
                HasCriticalDBError = true;
                serverConfigSuccessfullyInitialized = false;
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.Init - Error ServerConfig not initialized - DB Full");
                string text = "Contoso JetAdvantage Security Manager: Database Full Error: " + e.Message;
                LocksmithLog.ServiceLogger.Error(text);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", text, EventLogEntryType.Error);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // Connection failures are handled like a full database: flagged as critical,
                // logged, and returned from without exiting.
                HasCriticalDBError = true;
                serverConfigSuccessfullyInitialized = false;
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.Init - Error ServerConfig not initialized - DB Connection");
                string text = "Contoso JetAdvantage Security Manager: Database Connection Error: " + e.Message;
                LocksmithLog.ServiceLogger.Error(text);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", text, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                // Any other exception does not set HasCriticalDBError; it is logged with its stack
                // trace, written to the event log, and the process exits with -1.
                serverConfigSuccessfullyInitialized = false;
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.Init - Error ServerConfig not initialized - Unknown error: " + e.ToString());
                string text = "Contoso JetAdvantage Security Manager: Unexpected Error Initializing - Shuting down:  " + e.ToString();
                LocksmithLog.ServiceLogger.Error(text);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", text, EventLogEntryType.Error);
                System.Environment.Exit(-1);
            }
            #endregion
        }


        /// <summary>
        /// Decrypts an SMTP password protected with Windows DPAPI and assigns the plain text to the
        /// activated server configuration's SmtpPassword before saving; nothing changes when there
        /// is no activated configuration, the schema version is below 5, or SmtpEncryptedPassword
        /// is null or empty.
        /// </summary>
        private void ChangeSmtpPasswordEncryption()
        {
            var session = new DBSession();
            // The schema version is read straight from the connection string and table prefix,
            // independent of the session.
            DBSchemaVersion dBSchemaVersion = DBSchemaVersion.GetDBSchemaVersion(DataConstants.DBConnectionString, DataConstants.QUERY_TABLE_PREFIX);
            // Reads its own ServerConfig copy rather than the serverConfig field, which Init fills
            // only after this call.
            ServerConfig server = (ServerConfig)session.Get(typeof(ServerConfig), DB_COLUMN_STATE, State.Activated, false);
            if (server != null && dBSchemaVersion.SchemaVersion >= 5)
            {
                try
                {
                    if (server.SmtpEncryptedPassword != null && server.SmtpEncryptedPassword != string.Empty)
                    {
                        // A value that is not valid Base64 throws FormatException here, which the
                        // general catch below only logs.
                        Byte[] cypherText = Convert.FromBase64String(server.SmtpEncryptedPassword);
                        // Unprotect uses LocalMachine scope and the UTF-8 bytes of the stored host
                        // name as entropy, so it succeeds only on the machine that protected the
                        // data and with the same host name; otherwise it raises
                        // CryptographicException.
                        var toDecrypt = ProtectedData.Unprotect(cypherText, Encoding.UTF8.GetBytes(server.Hostname), DataProtectionScope.LocalMachine);
                        var decryptedPwd = Encoding.UTF8.GetString(toDecrypt);
                        // The plain text is assigned through the SmtpPassword setter and the
                        // record is saved.
                        server.SmtpPassword = decryptedPwd;
                        server.Save();
                    }
                }
                catch (CryptographicException cryptoEx)
                {
                    // A CryptographicException is logged at info level and start-up continues; the
                    // log text treats it as a password already handled by the data keys.
                    LocksmithLog.ServiceLogger.Info("BizLogicMgr.Init - The Smtp Password is already encrypted by Datakeys " + cryptoEx.ToString());
                }
                catch (Exception e)
                {
                    // Other failures inside the try, such as invalid Base64 or a null host name,
                    // are also only logged so they do not stop Init.
                    LocksmithLog.ServiceLogger.Info("BizLogicMgr.Init - Unexpected Exception " + e.ToString());
                }
            }
        }

        /// <summary>
        /// initialize the biz logic manager
        /// </summary>
        public void Init()
        {
            // Web variant of the same sequence: it uses web audit logging and skips the task
            // manager, last-run status reset, version log, SSL listener decision and user role
            // creation.
            LocksmithLog.ServiceLogger.Info("Service Starting up - Init() ");

            DataConstants dataConstants = new DataConstants();
            // No out parameter here, so the outcome shows only through this flag,
            // HasCriticalDBError, or process exit.
            serverConfigSuccessfullyInitialized = false;

            try
            {
                #region Windows Server 2008 TLS Protocol.
                // Same TLS protocol set-up as the service variant, done before configuration is
                // read.
                InitializeServicePointManager();
                #endregion

                #region Initializing TLS Validation Delegate on Service Startup.
                // As in the service variant, the certificate callback is attached only around
                // reading app config and initializing audit logging.
                InitializeTlsValidationDelegate();
                #endregion


                dataConstants.InitializeFromAppConfig();

                // Web audit logging here, where the service variant initializes service audit
                // logging.
                AduitConstants.InitializeWebAuditLogging();

                #region Reset TLS Validation Delegate on Service Startup.
                // Detaches the callback; skipped if either step above throws.
                ResetTlsValidationDelegate();
                #endregion

                // We control the writing of this file based
                // on the ability to get the server config
                XmlConfigurator.Configure();


                AuditLog = new FileLogger(auditLogger);
                FunctionLog = new FileLogger(functionLogger);

                // Shared state is built under the same lock as in the service variant.
                lock (bizLogicMgrLock)
                {
                    // As in the service variant, both catches rethrow, so a failed shrink aborts
                    // start-up.
                    if (DataConstants.manageDB && DataConstants.shrinkDB)
                    {
                        try
                        {
                            LocksmithLog.ServiceLogger.Info("Shrinking the DB log file");
                            helper.ShrinkDBLogFile();
                        }
                        catch (ExceptionDatabaseConnection d)
                        {
                            LocksmithLog.ServiceLogger.Error("BizLogic.Init - DB connection error shrinking DB - skipping: " + d.Message);
                            throw;
                        }
                        catch (Exception d)
                        {
                            LocksmithLog.ServiceLogger.Error("Unexpected error shrinking DB - skipping: " + d.ToString());
                            throw;
                        }
                        LocksmithLog.ServiceLogger.Info("Service Starting up - Successfully shrink DB logs ");
                    }

                    // Groups are loaded without a preceding task manager initialization in this
                    // variant; root groups are created when none exist.
                    Groups = GetLSGroupsFromDB();
                    if (Groups.Groups.Count == 0)
                    {
                        InitRootGroups();
                    }

                    // Keys are loaded or created only when not already in memory; an unexpected
                    // load error exits the process.
                    if (dataKeys == null)
                    {
                        LocksmithLog.ServiceLogger.Debug("Initializing Keys configuration");

                        try
                        {
                            dataKeys = GetKeysConfigPrivate();
                            LocksmithLog.ServiceLogger.Debug("Service Starting up - Successfully created data keys");
                        }
                        catch (ExceptionDatabaseConnection d)
                        {
                            LocksmithLog.ServiceLogger.Error("BizLogic.Init - DB connection error: " + d.Message);
                            throw;
                        }
                        catch (ExceptionNotFound e)
                        {
                            string msg = "Keys Configuration not found, creating one. " + e.ToString();
                            LocksmithLog.ServiceLogger.Debug(msg);
                            // if keys configuration not found, create one using default values.
                            dataKeys = CreateKeysConfigPrivate();
                        }
                        catch (Exception e)
                        {
                            string msg = "Error loading Keys Configuration not found, exiting. " + e.ToString();
                            LocksmithLog.ServiceLogger.Error(msg);
                            EventLog.WriteEntry("HP JetAdvantage Security Manager", msg, EventLogEntryType.Error);
                            System.Environment.Exit(-1);
                        }
                    }

                    // Runs before the server configuration is read, so the configuration loaded
                    // below reflects any password it saved.
                    ChangeSmtpPasswordEncryption();

                    // Loaded or created only when not already in memory.
                    if (serverConfig == null)
                    {
                        LocksmithLog.ServiceLogger.Debug("Initializing Server Configuration");

                        try
                        {
                            serverConfig = GetServerConfigPrivate();
                        }
                        catch (ExceptionDatabaseConnection d)
                        {
                            LocksmithLog.ServiceLogger.Error("BizLogic.Init - DB connection error: " + d.Message);
                            throw;
                        }
                        catch (ExceptionNotFound e)
                        {
                            string msg = "Server Configuration not found, creating one. " + e.ToString();
                            LocksmithLog.ServiceLogger.Debug(msg);
                            // if server configuration not found, create one using default values.
                            try
                            {
                                serverConfig = CreateServerConfigPrivate();
                            }
                            catch (ExceptionDuplicateServerConfigCreation)
                            {
                                LocksmithLog.ServiceLogger.Error("Found Server Configuration when not expected skipping ");
                            }
                        }
                        catch (Exception e)
                        {
                            string msg = "Error loading Server Configuration not found, exiting. " + e.ToString();
                            LocksmithLog.ServiceLogger.Error(msg);
                            EventLog.WriteEntry("HP JetAdvantage Security Manager", msg, EventLogEntryType.Error);
                            System.Environment.Exit(-1);
                        }
                    }

                    // we would like to update the local addresses when the serievice comes up
                    // so that the certificates, when built from our backend for data base is current.
                    serverConfig.UpdateLocalAddresses();

                    try
                    {
                        // A full database on save is logged and rethrown to the outer handler,
                        // which flags it and returns.
                        serverConfig.Save();
                    }
                    catch (ExceptionDatabaseFull)
                    {
                        LocksmithLog.ServiceLogger.Error("BizLogic.Init - Error DB full, trying to save server config - skipping");
                        EventLog.WriteEntry("HP JetAdvantage Security Manager", ": DB full Error", EventLogEntryType.Error);
                        throw;
                    }

                    string text = serverConfig.BuildDebugInfoString();
                    LocksmithLog.ServiceLogger.Info(text);

                    GetSerialNumberFilter();

                    // Nothing after this point can change the result; this variant produces no
                    // listener decision and no user roles.
                    serverConfigSuccessfullyInitialized = true;
                    LocksmithLog.ServiceLogger.Info("Service  & ServerConfig Started successfully");
                }

            }
            #region Exception handling

            catch (ExceptionDatabaseFull e)
            {
                // Database-full handling matches the service variant: flagged, logged, returned
                // from without exiting.
                HasCriticalDBError = true;
                serverConfigSuccessfullyInitialized = false;
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.Init - Error ServerConfig not initialized - DB Full");
                string text = "Contoso JetAdvantage Security Manager: Database Full Error: " + e.Message;
                LocksmithLog.ServiceLogger.Error(text);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", text, EventLogEntryType.Error);
            }
            catch (ExceptionDatabaseConnection e)
            {
                // Connection failures are flagged as critical and the method returns without
                // exiting.
                HasCriticalDBError = true;
                serverConfigSuccessfullyInitialized = false;
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.Init - Error ServerConfig not initialized - DB Connection");
                string text = "Contoso JetAdvantage Security Manager: Database Connection Error: " + e.Message;
                LocksmithLog.ServiceLogger.Error(text);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", text, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                // Unexpected errors end the process with -1 after logging, as in the service
                // variant.
                serverConfigSuccessfullyInitialized = false;
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.Init - Error ServerConfig not initialized - Unknown error: " + e.ToString());
                string text = "Contoso JetAdvantage Security Manager: Unexpected Error Initializing - Shuting down:  " + e.ToString();
                LocksmithLog.ServiceLogger.Error(text);
                EventLog.WriteEntry("HP JetAdvantage Security Manager", text, EventLogEntryType.Error);

                System.Environment.Exit(-1);
            }
            #endregion
        }

        /// <summary>
        /// Chooses the expected product id by whether a Windows service with a particular name is
        /// installed, then compares it with the id in the database's MetaData record, throwing
        /// UnauthorizedAccessException on mismatch.
        /// </summary>
        private void ValidateProductAndDB()
        {
            String productId;
            // ServiceController.GetServices lists the services on the local machine; names are
            // upper-cased before comparison, so any casing of the service name matches.
            ServiceController jdConfigManager = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName.ToUpper() == "HP PRINTER SECURITY PLUG-IN");
            if (jdConfigManager == null)
            {
                productId = HPSM_PRODUCT_ID;
            }
            else
            {
                productId = SCCM_PRODUCT_ID;
            }
            // GetMetaData throws ExceptionNotFound when the database has no MetaData record, and
            // that exception reaches this method's caller.
            MetaData metaData = GetMetaData();

            // String inequality is ordinal, so an id differing only in letter case counts as a
            // mismatch.
            if(productId != metaData.ID)
            {
                LocksmithLog.ServiceLogger.Error("BizLogicMgr.IsValidProductDB - Incorrect DB - DB Connection");
                throw new UnauthorizedAccessException("BizLogicMgr.IsValidProductDB - Incorrect DB - DB Connection");
            }
        }

        /// <summary>
        /// Reads the MetaData record under bizLogicMgrLock with its own short-lived session.
        /// </summary>
        private MetaData GetMetaData()
        {
            lock (bizLogicMgrLock) // Critical section begin ////////////////////
            {
                LocksmithLog.ServiceLogger.Debug("BizLogicMgr - GetMetaData");

                DBSession session = null;

                try
                {
                    session = new DBSession();
                    // No filter values are passed, so whatever MetaData record the session returns
                    // is used.
                    MetaData MetaData = (MetaData)session.Get(typeof(MetaData), new Dictionary<string, object>());
                    if (MetaData == null)
                    {
                        // A missing record is reported as ExceptionNotFound rather than returned
                        // as null.
                        throw new ExceptionNotFound("MetaData object not found");
                    }
                    return MetaData;
                }
                finally
                {
                    // Closed in finally, so the session is released even when the not-found
                    // exception is thrown; the record is returned after its session is closed.
                    if (session != null)
                    {
                        session.CloseSession();
                    }
                }

            }// critical section END /////////////////////////
        }
        /// <summary>
        /// Protect, against the 'POODLE' vulnerability of SSLv3
        /// </summary>
        private static void InitializeServicePointManager()
        {
            // With Expect100Continue false, HttpWebRequest sends a request body at once instead of
            // first sending an Expect: 100-continue header and waiting for the server's interim
            // reply.
            System.Net.ServicePointManager.Expect100Continue = false;
            // Assigning the property replaces the previous set, so only TLS 1.0, 1.1 and 1.2 are
            // enabled for connections made through ServicePointManager, and SSL 3.0 is excluded.
            System.Net.ServicePointManager.SecurityProtocol =
                SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        private static void InitializeTlsValidationDelegate()
        {
            // Delegate.Combine appends ValidateServerCertificate to any callback already
            // registered; for a bool-returning multicast delegate the last one invoked decides the
            // result, which is this method as long as nothing is combined after it.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(
                System.Net.ServicePointManager.ServerCertificateValidationCallback,
                new RemoteCertificateValidationCallback(ValidateServerCertificate));
        }

        private static void ResetTlsValidationDelegate()
        {
            // Delegate.Remove deletes the last matching entry from the invocation list and leaves
            // other callbacks in place; if no match is present the list is unchanged.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Remove(
                System.Net.ServicePointManager.ServerCertificateValidationCallback,
                new RemoteCertificateValidationCallback(ValidateServerCertificate));
        }

        /// <summary>
        /// Validation of firmware URLs against incorrect certificates raised by Microsoft Advisory 3046920.
        /// </summary>
        /// <param name="sender">Sender object of type HttpWebRequest</param>
        /// <param name="certificate">certificate attached to HttpWebRequest</param>
        /// <param name="chain">X509 Chain</param>
        /// <param name="sslPolicyErrors">Possible certificates errors.</param>
        /// <returns>True if there are no certificate errors (and, for firmware hosts, the certificate is not null); otherwise false.</returns>
        public static bool ValidateServerCertificate(
          object sender,
          X509Certificate certificate,
          X509Chain chain,
          SslPolicyErrors sslPolicyErrors)
        {
            // The callback is shared by every kind of TLS connection, so the sender is tested
            // rather than assumed to be a web request.
            HttpWebRequest httpRequest = sender as HttpWebRequest;
            #region Validation check if webrequest is null or not.
            // Any sender other than an HttpWebRequest passes only when the platform reported no
            // policy errors.
            if (httpRequest == null)
            {
                // It's not an request for communication
                return sslPolicyErrors == SslPolicyErrors.None;
            }
            #endregion
            // Requests without a URI or host skip the firmware check and fall to the plain rule at
            // the end.
            if (httpRequest.RequestUri != null && httpRequest.RequestUri.Host != null)
            {
                // Hosts contained in either configured firmware URL setting take the branch that
                // also checks the certificate and logs rejections.
                if (Common.DataConstants.PRINTER_FW_URL.Contains(httpRequest.RequestUri.Host) || DataConstants.JD_FW_URL.Contains(httpRequest.RequestUri.Host))
                {
                    // For firmware hosts the certificate must be present and free of policy
                    // errors; anything else is logged with its error flags and rejected.
                    if (certificate != null && sslPolicyErrors == SslPolicyErrors.None)
                    {
                        return true;
                    }
                    else
                    {
                        LocksmithLog.ServiceLogger.Error("BizLogicMgr.ValidateServerCertificate Certificate error: " + sslPolicyErrors);
                        return false;
                    }
                }
            }
            // Every other request also passes only with no policy errors, so the firmware branch
            // differs only by its null-certificate check and error log.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        #endregion
    }
}
