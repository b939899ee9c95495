/*
 * Builds and places a certificate enrollment request for a device's identity certificate, using
 * the identity-certificate recommendation found in the assessment results. SubmitRequest picks one
 * of three paths: reuse the device's existing CSR when approval is pending or the device generated
 * it, or build a subject name and SAN list locally and generate a CSR through HPCMCSrGenerate.
 * Every path fills the same enroll data through ConstructHPCMCertificateEnrollData, which chooses
 * the PKI provider named in policy and copies matching policy items into extended parameters, then
 * adds CSR subject fields. Before any enrollment call, the response manager's HPCMEvent handler is
 * registered under the request's client id. When no subject name can be built, the recommendation
 * is marked no-fix with error reasons, and remediation goes on for any other fixable
 * recommendations.
 */
namespace AssessmentRemediation
{
    using Common;
    using DataObjects;
    using HP.HPCM;
    using HP.HPCM.Contract;
    using LocksmithCore;
    using NETcertenroll;
    using PolicyManager;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using TaskManager;
    using static Common.LocksmithLog;


    /// <summary>
    /// Class represents HPCM Request
    /// </summary>
    internal class HPCMRequest
    {
        /// <summary>
        /// device data 
        /// </summary>
        private Device device;

        /// <summary>
        /// assessment results
        /// </summary>
        private AssessmentResults assessmentResults;

        /// <summary>
        /// HPCM response manager
        /// </summary>
        private HPCMResponseManager hpcmManagerResponseMgr;

        /// <summary>
        /// HPCM service component
        /// </summary>
        private IHPCMService hpcmServiceComponent;


        /// <summary>
        /// Initializes a new instance of the HPCMRequest class
        /// </summary>
        /// <param name="assessmentResults">assessment results</param>
        /// <param name="device">device</param>
        /// <param name="hpcmManagerResponseMgr">hpcm response manager</param>
        public HPCMRequest(
            AssessmentResults assessmentResults,
            Device device, HPCMResponseManager hpcmManagerResponseMgr)
        {
            // Only stores the collaborators; the service component is resolved later, on first use
            // of HPCMServiceComponent.
            this.device = device;
            this.assessmentResults = assessmentResults;
            this.hpcmManagerResponseMgr = hpcmManagerResponseMgr;
        }

        /// <summary>
        /// Gets or sets HPCMServiceComponent 
        /// </summary>
        internal IHPCMService HPCMServiceComponent
        {
            get
            {
                // Lazy fallback: if nothing was assigned through the setter, the first read takes
                // the HPCMService.Instance singleton and keeps it for later reads.
                if (this.hpcmServiceComponent == null)
                {
                    this.hpcmServiceComponent = HPCMService.Instance;
                }

                return this.hpcmServiceComponent;
            }
            
            // Assigning a service before SubmitRequest runs replaces the singleton for the
            // enrollment calls; ConstructHPCMCertificateEnrollData still reads providers from
            // HPCMService.Instance directly.
            set 
            {
                this.hpcmServiceComponent = value; 
            }
        }

        /// <summary>
        /// Submits HPCM Request.
        /// </summary>
        /// <param name="task">Task</param>
        /// <param name="policyItems">policy items</param>
        /// <param name="hpcmRequestId">HPCM request ID</param>
        /// <returns>True if the request was submitted or false otherwise</returns>
        internal bool SubmitRequest(
            Task task,
            Dictionary<string, string> policyItems,
            out System.Guid hpcmRequestId)
        {
            DataObjects.Recommendation recommendation = null;
            bool requestSubmitted = false;
            // Callers get Guid.Empty whenever no recommendation exists or its request information
            // is not marked Created.
            hpcmRequestId = System.Guid.Empty;
            
            // Everything below depends on the identity-certificate recommendation; without it the
            // else branch either continues remediation or throws.
            if (this.assessmentResults.GetIdentityCertificateRecommendation(out recommendation))
            {
                DataObjects.CertifcateRequestInformation certificateRequestInfo = recommendation.CertificateRequestInfo;

                // When the request information is not Created, nothing is registered or enrolled
                // and the method returns false with an empty id.
                if (certificateRequestInfo.Created)
                {
                    // Create an instance of CertificateEnrollData
                    HP.HPCM.Contract.CertificateEnrollData enrollData = new HP.HPCM.Contract.CertificateEnrollData();
                    // The id comes from the new enroll data's ClientRequestId, so the event
                    // registration and the generated-CSR map use the same key as the request sent
                    // to the service.
                    hpcmRequestId = enrollData.ClientRequestId;
                    // Set before enrollment; only the subject-name failure branch below resets it,
                    // and exceptions from enrollment propagate to the caller.
                    requestSubmitted = true;

                    // Register the events as early as possible 
                    HPCMEventManager.RegisterForEvents(hpcmRequestId, this.hpcmManagerResponseMgr.HPCMEvent);
                    
                    // Pending approval is checked first, so it wins even when the CSR was also
                    // device generated.
                    if (this.device.CertifcateApprovalPending)
                    {
                        // Construct Certificate Enroll Data
                        this.ConstructHPCMCertificateEnrollData(enrollData, hpcmRequestId, certificateRequestInfo, policyItems, this.device.DeviceIdentityCsr);
                        // Added after ConstructHPCMCertificateEnrollData because that method
                        // replaces ExtendedParams with a new dictionary; Dictionary.Add throws if
                        // a provider parameter with this name was already copied.
                        enrollData.ExtendedParams.Add("CertificateRequestId", this.device.CaRequestId.ToString());
                        // Place the request for Certificate Enrollment
                        this.HPCMServiceComponent.EnrollCertificate(enrollData);
                    }
                    else if (certificateRequestInfo.DeviceGeneratedCsr)
                    {
                        // Same device CSR as above, but no CA request id is attached.
                        this.ConstructHPCMCertificateEnrollData(enrollData, hpcmRequestId, certificateRequestInfo, policyItems, this.device.DeviceIdentityCsr);
                        this.HPCMServiceComponent.EnrollCertificate(enrollData);
                    }
                    else
                    {
                        // Local path: the subject name, SAN list and CSR are all produced here.
                        string subjectName = null;
                        string csrString = string.Empty;

                        // CreateSubjectName fails only when the common name must come from a host
                        // name the device does not have.
                        if (this.CreateSubjectName(certificateRequestInfo, out subjectName))
                        {
                            // CreateSubjectAlternativeName may also clear
                            // certificateRequestInfo.SubjectAlternativeName when SANs are
                            // disabled.
                            enrollData.SubjectAlternativeNames = CreateSubjectAlternativeName(certificateRequestInfo);

                            // Flattens the SAN names so the CSR generator receives the final list,
                            // including the IP and UPN entries added by
                            // CreateSubjectAlternativeName.
                            List<string> s1 = new List<string>();
                            foreach (HP.HPCM.Contract.SubjectAlternativeName s in enrollData.SubjectAlternativeNames)
                            {
                                s1.Add(s.Name);
                            }
                            if (s1.Count > 0)
                            {
                                certificateRequestInfo.SubjectAlternativeName = string.Join("|", s1);
                            }                                

                            CX509Enrollment cx;
                            // Produces the CSR text and the enrollment object cx from the subject,
                            // SAN string, signature algorithm and key length.
                            HPCMCSrGenerate.GenerateCSr(
                                subjectName,
                                certificateRequestInfo.SubjectAlternativeName,
                                certificateRequestInfo.SignatureAlgorithm,
                                certificateRequestInfo.KeyLength,
                                out csrString,
                                out cx);

                            // cx is stored under the client request id, the same key used for
                            // event registration above.
                            HPCMResponseManager.HPSMGeneratedCsrInstance.Add(enrollData.ClientRequestId, cx);
                            this.ConstructHPCMCertificateEnrollData(enrollData, hpcmRequestId, certificateRequestInfo, policyItems, csrString);

                            // Place the request for Certificate Enrollment
                            this.HPCMServiceComponent.EnrollCertificate(enrollData);
                        }
                        else
                        {
                            // Events were already registered for hpcmRequestId; only the return
                            // value changes here.
                            requestSubmitted = false;

                            // Two reasons end up on the recommendation: the common-name error and,
                            // next, the no-fix reason carrying the CA name.
                            this.HandleCommonNameError();
                            this.UpdateRecToNoFixState(recommendation);

                            // Other recommendations are still remediated when some of them can be
                            // fixed automatically.
                            if (this.assessmentResults.HasFixableAutomaticRecommendations())
                            {
                                this.ContinueOnToRemediation(task);
                            }
                        }

                    }
                }
            }
            else
            {
                // No identity-certificate recommendation: behaviour depends on how many
                // recommendations exist.
                string errMsg = "CaManagerRequest.SubmitRequest - Identity certificate recommendations do not exist";
                ServiceLogger.Error(errMsg);

                // More than one recommendation means others may still be fixable; with one or
                // none, the exception below is thrown.
                if (assessmentResults.Recommendations.Count > 1)
                {
                    if (this.assessmentResults.HasFixableAutomaticRecommendations())
                    {
                        this.ContinueOnToRemediation(task);
                    }
                }
                else
                { 
                    throw new ExceptionNoValidRecommendations(errMsg); 
                }
            }

            // True only when an enrollment call was reached; its outcome arrives later through the
            // registered events.
            return requestSubmitted;
        }

        /// <summary>
        /// Fills enrollData in place and returns the same instance: sets the CSR, selects the
        /// provider, rebuilds ExtendedParams from policy items, then creates and fills
        /// PkiCsrParameters.
        /// </summary>
        private HP.HPCM.Contract.CertificateEnrollData ConstructHPCMCertificateEnrollData(
           HP.HPCM.Contract.CertificateEnrollData enrollData,
           System.Guid hpcmRequestId,
           DataObjects.CertifcateRequestInformation certInfo,
           Dictionary<string, string> policyItems,
           string csrString)
        {
            try
            {
                ServiceLogger.Debug("Consructing Certificate Enroll Data");
                enrollData.CsrString = csrString;
                // Provider list is read from the HPCMService.Instance singleton, not through
                // HPCMServiceComponent.
                List<IPkiProviderInfo> providerList = HPCMService.Instance.GetProviders();
                PkiProviderInfo selectedprovider = null;
                string certificateAuthorityName = "";
                policyItems.TryGetValue("PkiProviderName", out certificateAuthorityName);
                // Policy short names map to provider names: "standalone" becomes "MSStandalone",
                // "enterprise" becomes "MSEnterprise", any other value passes through unchanged.
                // The comparison is case-sensitive.
                certificateAuthorityName = certificateAuthorityName.Equals("standalone") ? "MSStandalone" : certificateAuthorityName.Equals("enterprise") ? "MSEnterprise" : certificateAuthorityName;

                ServiceLogger.Debug(string.Format("Pki Provider Name : {0}", certificateAuthorityName));
                // Each entry is cast to PkiProviderInfo; the first whose name matches
                // case-insensitively is selected and the loop stops.
                foreach (IPkiProviderInfo pki in providerList)
                {
                    PkiProviderInfo providerInfo = (PkiProviderInfo)pki;
                    if (providerInfo.PkiProviderName.ToLower() == certificateAuthorityName.ToLower())
                    {
                        selectedprovider = providerInfo;
                        enrollData.PkiProviderName = providerInfo.PkiProviderName;
                        break;
                    }
                }

                // Policy prefix for provider-scoped items, e.g. provider "MSEnterprise" gives
                // "PLMSEnterprise"; with no provider it is just "PL".
                string providerName = "PL" + (selectedprovider != null ? selectedprovider.PkiProviderName : string.Empty);
                // A fresh dictionary discards any earlier extended parameters, which is why
                // SubmitRequest adds CertificateRequestId only after this method.
                enrollData.ExtendedParams = new Dictionary<string, string>();
                // Without a matching provider, ExtendedParams stays empty and PkiProviderName is
                // never set.
                if (selectedprovider != null)
                foreach (PkiExtendedParamters param in selectedprovider.ExtendedParameters)
                {
                    string policyValue = "";
                    // Static parameters are looked up under the provider-scoped key, e.g.
                    // "PLMSEnterpriseTemplate" for parameter "Template"; all others use the
                    // generic key "PLTemplate".
                    if (CaManagerAssetHelper.GetConfigTypeForRequiredParameters(selectedprovider.PkiProviderName, param.Name) == PkiParamConfigType.Static)
                    {
                        string policyName = providerName + param.Name;
                        policyItems.TryGetValue(policyName, out policyValue);

                    }
                    else
                    {
                        string policyName = "PL" + param.Name;
                        policyItems.TryGetValue(policyName, out policyValue);
                    }
                    // Missing or empty policy values are skipped, so the parameter is simply
                    // absent from the request.
                    if (!string.IsNullOrEmpty(policyValue))
                    {
                        enrollData.ExtendedParams.Add(param.Name, policyValue);
                    }
                }
                enrollData.PkiCsrParameters = new HP.HPCM.Contract.PkiCsrParameters();
                // CSR subject fields are filled after the extended parameters; the new object must
                // exist before InitialisePkiCSRParams writes into it.
                InitialisePkiCSRParams(certInfo, enrollData.PkiCsrParameters);

                return enrollData;
            }
            catch (Exception ex)
            {
                // Logs the message and rethrows, so SubmitRequest sees the same exception.
                ServiceLogger.Error(string.Format("Error while constructing Certificate Enroll Data: Ex: {0}", ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// Common name follows the same choice as CreateSubjectName: "auto" uses the host name, or
        /// the IP address when there is none; "ipaddress" uses the IP; any other value uses the
        /// host name if present. Without a host name in that last case the common name is left
        /// unset. Comparisons are case-sensitive.
        /// </summary>
        private void InitialisePkiCSRParams(DataObjects.CertifcateRequestInformation certificateRequestInfo, HP.HPCM.Contract.PkiCsrParameters pkiCSRParams)
        {
            ServiceLogger.Debug("Initializing Pki Csr Parameters");
            if (certificateRequestInfo.CommonName.Equals("auto"))
            {
                if (!string.IsNullOrEmpty(device.HostName))
                {
                    pkiCSRParams.CommonName = device.HostName;
                }
                else
                {
                    pkiCSRParams.CommonName = device.IPAddress;
                }
            }
            else if (certificateRequestInfo.CommonName.Equals("ipaddress"))
            {
                pkiCSRParams.CommonName = device.IPAddress;
            }
            else if (!string.IsNullOrEmpty(device.HostName))
            {
                pkiCSRParams.CommonName = device.HostName;
            }

            // Optional fields are copied only when non-empty, leaving the contract's defaults
            // otherwise; key length is not copied here.
            if (!string.IsNullOrEmpty(certificateRequestInfo.Organization))
            {
                pkiCSRParams.Organization = certificateRequestInfo.Organization;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.OrganizationalUnit))
            {
                pkiCSRParams.OrganizationUnit = certificateRequestInfo.OrganizationalUnit;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.City))
            {
                pkiCSRParams.City = certificateRequestInfo.City;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.State))
            {
                pkiCSRParams.State = certificateRequestInfo.State;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.Country))
            {
                pkiCSRParams.Country = certificateRequestInfo.Country;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.SignatureAlgorithm))
            {
                pkiCSRParams.SignatureAlgorithm = certificateRequestInfo.SignatureAlgorithm;
            }
        }

        /// <summary>
        /// Builds a comma-separated distinguished name. Example: CommonName "auto", HostName
        /// "prn1.corp.local", OrganizationalUnit "Lab", Country "US" gives "CN=prn1.corp.local,
        /// OU=Lab, C=US".
        /// </summary>
        private bool CreateSubjectName(DataObjects.CertifcateRequestInformation certificateRequestInfo, out string subjectName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            subjectName = string.Empty;
            stringBuilder.Append("CN=");
            if (certificateRequestInfo.CommonName.Equals("auto"))
            {
                if (!string.IsNullOrEmpty(device.HostName))
                {
                    stringBuilder.Append(device.HostName);
                }
                else
                {
                    stringBuilder.Append(device.IPAddress);
                }
            }
            else if (certificateRequestInfo.CommonName.Equals("ipaddress"))
            {
                stringBuilder.Append(device.IPAddress);
            }
            else if (!string.IsNullOrEmpty(device.HostName))
            {
                stringBuilder.Append(device.HostName);
            }
            else
            {
                // The only failure: a common name that is neither "auto" nor "ipaddress" when the
                // device has no host name.
                return false;
            }

            // Components are appended in the fixed order O, OU, L, ST, C, each only when the value
            // is non-empty.
            if (!string.IsNullOrEmpty(certificateRequestInfo.Organization))
            {
                stringBuilder.Append(", O=");
                stringBuilder.Append(certificateRequestInfo.Organization);
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.OrganizationalUnit))
            {
                stringBuilder.Append(", OU=");
                stringBuilder.Append(certificateRequestInfo.OrganizationalUnit);
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.City))
            {
                stringBuilder.Append(", L=");
                stringBuilder.Append(certificateRequestInfo.City);
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.State))
            {
                stringBuilder.Append(", ST=");
                stringBuilder.Append(certificateRequestInfo.State);
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.Country))
            {
                stringBuilder.Append(", C=");
                stringBuilder.Append(certificateRequestInfo.Country);
            }

            try
            {
                // The parse result is not used; a parse failure is only logged, and the string is
                // still returned with true.
                X500DistinguishedName dist = new X500DistinguishedName(stringBuilder.ToString(), X500DistinguishedNameFlags.UseCommas);
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.Error("CertificateCaManagerRequest.CreateSubjectName: invalid subject name [" + stringBuilder.ToString() + "] exception: " + ex);
            }
            
            subjectName = stringBuilder.ToString();
            return true;
        }

        /// <summary>
        /// Builds the SAN list, returning an empty list when SANs are disabled. Otherwise it starts
        /// from policy-supplied names or the device's host names, always appends the device IP as
        /// an IP entry, and may add UPN entries for a domain.
        /// </summary>
        private List<SubjectAlternativeName> CreateSubjectAlternativeName(DataObjects.CertifcateRequestInformation certificateRequestInfo)
        {            
            List<SubjectAlternativeName> sanList = new List<SubjectAlternativeName>();

            // Disabled SANs clear the stored string too, so SubmitRequest passes an empty SAN
            // string to the CSR generator.
            if (!certificateRequestInfo.AddSAN)
            {
                certificateRequestInfo.SubjectAlternativeName = string.Empty;
                return new List<SubjectAlternativeName>();
            }
            if (!string.IsNullOrEmpty(certificateRequestInfo.SubjectAlternativeName))
            {
                
                // Prefer SAN list from HPCM policy
                string[] sanListFromRecAndHpcmPolicy = certificateRequestInfo.SubjectAlternativeName.Split(new char[] { '|' });
                string[] hosts = null;
                foreach (string san1 in sanListFromRecAndHpcmPolicy)
                {
                    if (!san1.Contains("."))
                    {
                        sanList.Add(new SubjectAlternativeName { Name = san1, Type = SubjectAlternativeNameType.DNS });
                    }
                    else if (!IsAnIPAddress(san1))
                    {
                        sanList.Add(new SubjectAlternativeName { Name = san1, Type = SubjectAlternativeNameType.DNS });
                        hosts = new string[4];
                        // hosts keeps the labels of the last dotted DNS name seen, so only that
                        // name's short form is added below.
                        hosts = san1.Split(new char[] { '.' });                        
                    }
                }
                if (hosts != null)
                {
                    // Adds the short name, e.g. "prn1" from "prn1.corp.local", unless already
                    // present.
                    if (!sanList.Exists(s => s.Name == hosts[0]))
                        sanList.Add(new SubjectAlternativeName { Name = hosts[0], Type = SubjectAlternativeNameType.DNS });
                }
                // The device-reported host name is added if absent; when dotted, its first label
                // is added as well.
                if (!string.IsNullOrEmpty(device.DeviceHostName))
                {
                    // add device hostname first literal to SAN
                    if (device.DeviceHostName.Contains("."))
                    {
                        if (!sanList.Exists(s => s.Name == device.DeviceHostName))
                            sanList.Add(new SubjectAlternativeName { Name = device.DeviceHostName, Type = SubjectAlternativeNameType.DNS });
                        hosts = new string[4];
                        hosts = device.DeviceHostName.Split(new char[] { '.' });

                        if (hosts != null)
                        {
                            if (!sanList.Exists(s => s.Name == hosts[0]))
                                sanList.Add(new SubjectAlternativeName { Name = hosts[0], Type = SubjectAlternativeNameType.DNS });
                        }
                    }
                    else
                    {
                        if (!sanList.Exists(s => s.Name == device.DeviceHostName))
                            sanList.Add(new SubjectAlternativeName { Name = device.DeviceHostName, Type = SubjectAlternativeNameType.DNS });

                    }
                }

            }
            else
            {
                // If hostname available in DB, consider it to be added 
                if (!string.IsNullOrEmpty(device.HostName) && device.HostName.Contains("."))
                {
                    string[] hosts = new string[4];
                    hosts = device.HostName.Split(new char[] { '.' });
                    // No duplicate check is needed here because the list is still empty.
                    sanList.Add(new SubjectAlternativeName { Name = hosts[0], Type = SubjectAlternativeNameType.DNS });
                }
                // Same device host name handling as the policy path: full name, plus first label
                // when dotted, each only if absent.
                if (!string.IsNullOrEmpty(device.DeviceHostName))
                {
                    // add device hostname first literal to SAN
                    if (device.DeviceHostName.Contains("."))
                    {
                        if (!sanList.Exists(s => s.Name == device.DeviceHostName))
                            sanList.Add(new SubjectAlternativeName { Name = device.DeviceHostName, Type = SubjectAlternativeNameType.DNS });
                        string[] hosts = new string[4];
                        hosts = device.DeviceHostName.Split(new char[] { '.' });

                        if (hosts != null)
                        {
                            if (!sanList.Exists(s => s.Name == hosts[0]))
                                sanList.Add(new SubjectAlternativeName { Name = hosts[0], Type = SubjectAlternativeNameType.DNS });
                        }
                    }
                    else
                    {
                        if (!sanList.Exists(s => s.Name == device.DeviceHostName))
                            sanList.Add(new SubjectAlternativeName { Name = device.DeviceHostName, Type = SubjectAlternativeNameType.DNS });

                    }
                }
            }
            // Reached whenever SANs are enabled, after the DNS entries and before any UPN entries.
            sanList.Add(new SubjectAlternativeName { Name = device.IPAddress, Type = SubjectAlternativeNameType.IP });

            // UPN entries are added only when the CA is not marked SymantecCa and a domain name is
            // set.
            if (!certificateRequestInfo.SymantecCa && !string.IsNullOrEmpty(certificateRequestInfo.DomainName))
            {
                if (!string.IsNullOrEmpty(certificateRequestInfo.UserName))
                {
                    string[] usernames = certificateRequestInfo.UserName.Split(',');
                    foreach (string uName in usernames)
                    {
                        sanList.Add(new SubjectAlternativeName { Name = uName, Type = SubjectAlternativeNameType.DNS });
                        sanList.Add(new SubjectAlternativeName { Name = uName + "@" + certificateRequestInfo.DomainName, Type = SubjectAlternativeNameType.UPN });
                    }
                }
                else
                {
                    string[] hosts;
                    // Split never returns null; a missing host name yields one empty label, which
                    // sends control to the device host name fallback.
                    hosts = (device.HostName ?? string.Empty).Split(new char[] { '.' });
                    if (hosts != null && !string.IsNullOrEmpty(hosts[0]))
                    {
                        sanList.Add(new SubjectAlternativeName { Name = hosts[0] + "@" + certificateRequestInfo.DomainName, Type = SubjectAlternativeNameType.UPN });
                    }
                    else
                    {
                        // Fallback to the device-reported host name; if that is empty too, no UPN
                        // is added.
                        hosts = (device.DeviceHostName ?? string.Empty).Split(new char[] { '.' });
                        if (hosts != null && !string.IsNullOrEmpty(hosts[0]))
                        {
                            sanList.Add(new SubjectAlternativeName { Name = hosts[0] + "@" + certificateRequestInfo.DomainName, Type = SubjectAlternativeNameType.UPN });

                        }
                    }
                }
            }
            return sanList;
        }

        /// <summary>
        /// Accepts anything IPAddress.TryParse accepts, IPv4 or IPv6; CreateSubjectAlternativeName
        /// calls it only for dotted entries.
        /// </summary>
        private bool IsAnIPAddress(String inputValue)
        {
            IPAddress ipAddress;

            return IPAddress.TryParse(inputValue, out ipAddress);
        }

        /// <summary>
        /// Looks up the identity recommendation again and records a common-name error against item
        /// "PLTemplateName", then saves; when none is found it only logs.
        /// </summary>
        private void HandleCommonNameError()
        {
            DataObjects.Recommendation recommendation = null;
           
            // Get identity recommendation            
            if (this.assessmentResults.GetIdentityCertificateRecommendation(out recommendation))
            {
                // Create the reason
                IDictionary<ReasonValueName, DataObjects.ReasonValue> reasonValues = new Dictionary<ReasonValueName, DataObjects.ReasonValue>();
                // The reason carries no values; its status is Error.
                DataObjects.Reason reason = new DataObjects.Reason(
                    ReasonId.CertificateCreationErrorCommonName_user_error,
                    reasonValues,
                    new ItemId("PLTemplateName"),
                    ReasonStatus.Error);
                ItemId policyItemIdCT = new ItemId("IdentityCertificate");

                // Add the reason to the identity recommendation 
                ServiceLogger.Error("Common name was set in the policy to be set to hostname, but the device does not have a host name.");
                // Saving right after adding makes the reason persist even if later steps throw.
                recommendation.Reasons.Add(reason);
                recommendation.Save();
            }
            else
            {
                ServiceLogger.Error("Unable to obtain recommendation related to the certificate request.");
            }   
        }

        /// <summary>
        /// Starts a remediation task for all of this assessment's recommendations and the device,
        /// reusing the policy from the task's query filter, its blocking flag, parent id and name,
        /// and its remediation job.
        /// </summary>
        private void ContinueOnToRemediation(
            Task task)
        {
            PolicyFramework.Policy filterPolicy = task.GetPolicyFromTasksQueryFilter(false);

            LocksmithBusinessLogic.BizLogicMgr.Instance.CreateRemediationTask(
                this.assessmentResults.Recommendations,
                this.device,
                true,
                VOHelper.CreatePolicyReferenceVO(new PolicyReference(filterPolicy)),
                task.TaskBase.IsTaskBlocking(),
                task.TaskBase.ParentID,
                task.TaskBase.ParentName,
                task.GetTaskJobForRemediation(),
                string.Empty);
        }

        private void UpdateRecToNoFixState(DataObjects.Recommendation recommendation)
        {
            // State is updated before the reason is added, and the recommendation is saved again
            // at the end.
            recommendation.RecAssessmentStatus = RecommendationAssessmentStatus.NoFix;
            recommendation.UpdateRecommendationState();

            DataObjects.Reason reasonId = new DataObjects.Reason();
            reasonId.ReasonId = ReasonId.IdentityCertificate_UpdateCertificateInRemediation_user_error;
            // The CA name from the request information is attached as the CaType value of the
            // reason.
            Common.LabelValue labelValue = new Common.LabelValue(
                recommendation.CertificateRequestInfo.CertificateAuthorityName,
                ValueContentsType.ItemName,
                ValueTypeType.None);

            reasonId.ReasonValues.Add(ReasonValueName.CaType, new ReasonValue(labelValue));
            reasonId.AssessmentStatus = ReasonStatus.Error;
            reasonId.PolicyItemId = new ItemId("IdentityCertificate");

            // Add the reason to the identity recommendation 
            recommendation.Reasons.Add(reasonId);
            // Together with HandleCommonNameError, the recommendation is saved twice on the
            // subject-name failure path.
            recommendation.Save();
        }
    }
}
