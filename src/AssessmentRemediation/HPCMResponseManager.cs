/*
 * Consumes the asynchronous result of a certificate request for one device and turns it into
 * recommendation state and a follow-up remediation task. A producer calls HPCMEvent to queue each
 * result under a lock, while ProcessAsyncHPCMResponse, running on a task thread, waits for a
 * queued result, handles at most one and then returns, unregistering the request id in every case.
 * A successful result goes to ProcessHPCMResponse, which installs or reads the signed certificate,
 * stores it in the identity-certificate recommendation and on the device, and creates the
 * remediation task. Pending, error and unhandled statuses instead record a failure reason on that
 * recommendation, with error exceptions classified by HandleException. Exceptions raised while
 * handling a result are caught, marked through UpdateRecErrorState and, when fixable automatic
 * recommendations remain, still handed on to remediation.
 */
using Common;
using static Common.LocksmithLog;
using DataObjects;
using HP.HPCM;
using HP.HPCM.Contract.Exception;
using LocksmithCore;
using NETcertenroll;
using PolicyFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web.Security;
using TaskManager;
using Exception = System.Exception;

namespace AssessmentRemediation
{
    /// <summary>
    /// Holds the per-device state for one outstanding certificate request; the queue and its lock
    /// belong to the instance, while the enrollment dictionary is static and shared by every
    /// instance.
    /// </summary>
    internal class HPCMResponseManager
    {
        /// <summary>
        /// Source of the identity-certificate recommendation and of the full recommendation list
        /// passed on to remediation; set once by the constructor.
        /// </summary>
        private AssessmentResults assessmentResults;
        /// <summary>
        /// Device whose pending flag, CA request id and identity thumbprint are updated and saved
        /// as results are processed.
        /// </summary>
        private Device device;
        /// <summary>
        /// Static and shared by all instances, keyed by the client request id of each result.
        /// ProcessHPCMResponse reads an entry to install a locally generated request's response and
        /// removes the entry afterwards; no lock guards it in this class.
        /// </summary>
        internal static Dictionary<Guid, CX509Enrollment> HPSMGeneratedCsrInstance = new Dictionary<Guid, CX509Enrollment>();
        /// <summary>
        /// Filled by HPCMEvent and drained by ProcessAsyncHPCMResponse; every access goes through
        /// HPCMResponsesLock, which is also the monitor the consumer waits on.
        /// </summary>
        private Queue<HPCMResultEventArgs> HPCMResponses = new Queue<HPCMResultEventArgs>();
        private Object HPCMResponsesLock = new Object();

        /// <summary>
        /// Producer side, callable from another thread. The request id is used only for logging;
        /// results queue in arrival order, and because the consumer takes just one per call, any
        /// extra results stay queued.
        /// </summary>
        public void HPCMEvent(Guid HPCMRequestId, HPCMResultEventArgs eventArgs)
        {
            lock (HPCMResponsesLock)
            {
                ServiceLogger.Debug("HPCMMangerResponseManager Enqueue " + HPCMRequestId.ToString());
                HPCMResponses.Enqueue(eventArgs);
            }
        }

        /// <summary>
        /// Contructor for the HPCMResponse Manager
        /// </summary>
        /// <param name="device"></param>
        /// <param name="assessmentResults"></param>
        public HPCMResponseManager(Device device, AssessmentResults assessmentResults)
        {
            // Only stores the two references; nothing is loaded or validated here, so both must be
            // usable before ProcessAsyncHPCMResponse runs.
            this.assessmentResults = assessmentResults;
            this.device = device;
        }

        /// <summary>
        /// Blocks the calling task thread until a result is queued or the task is asked to shut
        /// down, then handles one result. Failures are reported through the identity recommendation
        /// rather than thrown to the caller, apart from any exception raised inside the catch block
        /// itself.
        /// </summary>
        internal void ProcessAsyncHPCMResponse(Task task, Guid HPCMRequestId)
        {
            // Declared outside the lock because the dequeued result is used after the lock is
            // released.
            HPCMResultEventArgs eventArgs = null;
            try
            {
                // If Shutdown is already set on entry, the body never runs: no result is handled,
                // no remediation is started, and only the finally block's unregister takes place.
                while (!task.TaskBase.Shutdown)
                {
                    lock (HPCMResponsesLock)
                    {
                        // While the queue is empty, the queue is polled every 5000 ms. The wait
                        // releases the lock, so HPCMEvent can enqueue meanwhile (a sleep holding it
                        // let the consumer win the lock again and again and hold answers for minutes).
                        // The continue jumps to the shutdown check, so a shutdown request is noticed
                        // within one wait period.
                        if (HPCMResponses.Count == 0)
                        {
                            ServiceLogger.Debug("HPCMMangerResponseManager Sleeping");
                            Monitor.Wait(HPCMResponsesLock, 5000);
                            continue;
                        }
                        else
                        {
                            // Only the dequeue happens under the lock; the slow work below
                            // (certificate install, saves, task creation) runs after release, so
                            // producers are never blocked by it.
                            eventArgs = HPCMResponses.Dequeue();
                            ServiceLogger.Debug("HPCMMangerResponseManager Dequeue " + eventArgs.ClientRequestId.ToString());
                        }
                    }

                    // Start of the timing for this one result; the elapsed time is split into
                    // parts further down.
                    DateTime startTime = DateTime.Now;
                    ServiceLogger.Debug("HPCMMangerResponseManager Dequeue - " + HPCMRequestId.ToString() + " Status is : " + eventArgs.Status.ToString());

                    // Success is the only status that produces a certificate; all other statuses
                    // end with a failure reason or a pending marker on the recommendation.
                    if (eventArgs.Status == RequestStatus.Success)
                    {
                        
                        ProcessHPCMResponse(task, eventArgs);
                    }
                    else if (eventArgs.Status == RequestStatus.Pending)
                    {
                        Recommendation recommendation = null;

                        // GetIdentityCertificateRecommendation reports through its return value
                        // whether the identity recommendation exists and hands it back through the
                        // out parameter.
                        if (assessmentResults.GetIdentityCertificateRecommendation(out recommendation))
                        {
                            // A pending approval is recorded as a permanent failure for this pass,
                            // and the added reason carries the CA name so the user can see where
                            // the request waits.
                            recommendation.RecAssessmentStatus =
                                RecommendationAssessmentStatus.PermanentFailureEnrollDenied;

                            recommendation.UpdateRecommendationState();

                            //Create a reason
                            Reason reason = new Reason();
                            reason.ReasonId = ReasonId.PendingSubmitCertRequestMessage;

                            LabelValue caLabelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                            reason.ReasonValues.Add(ReasonValueName.CaName, new ReasonValue(caLabelValue));
                            reason.AssessmentStatus = ReasonStatus.RemediationFailed;

                            reason.PolicyItemId = new ItemId("IdentityCertificate");
                            recommendation.Reasons.Add(reason);

                            recommendation.Save();
                            // Remediation of the other recommendations only starts when at least
                            // one fixable automatic recommendation is left; otherwise no task is
                            // created.
                            if (assessmentResults.HasFixableAutomaticRecommendations())
                            {
                                ContinueOnToRemediation(task);
                            }
                        }
                        else
                        {
                            string sError = "HPCMMangerResponseManager.ProcessAsyncHPCMResponse - Identity certificate recommendations do not exist";
                            ServiceLogger.Error(sError);

                            // if there are other recommendations besides the identity cert unable to create recommendations, then continue on to remediation
                            if (assessmentResults.Recommendations.Count > 1)
                            {
                                if (assessmentResults.HasFixableAutomaticRecommendations())
                                {
                                    ContinueOnToRemediation(task);
                                }
                            }
                            else
                            {
                                // The throw skips the device updates that follow. The catch below
                                // then finds no identity recommendation, marks nothing, and only
                                // checks whether remediation can still go on.
                                throw new ExceptionNoValidRecommendations(sError);
                            }
                        }
                        // Marks the device as waiting for CA approval and, below, keeps the CA's
                        // request id; HandleException later reports this stored id for a
                        // PendingRequestIdException.
                        device.CertifcateApprovalPending = true;

                        string sCaRequestId = "";
                        eventArgs.PkiResponseData.TryGetValue("CertificateRequestId", out sCaRequestId);
                        // A missing or empty id is stored as 0. For example, "1234" becomes 1234.
                        // A value that is not numeric is also stored as 0.
                        int iCaRequestId = 0;
                        int.TryParse(sCaRequestId, out iCaRequestId);

                        device.CaRequestId = iCaRequestId;

                        device.Save();

                    }
                    else if (eventArgs.Status == RequestStatus.Error)
                    {
                        // Error and unhandled statuses count the device as completed here; the
                        // success and pending paths do not touch this counter in this method.
                        task.workerTaskState.NumRemediationDevicesCompleted++;

                        // HandleException adds the matching failure reason to the identity
                        // recommendation and saves it; the provider name is passed but not used
                        // there.
                        HandleException(eventArgs.Exception, eventArgs.PkiProviderName);
                        if (assessmentResults.HasFixableAutomaticRecommendations())
                        {
                            ContinueOnToRemediation(task);
                        }
                    }
                    else
                    {
                        // Any status other than Success, Pending or Error lands here and is
                        // treated like a generic incomplete request.
                        task.workerTaskState.NumRemediationDevicesCompleted++;
                        ServiceLogger.Error("HPCMResponseEventArgs.Status of " + eventArgs.Status.ToString() + "not handled");

                        Recommendation recommendation = null;
                        if (assessmentResults.GetIdentityCertificateRecommendation(out recommendation))
                        {
                            // UpdateRecErrorState records a CertificateRequestIncomplete reason
                            // with no reason values.
                            UpdateRecErrorState(recommendation);
                        }
                        if (assessmentResults.HasFixableAutomaticRecommendations())
                        {
                            ContinueOnToRemediation(task);
                        }
                    }

                    // The message uses the Minutes, Seconds and Milliseconds components. For 75.3
                    // seconds elapsed, it shows min 1, sec 15, millisec 300.
                    TimeSpan executionTime = DateTime.Now - startTime;

                    StringBuilder message = new StringBuilder();
                    message.Append("HPCMMangerResponseManager.ProcessAsyncHPCMResponse - Done processing : ").Append(eventArgs.ClientRequestId.ToString()).Append("  ");
                    message.Append(eventArgs.Status.ToString()).Append("  ");
                    message.Append(" Time min: ").Append(executionTime.Minutes).Append("  sec: ").Append(executionTime.Seconds)
                        .Append(" millisec: ").Append(executionTime.Milliseconds);
                    // Leaves after the first result; a later call is needed to handle any further
                    // queued result.
                    break;
                }
            }
            catch (Exception e)
            {
                // Catches what ProcessHPCMResponse throws (missing recommendation or action,
                // certificate handling errors) and the ExceptionNoValidRecommendations above. The
                // identity recommendation, when found, is overwritten with the incomplete-request
                // error state.
                ServiceLogger.Error("HPCMMangerResponseManager.ProcessAsyncHPCMResponse - Unexpected exception: " + e.ToString());
                Recommendation recommendation = null;
                if (assessmentResults.GetIdentityCertificateRecommendation(out recommendation))
                {
                    UpdateRecErrorState(recommendation);
                }
                if (assessmentResults.HasFixableAutomaticRecommendations())
                {
                    ContinueOnToRemediation(task);
                }
            }
            finally
            {
                // Runs on every exit path, including shutdown and exceptions, so the request id is
                // unregistered even when no result was handled.
                HPCMEventManager.UnRegisterForEvents(HPCMRequestId);
            }
        }

        /// <summary>
        /// Success path. It loads the signed certificate into the first action of the identity
        /// recommendation, saves the recommendation and device, then creates the remediation task.
        /// It throws when the identity recommendation or its action is missing, and the caller
        /// turns that into an error state.
        /// </summary>
        internal void ProcessHPCMResponse(Task task, HPCMResultEventArgs hpcmResultEventArgs)
        {
            Recommendation recommendation = null;
            if (assessmentResults.GetIdentityCertificateRecommendation(out recommendation))
            {
                // Status is changed in memory first; it is persisted by the Save further down, and
                // a throw before that point leaves it unsaved.
                recommendation.RecAssessmentStatus = RecommendationAssessmentStatus.PendingCertConsumption;
                string signedCertBytes = hpcmResultEventArgs.SignedCertString;

                CX509Enrollment hpsmCertEnroll;
                // TryGetValue leaves hpsmCertEnroll null when no entry exists for this client id,
                // which selects the externally generated branch.
                HPSMGeneratedCsrInstance.TryGetValue(hpcmResultEventArgs.ClientRequestId, out hpsmCertEnroll);
                // Stays empty unless the local-key branch sets it, so an externally generated
                // request writes an empty password into the action parameters.
                String password = "";
                X509Certificate2 x509 = null;
                // The private key exists only locally. The response is installed with an untrusted
                // root allowed, the result is exported as a base64 PFX with the full chain under a
                // new password of 16 characters with at least 5 non-alphanumeric ones, and it is
                // loaded as exportable. The certificate is then removed from CurrentUser\My, and
                // the exported copy is re-exported as a PFX with the same password before the
                // dictionary entry is dropped.
                if (hpsmCertEnroll != null)
                {
                    //install the response
                    hpsmCertEnroll.InstallResponse(InstallResponseRestrictionFlags.AllowUntrustedRoot, signedCertBytes, EncodingType.XCN_CRYPT_STRING_BASE64, null);

                    //get password to secure the pfx
                    password = Membership.GeneratePassword(16, 5);

                    //get the pfx from store
                    string pfx = hpsmCertEnroll.CreatePFX(password, PFXExportOptions.PFXExportChainWithRoot, EncodingType.XCN_CRYPT_STRING_BASE64);

                    //create the x509 object from the pfx then delete he cert from the store
                    x509 = new X509Certificate2(Convert.FromBase64String(pfx), password, X509KeyStorageFlags.Exportable);
                    // Removal needs write access, hence ReadWrite; the certificate is removed from
                    // the current user's personal store so that it travels only inside the PFX.
                    X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);

                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(x509);

                    //The private key residing in the x509 object is used, send back the base64 string of the cert
                    signedCertBytes = Convert.ToBase64String(x509.Export(X509ContentType.Pfx, password));

                    //remove this instance from the dictionary
                    HPSMGeneratedCsrInstance.Remove(hpcmResultEventArgs.ClientRequestId);
                }
                else
                {
                    //CSR was generated elsewhere
                    //get the x509 object
                    x509 = GetX509Certificate(signedCertBytes);
                    // Without a local key only the public certificate is passed on, exported as
                    // DER and re-encoded in base64, whatever format the provider delivered.
                    signedCertBytes = Convert.ToBase64String(x509.Export(X509ContentType.Cert));
                }

                // Stored as an actual string value: a base64 PFX on the local-key path and a
                // base64 DER certificate otherwise.
                LabelValue signedCert = new LabelValue(signedCertBytes, ValueContentsType.ActualValue, ValueTypeType.StringType);

                // Only the first action receives the certificate; any further actions on the
                // recommendation are left unchanged.
                RecommendationAction action = recommendation.RecommendationActions.FirstOrDefault();
                if (action == null)
                {
                    String s = "No recommednationAction found for Identitiy certificate";
                    ServiceLogger.Error(s);
                    // Thrown after the status change but before Save, so the caller's catch
                    // replaces that unsaved status with the error state.
                    throw new LocksmithException(s);
                }

                action.ActionValue.LabelValue = signedCert;
                // The password is written only when the action already declares a password
                // parameter; no new parameter is added.
                if (action.Parameters.ContainsKey("password"))
                {
                    action.Parameters["password"] = password;
                }

                recommendation.Save();

                // this is the point where we have an identity cert
                if (x509 != null)
                {
                    // The thumbprint is taken from the loaded certificate, which on the local-key
                    // path is the one just removed from the store.
                    device.IdentityCertThumbprint = x509.Thumbprint;
                }

                device.Save();

                // Same policy lookup and task creation as ContinueOnToRemediation, made with the
                // now-updated recommendations.
                PolicyFramework.Policy policy = task.GetPolicyFromTasksQueryFilter(false);

                LocksmithBusinessLogic.BizLogicMgr.Instance.CreateRemediationTask(assessmentResults.Recommendations, device, true,
                    VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)), task.TaskBase.IsTaskBlocking(),
                    task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForRemediation(), "");
            }
            else
            {
                string sError = "HPCMMangerResponseManager.ProcessHPCMResponse - Identity certificate recommendations do not exist";
                ServiceLogger.Error(sError);
                // Signals the missing identity recommendation to ProcessAsyncHPCMResponse, whose
                // catch decides whether remediation still goes on.
                throw new ExceptionNoValidRecommendations(sError);
            }
        }

        /// <summary>
        /// Decodes base64 and imports it into a collection, which accepts a single certificate or a
        /// bundle, and returns the first certificate. A bad base64 string, unreadable data or an
        /// empty collection is logged with the raw input and yields null.
        /// </summary>
        private X509Certificate2 GetX509Certificate(string certificateString)
        {
            try
            {
                X509Certificate2Collection coll = new X509Certificate2Collection();
                coll.Import(Convert.FromBase64String(certificateString));
                return coll[0];
            }
            catch (Exception e)
            {
                HPCMLog.Logger.Error(string.Format("Error while converting base64 string to Certificate. raw dat :{0} . \n  Exception : {1}", certificateString, e.Message));
                return null;
            }
        }

        /// <summary>
        /// Maps the exception's runtime type to one Reason with its reason values and policy item,
        /// adds it to the identity recommendation, marks that recommendation as a permanent failure
        /// and saves it. Without an identity recommendation it only logs.
        /// </summary>
        internal void HandleException(Exception e, string providerName)
        {
            Recommendation recommendation = null;
            if (assessmentResults.GetIdentityCertificateRecommendation(out recommendation))
            {
                // Each branch adds distinct reason value names, so Add never meets a duplicate key
                // in a single call.
                IDictionary<ReasonValueName, ReasonValue> reasonValues = new Dictionary<ReasonValueName, ReasonValue>();
                LabelValue labelValue;

                // Template Name reason value
                String key = "PLTemplateName";
                ItemId policyItemId = new ItemId("IdentityCertificate");
                Reason reason = null;

                // The is tests also match derived types and are checked top to bottom, so the
                // first matching branch wins; an exception type derived from an earlier one would
                // get that earlier reason.
                if (e is UnsupportedCertTemplateException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.TemplateName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.PLTemplateName, new ReasonValue(labelValue));
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateTemplateNotEnrollable, reasonValues, new ItemId(key), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("This certificate template is not supported by the Certificate Authority. Template name: " + recommendation.CertificateRequestInfo.TemplateName + " CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is EnrollDeniedException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateEnrollmentDenied, reasonValues, policyItemId, ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("HPIPSC was denied from sending a certificate request to the certificate authority. CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is TemplateDeniedException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.TemplateName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.PLTemplateName, new ReasonValue(labelValue));
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateTemplateEnrollmentDenied, reasonValues, new ItemId(key), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("HPIPSC was denied access to the certificate template. Template name: " + recommendation.CertificateRequestInfo.TemplateName + " CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is BadRequestSubjectException)
                {
                    reason = new Reason(ReasonId.CertificateInvalidSubjectNameEnrollmentDenied, reasonValues, new ItemId("SubjectName"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Invalid subject name.  Exception: " + e);
                }
                else if (e is KeyLengthException)
                {
                    // The key length is stored as text, so a 2048-bit request is reported as
                    // "2048".
                    int keyLength = recommendation.CertificateRequestInfo.KeyLength;
                    labelValue = new LabelValue(keyLength.ToString(), ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.KeyLength, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateKeyLengthEnrollmentDenied, reasonValues, new ItemId("PLKeyLength"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Key length not supported. Key length: " + recommendation.CertificateRequestInfo.KeyLength + " Exception: " + e);
                }
                else if (e is SubmissionFailureIncompleteException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateRequestIncomplete, reasonValues, policyItemId, ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Certificate request did not complete CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is SubmissionFailureDeniedException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateRequestDenied, reasonValues, policyItemId, ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Certificate request was denied. CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is SubmissionFailureException)
                {
                    // Reached only when neither of the two submission branches above matched.
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateSubmissionFailure, reasonValues, policyItemId, ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Submission to the certificate authority failed. CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is CertificateAuthorityNameException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateAuthorityNameInvalid, reasonValues, policyItemId, ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Invalid certificate authority name. CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is ServerUnavailableException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateAuthorityUnavailable, reasonValues, new ItemId("PLCertificateAuthority"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Certificate Authority is unavailable. CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is CertificateEnrollFaultException)
                {
                    labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.PKIProviderErrorMessage, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateCreatorCertificateAuthorityRequestFailed, reasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Certificate Enrollment request to PKI failed. Exception: " + e);
                }
                else if (e is NotFoundException)
                {
                    // The as-cast cannot yield null here, since the is test above already matched.
                    NotFoundException nfe = e as NotFoundException;
                    // Matches the field name exactly and case-sensitively; a null or unlisted
                    // field name falls to the default InternalError reason.
                    switch (nfe.CertificateField)
                    {
                        case "OrganisationName":
                            labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                            reasonValues.Add(ReasonValueName.Organization, new ReasonValue(labelValue));
                            reason = new Reason(ReasonId.CertificateOrganizationNameMissing, reasonValues, new ItemId("PLOrganization"), ReasonStatus.RemediationFailed);
                            LocksmithLog.ServiceLogger.Error("Organization name was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case "OrganisationUnit":
                            labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                            reasonValues.Add(ReasonValueName.OrganizationUnit, new ReasonValue(labelValue));
                            reason = new Reason(ReasonId.CertificateOrganizationUnitMissing, reasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.RemediationFailed);
                            LocksmithLog.ServiceLogger.Error("Organization unit was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case "State":
                            labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                            reasonValues.Add(ReasonValueName.State, new ReasonValue(labelValue));
                            reason = new Reason(ReasonId.CertificateStateMissing, reasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.RemediationFailed);
                            LocksmithLog.ServiceLogger.Error("State was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case "Locality":
                            labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                            reasonValues.Add(ReasonValueName.Locality, new ReasonValue(labelValue));
                            reason = new Reason(ReasonId.CertificateLocalityMissing, reasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.RemediationFailed);
                            LocksmithLog.ServiceLogger.Error("City was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case "Country":
                            labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                            reasonValues.Add(ReasonValueName.Country, new ReasonValue(labelValue));
                            reason = new Reason(ReasonId.CertificateCountryMissing, reasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.RemediationFailed);
                            LocksmithLog.ServiceLogger.Error("Country was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case "SubjectAlternativeName":
                            labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                            reasonValues.Add(ReasonValueName.SubjectAlternativeName, new ReasonValue(labelValue));
                            reason = new Reason(ReasonId.CertificateSubjectAlternativeNameMissing, reasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.RemediationFailed);
                            LocksmithLog.ServiceLogger.Error("Subject Alternative Name was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        default:
                            reason = new Reason(ReasonId.InternalError, reasonValues, new ItemId("IdentityCertificate"), ReasonStatus.RemediationFailed);
                            LocksmithLog.ServiceLogger.Error("Unknown certificate related exception: " + e);
                            break;
                    }
                }
                else if (e is PolicyFetchException)
                {
                    labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.PolicyFetchErrorMessage, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateCreatorCertificateProfileRequestFailed, reasonValues, new ItemId("PLCertificateProfileOid"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Failure in fetching the certificate profile details from PKI. Exception: " + e);
                }
                else if (e is WebServiceConnectionException)
                {
                    labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.WebServiceConnectionErrorMessage, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateCreatorCertProfileRequestFailedErrorResponse, reasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Failure while connecting to PKI. Exception: " + e);
                }
                else if (e is WebServiceConnectionInitException)
                {
                    labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.WebServiceConnectionInitErrorMessage, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateCreatorCertificateProfileRequestFailedConnectingPKI, reasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Failure in  PKI connection initialization. Exception: " + e);
                }
                else if (e is ParametersNotAvalibleException)
                {
                    labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.ParametersNotAvailableErrorMessage, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateCreatorCertificateProfileRequestFailedMissingValues, reasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Parameter not avaiable. Exception: " + e);
                }
                else if (e is RequestTimedOutException)
                {
                    labelValue = new LabelValue(ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.RequestTimedOutErrorMessage, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateCreatorCertificateProfileRequestFailedTimedOut, reasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("The certificate profile request timed out. Exception: " + e);
                }
                else if (e is InstallDeniedException)
                {
                    reason = new Reason(ReasonId.CertificateInstallationDenied, reasonValues, new ItemId("IdentityCertificate"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("HPIPSC was denied access to install certificates into the certificate store of the machine it is running on. Exception: " + e);
                }
                else if (e is PendingRequestIdException)
                {
                    // Uses the CA request id saved on the pending path; it is 0 when no numeric id
                    // was stored.
                    labelValue = new LabelValue(device.CaRequestId, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.RequestID, new ReasonValue(labelValue));
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.CaName, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateApprovalRequestIdInvalid, reasonValues, new ItemId("IdentityCertificate"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("The request ID for the pending request is invalid. Request ID: " + device.CaRequestId + " CA: " + recommendation.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is HashAlgorithmNameException)
                {
                    labelValue = new LabelValue(recommendation.CertificateRequestInfo.SignatureAlgorithm, ValueContentsType.ActualValue, ValueTypeType.StringType);
                    reasonValues.Add(ReasonValueName.SignatureAlgorithm, new ReasonValue(labelValue));
                    reason = new Reason(ReasonId.CertificateRequestInvalidSignatureAlgorithm, reasonValues, new ItemId("PLSignatureAlgorithm"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Invalid Signature Algorithm. Signature Algorithm: " + recommendation.CertificateRequestInfo.SignatureAlgorithm + " Exception: " + e);
                }
                else if (e is CsrException)
                {
                    reason = new Reason(ReasonId.CertificateRequestInvalid, reasonValues, new ItemId("IdentityCertificate"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Invalid CSR that was created by the device. Exception: " + e);
                }
                else if (e is PkiRequestIdException)
                {
                    reason = new Reason(ReasonId.CertificateCreatorRequestManagementFailureInvalidRequestId, reasonValues, new ItemId("IdentityCertificate"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Invalid CaManger Request ID. Exception: " + e);
                }
                else
                {
                    // Any exception type not listed above, including a plain Exception, becomes an
                    // InternalError reason on the identity certificate item.
                    reason = new Reason(ReasonId.InternalError, reasonValues, new ItemId("IdentityCertificate"), ReasonStatus.RemediationFailed);
                    LocksmithLog.ServiceLogger.Error("Unknown certificate related exception: " + e);
                }

                // now that have all the information, save the rec
                recommendation.Reasons.Add(reason);
                // Every classified exception ends as a permanent enrollment failure, whatever its
                // type.
                recommendation.RecAssessmentStatus = RecommendationAssessmentStatus.PermanentFailureEnrollDenied;
                recommendation.UpdateRecommendationState();

                recommendation.Save();
            }
            else
            {
                // The remediation failed with an exception beyond cert CaManager / IPSecManaged 
                LocksmithLog.ServiceLogger.Error("Unable to obtain recommendation related to the certificate request. Unknown certificate related exception: " + e);
            }
        }

        /// <summary>
        /// Creates a remediation task for all recommendations of the assessment, not only the
        /// identity one, reusing the current task's policy, blocking flag, parent and job.
        /// </summary>
        private void ContinueOnToRemediation(Task task)
        {
            PolicyFramework.Policy policy = task.GetPolicyFromTasksQueryFilter(false);

            LocksmithBusinessLogic.BizLogicMgr.Instance.CreateRemediationTask(assessmentResults.Recommendations,
                device, true, VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)),
                task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName,
                task.GetTaskJobForRemediation(), "");
        }

        /// <summary>
        /// Shared error marker used for unhandled statuses and for caught exceptions. It sets the
        /// permanent failure status and adds a CertificateRequestIncomplete reason with no reason
        /// values before saving.
        /// </summary>
        private void UpdateRecErrorState(DataObjects.Recommendation recommendation)
        {
            recommendation.RecAssessmentStatus = RecommendationAssessmentStatus.PermanentFailureEnrollDenied;
            recommendation.UpdateRecommendationState();

            //Create a reason
            Reason reason = new Reason();
            reason.ReasonId = ReasonId.CertificateRequestIncomplete;
            reason.AssessmentStatus = ReasonStatus.RemediationFailed;
            reason.PolicyItemId = new ItemId("IdentityCertificate");
            recommendation.Reasons.Add(reason);

            recommendation.Save();
        }
    }
}
