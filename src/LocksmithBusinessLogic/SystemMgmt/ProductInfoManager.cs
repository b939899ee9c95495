using System;
using System.Reflection;

using Common;
using static Common.LocksmithLog;
using LocksmithBusinessLogic;

namespace LocksmithBusinessLogic.SystemMgmt
{
    /// <summary>
    /// Class that manages the product information. It implements the IProductInfo interface.
    /// </summary>
    public class ProductInfoManager : IProductInfo
    {
        /// <summary>
        /// Gets the product information.
        /// </summary>
        /// <returns></returns>
        public ProductInfo GetProductInfo()
        {
            ProductInfo theProductInfo = new ProductInfo();

            try
            {
                // If this line throws, none of the three fields below are set, and the caller
                // still gets the object.
                theProductInfo.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                object[] attributes;

                // The false argument skips inherited attributes, and only the first match is used
                // when several are present.
                attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    theProductInfo.Copyright = string.Empty;
                }
                else
                {
                    theProductInfo.Copyright = ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                }

                attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    theProductInfo.Name = string.Empty;
                }
                else
                {
                    theProductInfo.Name = ((AssemblyProductAttribute)attributes[0]).Product;
                }

            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so callers never see an exception from this
                // method.
                ServiceLogger.Error("Failed to retrieve product info.", ex);
            }

            return theProductInfo;
        }
    }
}
