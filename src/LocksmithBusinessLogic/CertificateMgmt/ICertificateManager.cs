/*
 * Contract returning certificate details as lists; GetCertificate takes base64 text yet still
 * returns a list of CertInfoVO.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.CertificateMgmt
{
    public interface ICertificateManager
    {
        List<CertInfoVO> GetCertificates();
        List<CertInfoVO> GetCertificate(string base64);
    }
}
