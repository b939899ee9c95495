/*
 * Contract with one operation returning product information as a ProductInfo.
 */
using System.ServiceModel;
using BusinessObjects;
using Common;

namespace LocksmithBusinessLogic.SystemMgmt
{
    public interface IProductInfo
    {
        ProductInfo GetProductInfo();
    }
}
