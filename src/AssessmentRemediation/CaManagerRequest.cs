/*
 * Turns a device's identity-certificate recommendation into a request to a certificate authority
 * through the CA manager, or collects a certificate that is already pending for the device.
 * SubmitRequest is the only entry point shown. It reads the recommendation's request information
 * and then does one of two things. It either polls for a pending certificate or PFX and hands it
 * to the response manager, or it registers a new request id for events, builds the parameter
 * dictionary, subject name and alternative names, and calls one CA manager request method chosen
 * by CSR source and CA kind. When no certificate can be requested, the recommendation is marked
 * not fixable and the remaining fixable automatic recommendations go on to a new remediation task.
 * The parameters field is shared state that is rebuilt on each new submission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net;

namespace AssessmentRemediation
{

    /// <summary>
    /// Used to request certificate
    /// </summary>
    class CaManagerRequest
    {

        #region Constants
        /// <summary>
        /// Keys for the subject fields that InitialiseTheParameterDictionary places in the
        /// parameter dictionary; the common-name value is stored under both COMMON_NAME and
        /// SEAT_ID.
        /// </summary>
        private const string SEAT_ID = "seat_id";
        private const string COMMON_NAME = "common_name";
        private const string ORGANISATIONAL_UNIT = "cert_org_unit";
        private const string ORGANISATION = "cert_corp_company";
        private const string CITY = "locality";
        private const string STATE = "state";
        private const string COUNTRY = "country";
        private const string SAN_IPADDRESS = "san_ipAddress";
        private const string SAN_DNSNAME = "dnsName";
        private const string SAN_DNSNAME_CUSTOM = "custom_encode_dnsName";
        private const string SAN_DNSNAME_CUSTOM_MULTI = "custom_encode_dnsName_multi";
        /// <summary>
        /// Keys added only by AddOpenTrustParams, with values read from Common.DataConstants.
        /// </summary>
        private const string OPENTRUST_ENDPOINT = "opentrustEndPoint";
        private const string CONTACT_EMAIL = "contactEmail1";
        private const string ZONE = "zone";
        private const string ISSUEDBY = "issuedBy";
        private const string ISSUEDTO = "issuedTo";
        #endregion Constants

        #region Fields
        private DataObjects.Device device;
        private AssessmentResults assessmentResults;
        /// <summary>
        /// Stays null until the CAManager property is first read; see that property for the
        /// fallback.
        /// </summary>
        private CAManager.ICaManager caManager = null;
        /// <summary>
        /// Receives pending certificates and exceptions directly, and responses to new requests
        /// through the event registration in SubmitRequest.
        /// </summary>
        private CaMangerResponseManager caManagerResponseMgr;
        /// <summary>
        /// Rebuilt on each new submission by InitialiseTheParameterDictionary. It is null when no
        /// common name can be derived, and the device-CSR OpenTrust branch checks for that before
        /// use.
        /// </summary>
        private Dictionary<string, string> parameters;
        #endregion Fields

        #region Properties
        /// <summary>
        /// The ca manager properpty
        /// </summary>
        internal CAManager.ICaManager CAManager
        {
            get
            {
                // An unset field falls back to the CaManager singleton, so assigning null through
                // the setter restores that default on the next read.
                if (this.caManager == null)
                    caManager = global::CAManager.CaManager.Instance;
                return caManager;
            }

            set
            {
                caManager = value;
            }
        }
        #endregion Properties

        #region Contstructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CaManagerRequest(AssessmentResults assessmentResults, DataObjects.Device device, CaMangerResponseManager caManagerResponseMgr)
        {
            this.device = device;
            this.assessmentResults = assessmentResults;
            // The next statement reads the CAManager property, which fills the caManager field
            // when it is unset; SubmitRequest later calls through the field directly and relies on
            // this.
            this.caManagerResponseMgr = caManagerResponseMgr;

            //-- Temporary to limit the # of sessions open to RA during load testing 
            this.CAManager.MaxThreadCount = Common.DataConstants.caManagerMaxThreadCount;
        }

        #endregion Contstructors

        #region Methods

        /// <summary>
        /// Gets the certificate from the appropiate RA
        /// </summary>
        internal bool SubmitRequest(TaskManager.Task task, out Guid caManagerRequestId)
        {

            DataObjects.Recommendation identityCertificateRecommendation = null;
            // Set to true only for a new submission and cleared again on the two common-name
            // failure branches; the pending-certificate path always leaves it false.
            bool requestSubmitted = false;

            // Callers get Guid.Empty whenever no new id is generated: on the pending path, when
            // Created is false, and when the recommendation is missing.
            caManagerRequestId = Guid.Empty;

            // Without an identity certificate recommendation, control drops to the final branch,
            // which either hands off to remediation or throws.
            if (this.assessmentResults.GetIdentityCertificateRecommendation(out identityCertificateRecommendation))
            {
                // When Created is false on this information, the method returns false without
                // touching the device, the recommendation or the event registration.
                DataObjects.CertifcateRequestInformation certificateRequestInfo = identityCertificateRecommendation.CertificateRequestInfo;

                // Check to be sure that there isn't a problem with the initial certificate request info
                if (false == certificateRequestInfo.Created)
                    return false;

                // A device flagged as pending is polled rather than resubmitted; its stored
                // CaRequestId identifies the earlier request to the CA manager.
                if (this.device.CertifcateApprovalPending)
                {
                    // Since there is no way to see if other operations have also marked the device with a certificate pending,
                    // the only way to see if we are deling with a pending operation here is to go to the CA Manager database
                    // to see if there is anything there

                    string base64PrivateKey = null;
                    X509Certificate2 x509Certificate2 = null;

                    // Any exception from polling or from processing the response is caught below,
                    // and the handler clears the pending state so a later run takes the
                    // new-submission branch.
                    try
                    {
                        // If we are working with device generated CSRs, we need to not
                        // get a PFX
                        if (certificateRequestInfo.DeviceGeneratedCsr)
                        {
                            // For a device-generated CSR the device holds the private key, so only
                            // the certificate is fetched and null is passed to the response
                            // manager as the key.
                            if (this.caManager.GetPendingCert
                                (certificateRequestInfo.CertificateAuthorityName, this.device.CaRequestId, ref x509Certificate2))
                            {
                                // Cleared before the response is handed on, so the device is no
                                // longer treated as pending.
                                this.device.CertifcateApprovalPending = false;
                                this.caManagerResponseMgr.ProcessCaManagerResponse(task, x509Certificate2, null);
                            }
                            else
                            {
                                //If there is no cert waiting, update the status of the cert recommendation and the assessment result state
                                UpdateRecToNoFixState(identityCertificateRecommendation);
                                //Kick off the work task effectively ignoring the cert recommendation.
                                if (this.assessmentResults.HasFixableAutomaticRecommendations())
                                    ContinueOnToRemediation(task);
                            }
                        }
                        else
                        {
                            // With server-generated keys the result is a PFX: the certificate plus
                            // a base64 private key, and both are handed to the response manager.
                            if (this.caManager.GetPendingPFX(certificateRequestInfo.CertificateAuthorityName, this.device.CaRequestId, ref x509Certificate2, ref base64PrivateKey))
                            {
                                this.device.CertifcateApprovalPending = false;
                                this.caManagerResponseMgr.ProcessCaManagerResponse(task, x509Certificate2, base64PrivateKey);
                            }
                            else
                            {
                                //If there is no cert waiting, update the status of the cert recommendation and the assessment result state
                                UpdateRecToNoFixState(identityCertificateRecommendation);
                                //Kick off the work task effectively ignoring the cert recommendation.
                                if (this.assessmentResults.HasFixableAutomaticRecommendations())
                                    ContinueOnToRemediation(task);
                            }
                        }

                    }
                    catch (Exception exception)
                    {
                        // The exception is reported first. Then the pending flag and request id
                        // are reset and saved, so a later run starts a new request instead of
                        // polling the same id again.
                        this.caManagerResponseMgr.HandleException(exception);
                        this.device.CertifcateApprovalPending = false;
                        this.device.CaRequestId = 0;
                        this.device.Save();
                        // When nothing fixable remains, the device is still counted in the
                        // worker's completed remediation total.
                        if (this.assessmentResults.HasFixableAutomaticRecommendations())
                            ContinueOnToRemediation(task);
                        else
                            task.workerTaskState.NumRemediationDevicesCompleted++;
                    }
                }
                else
                {

                    // The fresh id ties this request to its later response; requestSubmitted is
                    // set before the calls and is cleared only on the common-name failure
                    // branches.
                    caManagerRequestId = Guid.NewGuid();
                    requestSubmitted = true;

                    // Registration comes before any request call, so a response raised for this id
                    // can be routed to the response manager's handler.
                    CaManagerEventManager.RegisterForEvents(caManagerRequestId, this.caManagerResponseMgr.CaManagerEvent);

                    // Must run before any branch below reads this.parameters. It replaces the
                    // previous dictionary, so AddOpenTrustParams adds its keys to a fresh one.
                    InitialiseTheParameterDictionary(certificateRequestInfo);

                    // Make the request base on whether it is a device generaetd certificate or not
                    if (certificateRequestInfo.DeviceGeneratedCsr)
                    {
                        // CA selection order is Symantec first, then enterprise, then OpenTrust,
                        // and otherwise the SA call; the server-key branch below uses the same
                        // order.
                        if (!certificateRequestInfo.SymantecCa)
                        {
                            if (certificateRequestInfo.EnterpriseCa)
                            {
                                // Enterprise requests send the device CSR with a template name; no
                                // parameter dictionary is passed.
                                this.caManager.RequestCertificateCsrEnt(caManagerRequestId,
                                    certificateRequestInfo.CertificateAuthorityName,
                                    this.device.DeviceIdentityCsr,
                                    certificateRequestInfo.TemplateName);
                            }
                            else if (certificateRequestInfo.OpentrustCa)
                            {
                                // Null means CommonName is neither "auto" nor "ipaddress" and the
                                // device has no HostName. The recommendation then gets the
                                // common-name reason followed by the not-issued reason.
                                if (this.parameters == null)
                                {
                                    requestSubmitted = false;
                                    HandleCommonNameError();
                                    UpdateRecToNoFixState(identityCertificateRecommendation);
                                    if (this.assessmentResults.HasFixableAutomaticRecommendations())
                                        ContinueOnToRemediation(task);
                                }
                                else
                                {
                                    AddOpenTrustParams(this.parameters);
                                    this.caManager.RequestCertificateOpenTrustDeviceCsr(caManagerRequestId, 
                                        certificateRequestInfo.CertificateProfileOid,
                                        this.parameters,
                                        this.device.DeviceIdentityCsr);
                                }
                            }
                            else
                            {
                                this.caManager.RequestCertificateCsrSA(caManagerRequestId,
                                    certificateRequestInfo.CertificateAuthorityName,
                                    this.device.DeviceIdentityCsr);
                            }
                        }
                        else
                        {
                            // SymantecCertificateRequest
                            this.caManager.RequestCertificateCsrSymantec(caManagerRequestId,
                                certificateRequestInfo.CertificateProfileOid,
                                certificateRequestInfo.RaCertificate,
                                this.parameters,
                                this.device.DeviceIdentityCsr);
                        }
                    }
                    else
                    {
                        string subjectName = null;
                        // The computed alternative names overwrite the configured value on the
                        // request information, so every request call below sends the computed
                        // list.
                        certificateRequestInfo.SubjectAlternativeName = CreateSubjectAlternativeName(certificateRequestInfo);

                        // Returns false only in the same case that leaves parameters null; an
                        // invalid distinguished name is logged but still counts as success.
                        if (CreateSubjectName(certificateRequestInfo, out subjectName))
                        {
                            if (!certificateRequestInfo.SymantecCa)
                            {
                                if (certificateRequestInfo.EnterpriseCa)
                                {
                                    this.caManager.RequestCertificateEnterprise(caManagerRequestId,
                                        certificateRequestInfo.CertificateAuthorityName,
                                        subjectName,
                                        certificateRequestInfo.SubjectAlternativeName,
                                        certificateRequestInfo.SignatureAlgorithm,
                                        certificateRequestInfo.KeyLength,
                                        certificateRequestInfo.TemplateName);
                                }
                                else if (certificateRequestInfo.OpentrustCa)
                                {
                                    // Here parameters cannot be null. It is null only when
                                    // CommonName is neither mode and HostName is empty, and in
                                    // that case CreateSubjectName already returned false.
                                    AddOpenTrustParams(this.parameters);
                                    this.caManager.RequestCertificateOpenTrustHPSMCsr(caManagerRequestId, 
                                        certificateRequestInfo.CertificateProfileOid,
                                        this.parameters,
                                        subjectName,
                                        certificateRequestInfo.SubjectAlternativeName,
                                        certificateRequestInfo.SignatureAlgorithm,
                                        certificateRequestInfo.KeyLength);
                                }
                                else
                                {
                                    this.caManager.RequestCertificateSA(caManagerRequestId,
                                        certificateRequestInfo.CertificateAuthorityName,
                                        subjectName,
                                        certificateRequestInfo.SubjectAlternativeName,
                                        certificateRequestInfo.SignatureAlgorithm,
                                        certificateRequestInfo.KeyLength);
                                }
                            }
                            else
                            {
                                // SymantecCertificateRequest
                                this.caManager.RequestCertificateSymantec(caManagerRequestId,
                                    certificateRequestInfo.CertificateProfileOid,
                                    certificateRequestInfo.RaCertificate,
                                    this.parameters,
                                    subjectName,
                                    certificateRequestInfo.SubjectAlternativeName,
                                    certificateRequestInfo.SignatureAlgorithm,
                                    certificateRequestInfo.KeyLength);
                            }
                        }
                        else
                        {
                            requestSubmitted = false;
                            HandleCommonNameError();
                            //If we can't request the cert because the common name cannot be
                            //computed, update the state of the cert recommendation and the assessment result state
                            UpdateRecToNoFixState(identityCertificateRecommendation);
                            //Kick off the work task effectively ignoring the cert recommendation.
                            if (this.assessmentResults.HasFixableAutomaticRecommendations())
                                ContinueOnToRemediation(task);
                        }
                    }
                }
            }
            else
            {
                // Not really an exception but something that throws a similar error trail.
                string msg = "CaManagerRequest.SubmitRequest - Identity certificate recommendations do not exist";
                Common.LocksmithLog.ServiceLogger.Error(msg);
                // With zero or one recommendation, the missing certificate recommendation is
                // raised as ExceptionNoValidRecommendations. With more, the others go on to
                // remediation when any of them is fixable.
                if(this.assessmentResults.Recommendations.Count > 1)
                {
                    if (this.assessmentResults.HasFixableAutomaticRecommendations())
                        ContinueOnToRemediation(task);
                }
                else
                {
                    throw new LocksmithCore.ExceptionNoValidRecommendations(msg);
                }
            }
            return requestSubmitted;
        }

        /// <summary>
        /// Adds the parameters needed by an OpenTrust request
        /// </summary>
        private void AddOpenTrustParams(Dictionary<string, string> parameters)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so this must run at most
            // once per dictionary built by InitialiseTheParameterDictionary.
            parameters.Add(CONTACT_EMAIL, Common.DataConstants.contactEmail);
            parameters.Add(OPENTRUST_ENDPOINT, Common.DataConstants.opentrustEndPoint);
            parameters.Add(ZONE, Common.DataConstants.zone);
            parameters.Add(ISSUEDBY, Common.DataConstants.issuedByName);
            parameters.Add(ISSUEDTO, Common.DataConstants.issuesToName);
        }

        /// <summary>
        /// Fills the parameter dictionary from the certificate request information
        /// </summary>
        private void InitialiseTheParameterDictionary(DataObjects.CertifcateRequestInformation certificateRequestInfo)
        {
            this.parameters = new Dictionary<string, string>();

            // string.Equals is ordinal and case-sensitive, so only the exact values "auto" and
            // "ipaddress" select these modes; any other value means the host name.
            if (certificateRequestInfo.CommonName.Equals("auto"))
            {
                if (!string.IsNullOrEmpty(this.device.HostName))
                {
                    this.parameters.Add(COMMON_NAME, this.device.HostName);
                    this.parameters.Add(SEAT_ID, this.device.HostName);
                }
                else
                {
                    this.parameters.Add(COMMON_NAME, this.device.IPAddress);
                    this.parameters.Add(SEAT_ID, this.device.IPAddress);
                }
            }
            else if (certificateRequestInfo.CommonName.Equals("ipaddress"))
            {
                this.parameters.Add(COMMON_NAME, this.device.IPAddress);
                this.parameters.Add(SEAT_ID, this.device.IPAddress);
            }
            else if (!string.IsNullOrEmpty(this.device.HostName))
            {
                this.parameters.Add(COMMON_NAME, this.device.HostName);
                this.parameters.Add(SEAT_ID, this.device.HostName);
            }
            else
            {
                // Null rather than empty tells SubmitRequest's OpenTrust device-CSR branch that no
                // common name exists; no subject fields are added.
                this.parameters = null;
                return;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.Organization))
                this.parameters.Add(ORGANISATION, certificateRequestInfo.Organization);

            if (!string.IsNullOrEmpty(certificateRequestInfo.OrganizationalUnit))
                this.parameters.Add(ORGANISATIONAL_UNIT, certificateRequestInfo.OrganizationalUnit);

            if (!string.IsNullOrEmpty(certificateRequestInfo.City))
                this.parameters.Add(CITY, certificateRequestInfo.City);

            if (!string.IsNullOrEmpty(certificateRequestInfo.State))
                this.parameters.Add(STATE, certificateRequestInfo.State);

            if (!string.IsNullOrEmpty(certificateRequestInfo.Country))
                this.parameters.Add(COUNTRY, certificateRequestInfo.Country);
        }

        /// <summary>
        /// Builds the subject name of the certificate request
        /// </summary>
        private bool CreateSubjectName(DataObjects.CertifcateRequestInformation certificateRequestInfo, out string subjectName)
        {
            StringBuilder subjectBuilder = new StringBuilder();
            subjectName = string.Empty;

            // Example: CommonName "auto", HostName prn01.example.com and OrganizationalUnit
            // "Print" with every other field empty give "CN=prn01.example.com, OU=Print".
            subjectBuilder.Append("CN=");
            if (certificateRequestInfo.CommonName.Equals("auto"))
            {
                if (!string.IsNullOrEmpty(this.device.HostName))
                    subjectBuilder.Append(this.device.HostName);
                else
                    subjectBuilder.Append(this.device.IPAddress);
            }
            else if (certificateRequestInfo.CommonName.Equals("ipaddress"))
            {
                subjectBuilder.Append(this.device.IPAddress);
            }
            else if (!string.IsNullOrEmpty(this.device.HostName))
            {
                subjectBuilder.Append(this.device.HostName);
            }
            else
            {
                // Returns false with subjectName still empty; SubmitRequest then records the
                // common-name error.
                return false;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.Organization))
            {
                subjectBuilder.Append(", O=");
                subjectBuilder.Append(certificateRequestInfo.Organization);
            }
            if (!string.IsNullOrEmpty(certificateRequestInfo.OrganizationalUnit))
            {
                subjectBuilder.Append(", OU=");
                subjectBuilder.Append(certificateRequestInfo.OrganizationalUnit);
            }
            if (!string.IsNullOrEmpty(certificateRequestInfo.City))
            {
                subjectBuilder.Append(", L=");
                subjectBuilder.Append(certificateRequestInfo.City);
            }
            if (!string.IsNullOrEmpty(certificateRequestInfo.State))
            {
                subjectBuilder.Append(", ST=");
                subjectBuilder.Append(certificateRequestInfo.State);
            }
            if (!string.IsNullOrEmpty(certificateRequestInfo.Country))
            {
                subjectBuilder.Append(", C=");
                subjectBuilder.Append(certificateRequestInfo.Country);
            }

            try
            {
                // Parsing with UseCommas only checks the syntax. A failure is logged, but the
                // string is still returned and the method still returns true.
                new X500DistinguishedName(subjectBuilder.ToString(), X500DistinguishedNameFlags.UseCommas);
            }
            catch (Exception exception)
            {
                Common.LocksmithLog.ServiceLogger.Error("CertificateCaManagerRequest.CreateSubjectName: invalid subject name [" + subjectBuilder.ToString() + "] exception: " + exception);
            }

            subjectName = subjectBuilder.ToString();
            return true;
        }

        /// <summary>
        /// Builds the subject alternative name of the certificate request
        /// </summary>
        private string CreateSubjectAlternativeName(DataObjects.CertifcateRequestInformation certificateRequestInfo)
        {
            // Builds a pipe-separated list in this order: configured or host names with their
            // first labels, DeviceHostName, the device IP, then name@domain entries when a domain
            // is set for a non-Symantec CA.
            List<string> alternativeNames = new List<string>();
            string[] nameParts = null;

            // With AddSAN off, the configured value is cleared as well as returned, and the caller
            // stores that empty string back.
            if (!certificateRequestInfo.AddSAN)
            {
                certificateRequestInfo.SubjectAlternativeName = string.Empty;
                return certificateRequestInfo.SubjectAlternativeName;
            }

            if (!string.IsNullOrEmpty(certificateRequestInfo.SubjectAlternativeName))
            {
                // Entries without a dot are kept as they are, dotted non-IP entries are kept too,
                // and dotted IP addresses are dropped; the device IP is appended later on every
                // path.
                string[] configuredNames = certificateRequestInfo.SubjectAlternativeName.Split('|');
                foreach (string configuredName in configuredNames)
                {
                    if (!configuredName.Contains("."))
                    {
                        alternativeNames.Add(configuredName);
                    }
                    else if (!IsAnIPAddress(configuredName))
                    {
                        alternativeNames.Add(configuredName);
                        // nameParts is overwritten by each dotted entry, so only the last dotted
                        // configured name contributes its first label below.
                        nameParts = configuredName.Split('.');
                    }
                }

                if (nameParts != null && !alternativeNames.Contains(nameParts[0]))
                    alternativeNames.Add(nameParts[0]);

                if (!string.IsNullOrEmpty(this.device.DeviceHostName))
                {
                    if (this.device.DeviceHostName.Contains("."))
                    {
                        if (!alternativeNames.Contains(this.device.DeviceHostName))
                            alternativeNames.Add(this.device.DeviceHostName);
                        nameParts = this.device.DeviceHostName.Split('.');
                        if (nameParts != null && !alternativeNames.Contains(nameParts[0]))
                            alternativeNames.Add(nameParts[0]);
                    }
                    else if (!alternativeNames.Contains(this.device.DeviceHostName))
                    {
                        alternativeNames.Add(this.device.DeviceHostName);
                    }
                }
            }
            else
            {
                // Without configured names, HostName and its first label come first, and
                // DeviceHostName is then handled as in the branch above.
                if (!string.IsNullOrEmpty(this.device.HostName))
                {
                    alternativeNames.Add(this.device.HostName);
                    if (this.device.HostName.Contains("."))
                    {
                        nameParts = this.device.HostName.Split('.');
                        alternativeNames.Add(nameParts[0]);
                    }
                }

                if (!string.IsNullOrEmpty(this.device.DeviceHostName))
                {
                    if (this.device.DeviceHostName.Contains("."))
                    {
                        if (!alternativeNames.Contains(this.device.DeviceHostName))
                            alternativeNames.Add(this.device.DeviceHostName);
                        nameParts = this.device.DeviceHostName.Split('.');
                        if (nameParts != null && !alternativeNames.Contains(nameParts[0]))
                            alternativeNames.Add(nameParts[0]);
                    }
                    else if (!alternativeNames.Contains(this.device.DeviceHostName))
                    {
                        alternativeNames.Add(this.device.DeviceHostName);
                    }
                }
            }

            // Added without a duplicate check on every path once AddSAN is on.
            alternativeNames.Add(this.device.IPAddress);

            // User names are comma-separated, and each one yields the bare name and name@domain.
            // With no user names, the first label of HostName, or failing that of DeviceHostName,
            // becomes name@domain.
            if (!certificateRequestInfo.SymantecCa && !string.IsNullOrEmpty(certificateRequestInfo.DomainName))
            {
                if (!string.IsNullOrEmpty(certificateRequestInfo.UserName))
                {
                    string[] userNames = certificateRequestInfo.UserName.Split(new char[] { ',' }, StringSplitOptions.None);
                    foreach (string userName in userNames)
                    {
                        alternativeNames.Add(userName);
                        alternativeNames.Add(userName + "@" + certificateRequestInfo.DomainName);
                    }
                }
                else
                {
                    nameParts = (this.device.HostName ?? string.Empty).Split('.');
                    if (nameParts != null && !string.IsNullOrEmpty(nameParts[0]))
                    {
                        alternativeNames.Add(nameParts[0] + "@" + certificateRequestInfo.DomainName);
                    }
                    else
                    {
                        nameParts = (this.device.DeviceHostName ?? string.Empty).Split('.');
                        if (nameParts != null && !string.IsNullOrEmpty(nameParts[0]))
                            alternativeNames.Add(nameParts[0] + "@" + certificateRequestInfo.DomainName);
                    }
                }
            }

            return string.Join("|", alternativeNames);
        }

        /// <summary>
        /// Checks whether the value is an IP address
        /// </summary>
        private static bool IsAnIPAddress(string inputValue)
        {
            IPAddress ipAddress = null;
            // The empty check keeps null and empty strings from reaching TryParse; the parsed
            // address itself is discarded.
            return !string.IsNullOrEmpty(inputValue) && IPAddress.TryParse(inputValue, out ipAddress);
        }

        /// <summary>
        /// Records on the certificate recommendation that the common name could not be computed
        /// </summary>
        internal void HandleCommonNameError()
        {
            // Looks the recommendation up again instead of taking it from the caller. It then adds
            // a NotFixable CommonNameHostNameMissing reason with no values and saves.
            DataObjects.Recommendation identityCertificateRecommendation = null;
            if (this.assessmentResults.GetIdentityCertificateRecommendation(out identityCertificateRecommendation))
            {
                IDictionary<Common.ReasonValueName, DataObjects.ReasonValue> reasonValues = new Dictionary<Common.ReasonValueName, DataObjects.ReasonValue>();
                DataObjects.Reason reason = new DataObjects.Reason(Common.ReasonId.CommonNameHostNameMissing, reasonValues, new Common.ItemId("PLTemplateName"), Common.ReasonStatus.NotFixable);
                Common.LocksmithLog.ServiceLogger.Error("Common name was set in the policy to be set to hostname, but the device does not have a host name.");
                identityCertificateRecommendation.Reasons.Add(reason);
                identityCertificateRecommendation.Save();
            }
            else
            {
                Common.LocksmithLog.ServiceLogger.Error("Unable to obtain recommendation related to the certificate request.");
            }
        }

        /// <summary>
        /// Starts the remediation task for the remaining recommendations
        /// </summary>
        private void ContinueOnToRemediation(TaskManager.Task task)
        {
            // The policy comes from the task's query filter. The whole recommendation list is
            // handed over, and by then it includes the NoFix certificate recommendation when the
            // certificate could not be requested.
            PolicyFramework.Policy policy = task.GetPolicyFromTasksQueryFilter(false);
            LocksmithBusinessLogic.BizLogicMgr.Instance.CreateRemediationTask(this.assessmentResults.Recommendations, this.device, true,
                DataObjects.VOHelper.CreatePolicyReferenceVO(new DataObjects.PolicyReference(policy)), task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName,
                task.GetTaskJobForRemediation(), "");

        }

        /// <summary>
        /// Marks the certificate recommendation as not fixable
        /// </summary>
        private void UpdateRecToNoFixState(DataObjects.Recommendation recommendation)
        {
            // Sets NoFix and refreshes the recommendation state, then adds a NotFixable
            // CertificateNotIssued reason naming the CA, and saves once at the end.
            recommendation.RecAssessmentStatus = Common.RecommendationAssessmentStatus.NoFix;
            recommendation.UpdateRecommendationState();

            DataObjects.Reason reason = new DataObjects.Reason();
            reason.ReasonId = Common.ReasonId.CertificateNotIssued;
            Common.LabelValue certificateAuthorityValue = new Common.LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, Common.ValueContentsType.Single, Common.ValueTypeType.String);
            reason.ReasonValues.Add(Common.ReasonValueName.CertificateAuthority, new DataObjects.ReasonValue(certificateAuthorityValue));
            reason.AssessmentStatus = Common.ReasonStatus.NotFixable;
            reason.PolicyItemId = new Common.ItemId("IdentityCertificate");
            recommendation.Reasons.Add(reason);
            recommendation.Save();
        }

        #endregion Methods
    }
}
