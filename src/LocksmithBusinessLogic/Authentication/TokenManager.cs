/*
 * Validates, stores and revokes tokens by their SHA-1 hash. Each public method hashes the incoming
 * token text and sends only that hash string to BizLogicMgr. All three methods catch and log
 * exceptions and then return false.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using BusinessObjects;
using Common;
using Common.AuditLogging;
using log4net;

namespace LocksmithBusinessLogic.Authentication
{
    public class TokenManager : ITokenManager
    {
        /// <summary>
        /// Valid means BizLogicMgr finds an ENABLED record matching the hash, token type and usage
        /// type. A null token makes Encoding.UTF8.GetBytes throw, which is caught, so the result is
        /// false, as it is for any lookup error.
        /// </summary>
        public bool IsTokenValid(TokenDetailsVO tokenDetails)
        {
            LocksmithLog.ServiceLogger.Debug("TokenManager - IsTokenValid");
            bool result = false;
            try
            {
                //Computing the Hash Value of incoming Token 
                string tomenValue = Hash(tokenDetails);
                //Finding the token details for the Given Token Value
                TokenDetailsVO result1 = BizLogicMgr.Instance.GetTokenDetails(tomenValue, tokenDetails.TokenType,
                    tokenDetails.TokenUsageType, State.ENABLED);
                if (result1 != null)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("TokenManager - Exception: ", e);
            }
            LocksmithLog.ServiceLogger.Debug("TokenManager - IsTokenValid returning");
            return result;
        }



        /// <summary>
        /// Returns the SHA-1 digest as two uppercase hex digits per byte separated by hyphens. A
        /// 20-byte digest becomes 59 characters: 40 digits plus 19 hyphens. Stored and looked-up
        /// values only match if both use this format.
        /// </summary>
        private string Hash(TokenDetailsVO tokenDetails)
        {
            string hexValue;
            using (var hashingAlgo = new SHA1CryptoServiceProvider())
            {
                byte[] hash = hashingAlgo.ComputeHash(Encoding.UTF8.GetBytes(tokenDetails.Token));
                hexValue = BitConverter.ToString(hash);
            }
            return hexValue;
        }

        public bool StoreToken(TokenDetailsVO tokenDetails)
        {
            bool result = false;
            LocksmithLog.ServiceLogger.Debug("TokenManager - StoreToken");
            try
            {
                string tokenValue = Hash(tokenDetails);
                // This changes the caller's object in place: after the call tokenDetails.Token
                // holds the hash, not the raw token, and State is ENABLED.
                tokenDetails.Token = tokenValue;
                tokenDetails.State = State.ENABLED;
                result = BizLogicMgr.Instance.StoreTokenDetails(tokenDetails);
            }
            catch (Exception e)
            {
                result = false;
                LocksmithLog.ServiceLogger.Error("TokenManager - Exception: ", e);
            }
            LocksmithLog.ServiceLogger.Debug("TokenManager - StoreToken returning");
            return result;
        }

        public bool RevokeToken(TokenDetailsVO tokenDetails)
        {
            bool result = false;
            LocksmithLog.ServiceLogger.Debug("TokenManager - RevokeToken");
            try
            {
                string tokenValue = Hash(tokenDetails);
                // As in StoreToken, the caller's object is changed in place to carry the hash and
                // ENABLED state before it is passed to BizLogicMgr.RevokeToken.
                tokenDetails.Token = tokenValue;
                tokenDetails.State = State.ENABLED;
                result = BizLogicMgr.Instance.RevokeToken(tokenDetails);
            }
            catch (Exception e)
            {
                LocksmithLog.ServiceLogger.Error("TokenManager - Exception: ", e);
            }
            LocksmithLog.ServiceLogger.Debug("TokenManager - RevokeToken returning");

            // The logoff audit entry is written only when revocation reported success. It sits
            // outside the try, so an exception from audit logging would reach the caller.
            if (result)
            {
                //User logged off successfully
                BizLogicMgr.AuditLog.Info("User logged off", LogUtils.GetUserName(), LogUtils.GetIPAddress(false), AuditLoggingOutcome.SUCCESS);
            }

            return result;
        }
    }
}
