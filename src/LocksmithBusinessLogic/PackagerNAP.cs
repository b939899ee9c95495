/*
 * Handles a NAP state-of-health packet from a device. ProcessBytes parses the bytes into the
 * reused Soh object and rejects versions below the threshold. It then prebuilds a success and an
 * authentication-failure reply, and returns the device's identity fields read from the packet's
 * string dictionary. ProcessDeviceDiscoveryReturnDevice then turns that identity into a stored
 * Device, finding or creating it and updating its name and discovery flags. Dispose releases the
 * Soh object.
 */
using System;
using System.Collections.Generic;
using Common;
using LocksmithCore;
using DataObjects;

namespace LocksmithBusinessLogic
{
    public class PackagerNAP : IDisposable
    {
        private const int SOH_VALID_VERSION_NUMBER_THRESHOLD = 1;

        private const int SOHR_RESPONSE_SUCCESS = 0;
        private const int SOHR_RESPONSE_AUTHENTICATION_FAILURE = 1;

        private const int SOH_NUMBER_PRODUCT_NAME = 1017;
        private const int SOH_NUMBER_MAC_ADDRESS = 1025;
        private const int SOH_NUMBER_IP_ADDRESS = 1026;
        private const int SOH_NUMBER_DEVICE_SERIAL_NUMBER = 1028;
        private const int SOH_NUMBER_NETWORK_SERIAL_NUMBER = 1029;
        private const int SOH_NUMBER_HOST_NAME = 1030;
        private const int SOH_NUMBER_ADMIN_PASSWORD_HASH = 1110;

        /// <summary>
        /// One Soh instance serves every ProcessBytes call on this object; each call re-initializes
        /// it from new bytes, and Dispose releases it.
        /// </summary>
        private Soh soh = new Soh();

        public PackagerNAP()
        {
        }

        public void Dispose()
        {
            soh.Dispose();
        }

        public DeviceIdentity ProcessBytes(byte[] bytes, out byte[] returnBytesOk, out byte[] returnBytesNotOk)
        {
            // The out arrays are assigned before anything can fail, and CreateResponse replaces
            // both with the real reply bytes on success.
            returnBytesOk = new byte[1];
            returnBytesNotOk = new byte[1];

            try
            {
                LocksmithLog.ServiceLogger.Debug("PackagerNAP ProcessBytes");
                soh.Init(bytes);

                // With threshold 1, version 0 is rejected unless debug mode is on, and a negative
                // version is rejected in both modes; version 1 or above always continues.
                if (soh.NapPackageInfo.Version < SOH_VALID_VERSION_NUMBER_THRESHOLD)
                {
                    if (false == DataConstants.inDebugMode ||
                        ((true == DataConstants.inDebugMode) && (soh.NapPackageInfo.Version != 0)))   // let version 0 (test tool) thru since not deployed to production
                    {
                        string msg = "Invalid SOH Version " + soh.NapPackageInfo.Version + ":  Threshold is " + SOH_VALID_VERSION_NUMBER_THRESHOLD;
                        LocksmithLog.ServiceLogger.Error(msg);
                        throw new SohException(msg);
                    }
                }

                CreateResponse(soh.NapPackageInfo, out returnBytesOk, out returnBytesNotOk);
                return ExtractDeviceIdentity(soh.StringDict);
            }
            catch (ExceptionDatabaseConnection)
            {
                // The two database exceptions pass up unchanged, while every other exception,
                // including the version rejection and a missing dictionary key, is logged and
                // rethrown as ExceptionPackagerHdap carrying the full exception text.
                throw;
            }
            catch (ExceptionDatabaseFull)
            {
                throw;
            }
            catch (Exception e)
            {
                string msg = "PackagerNAP ProcessBytes Unexpected Exception: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                throw new ExceptionPackagerHdap(msg);
            }
        }

        public Device ProcessDeviceDiscoveryReturnDevice(DeviceIdentity deviceIdentity, out bool newDeviceWasCreated)
        {
            Device device = null;
            newDeviceWasCreated = false;

            LocksmithLog.ServiceLogger.Debug("PackagerNAP ProcessDeviceDiscoveryReturnDevice  ");

            // MAC and IP address must both be present, since they are checked before lookup. A
            // null value would throw NullReferenceException here rather than
            // ExceptionPackagerHdap.
            if (deviceIdentity.MacAddress.Equals(string.Empty))
            {
                LocksmithLog.ServiceLogger.Error("PackagerNAP ProcessDeviceDiscoveryReturnDevice - *** Error - MissingMacAddress");
                throw new ExceptionPackagerHdap("MissingMacAddress");
            }

            if (deviceIdentity.IpAddress.Equals(string.Empty))
            {
                LocksmithLog.ServiceLogger.Error("PackagerNAP ProcessDeviceDiscoveryReturnDevice - *** Error - MissingIpAddress");
                throw new ExceptionPackagerHdap("MissingIpAddress");
            }

            // Reports through newDeviceWasCreated whether the device already existed; the flag
            // drives the logging and the discovery marking below.
            device = deviceIdentity.GetDeviceOrCreate(out newDeviceWasCreated);

            if (null == device)
            {
                LocksmithLog.ServiceLogger.Error("PackagerNAP ProcessDeviceDiscoveryReturnDevice - Unable to find or create a device for mac: " + deviceIdentity.MacAddress + " IP: " + deviceIdentity.IpAddress);
                throw new ExceptionPackagerHdap("Unable to find or create a device");
            }

            if (newDeviceWasCreated)
            {
                LocksmithLog.ServiceLogger.Debug("PackagerNAP.ProcessDeviceDiscoveryReturnDevice - Created new device: " + device.ConnectionInfoString());
            }
            else
            {
                LocksmithLog.ServiceLogger.Debug("PackagerNAP.ProcessDeviceDiscoveryReturnDevice - found existing device: " + device.ConnectionInfoString());
            }

            // May have obtained a friendly name in the NAP packets, update our database when this happens.
            if (!deviceIdentity.PrinterName.Equals(string.Empty))
            {
                // A non-empty printer name from the packet overwrites the stored device name, both
                // for an existing device and a newly created one.
                device.Name = deviceIdentity.PrinterName;
            }

            if (newDeviceWasCreated)
            {
                // Only devices created by this call are stamped as discovered this way, using
                // local time; existing devices keep their earlier values.
                device.WasHdapDiscovered = true;
                device.WasHdapDiscoveredWhen = DateTime.Now;
            }

            return device;
        }

        private DeviceIdentity ExtractDeviceIdentity(IDictionary<int, string> sohStringDict)
        {
            // Each of the five keys is read with the indexer, so a packet lacking any of them
            // throws KeyNotFoundException, which ProcessBytes wraps.
            string ipAddress = sohStringDict[SOH_NUMBER_IP_ADDRESS];
            string macAddress = sohStringDict[SOH_NUMBER_MAC_ADDRESS];
            string printerName = sohStringDict[SOH_NUMBER_PRODUCT_NAME];
            string deviceSerial = sohStringDict[SOH_NUMBER_DEVICE_SERIAL_NUMBER];
            string hostName = sohStringDict[SOH_NUMBER_HOST_NAME];

            // Only IP, MAC, product name, device serial and host name come from the packet; the
            // other identity fields are passed as empty strings.
            return new DeviceIdentity(ipAddress, macAddress, printerName, deviceSerial, string.Empty,
                string.Empty, string.Empty, string.Empty, hostName);
        }

        private void CreateResponse(NapPackageInfo napPackagerInfo, out byte[] sohrBytesOk, out byte[] sohrBytesNotOk)
        {
            LocksmithLog.ServiceLogger.Debug("PackagerNAP - CreateResponse ");

            sohrBytesOk = null;
            sohrBytesNotOk = null;
            try
            {
                // Two replies are built from the same package info, one with the success code and
                // one with the authentication-failure code, so the caller holds both. Each SohR is
                // disposed as soon as its bytes are read.
                using (SohR sohR = new SohR())
                {
                    sohR.Init(napPackagerInfo, SOHR_RESPONSE_SUCCESS);
                    sohrBytesOk = sohR.GetBytes();
                }

                using (SohR sohR = new SohR())
                {
                    sohR.Init(napPackagerInfo, SOHR_RESPONSE_AUTHENTICATION_FAILURE);
                    sohrBytesNotOk = sohR.GetBytes();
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
                string msg = "PackagerNAP - CreateResponse Unexpected Exception: " + e.ToString();
                LocksmithLog.ServiceLogger.Error(msg);
                throw new ExceptionPackagerHdap(msg);
            }
        }
    }
}
