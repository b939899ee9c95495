/*
 * Handles one device connection that the listener manager has already accepted, on a thread-pool
 * thread: DoWork opens a TLS session over the supplied TcpClient as the server, reads one health
 * payload, has PackagerNAP build a healthy and an unhealthy reply, may check the device serial
 * number, writes one reply and closes the session. If the device is accepted, it then marks the
 * device authorized, refreshes its hostnames and saves it, and it either licenses the device and
 * queues an assessment or queues a discovery-only task. The tcpClient and sslStream fields are
 * shared by the helper methods, so OpenAuthenticatedConnection must succeed before GetPayload, the
 * Display methods or the reply write use the stream. The thread registers with
 * DirectSSLListenerTaskManager when work starts and unregisters in finally, so the manager's
 * shutdown wait can see running tasks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Net;

using System.Net.Security;
using System.Security.Authentication;

using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using System.Collections;
using System.Threading;


using Common;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.Properties;
using CAManager;
using PolicyFramework;
using DataObjects;
using LocksmithCore;

namespace TaskManager
{
    /// <summary>
    /// Management task for Direct SSL listener.  This is initiated by the DirectSSLListenerTaskManager.
    ///   -Since access to the certificate login store is closed during IPSC service login process,
    ///    the servert cert is presented by the manager for efficienc eb the task
    /// </summary>
    public class DirectSSLListenerTask : IDisposable
    {
        /// <summary>
        /// Taken from the task info in OpenAuthenticatedConnection; Cleanup closes and clears it
        /// only while it still reports Connected.
        /// </summary>
        private TcpClient tcpClient = null;
        /// <summary>
        /// Created only by OpenAuthenticatedConnection; it is null before that and after Cleanup,
        /// and every read, write and diagnostic helper dereferences it.
        /// </summary>
        private SslStream sslStream = null;

        ///   <summary>Dispose the SslStream instance</summary>
        public void Dispose()
        {
            // After Cleanup has run the field is null, so this does nothing in that case.
            if (sslStream != null) sslStream.Dispose();    
        }

        /// <summary>
        /// DoWork is the entry point to the DirectSSL Task.  The object data parameter
        /// should be of the type DirectSSLListenerTaskInfo, which contains the tcpClient
        /// member for established connecrton to the instant-on device.
        /// </summary>
        public void DoWork(Object data)
        {
            LocksmithLog.ServiceLogger.Debug("DirectSSLListener DoWork - Started.");
            // This return comes before the try block, so Register is never called, the finally
            // block does not run and no TLS session is opened.
            if (BizLogicMgr.Instance.HasCriticalDBError || !BizLogicMgr.Instance.ServerConfigSuccessfullyInitialized)
            {
                LocksmithLog.ServiceLogger.Error("DirectSSLListener.DoWork Has Critical DB Error OR ServerConfig was not succesfully initialized -  skipping");
                return;
            }

            // Declared outside the try block so that finally can dispose it whichever step threw.
            PackagerNAP packager = null;

            try
            {

                // Paired with Unregister in finally; the manager polls Count once a second for up
                // to five tries before it finishes shutting down.
                DirectSSLListenerTaskManager.Register(Thread.CurrentThread);

                packager = new PackagerNAP();


                // Starts false, so a failed handshake or payload read skips both the reply and the
                // whole discovery section; after a payload is read only the serial-number check
                // can reset it.
                bool canProvideSOH = false;
                DeviceIdentity discoInfo = null;
                byte[] payload = null;
                // The && short-circuit makes GetPayload run only after the handshake succeeded,
                // because it reads from sslStream.
                if (OpenAuthenticatedConnection((DirectSSLListenerTaskInfo)data) && GetPayload(out payload))
                {
                    canProvideSOH = true;
                    byte[] healthyResponse = null;
                    byte[] unhealthyResponse = null;
                    string errorString = string.Empty;

                    //send the discovery
                    discoInfo = packager.ProcessBytes(payload, out healthyResponse, out unhealthyResponse);
                    //determine is device serial number authentication is required
                    if (HdapAuthenticationMode.DeviceSerialNumberAuthentication == BizLogicMgr.Instance.ServerConfig.HdapAuthenticationMode)
                    {
                        // The serial list is consulted only when the setting is on and the device
                        // is not already known; known devices pass without a lookup.
                        if ((BizLogicMgr.Instance.ServerConfig.DoSerialNumberAuthenticationHdap) && (!discoInfo.DeviceExists()))
                        {
                            // The number is passed upper-cased, so a device reporting "ab12" is
                            // looked up as "AB12". On a false result the device still gets a
                            // reply, the unhealthy one, and no discovery or assessment follows.
                            if (!BizLogicMgr.Instance.TestAndRemoveAndSaveSerialNumberIfPresent(discoInfo.DeviceSerialNumber.ToUpper()))
                            {
                                canProvideSOH = false;
                                LocksmithLog.ServiceLogger.Info("Instant-on device with serial number [" + discoInfo.DeviceSerialNumber + "] was not a member of the device serial number list: " + discoInfo.IpAddress);
                            }
                        }
                    }
                    else if (BizLogicMgr.Instance.ServerConfig.HdapAuthenticationMode == HdapAuthenticationMode.AuthenticationUndefined)
                    {
                        // An undefined mode throws before any reply is written; the generic catch
                        // logs it and finally closes the connection. Every other mode, including
                        // certificate mode, skips the serial check.
                        errorString = "DirectSSLListener DoWork - invalid instant-on authetication mode";
                        LocksmithLog.ServiceLogger.Error(errorString);
                        throw new ArgumentException(errorString);
                    }


                    // Exactly one reply is written per connection, chosen by canProvideSOH.
                    DirectSSLSohWriter sohWriter = new DirectSSLSohWriter();
                    LocksmithLog.ServiceLogger.Debug("DirectSSLListener DoWork - Sending response bytes. " + canProvideSOH.ToString());
                    if (canProvideSOH) //healthy device
                    {
                        sohWriter.Write(sslStream, healthyResponse);
                    }
                    else
                    {
                        sohWriter.Write(sslStream, unhealthyResponse);
                    }

                    // Closes the TLS session right after the reply, before the database work
                    // below; the later Cleanup in finally then finds sslStream already null.
                    Cleanup();

                }

                // Discovery and License/Assessment of device
                if (canProvideSOH)
                {
                    PolicyFramework.Policy policy;

                    //Send the discovery
                    DataObjects.Device device = null;
                    bool isNew = false;

                    // Looks up or creates the device from the parsed announcement; isNew reports
                    // which happened and drives the hostname and task choices below.
                    device = packager.ProcessDeviceDiscoveryReturnDevice(discoInfo, out isNew);
                    device.IsAuthorized = true;
                    device.IsAuthorizedWhen = System.DateTime.Now;

                    // A new device gets a resolved hostname only when the configuration asks for
                    // it, while an existing device is always re-resolved and its HostName replaced
                    // only when the lookup result differs.
                    if (isNew && BizLogicMgr.Instance.ServerConfig.ResolveIpToHostName)
                    {
                        device.HostName = DnsResolverStatic.ResolveIpToHostname(device.IPAddress);
                    }
                    if (!isNew)
                    {
                        string resolvedHostname = DnsResolverStatic.ResolveIpToHostname(device.IPAddress);
                        if (device.HostName != resolvedHostname)
                        {
                            device.HostName = resolvedHostname;
                        }
                    }
                    else
                        device.IsNewDevice = true;

                    // The name the device reported about itself is kept separately in
                    // DeviceHostName and replaces an earlier value only when it is non-empty.
                    if (!string.IsNullOrEmpty (discoInfo.DeviceSystemName))
                    {
                        device.DeviceHostName = discoInfo.DeviceSystemName;
                    }

                    // This first save stores the authorization and names whichever branch runs
                    // next, so they persist even if licensing or task creation fails.
                    device.Save();

                    LocksmithLog.ServiceLogger.Debug("DirectSSLListener.DoWork - created or found device: " + device.ConnectionInfoString ());

                    // With auto-assessment on, the device is licensed and saved before a policy is
                    // looked up; if no policy is found, the device remains saved and licensed but
                    // no task is queued.
                    if (BizLogicMgr.Instance.ServerConfig.DoAutoAssessmentOnHdapAnnouncement)
                    {

                        SetDeviceLicense(device); 
                        device.Save();
                        //The Policy Controller determines policy to apply
                        if (BizLogicMgr.Instance.TryGetPolicyForHdapProcessing(device, out policy))
                        {
                            // CreateAssessmentTask takes a list, so the single device is wrapped
                            // in one.
                            IList<Device> deviceList = new List<Device>();
                            deviceList.Add(device);

                            BizLogicMgr.Instance.CreateAssessmentTask(deviceList, VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)),
                                false, Guid.Empty, string.Empty, TaskJob.DiscoveryAndAssessment);
                        }
                        else
                        {
                            LocksmithLog.ServiceLogger.Error("DirectSSLListener.DoWork - Invalid Hdap policy (is there an active Hdap policy?) skipping");
                        }

                    }
                    else if (isNew || device.IsDeviceSupported == LSSupportedStatus.Unknown || LSSupportedStatus.Error == device.IsDeviceSupported)
                    {
                        // Without auto-assessment, a discovery task is queued only for new devices
                        // or those whose support status is Unknown or Error; an existing supported
                        // device gets nothing beyond the save above.
                        LocksmithLog.ServiceLogger.Debug("DirectSSLListener.DoWork - Did discovery only, skipping assessment for device: " + device.IPAddress);
                        BizLogicMgr.Instance.CreateHdapDiscoveryTask (device);
                        // The local variable is replaced with what Device.Get returns for the same
                        // ID, so the licensing and save below act on that instance rather than the
                        // object saved earlier.
                        device = (Device)Device.Get(device.ID, typeof(Device));
                        SetDeviceLicense(device);
                        device.Save();
                    }

                    LocksmithLog.ServiceLogger.Debug("DirectSSLListener.DoWork - Apply filter on instant on discovery. ");
                    // Runs on a separate pool task without waiting, so this method's catch blocks
                    // never see its exceptions; it runs for every accepted device in both
                    // branches.
                    System.Threading.Tasks.Task.Run(() => BizLogicMgr.Instance.ApplyFiltersOnAutoGroups());
                }


            }
            catch (ExceptionDatabaseConnection exc)
            {
                // Setting HasCriticalDBError makes every later task return at the check at the top
                // of DoWork.
                String msg = String.Format(Resources.DatabaseConnectiveError);
                LocksmithLog.ServiceLogger.Error("DirectSSLListenerTask: " + msg);
                EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", msg, EventLogEntryType.Error);
                BizLogicMgr.Instance.HasCriticalDBError = true;
            }
            catch (ExceptionDatabaseFull)
            {
                String msg = String.Format(Resources.DatabaseErrorFull);
                LocksmithLog.ServiceLogger.Error("DirectSSLListenerTask: " + msg);
                EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", msg, EventLogEntryType.Error);
            }
            catch (ExceptionDatabase exc)
            {

                String msg = String.Format(Resources.DatabaseError, Resources.InternalError);
                LocksmithLog.ServiceLogger.Error("DirectSSLListenerTask: " + exc.ToString());
                EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", msg, EventLogEntryType.Error);
            }
            catch (ExceptionInvalidPolicy exc)
            {
                String msg = String.Format(Resources.TaskInvalidPolicy);
                LocksmithLog.ServiceLogger.Warn("DirectSSLListenerTask: " + msg);
                EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", msg, EventLogEntryType.Error);
            }
            catch (ExceptionCertificateProcessing exc)
            {
                // Logged as a warning with only the exception message, and no event log entry is
                // written for this case.
                String msg = String.Format(Resources.TaskCertificateProcessingError);
                LocksmithLog.ServiceLogger.Warn("DirectSSLListenerTask: " + exc.Message);
            }
            catch (Exception exc)
            {
                // Also receives the ArgumentException thrown for an undefined authentication mode.
                String msg = String.Format(Resources.TaskError, Resources.InternalError);
                LocksmithLog.ServiceLogger.Error("DirectSSLListenerTask: " + exc.ToString());
                EventLog.WriteEntry("IXVEVO JetAdvantage Security Manager", msg, EventLogEntryType.Error);
            }
            finally
            {
                // Runs once the try block has been entered, so the packager is disposed, the
                // connection closed and the thread unregistered even after an exception.
                if (packager != null)
                {
                    packager.Dispose();
                }

                Cleanup();
                DirectSSLListenerTaskManager.Unregister(Thread.CurrentThread);

                LocksmithLog.ServiceLogger.Debug("DirectSSLListenerTask- DoWork stopped.");
            }
        }


        /// <summary>
        /// Open an SSL connecton to the instant-on device and authenticate the connection with
        /// the device's mutual authentication certificate.  Store hte connection member variables (tcpClient and sslStream).
        /// </summary>
        /// <param name="data">
        /// contains the server certificate (for efficiency only) and
        /// the device connected tcp client.
        /// </param>
        private bool OpenAuthenticatedConnection(DirectSSLListenerTaskInfo data)
        {
            // Becomes true only after AuthenticateAsServer returns without throwing.
            bool success = false;
            LocksmithLog.ServiceLogger.Debug("DirectSSLListener.OpenAuthenticatedConnection - Started.");
            try
            {
                tcpClient = data.Client;
                X509Certificate serverCertificate = data.ServerCertificate;
                LocksmithLog.ServiceLogger.Debug("DirectSSLListener.OpenAuthenticatedConnection - Getting the SSL Stream authenication mode: " + BizLogicMgr.Instance.ServerConfig.HdapAuthenticationMode);

                //authenticate
                LocksmithLog.ServiceLogger.Debug("DirectSSLListener.OpenAuthenticatedConnection  - Authenticating as Server.");
                // In certificate mode the server presents the certificate from the configured
                // thumbprint and requires a client certificate, which VerifyServerCertificate
                // checks; in any other mode it presents the certificate handed over in data and
                // requests no client certificate.
                if (BizLogicMgr.Instance.ServerConfig.HdapAuthenticationMode == HdapAuthenticationMode.DeviceAuthenticationCertificate)
                {
                    X509Certificate2 hdapCert = null;
                    if ((!string.IsNullOrEmpty(BizLogicMgr.Instance.ServerConfig.HdapCertThumbprint)) && (GetCert(BizLogicMgr.Instance.ServerConfig.HdapCertThumbprint, out hdapCert)))
                    {
                        // Because leaveInnerStreamOpen is true here, closing the SslStream does
                        // not close the network stream, so the socket is released by closing
                        // tcpClient; the branch at 382 passes false instead.
                        sslStream = new SslStream(tcpClient.GetStream(), true, new RemoteCertificateValidationCallback (VerifyServerCertificate));
                        // Client certificate required, TLS 1.0 to 1.2 allowed, and no revocation
                        // check; a validation callback returning false makes this call throw.
                        sslStream.AuthenticateAsServer(hdapCert, true, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                        success = true;
                        LocksmithLog.ServiceLogger.Debug("DirectSSLListener.OpenAuthenticatedConnection - Device Announcement - MutualAuthentication succeeded");
                    }
                    else
                    {
                        // An empty thumbprint and a thumbprint with no match in the store both end
                        // here, and sslStream is left null.
                        LocksmithLog.ServiceLogger.Error("DirectSSLListener.OpenAuthenticatedConnection - Device Announcement - SSL MutualAuthentication certificate missing or not configured");
                        success = false;
                    }
                }
                else
                {
                    sslStream = new SslStream(tcpClient.GetStream(), false);
                    sslStream.AuthenticateAsServer(serverCertificate, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                    success = true;
                }
            }
            catch (Win32Exception exc1)
            {
                // Both catch blocks only log and return false; DoWork then skips the reply and all
                // device processing.
                LocksmithLog.ServiceLogger.Warn ("Instant-On authentication failed because: " + exc1.Message + ". This usually indicates that the account that the IXVEVO IPSC Service " +
                    "runs as (NETWORK SERVICE) has not been given access to the Instant-On mutual authetication certificate");
            //Missing network services acccess to the certificate store
                success = false;
            }
            catch (Exception exc2)
            {
                string message = "Instant-On authentication failed because: " + exc2.Message;
                // The inner exception's message and the full exception text are added so the
                // handshake cause shows in a single warning line.
                if (exc2.InnerException != null)
                    message += " Inner exception: " + exc2.InnerException.Message;
                message += "full exception information: " + exc2.ToString();
                LocksmithLog.ServiceLogger.Warn(message);
                success = false;
            }
            // The diagnostics and timeouts touch sslStream, so they run only after a successful
            // handshake.
            if (success)
            {
                DisplaySecurityLevel();
                DisplaySecurityServices();
                DisplayCertificateInformation();
                DisplayStreamProperties();
                // With a 5000 ms limit, a device that stalls for more than five seconds makes the
                // read or write throw; GetPayload turns a read failure into false, and a write
                // failure reaches DoWork's generic catch.
                sslStream.ReadTimeout = 5000;
                sslStream.WriteTimeout = 5000;
                LocksmithLog.ServiceLogger.Debug("DirectSSLListener.OpenAuthenticatedConnection  SSL connection accepted, receiving an SOH.");
            }
            return success;
        }


        /// <summary>
        /// Read out the device's message bytes
        /// (for now assuming that it is a system health request)
        /// </summary>
        private bool GetPayload (out byte[] sohBytes)
        {
            // Returns true only when the reader gave back a non-null array; on a null result or
            // any exception sohBytes stays null.
            bool success = false;
            sohBytes = null;

            LocksmithLog.ServiceLogger.Debug("DirectSSLListener.GetPayload - Started.");

            try
            {
                DirectSSLSohReader reader = new DirectSSLSohReader();

                sohBytes = reader.Read(sslStream);
                success = (null != sohBytes);

                if (!success)
                {
                    LocksmithLog.ServiceLogger.Warn( "DirectSSLListener.GetPayload  sohReader.Read failed ");
                }

            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error( "Instant-On failed because: " + e.Message);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Searches the LocalMachine personal store with validOnly false, so an expired or
        /// untrusted certificate with a matching thumbprint is still returned; the return inside
        /// try still runs finally, which closes the store.
        /// </summary>
        private bool GetCert(string thumbprint, out X509Certificate2 cert)
        {
            cert = null;
            X509Store store = new X509Store (StoreName.My, StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                X509Certificate2Collection certificatesInStore = store.Certificates.Find(X509FindType.FindByThumbprint,  thumbprint, false);
                X509Certificate2Enumerator enumerator = certificatesInStore.GetEnumerator();
                // The loop body returns on the first element, so it works as a check for any match
                // and takes the first one found.
                while (enumerator.MoveNext())
                {
                    cert = (X509Certificate2) enumerator.Current;
                    return true;
                }
            }
             catch (Exception exc)
            {
                LocksmithLog.ServiceLogger.Error("DirectSSLListener.GetCerts - unexpected ERROR: " + exc.Message);
            }
            finally
            {
                store.Close();
            }
            return false;

        }

        // The following method is called by the SSL stream to validate the device certificate.
        private bool VerifyServerCertificate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // Accepts when there are no policy errors or when not in certificate mode; in
            // certificate mode any error rejects the device and the handshake throws.
            if (SslPolicyErrors.None == sslPolicyErrors || BizLogicMgr.Instance.ServerConfig.HdapAuthenticationMode != HdapAuthenticationMode.DeviceAuthenticationCertificate)
            {
                //No errors or not performing device authentication - consider device valid
                LocksmithLog.ServiceLogger.Debug("DirectSSLListener- VerifyServerCertificate succeeded ");
                return true;
            }
            else
            {
                LocksmithLog.ServiceLogger.Error("DirectSSLListener- VerifyServerCertificate ERROR  - " + sslPolicyErrors.ToString());
                // Per-status details are logged only when chain errors are the sole problem; for
                // example, a name mismatch combined with chain errors logs only the combined
                // flags.
                if (SslPolicyErrors.RemoteCertificateChainErrors == sslPolicyErrors)
                {
                    foreach (X509ChainStatus status in chain.ChainStatus)
                    {
                        LocksmithLog.ServiceLogger.Error("DirectSSLListener.VerifyServerCertificate ERROR  - chainStatus = " + status.Status.ToString());
                    }


                }
                return false;
            }
        }


        /// <summary>
        /// The Display helpers only write debug log lines and do not change the connection.
        /// </summary>
        void DisplaySecurityLevel()
        {
            String msg = "Cipher: " + sslStream.CipherAlgorithm + " strength: " + sslStream.CipherStrength;
            LocksmithLog.ServiceLogger.Debug( msg);
            msg = "Hash: " + sslStream.HashAlgorithm + " strength: " + sslStream.HashStrength;
            LocksmithLog.ServiceLogger.Debug(msg);
            msg = "Key exchange: " + sslStream.KeyExchangeAlgorithm + " strength: " + sslStream.KeyExchangeStrength;
            LocksmithLog.ServiceLogger.Debug( msg);
            msg = "Protocol: " + sslStream.SslProtocol;
            LocksmithLog.ServiceLogger.Debug( msg);
        }
        void DisplaySecurityServices()
        {
            String msg = "Is authenticated: " + sslStream.IsAuthenticated + " as server? " + sslStream.IsServer;
            LocksmithLog.ServiceLogger.Debug( msg);
            msg = "IsSigned:" + sslStream.IsSigned;
            LocksmithLog.ServiceLogger.Debug( msg);
            msg = "Is Encrypted: " + sslStream.IsEncrypted;
        }

        void DisplayStreamProperties()
        {
            String msg = "Can read: " + sslStream.CanRead + ", can write: " + sslStream.CanWrite;
            msg += ", can timeout: " + sslStream.CanTimeout;
            LocksmithLog.ServiceLogger.Debug( msg);
        }

        void DisplayCertificateInformation()
        {
            LocksmithLog.ServiceLogger.Debug( "Certificate revocation list checked: " + sslStream.CheckCertRevocationStatus);

            // The certificate this side presented, which is either the thumbprint certificate or
            // the one passed in with the task data.
            X509Certificate localCertificate = (X509Certificate)sslStream.LocalCertificate;
            if (sslStream.LocalCertificate != null)
            {
                string message = "Local cert was issued to " + localCertificate.Subject + " and is valid from " + localCertificate.GetEffectiveDateString() +
                    " until " + localCertificate.GetExpirationDateString();
                LocksmithLog.ServiceLogger.Debug(message);
            }
            else
            {
                LocksmithLog.ServiceLogger.Debug("Local certificate is null.");
            }
            // Display the properties of the client's certificate.
            X509Certificate remoteCertificate = (X509Certificate)sslStream.RemoteCertificate;
            // The device's certificate; in modes that request none, this may be null.
            if (sslStream.RemoteCertificate != null)
            {
                string message = "Remote cert was issued to " + remoteCertificate.Subject + " and is valid from " + remoteCertificate.GetEffectiveDateString() +
                    " until " + remoteCertificate.GetExpirationDateString();
                LocksmithLog.ServiceLogger.Debug(message);
            }
            else
            {
                LocksmithLog.ServiceLogger.Debug("Remote certificate is null.");
            }
        }


        /// <summary>
        /// Only an unlicensed device checks out one license, and it counts as licensed only when
        /// CheckOut returns true and the result code is 0; otherwise the error flag is set and the
        /// caller's following Save stores it.
        /// </summary>
        private void SetDeviceLicense (DataObjects.Device device)
        {
            if (!device.IsLicensed)
            {
                Int32 licenseResult;

                if (!LicenseMgr.Instance.CheckOut(1, out licenseResult) || licenseResult != 0)
                {
                    LocksmithLog.ServiceLogger.Error ("DirectSSLListener.SetDeviceLicense - unable to license device: " + device.ConnectionInfoString ());
                    device.NotLicensedForAssessmentError = true;
                }
                else
                {
                    device.SetToLicensed();
                }
            }
        }

        /// <summary>
        /// Called after the reply and again in finally; on the second call sslStream is already
        /// null and is skipped, and tcpClient is closed only if it still reports Connected.
        /// </summary>
        void Cleanup()
        {
            if (sslStream != null)
            {
                sslStream.Close();
                sslStream = null;
            }

            if ((tcpClient != null) && (tcpClient.Connected))
            {
                tcpClient.Close();
                tcpClient = null;
            }
        }

    }
}
