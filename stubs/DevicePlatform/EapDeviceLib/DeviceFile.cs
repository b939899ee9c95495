// Stand-in for the device-communication platform: the simulated network, an XML device file.
// Its path is the appSettings value "DevicePlatform.DeviceFile" (relative to the program's
// folder), by default devices.xml in the program's folder. The file is read for every device
// answer and written back when an answer changed it; one lock serializes all access.
//
//   <devices>
//     <device address="192.0.2.10" tlsCertificateValid="true">
//       <credentials adminPassword="..." snmpGetCommunity="public" snmpSetCommunity="private"
//                    snmpV3User="..." snmpV3AuthPassword="..." snmpV3AuthProtocol="Md5|Sha"
//                    snmpV3PrivacyPassword="..." snmpV3PrivacyProtocol="Des|Aes"
//                    pjlPassword="..." bootLoaderPassword="..." fileSystemPassword="..." />
//       <mco name="SerialNumber" valueType="String" identity="serialNumber">CNB1234567</mco>
//       ...
//     </device>
//   </devices>
//
// See SimulatedDevice for what each part of a device means.
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace EapDeviceLib
{
    internal static class DeviceFile
    {
        internal const string SettingName = "DevicePlatform.DeviceFile";

        private static readonly object sync = new object();

        internal static string Path
        {
            get
            {
                string setting = ConfigurationManager.AppSettings[SettingName];
                string path = string.IsNullOrEmpty(setting) ? "devices.xml" : setting;
                return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
        }

        /// <summary>
        /// Throws EapException when the file is missing or not a device file.
        /// </summary>
        internal static void Check()
        {
            Use(document => 0);
        }

        /// <summary>
        /// Runs work on the file's contents under the lock and saves the file when work changed it.
        /// </summary>
        internal static T Use<T>(Func<XDocument, T> work)
        {
            lock (sync)
            {
                string path = Path;
                XDocument document;
                try
                {
                    document = XDocument.Load(path);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException)
                {
                    throw new EapException("Cannot read the device file " + path + ": " + e.Message, e);
                }

                if (document.Root == null || document.Root.Name != "devices")
                {
                    throw new EapException("The device file " + path + " has no <devices> root element.");
                }

                bool changed = false;
                document.Changed += (sender, e) => changed = true;
                T result = work(document);
                if (changed)
                {
                    document.Save(path);
                }
                return result;
            }
        }

        /// <summary>
        /// The device whose address attribute is the given address (ignoring case and surrounding
        /// spaces), or null.
        /// </summary>
        internal static XElement FindDevice(XDocument document, string address)
        {
            string wanted = (address ?? string.Empty).Trim();
            return document.Root.Elements("device").FirstOrDefault(
                d => string.Equals(((string)d.Attribute("address") ?? string.Empty).Trim(), wanted, StringComparison.OrdinalIgnoreCase));
        }
    }
}
