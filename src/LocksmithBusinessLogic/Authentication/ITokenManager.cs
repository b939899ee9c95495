/*
 * Contract for checking, storing and revoking tokens described by TokenDetailsVO; each operation
 * reports its outcome as a bool.
 */
using System.ServiceModel;
using BusinessObjects;

namespace LocksmithBusinessLogic.Authentication
{
    public interface ITokenManager
    {
        bool IsTokenValid(TokenDetailsVO tokenDetails);
        bool StoreToken(TokenDetailsVO tokenDetails);
        bool RevokeToken(TokenDetailsVO tokenDetails);
    }
}
