/*
 * Process-wide license client that wraps LicenseWrapper and mirrors its counts and connection
 * state into the server config. All state is static and guarded by one lock. The Instance getter
 * rebuilds the feature list on every access, and it creates and initialises a new instance on the
 * first call or when the server's first IP address changes. When licensing is enabled, CheckOut,
 * CheckIn, AddLicense and Heartbeat call the wrapper and finish with UpdateCountAndStatus, which
 * saves the config. Database connection and database-full exceptions are rethrown; other failures
 * are logged and become false or an error status.
 */
using System;
using System.Diagnostics;
using System.Linq;
using LocksmithCore;
using Common;
using BusinessObjects;
using DataObjects;
using LocksmithBusinessLogic;

namespace TaskManager
{
    public class LicenseMgr
    {
        /// <summary>
        /// One lock for every static field; Monitor locks are reentrant, so the nested lock calls
        /// through Init, CheckOut and UpdateCountAndStatus on the same thread do not deadlock.
        /// </summary>
        private static object licenseMgrLock = new object();
        private static LicenseMgr instance;
        /// <summary>
        /// Set true after a successful Init, heartbeat or add, and false after a failed one; read
        /// without the lock through LicenseConnectionOk.
        /// </summary>
        private static bool licenseConnectionOk = false;
     
        /// <summary>
        /// Feature list passed to the wrapper calls; replaced with a new object on each Instance
        /// access.
        /// </summary>
        private static Common.License license = null;
        /// <summary>
        /// When false, the check-out, check-in, add and connection-test calls short-circuit to
        /// success, Heartbeat just returns, and UpdateCountAndStatus writes fixed placeholder
        /// counts.
        /// </summary>
        private static bool enableLicensing = true;

        /// <summary>
        /// Last address Init handed to the wrapper.
        /// </summary>
        private static string ipAddress = string.Empty;
        
        #region Constructors

        /// <summary>
        /// Private, so instances come only from the Instance getter.
        /// </summary>
        private LicenseMgr()
        {
        }

        #endregion

        #region Public Methods

        public static LicenseMgr Instance
        {
            get
            {
                // Held for the whole getter so the feature rebuild, IP check and Init cannot
                // interleave with other license calls.
                lock (licenseMgrLock)
                {
                    bool firstTime;
                    // Both values come from the shared last-error time and are passed to Init;
                    // firstTime also gates the event-log entry on failure.
                    bool okToLogErrors = LicenseTask.ShouldLogError(LicenseTaskManager.LastTimeLoggingError, out firstTime);
                    // Rebuilt on every access, so the static license object changes even when the
                    // existing instance is returned.
                    license = new Common.License();
                    license.addFeature("IPSC_LIMITED_POLICY ", "3.0");
                    license.addFeature("IPSC_DEVICES", "2.0");
                    license.addFeature("IPSC_DEMO", "2.0");
                    license.addFeature("IPSC_CMPS", "2.0");

                    try
                    {
                        // IpAddressChanged sits first in the condition, so it runs on every
                        // access, refreshing the local addresses and saving the config when the
                        // first address differs.
                        if ((IpAddressChanged() || (instance == null)))
                        {
                            LocksmithLog.ServiceLogger.Debug("LicenseMgr.Instance - *** first time licenseMgr call or changed IP - okToLogError: " + okToLogErrors);
                            instance = new LicenseMgr();
                            // licenseConnectionOk turns true only if Init returns normally; any
                            // Init exception goes straight to the catch.
                            instance.Init(okToLogErrors, firstTime); //Init requires the service ip address.
                            licenseConnectionOk = true;
                            LocksmithLog.ServiceLogger.Info("LicenseMgr.Instance - Licensing Initialized successfully");
                            BizLogicMgr.FunctionLog.Info("HPSM: License service initiated");
                        }
                        
                        return instance;
                    }
                    catch (Exception ex)
                    {
                        if (okToLogErrors)
                        {
                            LocksmithLog.ServiceLogger.Error("LicenseMgr.Instance - unexpected error - skipping init() : " + ex.ToString());
                            LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                        }
                        if (firstTime)
                        {
                            EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", "IXVEVO IPSC - Error connecting to License Server - will retry: " + ex.ToString(), EventLogEntryType.Error);
                        }
                        // The replacement is non-null but not initialised, so later accesses call
                        // Init again only when the first IP address changes.
                        instance = new LicenseMgr();
                        licenseConnectionOk = false;
                        return instance;
                    }
                }
            }
        }

        public bool IsLicenseForCMPS()
        {
            bool returnedValue = true;
            // The answer depends only on the wrapper and the shared license object, which the
            // Instance access that reached this method has just rebuilt.
            returnedValue = LicenseWrapper.Instance.IsLicenseCMPS(license);
            return returnedValue;
        }

        public bool IsLicenseForLimitedPolicy()
        {
            bool returnedValue = true;
            returnedValue = LicenseWrapper.Instance.IsLicenseLimitedPolicy(license);
            return returnedValue;
        }

        /// <summary>
        /// Any exception from the wrapper is logged and reported as a failed connection, including
        /// the database errors that other methods rethrow.
        /// </summary>
        public bool TestConnection()
        {
            // always return true if licensing is disabled
            if (!enableLicensing)
            {
                return true;
            }
            try
            {
                return LicenseWrapper.Instance.TestConnection();
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("LicenseMgr.TestConnection Unexpected error: " + ex.ToString());
                return (false);
            }
        }

        public void Heartbeat(bool okToLogErrors, bool firstTime)
        {
            LocksmithLog.ServiceLogger.Debug("LicenseMgr.Heartbeat");

            // skip the heartbeat if licensing is disabled
            if (!enableLicensing)
                return;

            // Stays false if the wrapper heartbeat throws before SynchCounts runs, so the status
            // then falls back to Error or Ok from the wrapper's own connection flag.
            bool notEnoughLicenses = false;
            lock (licenseMgrLock)
            {
                try
                {
                    // SynchCounts runs only after the heartbeat returns normally; its CheckOut
                    // call re-enters this lock.
                    LicenseWrapper.Instance.Heartbeat(license, okToLogErrors, firstTime);
                    notEnoughLicenses = SynchCounts();
                    licenseConnectionOk = true;
                }
                catch (ExceptionDatabaseConnection)
                {
                    // Database connection and database-full errors propagate to
                    // LicenseTask.DoWork, which throttles their logging; the finally block still
                    // saves the status first.
                    throw;
                }
                catch (ExceptionDatabaseFull)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Unexpected heartbeat errors reach the log only when firstTime is set;
                    // okToLogErrors only restarts the throttling clock.
                    if (firstTime)
                    {
                        LocksmithLog.ServiceLogger.Error("LicenseMgr.Heartbeat - Unexpected ERROR: " + ex.ToString());
                    }
                    if (okToLogErrors)
                    {
                        LicenseTaskManager.LastTimeLoggingError = DateTime.Now;
                    }
                    licenseConnectionOk = false;
                }
                finally
                {
                    // Runs on every path; if it throws, its exception replaces any exception
                    // already propagating.
                    UpdateCountAndStatus(notEnoughLicenses);
                }
            }
        }

        /// <param name="numLicenses">Number of licenses that caller wants to allocate</param>
        /// <param name="numSeatsMissing">Number of licenses required to allocate given number of licenses; otherwise 0</param>
        /// <returns>False if the method failed - caller must see exception log; otherwise 
        /// true if licenses allocated; otherwise false if licenses could not be 
        /// allocated - not enough licenses.</returns>
        public bool CheckOut(int numLicenses, out int numSeatsMissing)
        {
            // numLicenses may be zero, as SynchCounts uses it to learn the shortfall without
            // allocating anything extra.
            LocksmithLog.ServiceLogger.Debug("LicenseMgr.CheckOut");
            BizLogicMgr.FunctionLog.Info("HPSM: Request initiated to allocate " + numLicenses + " licenses");

            // return true and numSeatsMissing = 0 if licensing is disabled
            if ((!enableLicensing))
            {
                numSeatsMissing = 0;
                return true;
            }

            // Preset to the full request and passed by ref, so after an unexpected error it holds
            // the request or whatever the wrapper last wrote.
            numSeatsMissing = numLicenses;
            lock (licenseMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("LicenseMgr.CheckOut #: " + numLicenses);

                // first get the total number of licenses needed, then adjust request
                int licensesNeeded = NumberLicensesNeeded();
                try
                {
                    // The wrapper is asked for total seats, not the increment: with 40 counted
                    // devices and numLicenses 5 it receives 45, and numSeatsMissing reports any
                    // shortfall.
                    return (LicenseWrapper.Instance.CheckOut(licensesNeeded + numLicenses, ref numSeatsMissing));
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
                    LocksmithLog.ServiceLogger.Error("LicenseMgr.CheckOut - Unexpected ERROR: " + ex.ToString());
                    BizLogicMgr.FunctionLog.Error("HPSM: Request failed to allocate licenses");
                    return false;
                }
                finally
                {
                    // Passes false, so CheckOut never records NotEnoughLicenses itself; the
                    // callers of SynchCounts overwrite this status in their own finally blocks
                    // with the real shortfall flag.
                    UpdateCountAndStatus(false);
                }
            }
        }

        public bool CheckIn(int numLicenses)
        {
            LocksmithLog.ServiceLogger.Debug("LicenseMgr.CheckIn");

            // return true if licensing is disabled
            if ((!enableLicensing))
            {
                return true;
            }
            BizLogicMgr.FunctionLog.Info("HPSM: Request initiated to deallocate " + numLicenses + " licenses");
            lock (licenseMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("LicenseMgr.CheckIn #: " + numLicenses);
                try
                {
                    // Unlike CheckOut, the count goes to the wrapper as given, without adding the
                    // current device count.
                    return (LicenseWrapper.Instance.CheckIn(numLicenses));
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
                    LocksmithLog.ServiceLogger.Error("LicenseMgr.CheckIn - Unexpected ERROR: " + ex.ToString());
                    BizLogicMgr.FunctionLog.Error("HPSM: Request failed to deallocate licenses");
                    return false;
                }
                finally
                {
                    UpdateCountAndStatus(false);
                }
            }
        }

        public bool AddLicense(byte[] licenseFile, string fileName)
        {
            LocksmithLog.ServiceLogger.Debug("LicenseMgr.AddLicense");

            // return true if licensing is disabled
            if ((!enableLicensing))
            {
                return true;
            }

            bool notEnoughLicenses = false;

            lock (licenseMgrLock)
            {
                bool result = false;
                LocksmithLog.ServiceLogger.Debug("LicenseMgr.AddLicense ");
                try
                {
                    // The wrapper result is returned unchanged, and the counts are re-synced and
                    // the connection marked good even when it reports false.
                    result = LicenseWrapper.Instance.AddLicense(licenseFile, fileName, license);
                    notEnoughLicenses = SynchCounts();
                    licenseConnectionOk = true;
                    // The finally block runs UpdateCountAndStatus before this value reaches the
                    // caller.
                    return result;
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
                    LocksmithLog.ServiceLogger.Error("LicenseMgr.AddLicense - unexpected ERROR: " + ex.ToString());
                    licenseConnectionOk = false;
                    return false;
                }
                finally
                {
                    UpdateCountAndStatus(notEnoughLicenses);
                }
            }
        }

        /// <summary>
        /// Forces the NotEnoughLicenses status while refreshing counts from the wrapper; with
        /// licensing disabled, UpdateCountAndStatus leaves the status as it was.
        /// </summary>
        public void UpdateStatusNotEnoughLicenses()
        {
            lock (licenseMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("LicenseMgr.UpdateStatusNotEnoughLicenses ");
                BizLogicMgr.FunctionLog.Info("HPSM: Not enough licenses");
                try
                {
                    UpdateCountAndStatus(true);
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
                    // Other errors, including a failed status read or save, are logged and
                    // swallowed so the caller continues.
                    LocksmithLog.ServiceLogger.Error("LicenseMgr.UpdateStatusNotEnoughLicenses - unexpected ERROR: " + ex.ToString());
                }
            }
        }

        public bool HasValidLicensesForAssignedDevices()
        {
            // return true if licensing is disabled
            if (!enableLicensing)
            {
                return true;
            }

            // Compares the current device count with the total in the server config, not a fresh
            // wrapper query: 120 devices against 100 total gives false, and a count lookup that
            // fails unexpectedly returns 0, which gives true.
            return (NumberLicensesNeeded() <= LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.NumberLicensesTotal);
        }

        public static bool LicenseConnectionOk
        {
            // Read without the lock; reflects the outcome of the last Init, heartbeat or add.
            get { return licenseConnectionOk; }
        }

        #endregion

        #region Private Methods

        // caller must get lock on object instance
        private void Init(bool okToLogErrors, bool firstTime)
        {
            // Called from the Instance getter while it holds the lock.
            LocksmithLog.ServiceLogger.Debug("LicenseMgr.Init");

            // set the status to connect to the license service if licensing is disabled
            if (!enableLicensing)
            {
                // Writes the fixed placeholder counts and saves the config without contacting the
                // license server.
                UpdateCountAndStatus(false);
                return;
            }

            bool notEnoughLicenses = false;
            lock (licenseMgrLock)
            {
                try
                {
                    // Stored before the wrapper's Init, which receives the same address.
                    ipAddress = BizLogicMgr.Instance.GetServerFirstIpAddress();
                    // need IP address to be able to save the license configuration to the database
                    LicenseWrapper.Instance.Init(ipAddress, license, okToLogErrors, firstTime);
                    notEnoughLicenses = SynchCounts();
                }
                catch (Exception ex)
                {
                    LocksmithLog.ServiceLogger.Error("LicenseMgr.Init unexpected Error: " + ex.ToString());
                    // Rethrown so the Instance getter records the failure and leaves
                    // licenseConnectionOk false; the finally block still saves the current status
                    // first.
                    throw;
                }
                finally
                {
                    UpdateCountAndStatus(notEnoughLicenses);
                }
            }
        }

        // caller must get lock object instance 
        private void UpdateCountAndStatus(bool notEnoughLicenses)
        {
            lock (LicenseMgr.licenseMgrLock)
            {
                LocksmithLog.ServiceLogger.Debug("LicenseMgr.UpdateCountAndStatus");
                ServerConfigVO config = LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfigVO;
                if (!LicenseMgr.enableLicensing)
                {
                    // Fixed values used when licensing is disabled; the connection status and
                    // last-connect time are left unchanged.
                    config.NumberDaysUntilLicenseExpire = 360;
                    config.NumberLicensesAssigned = 0;
                    config.NumberLicensesAvailable = 20000;
                    config.NumberLicensesTotal = 20000;
                }
                else
                {
                    // This method catches nothing, so any exception here propagates to the
                    // caller's handlers.
                    LicenseData ld = LicenseWrapper.Instance.GetLicenseStatus();

                    LocksmithLog.ServiceLogger.Debug(ld.DebugString());

                    config.NumberDaysUntilLicenseExpire = ld.numberDaysUntilLicenseExpire;
                    config.NumberLicensesAssigned = ld.numberLicensesAssigned;
                    config.NumberLicensesAvailable = ld.numberLicensesAvailable;
                    config.NumberLicensesTotal = ld.numberLicensesTotal;
                    config.LastTimeConnectedToLicenseServer = ld.lastTimeConnectedToLicenseServer;
                    // The session and both security tokens are copied into the config as well, so
                    // the save below persists them.
                    config.LicenseSession = ld.licenseSession;
                    config.LicenseServerSecurityToken = ld.serverSecurityToken;
                    config.LicenseSecurityToken = ld.clientSecurityToken;

                    // Precedence: a shortfall reported by the caller wins, then a failed wrapper
                    // connection gives Error, otherwise Ok.
                    if (notEnoughLicenses)
                    {
                        LocksmithLog.ServiceLogger.Warn("LicenseMgr.UpdateCountAndStatus Status = NotEnoughLicenses");
                        config.LicenseServerConnectionStatus = LicenseServerConnectionStatus.NotEnoughLicenses;
                    }
                    else
                    {
                        if (!ld.connectionStatusOk)
                        {
                            config.LicenseServerConnectionStatus = LicenseServerConnectionStatus.Error;
                        }
                        else
                        {
                            config.LicenseServerConnectionStatus = LicenseServerConnectionStatus.Ok;
                        }
                    }
                }

                //The server Config should alwalys be saved in order for the heartbeat to eu=nsure that a licensed event
                //is logged once the license has been bad for at least 24 hours.
                LocksmithBusinessLogic.BizLogicMgr.Instance.SaveServerConfig(config);
            }
        }

        private static bool IpAddressChanged()
        {
            // Reads the first address before and after refreshing the local address list; a
            // different string counts as a change.
            string oldIpAddress = LocksmithBusinessLogic.BizLogicMgr.Instance.GetServerFirstIpAddress();
            LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.UpdateLocalAddresses();
            string newIpAddress = LocksmithBusinessLogic.BizLogicMgr.Instance.GetServerFirstIpAddress();

            if (!newIpAddress.Equals(oldIpAddress))
            {
                LocksmithLog.ServiceLogger.Debug("LicenseMgr.IpAddressChanged - Ip Address changed from: " + oldIpAddress + " to: " + newIpAddress);
                try
                {
                    //license info in config will be set to null when saved in database if it has not already been done by the caller.
                    LocksmithBusinessLogic.BizLogicMgr.Instance.ServerConfig.Save();
                }
                catch (ExceptionDatabaseFull)
                {
                    // Database-full is written to the event log and rethrown, and the Instance
                    // getter's catch then installs an uninitialised instance; other save errors
                    // propagate without being logged here.
                    LocksmithLog.ServiceLogger.Error("LicenseMgr.IpAddressChanged - Error DB full, trying to save server config");
                    EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", ": DB full Error", EventLogEntryType.Error);
                    throw;
                }
                // Returns true before the wrapper is reinitialised; the Instance getter does that
                // next.
                return true;
            }

            return false;
        }

        // caller must provide lock on object instance
        private int NumberLicensesNeeded()
        {
            // Any non-database failure yields 0, which makes CheckOut request only the new
            // licenses and lets HasValidLicensesForAssignedDevices pass.
            try
            {
                // GetLicenseCount returns total non delete devices - ok because all non-delete status devices have an appthreadpool
                return (LocksmithBusinessLogic.BizLogicMgr.Instance.GetLicenseCount());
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
                LocksmithLog.ServiceLogger.Error("LicenseMgr.NumberLicensesNeeded Unexpected error: " + ex.ToString());
                return 0;
            }
        }

        // caller must get lock on object instance
        private bool SynchCounts()
        {
            // True only when the zero-license check-out succeeds and reports missing seats; a
            // failed check-out reads as no shortfall.
            bool result = false;
            try
            {
                // need to check out 0 licenses to obtain 
                int numSeatsMissing;
                // Re-enters CheckOut, which takes the lock again and itself saves the status with
                // no shortfall; the caller's later UpdateCountAndStatus applies the real result.
                if (CheckOut(0, out numSeatsMissing))
                {
                    if (numSeatsMissing > 0)
                    {
                        result = true;
                    }
                }
                return result;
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
                LocksmithLog.ServiceLogger.Error("LicenseMgr.SynchCounts unexpected Error: " + ex.ToString());
                return false;
            }
        }
        #endregion
    }
}
