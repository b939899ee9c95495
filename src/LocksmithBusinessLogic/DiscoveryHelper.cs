using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using IXVEVO.IndependentDiscovery;
using BusinessObjects;
using System.Security.Cryptography.X509Certificates;
using DataObjects;
using Common;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// Singleton helper. All callers share the one static DiscoveryFacade, so any setting made on
    /// it applies to every discovery started through this class.
    /// </summary>
    public class DiscoveryHelper
    {
        private static readonly DiscoveryFacade DiscoveryFacade = new DiscoveryFacade();

        private static readonly DiscoveryHelper HelperInstance = new DiscoveryHelper();

        public static DiscoveryHelper Instance
        {
            get { return HelperInstance; }
        }

        /// <summary>
        /// Cancel an active discovery
        /// </summary>
        /// <param name="discoveryId">the discovery ID to cancel</param>
        public void CancelDiscovery(Guid discoveryId)
        {
            DiscoveryFacade.CancelDiscovery(discoveryId);
            LocksmithLog.UILogger.Info("DiscoveryHelper - Discovery Canceled");
       }

        /// <summary>
        /// Start Range, LDAP or Subnet Discovery
        /// </summary>
        /// <param name="discoveryObject">object type - see DiscoverySearch constants</param>
        /// <param name="rangeCollection">range collection of IP addresses to scan</param>
        /// <param name="discoId">unique id of the discovery to perform</param>
        /// <param name="hops">number of hops</param>
        /// <returns>true if success - false if failure</returns>
        public bool StartDiscovery(IDiscoveryObject discoveryObject, IPRangeCollection rangeCollection, Guid discoId, int hops)
        {
            bool rc = true;
            DiscoveryCredentials snmpCreds = new DiscoveryCredentials();

            // These two facade settings are written again before every start, so each discovery
            // runs with them whatever an earlier caller set.
            DiscoveryFacade.NotificationSlice = 25;
            DiscoveryFacade.RefreshConfigurationItems = true;
            try
            {
                    // ********  Subnet Discovery ********
                if (rangeCollection == null)
                {
                    // A null range collection selects hop discovery rooted at the current domain's
                    // LDAP path. If the domain lookup fails, that path is an empty string.
                    DiscoveryFacade.StartDiscovery(discoId, GetLdapTreePath(), false, hops, snmpCreds, discoveryObject);
                     LocksmithLog.UILogger.Info("DiscoveryHelper - Hop Discovery Started");
                }

                    //  ********  Range Discovery ********
                else
                {
                    DiscoveryFacade.StartDiscovery(discoId, rangeCollection, snmpCreds, discoveryObject);
                    LocksmithLog.UILogger.Info("DiscoveryHelper - Range Discovery Started");
                }
            }
            catch (Exception exc)
            {
                // Any exception from either start is logged and turned into a false return.
                // Nothing is rethrown to the caller.
                LocksmithLog.UILogger.Error("DiscoveryHelper - Exception Starting Discovery", exc); 
                rc = false;
            }
            return (rc);
        }


        /// <summary>
        /// Get current Domain Tree 
        /// </summary>
        /// <returns>return current domain lookup tree</returns>
        private static string GetLdapTreePath()
        {
            // Stays empty when the lookup throws, so callers get string.Empty rather than an
            // exception.
            string ldapTree = string.Empty;
            try
            {
                using (Domain domain = Domain.GetCurrentDomain())
                {
                    string currentDomain = domain.Name;
                    DirectoryContext dctx = new DirectoryContext(DirectoryContextType.Domain, currentDomain);
                    using (Domain domain2 = Domain.GetDomain(dctx))
                    {
                        ldapTree = "LDAP://" + domain2.Name;
                    }
                }
            }
            catch (Exception exc)
            {
                LocksmithLog.UILogger.Error("DiscoveryHelper - Exception geting LDAP Tree", exc); 
            }
            return (ldapTree);

        }

    }
}
