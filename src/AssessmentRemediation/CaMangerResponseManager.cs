/*
 * Collects certificate-authority responses for one device, turns each into recommendation and
 * device state, and then passes the device on to remediation. CaManagerEvent is the producer: it
 * queues event arguments under a lock. ProcessAsyncCaManagerResponse is the consumer: it polls
 * that queue, takes one response and branches on its status. A successful response goes through
 * ProcessCaManagerResponse, which stores the issued certificate and creates a remediation task. A
 * pending response suspends the recommendation and records the CA request id on the device, while
 * failures become reasons through HandleException or UpdateRecErrorState. The device and
 * assessment results given to the constructor are the state that every path reads, changes and
 * saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DataObjects;
using Common;
using static Common.LocksmithLog;
using LocksmithException = LocksmithCore.LocksmithException;
using EHGenericRec = LocksmithCore.EHGenericRec;
using ExceptionNoPolicyDefined = LocksmithCore.ExceptionNoPolicyDefined;
using ExceptionNoValidRecommendations = LocksmithCore.ExceptionNoValidRecommendations;
using BizLogicMgr = LocksmithBusinessLogic.BizLogicMgr;
using System.Security.Cryptography.X509Certificates;
using CAManager;
using SymantecCertificateFields = Common.SymantecCertificateFields;

namespace AssessmentRemediation
{
    /// <summary>
    /// Every method works on the device and assessment results passed to the constructor. The
    /// response queue is filled by CaManagerEvent and drained by ProcessAsyncCaManagerResponse.
    /// </summary>
    internal class CaMangerResponseManager
    {
        /// <summary>
        /// Device whose approval flag, CA request id and identity certificate thumbprint are
        /// written and saved by the response paths.
        /// </summary>
        private DataObjects.Device device;
        /// <summary>
        /// Source of the identity-certificate recommendation, and of the full recommendation list
        /// that is handed to remediation.
        /// </summary>
        private AssessmentResults assessmentResults;

        /// <summary>
        /// Responses waiting to be processed. The queue is written by CaManagerEvent and read by
        /// ProcessAsyncCaManagerResponse, possibly on different threads, so every access goes
        /// through caManagerResponsesLock.
        /// </summary>
        private Queue<CaManagerEventArgs> caManagerResponses = new Queue<CaManagerEventArgs>();
        private object caManagerResponsesLock = new object();

        /// <summary>
        /// Producer side of the queue. The request id is only logged; the event arguments are
        /// queued unchanged, and the consumer reads the CaManagerRequestId carried inside them.
        /// </summary>
        public void CaManagerEvent(System.Guid caManagerRequestId, CaManagerEventArgs eventArgs)
        {
            lock (caManagerResponsesLock)
            {
                ServiceLogger.Debug("CaMangerResponseManager Enqueue " + caManagerRequestId.ToString());

                this.caManagerResponses.Enqueue(eventArgs);
            }
        }

        /// <summary>
        /// Keeps references to the caller's device and results; the methods below change and save
        /// these same objects.
        /// </summary>
        public CaMangerResponseManager(Device device, AssessmentResults assessmentResults)
        {
            this.assessmentResults = assessmentResults;
            this.device = device;
        }

        /// <summary>
        /// Consumer side: waits for one queued response, handles it according to its status and
        /// returns. The loop ends when the task's Shutdown flag is set or after the first response,
        /// because of the break at the end, so at most one response is handled per call. Anything
        /// thrown while handling lands in the catch, including the exceptions raised on purpose
        /// below. The finally unregisters the request id passed in here, not the id carried by the
        /// dequeued arguments.
        /// </summary>
        internal void ProcessAsyncCaManagerResponse(TaskManager.Task task, System.Guid caManagerRequestId)
        {
            // Declared outside the loop so the status branches, which run after the lock block,
            // can use the dequeued value.
            CaManagerEventArgs caManagerEventArgs = null;

            try
            {
                while (!task.TaskBase.Shutdown)
                {
                    lock (caManagerResponsesLock)
                    {
                        // Empty queue: sleep five seconds and poll again. The continue leaves the
                        // lock block, so the Shutdown flag is checked again on every pass.
                        if (this.caManagerResponses.Count == 0)
                        {
                            ServiceLogger.Debug("CaMangerResponseManager Sleeping");

                            Thread.Sleep(5000);
                            continue;
                        }

                        // Dequeued under the lock, then handled outside it, so the lock is not
                        // held during the status branches below.
                        caManagerEventArgs = this.caManagerResponses.Dequeue();

                        ServiceLogger.Debug("CaMangerResponseManager Dequeue " + caManagerEventArgs.CaManagerRequestId.ToString());
                    }
                    // Start time for the duration text that is assembled after the status
                    // branches.
                    DateTime start = DateTime.Now;

                    // The issued certificate and optional password go straight to
                    // ProcessCaManagerResponse, which creates the remediation task itself, so this
                    // branch does not call ContinueOnToRemediation.
                    if (caManagerEventArgs.Status == CaManagerEventArgs.RequestStatus.SUCCESS)
                    {
                        //
                        // Success case.  Create new remediation task that will allow remediation to complete this operation
                        //
                        this.ProcessCaManagerResponse(task, caManagerEventArgs.Certificate, caManagerEventArgs.Password);
                    }
                    else if (caManagerEventArgs.Status == CaManagerEventArgs.RequestStatus.NOT_COMPLETED)
                    {
                        //
                        // Success case.  Certificatation approval is pending.
                        //
                        Recommendation rec = null;
                        // Pending approval: the recommendation is suspended rather than failed,
                        // and an ASSESS_RULE_SUCCESS reason carrying the CA name is attached to
                        // it.
                        if (this.assessmentResults.GetIdentityCertificateRecommendation(out rec))
                        {
                            rec.RecAssessmentStatus = RecommendationAssessmentStatus.RECOMMENDATION_EVAL_STATUS_COMPLETED_SUSPENDED;
                            rec.UpdateRecommendationState();
                            Reason reason = new Reason();
                            reason.ReasonId = ReasonId.ASSESS_RULE_SUCCESS;
                            LabelValue cav = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                            reason.ReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(cav));
                            reason.AssessmentStatus = ReasonStatus.COMPLETED;
                            reason.PolicyItemId = new ItemId("IdentityCertificate");
                            rec.Reasons.Add(reason);
                            rec.Save();

                            // Other recommendations can still be remediated while this one waits
                            // for approval.
                            if (this.assessmentResults.HasFixableAutomaticRecommendations())
                            {
                                this.ContinueOnToRemediation(task);
                            }
                        }
                        else
                        {
                            string msg = "CaMangerResponseManager.ProcessAsyncCaManagerResponse - Identity certificate recommendations do not exist";
                            ServiceLogger.Error(msg);

                            // With no identity-certificate recommendation, remediation may
                            // continue only if other recommendations exist. With a count of 3 it
                            // can go on; with a count of 1 or 0 the throw below is taken, the
                            // catch handles it, and the device update further down is skipped.
                            if (this.assessmentResults.Recommendations.Count > 1)
                            {
                                if (this.assessmentResults.HasFixableAutomaticRecommendations())
                                {
                                    this.ContinueOnToRemediation(task);
                                }
                            }
                            else
                            {
                                throw new ExceptionNoValidRecommendations(msg);
                            }
                        }

                        // Reached only when nothing was thrown above. The stored CA request id is
                        // read back by HandleException when it handles a
                        // PendingRequestIdException.
                        this.device.CertifcateApprovalPending = true;
                        this.device.CaRequestId = caManagerEventArgs.CaRequestId;
                        this.device.Save();
                    }
                    else if (caManagerEventArgs.Status == CaManagerEventArgs.RequestStatus.CA_EXCEPTION)
                    {
                        // A CA failure still counts this device as finished in the task's
                        // remediation tally before the error is recorded.
                        task.workerTaskState.NumRemediationDevicesCompleted++;

                        // Translates the CA exception into a reason on the identity-certificate
                        // recommendation.
                        this.HandleException(caManagerEventArgs.Exception);

                        if (this.assessmentResults.HasFixableAutomaticRecommendations())
                        {
                            this.ContinueOnToRemediation(task);
                        }
                    }
                    else
                    {
                        // Any other status is treated as a failure: the device is counted as
                        // completed and the recommendation gets the generic error reason from
                        // UpdateRecErrorState.
                        task.workerTaskState.NumRemediationDevicesCompleted++;

                        //
                        // Catch all other failure routines
                        //
                        ServiceLogger.Error("caManagerEventArgs.Status of " + caManagerEventArgs.Status.ToString() + "not handled");

                        Recommendation rec = null;
                        // A missing identity-certificate recommendation is not an error here; only
                        // the state update is skipped.
                        if (this.assessmentResults.GetIdentityCertificateRecommendation(out rec))
                        {
                            this.UpdateRecErrorState(rec);
                        }

                        if (this.assessmentResults.HasFixableAutomaticRecommendations())
                        {
                            this.ContinueOnToRemediation(task);
                        }
                    }

                    // The duration is split into its Minutes, Seconds and Milliseconds components;
                    // for example, 75,250 ms gives min 1, sec 15 and millisec 250.
                    TimeSpan duration = DateTime.Now - start;
                    StringBuilder sb = new StringBuilder();
                    sb.Append("CaMangerResponseManager.ProcessAsyncCaManagerResponse - Done processing : ").Append(caManagerEventArgs.CaManagerRequestId.ToString()).Append("  ");
                    sb.Append(caManagerEventArgs.Status.ToString()).Append("  ");
                    sb.Append(" Time min: ").Append(duration.Minutes).Append("  sec: ").Append(duration.Seconds).Append(" millisec: ").Append(duration.Milliseconds);

                    // Leave after one response; handling a further response needs another call.
                    break;
                }
            }
            catch (Exception e)
            {
                // Catches failures from every branch above, including the throws from
                // ProcessCaManagerResponse and the missing-recommendation case. It falls back to
                // the same error-state and remediation steps as an unhandled status, but it does
                // not increment the completed-device counter.
                ServiceLogger.Error("CaMangerResponseManager.ProcessAsyncCaManagerResponse - Unexpected exception: " + e.ToString());

                Recommendation rec = null;
                if (this.assessmentResults.GetIdentityCertificateRecommendation(out rec))
                {
                    this.UpdateRecErrorState(rec);
                }

                if (this.assessmentResults.HasFixableAutomaticRecommendations())
                {
                    this.ContinueOnToRemediation(task);
                }
            }
            finally
            {
                // Runs on every exit path, including a shutdown before any response arrived.
                CaManagerEventManager.UnRegisterForEvents(caManagerRequestId);
            }
        }

        /// <summary>
        /// Stores an issued certificate in the identity-certificate recommendation and starts
        /// remediation. The recommendation is marked as a completed deviation, the certificate is
        /// exported and Base64-encoded into the first action's value, the device records the
        /// thumbprint, and a remediation task covering all recommendations is created. Throws when
        /// the recommendation or its first action is missing, which leaves the caller's catch to
        /// record the error.
        /// </summary>
        internal void ProcessCaManagerResponse(TaskManager.Task task, X509Certificate2 certificate, string password)
        {
            Recommendation rec = null;
            if (this.assessmentResults.GetIdentityCertificateRecommendation(out rec))
            {
                rec.RecAssessmentStatus = RecommendationAssessmentStatus.RECOMMENDATION_EVAL_STATUS_COMPLETED_DEVIATION;

                string strCert = null;
                // A null or empty password exports only the public certificate in DER form
                // (X509ContentType.Cert). Otherwise a PKCS#12 (Pfx) blob protected with that
                // password is exported, which can carry the private key.
                if (password == null || password == string.Empty)
                {
                    strCert = System.Convert.ToBase64String(certificate.Export(X509ContentType.Cert));
                }
                else
                {
                    strCert = System.Convert.ToBase64String(certificate.Export(X509ContentType.Pfx, password));
                }

                LabelValue lv = new LabelValue(strCert, ValueContentsType.VALUE, ValueTypeType.STR);

                //
                // The first action will be the get certificate action
                //
                RecommendationAction recAction = rec.RecommendationActions.FirstOrDefault();

                // An empty action list leaves nowhere to put the certificate, so processing stops
                // with an exception.
                if (recAction == null)
                {
                    string msg = "No recommednationAction found for Identitiy certificate";
                    ServiceLogger.Error(msg);
                    throw new LocksmithException(msg);
                }

                recAction.ActionValue.LabelValue = lv;
                // The password is copied only into an existing parameter slot; no password
                // parameter is added when the action lacks one.
                if (recAction.Parameters.ContainsKey("password"))
                {
                    recAction.Parameters["password"] = password;
                }
                // Saved before the remediation task is created from the same recommendation list.
                rec.Save();

                if (certificate != null)
                {
                    device.IdentityCertThumbprint = certificate.Thumbprint;
                }

                device.Save();

                // Same task creation as ContinueOnToRemediation: the policy comes from the task's
                // query filter, and the blocking flag, parent id and name, and remediation job are
                // taken from the current task.
                PolicyFramework.Policy policy = task.GetPolicyFromTasksQueryFilter(false);
                BizLogicMgr.Instance.CreateRemediationTask(this.assessmentResults.Recommendations, this.device, true, VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)), task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForRemediation(), string.Empty);
            }
            else
            {
                string msg = "CaMangerResponseManager.ProcessCaManagerResponse - Identity certificate recommendations do not exist";
                ServiceLogger.Error(msg);

                throw new ExceptionNoValidRecommendations(msg);
            }
        }

        /// <summary>
        /// Maps a CA exception to one reason on the identity-certificate recommendation. Reason
        /// values such as the CA name, template name or key length come from its
        /// CertificateRequestInfo, and a policy item id points at the setting involved. The type
        /// tests use is in order, so the first matching type wins, and any subtype must be tested
        /// before its base type. Every branch ends in the shared tail that adds the reason,
        /// suspends the recommendation and saves it; without the recommendation, only a log line is
        /// written.
        /// </summary>
        internal void HandleException(Exception e)
        {
            Recommendation rec = null;

            if (this.assessmentResults.GetIdentityCertificateRecommendation(out rec))
            {
                IDictionary<ReasonValueName, ReasonValue> outputReasonValues = new Dictionary<ReasonValueName, ReasonValue>();

                LabelValue lv = null;

                Reason reason = null;

                // Item id shared by several branches; other branches create their own ItemId that
                // names a more specific policy setting.
                ItemId itemId = new ItemId("IdentityCertificate");

                // Template rejected by the CA: the template and CA names are both recorded, and
                // the reason points at the template-name setting.
                if (e is UnsupportedCertTemplateException)
                {
                    lv = new LabelValue(rec.CertificateRequestInfo.TemplateName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_TEMPLATE_NAME, new ReasonValue(lv));
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_PROFILE_NAME_INVALID, outputReasonValues, new ItemId("PLTemplateName"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("This certificate template is not supported by the Certificate Authority. Template name: " + rec.CertificateRequestInfo.TemplateName +
                                  " CA: " + rec.CertificateRequestInfo.CertificateAuthorityName +
                                  " Exception: " + e);
                }
                else if (e is EnrollDeniedException)
                {
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_ENROLL_ACCESS_DENIED, outputReasonValues, new ItemId("IdentityCertificate"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("HPIPSC was denied from sending a certificate request to the certificate authority. CA: " + rec.CertificateRequestInfo.CertificateAuthorityName +
                                        " Exception: " + e);
                }
                else if (e is TemplateDeniedException)
                {
                    lv = new LabelValue(rec.CertificateRequestInfo.TemplateName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_TEMPLATE_NAME, new ReasonValue(lv));
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_TEMPLATE_ACCESS_DENIED, outputReasonValues, new ItemId("PLTemplateName"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("HPIPSC was denied access to the certificate template. Template name: " + rec.CertificateRequestInfo.TemplateName +
                                        " CA: " + rec.CertificateRequestInfo.CertificateAuthorityName +
                                        " Exception: " + e);
                }
                else if (e is BadRequestSubjectException)
                {
                    // No reason values are added for a bad subject; the dictionary is passed
                    // empty.
                    reason = new Reason(ReasonId.CERTIFICATE_SUBJECT_NAME_INVALID, outputReasonValues, new ItemId("SubjectName"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Invalid subject name.  Exception: " + e);
                }
                else if (e is KeyLengthException)
                {
                    // The key length is an int and is stored as its string form; for example, 2048
                    // becomes "2048".
                    int certKeyLength = rec.CertificateRequestInfo.KeyLength;
                    lv = new LabelValue(certKeyLength.ToString(), ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_KEY_LENGTH, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_KEY_LENGTH_INVALID, outputReasonValues, new ItemId("PLKeyLength"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Key length not supported. Key length: " + rec.CertificateRequestInfo.KeyLength.ToString() + " Exception: " + e);
                }
                else if (e is SubmissionFailureIncompleteException)
                {
                    // The three submission-failure cases differ only in their reason id. The
                    // incomplete and denied types are tested before SubmissionFailureException, so
                    // they keep their own ids even if they derive from it.
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_SUBMISSION_FAILURE_INCOMPLETE, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Certificate request did not complete CA: " + rec.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is SubmissionFailureDeniedException)
                {
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_SUBMISSION_FAILURE_DENIED, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Certificate request was denied. CA: " + rec.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is SubmissionFailureException)
                {
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_FAILED_TO_SUBMIT, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Submission to the certificate authority failed. CA: " + rec.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is CertificateAuthorityNameException)
                {
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_AUTHORITY_NAME_INVALID, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Invalid certificate authority name. CA: " + rec.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is ServerUnavailableException)
                {
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_AUTHORITY_UNAVAILABLE, outputReasonValues, new ItemId("PLCertificateAuthority"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Certificate Authority is unavailable. CA: " + rec.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is CertificateEnrollFaultException)
                {
                    // The value is built from only the content and type arguments. Whether the
                    // lowercased exception message contains a fixed marker string decides the
                    // value name and reason id, and the else branch is the default.
                    lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                    if (e.Message.ToLower().Contains("opentrust"))
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_MESSAGE, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_OPENTRUST, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("Certificate Enrollment request to OpenTrust PKI failed. Exception: " + e);
                    }
                    else
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_ENROLL_REQUEST_ID, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("Certificate Enrollment request to Symantec PKI failed. Exception: " + e);
                    }
                }
                else if (e is NotFoundException)
                {
                    NotFoundException nfe = e as NotFoundException;
                    // CertificateField is cast to the field enum, and each of the six cases
                    // records its own not-found value name and reason id. A field value outside
                    // these cases matches nothing and leaves reason null when it is added below.
                    switch ((SymantecCertificateFields)nfe.CertificateField)
                    {
                        case SymantecCertificateFields.Organization:
                            lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                            outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_ORGANIZATION_NOT_FOUND, new ReasonValue(lv));
                            reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_ORGANIZATION_NOT_FOUND, outputReasonValues, new ItemId("PLOrganization"), ReasonStatus.COMPLETED);
                            ServiceLogger.Error("Organization name was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case SymantecCertificateFields.OrganizationUnit:
                            lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                            outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_ORGANIZATIONUNIT_NOT_FOUND, new ReasonValue(lv));
                            reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_ORGANIZATIONUNIT_NOT_FOUND, outputReasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.COMPLETED);
                            ServiceLogger.Error("Organization unit was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case SymantecCertificateFields.State:
                            lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                            outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_STATE_NOT_FOUND, new ReasonValue(lv));
                            reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_STATE_NOT_FOUND, outputReasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.COMPLETED);
                            ServiceLogger.Error("State was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case SymantecCertificateFields.City:
                            lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                            outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_CITY_NOT_FOUND, new ReasonValue(lv));
                            reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_CITY_NOT_FOUND, outputReasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.COMPLETED);
                            ServiceLogger.Error("City was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case SymantecCertificateFields.Country:
                            lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                            outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_COUNTRY_NOT_FOUND, new ReasonValue(lv));
                            reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_COUNTRY_NOT_FOUND, outputReasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.COMPLETED);
                            ServiceLogger.Error("Country was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;

                        case SymantecCertificateFields.SubjectAlternativeName:
                            lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                            outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_SUBJECT_ALTERNATIVE_NAME__NOT_FOUND, new ReasonValue(lv));
                            reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_SAN_NOT_FOUND, outputReasonValues, new ItemId("PLOrganizationalUnit"), ReasonStatus.COMPLETED);
                            ServiceLogger.Error("Subject Alternative Name was mandatory in certificate profile, but not found in enrollment request. Exception: " + e);
                            break;
                    }
                }
                else if (e is PolicyFetchException)
                {
                    // A profile fetch failure points at the certificate profile OID setting.
                    lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_POLICY_FETCH_EXCEPTION, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_POLICY_FETCH, outputReasonValues, new ItemId("PLCertificateProfileOid"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Failure in fetching the certificate profile details from Symantec PKI. Exception: " + e);
                }
                else if (e is WebServiceConnectionException)
                {
                    // The same marker-string test as in the enrollment fault branch decides
                    // between the two connection reasons.
                    lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                    if (e.Message.ToLower().Contains("opentrust"))
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_OPENTRUST_WEBSERVICE_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_WS_CONNECT_OPENTRUST, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("Failure while connecting to OpenTrust PKI. Exception: " + e);
                    }
                    else
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_WEBSERVICE_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_WS_CONNECT, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("Failure while connecting to Symantec PKI. Exception: " + e);
                    }
                }
                else if (e is WebServiceConnectionInitException)
                {
                    lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                    if (e.Message.ToLower().Contains("opentrust"))
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_OPENTRUST_WEBSERVICE_INIT_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_WS_INIT_OPENTRUST, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("Failure in OpenTrust PKI connection initialization. Exception: " + e);
                    }
                    else
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_WEBSERVICE_INIT_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_WS_INIT, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("Failure in Symantec PKI connection initialization. Exception: " + e);
                    }
                }
                else if (e is ParametersNotAvalibleException)
                {
                    // Both branches log the same message; only the value name and reason id depend
                    // on the marker test.
                    lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                    if (e.Message.ToLower().Contains("opentrust"))
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_OPENTRUST_PARAMETERS_NOT_AVAILABLE_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_PARAMETERS_NOT_AVAILABLE_OPENTRUST, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                    }
                    else
                    {
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_PARAMETERS_NOT_AVAILABLE_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_PARAMETERS_NOT_AVAILABLE, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                    }
                    ServiceLogger.Error("Common name not formed in CSR. Exception: " + e);
                }
                else if (e is RequestTimedOutException)
                {
                    RequestTimedOutException rte = e as RequestTimedOutException;
                    // IsCertificateRequest separates a timed-out enrollment from a timed-out
                    // profile fetch, which get different value names and reason ids.
                    if (rte.IsCertificateRequest)
                    {
                        lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_CERT_ENROLL_TIMED_OUT_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_TIMED_OUT, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("The certificate enrollment request timed out. Exception: " + e);
                    }
                    else
                    {
                        lv = new LabelValue(ValueContentsType.VALUE, ValueTypeType.STR);
                        outputReasonValues.Add(ReasonValueName.CERTIFICATE_FAULT_PROFILE_FETCH_TIMED_OUT_EXCEPTION, new ReasonValue(lv));
                        reason = new Reason(ReasonId.CERTIFICATE_ENROLL_FAILED_PROFILE_FETCH_TIMED_OUT, outputReasonValues, new ItemId("PLCertificateCreator"), ReasonStatus.COMPLETED);
                        ServiceLogger.Error("The certificate profile request timed out. Exception: " + e);
                    }
                }
                else if (e is InstallDeniedException)
                {
                    // An install denial is recorded against the identity certificate item with no
                    // reason values.
                    reason = new Reason(ReasonId.CERTIFICATE_INSTALL_ACCESS_DENIED, outputReasonValues, new ItemId("IdentityCertificate"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("HPIPSC was denied access to install certificates into the certificate store of the machine it is running on. Exception: " + e);
                }
                else if (e is PendingRequestIdException)
                {
                    // Uses the CA request id that was saved on the device when the request was
                    // reported as pending.
                    lv = new LabelValue(this.device.CaRequestId, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_REQUEST_ID, new ReasonValue(lv));
                    lv = new LabelValue(rec.CertificateRequestInfo.CertificateAuthorityName, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_AUTHORITY_NAME, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_REQUEST_ID_INVALID, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("The request ID for the pending request is invalid. Request ID: " + this.device.CaRequestId.ToString() + " CA: " + rec.CertificateRequestInfo.CertificateAuthorityName + " Exception: " + e);
                }
                else if (e is HashAlgorithmNameException)
                {
                    // The recommendation's signature algorithm is recorded, so the rejected value
                    // appears with the reason.
                    lv = new LabelValue(rec.CertificateRequestInfo.SignatureAlgorithm, ValueContentsType.VALUE, ValueTypeType.STR);
                    outputReasonValues.Add(ReasonValueName.CERTIFICATE_SIGNATURE_HASH_ALGORITHM, new ReasonValue(lv));
                    reason = new Reason(ReasonId.CERTIFICATE_SIGNATURE_ALGORITHM_INVALID, outputReasonValues, new ItemId("PLSignatureAlgorithm"), ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Invalid Signature Algorithm. Signature Algorithm: " + rec.CertificateRequestInfo.SignatureAlgorithm + " Exception: " + e);
                }
                else if (e is CsrException)
                {
                    // CSR failures and CaManager request id failures carry no values and use the
                    // shared item id.
                    reason = new Reason(ReasonId.CERTIFICATE_CSR_INVALID, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Invalid CSR that was created by the device. Exception: " + e);
                }
                else if (e is CaManagerRequestIdException)
                {
                    reason = new Reason(ReasonId.CERTIFICATE_CAMANAGER_REQUEST_ID_INVALID, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Invalid CaManger Request ID. Exception: " + e);
                }
                else
                {
                    // Any other exception type gets the unknown-exception reason with no values.
                    reason = new Reason(ReasonId.CERTIFICATE_UNKNOWN_EXCEPTION, outputReasonValues, itemId, ReasonStatus.COMPLETED);
                    ServiceLogger.Error("Unknown certificate related exception: " + e);
                }

                // Shared tail for every branch: attach the reason, suspend the recommendation,
                // refresh its state and save it. The status is set before
                // UpdateRecommendationState is called, in the same order as the other update paths
                // in this class.
                rec.Reasons.Add(reason);
                rec.RecAssessmentStatus = RecommendationAssessmentStatus.RECOMMENDATION_EVAL_STATUS_COMPLETED_SUSPENDED;
                rec.UpdateRecommendationState();
                rec.Save();
            }
            else
            {
                // Without the recommendation nothing is saved, and the exception survives only in
                // this log line.
                ServiceLogger.Error("Unable to obtain recommendation related to the certificate request. Unknown certificate related exception: " + e);
            }
        }

        /// <summary>
        /// Creates a remediation task for all of the device's recommendations under the policy from
        /// the task's query filter. Every call in this class is guarded by a true result from
        /// HasFixableAutomaticRecommendations.
        /// </summary>
        private void ContinueOnToRemediation(TaskManager.Task task)
        {
            PolicyFramework.Policy policy = task.GetPolicyFromTasksQueryFilter(false);
            BizLogicMgr.Instance.CreateRemediationTask(assessmentResults.Recommendations, this.device, true, VOHelper.CreatePolicyReferenceVO(new PolicyReference(policy)), task.TaskBase.IsTaskBlocking(), task.TaskBase.ParentID, task.TaskBase.ParentName, task.GetTaskJobForRemediation(), string.Empty);
        }

        /// <summary>
        /// Generic failure marking, used when no specific exception is available. The
        /// recommendation is suspended and gets a SUBMISSION_FAILURE_INCOMPLETE reason with no
        /// reason values, tied to the identity certificate item.
        /// </summary>
        private void UpdateRecErrorState(Recommendation recommendation)
        {
            recommendation.RecAssessmentStatus = RecommendationAssessmentStatus.RECOMMENDATION_EVAL_STATUS_COMPLETED_SUSPENDED;
            recommendation.UpdateRecommendationState();
            Reason reason = new Reason();
            reason.ReasonId = ReasonId.CERTIFICATE_SUBMISSION_FAILURE_INCOMPLETE;
            reason.AssessmentStatus = ReasonStatus.COMPLETED;
            reason.PolicyItemId = new ItemId("IdentityCertificate");
            recommendation.Reasons.Add(reason);
            recommendation.Save();
        }
    }
}
