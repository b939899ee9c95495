/*
 * Contract for reading and replacing the global credentials, and for applying one
 * CredentialsSetRequestVO to many devices identified by Guid.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.CredentialMgmt
{
    public interface ICredentialManager
    {
        CredentialsSetRequestVO GetGlobalCredentials();
        void UpdateGlobalCredentials(CredentialsSetRequestVO credentialsRequestVO);
        void UpdateDeviceCredentials(List<System.Guid> deviceIds, CredentialsSetRequestVO credentialVO);
    }
}
