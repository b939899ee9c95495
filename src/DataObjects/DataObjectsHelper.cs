using System;

namespace DataObjects
{
    /// <summary>
    /// Small helpers for stored objects.
    /// </summary>
    public class DataObjectsHelper
    {
        /// <summary>
        /// A name for a deleted object that frees its old name: the name with a deletion time
        /// stamp, cut to maxLength.
        /// </summary>
        public string CreateDeletedName(string name, int maxLength)
        {
            string suffix = " (deleted " + DateTime.Now.ToString("yyyyMMddHHmmss") + ")";
            string baseName = name ?? string.Empty;
            if (baseName.Length + suffix.Length > maxLength)
            {
                baseName = baseName.Substring(0, Math.Max(0, maxLength - suffix.Length));
            }
            string result = baseName + suffix;
            return result.Length > maxLength ? result.Substring(0, maxLength) : result;
        }
    }
}
