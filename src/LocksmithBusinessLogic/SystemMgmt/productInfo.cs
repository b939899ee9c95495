using System;

namespace LocksmithBusinessLogic.SystemMgmt
{
    /// <summary>
    /// Data structure for product information
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// These are plain values with no defaults, so each is null until it is assigned.
        /// </summary>
        public String Name { get; set; }

        public String Version { get; set; }

        public String Copyright { get; set; }
    }
}
