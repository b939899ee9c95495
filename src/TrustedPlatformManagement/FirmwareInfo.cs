using System;
using System.Collections.Generic;
using Common;
using DataObjects;

namespace TrustedPlatformManagement
{
    /// <summary>
    /// One firmware image of the firmware index: its kind, its version and date code, and the
    /// device models it is for (upper case, each between ';', so that a model is found with a
    /// LIKE '%MODEL%' match).
    /// </summary>
    [DBTable("FirmwareInfoTable")]
    public class FirmwareInfo : BaseDataObjects
    {
        public FirmwareInfo()
        {
            this.SupportedModels = string.Empty;
            this.Version = string.Empty;
        }

        [DBColumn("ImageType")]
        public FirmwareType ImageType { get; set; }

        [DBColumn("SupportedModels")]
        public string SupportedModels { get; set; }

        [DBColumn("Version")]
        public string Version { get; set; }

        [DBColumn("DateCode")]
        public DateTime DateCode { get; set; }

        /// <summary>
        /// Above zero when this image is newer than the device's firmware, below zero when the
        /// device's firmware is newer, zero when they are the same. The same version string is
        /// the same firmware; otherwise the later date code is the newer one, and on equal date
        /// codes the versions are compared part by part.
        /// </summary>
        public int CompareVersions(string deviceVersion, DateTime deviceDateCode)
        {
            if (string.Equals(this.Version, deviceVersion, StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }

            int result = this.DateCode.Date.CompareTo(deviceDateCode.Date);
            if (result == 0)
            {
                result = CompareVersionParts(this.Version, deviceVersion ?? string.Empty);
            }
            return result;
        }

        /// <summary>
        /// Saves the first count images of the list (FirmwareInfo objects).
        /// </summary>
        public void Save(List<object> firmwareImages, int count)
        {
            for (int i = 0; i < count; i++)
            {
                ((FirmwareInfo)firmwareImages[i]).Save();
            }
        }

        /// <summary>
        /// Parts are separated by '.', '_', '-' or ' '; two numeric parts compare as numbers,
        /// others as text ignoring case; with all shared parts equal, more parts is newer.
        /// </summary>
        private static int CompareVersionParts(string version1, string version2)
        {
            char[] separators = { '.', '_', '-', ' ' };
            string[] parts1 = version1.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            string[] parts2 = version2.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts1.Length && i < parts2.Length; i++)
            {
                long number1;
                long number2;
                int result;
                if (long.TryParse(parts1[i], out number1) && long.TryParse(parts2[i], out number2))
                {
                    result = number1.CompareTo(number2);
                }
                else
                {
                    result = string.Compare(parts1[i], parts2[i], StringComparison.OrdinalIgnoreCase);
                }
                if (result != 0)
                {
                    return result;
                }
            }
            return parts1.Length.CompareTo(parts2.Length);
        }
    }
}
