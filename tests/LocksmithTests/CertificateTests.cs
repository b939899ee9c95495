using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using BusinessObjects;
using Common;
using DataObjects;
using LocksmithBusinessLogic;
using LocksmithBusinessLogic.CertificateMgmt;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// Certificate jobs: certificate tasks enrolling a locally generated CSR or the device's CSR
    /// through the certificate-service stand-in, and the certificate listings.
    /// </summary>
    [Collection("Database")]
    public class CertificateTests
    {
        /// <summary>
        /// Runs a certificate task (PublishCertificateImmediately), or for DeviceCsr a device CSR
        /// task, through the scheduler for a stored identity certificate recommendation as the
        /// assessment makes it, for a device with the given credentials, under a policy
        /// whose PLCertificateCreator is the given provider; returns the recommendation once the
        /// task has changed it. The licence count is held in the config while the task runs.
        /// </summary>
        private static Recommendation RunCertificateTask(string address, string creator, out Device device, CredentialsSetRequestVO credentials = null, TaskJob job = TaskJob.PublishCertificateImmediately)
        {
            TestHost.Channel<ILocksmithClient>("Locksmith");
            BizLogicMgr mgr = BizLogicMgr.Instance;
            device = (Device)BaseDataObjects.Get(mgr.TestAddDevice(address, credentials ?? new CredentialsSetRequestVO()), typeof(Device));
            Guid policyID = mgr.CreatePolicy("certs " + Guid.NewGuid().ToString("N"), "PolicySetHPDemo", true, "certs", "certs").PolicyMetaDataVO.ID;
            PolicyVO policyVO = mgr.GetPolicyUI(policyID, true, true, "certs", "certs", out State state, out PolicyState policyState);
            string xml = new PolicyFramework.Policy(new PolicyVO { PolicyMetaDataVO = new PolicyMetaDataVO { PolicySetId = "PolicySetHPDemo" } }).PolicyXml;
            policyVO.PolicyXML = TaskTests.ReplaceInLabel(xml, "PLCertificateCreator", "<lscommon:Value>device</lscommon:Value>", "<lscommon:Value>" + creator + "</lscommon:Value>");
            mgr.SavePolicy(policyVO, "certs", "certs", true, false, false, true, false);
            PolicyReference policyRef = new PolicyReference(policyID, policyVO.PolicyMetaDataVO.Name);

            RecommendationAction action = new RecommendationAction(new AssessmentValue(null, new LabelValue(ValueContentsType.Undefined, ValueTypeType.String)), null, null, new ItemId("IdentityCertificate"),
                new Dictionary<string, string> { { "password", "empty" } }, new LabelValue(ValueContentsType.Undefined, ValueTypeType.McoAndPolicyRemediateStaticCertificate));
            Recommendation recommendation = new Recommendation(new DeviceReference(device), policyRef, new ServerReference(mgr.ServerConfig.Server), DateTime.Now, Guid.NewGuid(),
                SeverityType.high, device.Name, new List<RecommendationAction> { action }, new List<Reason>(), RecommendationAssessmentStatus.RemediationRecommended, new ItemId("IdentityCertificate"))
            {
                CertificateRequestInfo = new CertifcateRequestInformation { Created = true, CommonName = "ipaddress", AddSAN = true, SignatureAlgorithm = "sha256", KeyLength = 2048, CertificateAuthorityName = creator, DeviceGeneratedCsr = job == TaskJob.DeviceCsr }
            };
            recommendation.Save();

            Recommendation stored = recommendation;
            using (new TaskTests.HoldLicences())
            {
                if (job == TaskJob.DeviceCsr)
                {
                    mgr.CreateDeviceCsrTask(new List<Recommendation> { recommendation }, device, true, VOHelper.CreatePolicyReferenceVO(policyRef), false, Guid.Empty, string.Empty, job);
                }
                else
                {
                    mgr.CreateCertificateTask(new List<Recommendation> { recommendation }, device, true, VOHelper.CreatePolicyReferenceVO(policyRef), false, Guid.Empty, string.Empty, job);
                }
                // The response manager polls its answers every 5 s, so an answer can take a while. An issued
                // certificate leaves the status (pending consumption is remediation recommended) and fills the action.
                for (int i = 0; i < 600 && stored.RecAssessmentStatus == RecommendationAssessmentStatus.RemediationRecommended
                    && stored.RecommendationActions.Single().ActionValue.LabelValue.ValueContents == ValueContentsType.Undefined; i++)
                {
                    Thread.Sleep(500);
                    stored = (Recommendation)BaseDataObjects.Get(recommendation.ID, typeof(Recommendation));
                }
            }
            // The device is saved just after the recommendation (thumbprint, or approval pending).
            Device before = device;
            for (int i = 0; i < 20 && device.IdentityCertThumbprint == before.IdentityCertThumbprint && device.CertifcateApprovalPending == before.CertifcateApprovalPending; i++)
            {
                Thread.Sleep(250);
                device = (Device)BaseDataObjects.Get(before.ID, typeof(Device));
            }
            return stored;
        }

        /// <summary>The local test CA's certificate (the stand-in keeps the class internal).</summary>
        private static X509Certificate2 TestCaCertificate()
        {
            Type ca = typeof(HP.HPCM.HPCMService).Assembly.GetType("LocalPki.LocalTestCa");
            return new X509Certificate2(((X509Certificate2)ca.GetProperty("Certificate").GetValue(ca.GetProperty("Instance").GetValue(null))).RawData);
        }

        [Fact]
        public void ARunPolicyTaskEnrolsAnIdentityCertificateForADeviceWhoseCertificateFailsAndInstallsIt()
        {
            ILocksmithClient client = TestHost.Channel<ILocksmithClient>("Locksmith");
            // The device's identity certificate does not verify: the local test CA's own, self-signed and not trusted.
            string untrusted = Convert.ToBase64String(TestCaCertificate().RawData);
            TaskTests.AddToDeviceFile("10.60.0.20", "CertDeviceIdentity", untrusted);
            Guid deviceID = client.TestAddDevice("10.60.0.20", TaskTests.Credentials());
            // The host name, as discovery would have resolved it, names the certificate.
            Device device = (Device)BaseDataObjects.Get(deviceID, typeof(Device));
            device.HostName = "prn20.example.test";
            device.Save();
            Guid groupID, policyID;
            TaskTests.NewGroupAndPolicy(out groupID, out policyID, deviceID);
            // The policy asks for a valid identity certificate whose CSR the server makes (SHA-256) for the standalone CA.
            BizLogicMgr mgr = BizLogicMgr.Instance;
            PolicyVO policyVO = mgr.GetPolicyUI(policyID, true, true, "test", "test", out State state, out PolicyState policyState);
            PolicyFramework.Policy policy = new PolicyFramework.Policy(policyVO);
            foreach (string[] label in new[] { new[] { "PLIdentityCertificateValid", null }, new[] { "PLCertificateRequestCreator", "server" }, new[] { "PLCertificateCreator", "standalone" }, new[] { "PLSignatureAlgorithm", "sha256" } })
            {
                PolicyFramework.PolicyControlValue setting = policy.GetControlValue(new ItemId(label[0]), PolicyFramework.PolicyControlValueType.IncludesValue);
                setting.SetValue(true);
                policy.SetPolicyValue(setting);
                if (label[1] != null)
                {
                    setting = policy.GetControlValue(new ItemId(label[0]), PolicyFramework.PolicyControlValueType.ItemValue);
                    setting.SetValue(label[1]);
                    policy.SetPolicyValue(setting);
                }
            }
            policyVO.PolicyXML = policy.PolicyXml;
            mgr.SavePolicy(policyVO, "test", "test", true, false, false, true, false);
            DateTime start = DateTime.Now;
            ScheduledTaskVO task;
            using (new TaskTests.HoldLicences())
            {
                // Assessment, then the certificate task (enrolment), then the remediation task that installs the certificate.
                task = TaskTests.WaitForEnd(client, client.CreateTask(TaskTests.NewTask(TaskJob.RunPolicy, groupID, policyID)).ID);
            }

            Assert.Equal(TaskStatus.Completed, task.Status);
            QueryFilterDeviceChangeVO changes = new QueryFilterDeviceChangeVO { StartTime = start, EndTime = DateTime.Now };
            changes.AddDeviceID(deviceID);
            string installed = (string)client.GetDeviceChangeDataSet(changes).Tables[0].Rows.Cast<DataRow>().Single(r => (string)r["AssessName"] == "IdentityCertificate")["ToValue"];
            device = (Device)BaseDataObjects.Get(deviceID, typeof(Device));
            Assert.NotEqual(untrusted, TaskTests.DeviceSetting("10.60.0.20", "CertDeviceIdentity"));
            Assert.Contains("CN=prn20.example.test", installed);
            Assert.Contains("[Issuer]" + Environment.NewLine + "  CN=Local Test CA", installed);
            Assert.NotEmpty(device.IdentityCertThumbprint);
            Assert.Contains(device.IdentityCertThumbprint + Environment.NewLine, installed);
            Assert.True(device.EnforceSslCertifcateValidation);
        }

        [Fact]
        public void ADeviceCsrTaskHandsTheDevicesCsrToACertificateTask()
        {
            Device device;
            Recommendation stored = RunCertificateTask("192.0.2.10", "standalone", out device, TaskTests.Credentials(), TaskJob.DeviceCsr);

            // The certificate is issued for the key pair the device made for its CSR; only the certificate comes back.
            RecommendationAction signed = stored.RecommendationActions.Single();
            X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(signed.ActionValue.LabelValue.ValueAsString()));
            RSACryptoServiceProvider deviceKey = new RSACryptoServiceProvider();
            deviceKey.FromXmlString(TaskTests.DeviceSetting("192.0.2.10", "CertificateSigningRequest"));
            Assert.Equal(RecommendationAssessmentStatus.PendingCertConsumption, stored.RecAssessmentStatus);
            Assert.Equal(certificate.Thumbprint, device.IdentityCertThumbprint);
            Assert.Equal("CN=npi0a1b2c.example.test", certificate.Subject);
            Assert.Equal(deviceKey.ExportParameters(false).Modulus, ((RSA)certificate.PublicKey.Key).ExportParameters(false).Modulus);
            Assert.Equal(string.Empty, signed.Parameters["password"]);
            Assert.False(certificate.HasPrivateKey);
        }

        [Fact]
        public void AnEnrolmentErrorGivesTheMappedReasonAndAPermanentFailure()
        {
            Device device;
            // The enterprise CA needs a certificate template, which the policy leaves empty.
            Recommendation stored = RunCertificateTask("10.60.0.8", "enterprise", out device);

            Assert.Equal(RecommendationAssessmentStatus.PermanentFailureEnrollDenied, stored.RecAssessmentStatus);
            Assert.Equal(ReasonId.CertificateCreatorCertificateProfileRequestFailedMissingValues, stored.Reasons.Single().ReasonId);
            Assert.Equal(string.Empty, device.IdentityCertThumbprint);
        }

        [Fact]
        public void AHeldRequestLeavesTheApprovalPendingAndIsIssuedOnceApproved()
        {
            // The stand-in CA (default folder) holds the standalone provider's requests while MSStandalone.hold exists.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LocalTestCa");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "MSStandalone.hold"), string.Empty);
            Device device;
            Recommendation pending;
            try
            {
                pending = RunCertificateTask("10.60.0.9", "standalone", out device);
            }
            finally
            {
                File.Delete(Path.Combine(folder, "MSStandalone.hold"));
            }

            Assert.Equal(RecommendationAssessmentStatus.PermanentFailureEnrollDenied, pending.RecAssessmentStatus);
            Assert.Equal(ReasonId.PendingSubmitCertRequestMessage, pending.Reasons.Single().ReasonId);
            Assert.True(device.CertifcateApprovalPending);
            Assert.True(File.Exists(Path.Combine(folder, "request-" + device.CaRequestId + ".der")));

            // The administrator approves; the next certificate task for the device asks for the held request by its number.
            File.WriteAllText(Path.Combine(folder, "request-" + device.CaRequestId + ".approved"), string.Empty);
            Recommendation issued = RunCertificateTask("10.60.0.9", "standalone", out device);

            X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(issued.RecommendationActions.Single().ActionValue.LabelValue.ValueAsString()));
            Assert.Equal(RecommendationAssessmentStatus.PendingCertConsumption, issued.RecAssessmentStatus);
            Assert.Equal(certificate.Thumbprint, device.IdentityCertThumbprint);
            Assert.Equal("CN=10.60.0.9", certificate.Subject);
        }

        [Fact]
        public void CertificatesOfTheMachineStoreAndAPassedCertificateAreListed()
        {
            X509Certificate2 certificate = TestCaCertificate();
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Add(new X509Certificate2(certificate.RawData));
            try
            {
                List<CertInfoVO> overWcf = TestHost.Channel<ILocksmithClient>("Locksmith").GetCerts();
                List<CertInfoVO> listed = new CertificateManager().GetCertificates();
                List<CertInfoVO> passed = new CertificateManager().GetCertificate(Convert.ToBase64String(certificate.RawData));

                Assert.Contains(overWcf, c => c.Thumbprint == certificate.Thumbprint && c.SubjectName == certificate.Subject);
                Assert.Contains(listed, c => c.Thumbprint == certificate.Thumbprint);
                Assert.Equal(certificate.Thumbprint, passed.Single().Thumbprint);
                Assert.Empty(new CertificateManager().GetCertificate("not base64"));
            }
            finally
            {
                store.Remove(new X509Certificate2(certificate.RawData));
                store.Close();
            }
        }
    }
}
