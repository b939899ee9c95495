/*
 * Exposes certificate lookups by logging a debug entry and forwarding to the BizLogicMgr
 * singleton. GetCertificates returns the list from GetCerts, and GetCertificate passes a base64
 * string to GetCert; neither method keeps any state.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Common;
using LocksmithBusinessLogic;
using LocksmithCore;
using DataObjects;
using BusinessObjects;
using System.Security.Cryptography;

using CAManager;
using System.Security.Cryptography.X509Certificates;
namespace LocksmithBusinessLogic.CertificateMgmt
{
    public class CertificateManager : ICertificateManager
    {
        public CertificateManager()
        {
        }

        public List<CertInfoVO> GetCertificates()
        {
            LocksmithLog.ServiceLogger.Debug("GetCertificates");
            return BizLogicMgr.Instance.GetCerts();

        }

        public List<CertInfoVO> GetCertificate(string base64)
        {
            LocksmithLog.ServiceLogger.Debug("GetCertificate");

            return BizLogicMgr.Instance.GetCert(base64);
        }

    }
}
