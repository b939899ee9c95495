namespace Common
{
    /// <summary>
    /// Kind of work of a task (stored in ScheduledTaskTable.TaskJob). A task's job passes the
    /// EAP task manager (JOB_* names), picks its class in the task factory, steers the worker
    /// expansion in Task (Client* names) and the response managers' counts; the names one job
    /// has in these vocabularies are aliases of one member.
    /// </summary>
    public enum TaskJob
    {
        Discovery = 0,
        DeviceDiscovery = Discovery,
        JOB_DISCOVERY = Discovery,
        // An announced device assessed with the instant-on policy
        DiscoveryAndAssessment = 1,
        DiscoveryAndAssess = DiscoveryAndAssessment,
        Learn = DiscoveryAndAssessment,
        JOB_ASSESS_USER = DiscoveryAndAssessment,
        ScheduledReports = 2,
        ScheduledReportJob = ScheduledReports,
        JOB_SCHEDULED_REPORT_EXECUTION = ScheduledReports,
        // An announced device learned (read) with the instant-on policy, in place: the task is one
        // device's and may be run without being stored
        LearnDevice = 3,
        HdapDiscovery = LearnDevice,
        JOB_SMART_DISCOVERY = LearnDevice,
        ClientDeviceCertificateAcquisition = LearnDevice,
        // Assessment of a group, no remediation
        Assess = 5,
        Assessment = Assess,
        SingleClientAssessment = Assess,
        JOB_SCHEDULED_ASSESSMENT = Assess,
        // One device assessed and remediated at once (the test operations)
        Check = 6,
        TestPolicyReference = Check,
        SingleClientAssessmentAndRemediation = Check,
        JOB_ASSESS_REMEDIATE_USER = Check,
        // Assessment of a group whose fixable recommendations are remediated
        RunPolicy = 7,
        AssessmentAndRemediation = RunPolicy,
        ClientAssessment = RunPolicy,
        JOB_SCHEDULED_ASSESSMENT_REMEDIATE = RunPolicy,
        DeviceCsr = 8,
        ClientDeviceCertificateRemediation = DeviceCsr,
        JOB_SUBMIT_DEVICE_CERTIFICATE_REQUEST = DeviceCsr,
        ManualCsr = 9,
        SingleClientDeviceCertificateRemediation = ManualCsr,
        PublishCertificateImmediately = 10,
        ClientCertificateRemediation = PublishCertificateImmediately,
        JOB_DEVICE_CERTIFICATE = PublishCertificateImmediately,
        PublishCertificateAtNextSpecified = 11,
        SingleClientCertificateRemediation = PublishCertificateAtNextSpecified,
        JOB_GET_DEVICE_CERTIFICATE = PublishCertificateAtNextSpecified,
        // Remediation of the device of a Check run
        ApplyImmediately = 12,
        ImmediateRemediation = ApplyImmediately,
        SingleClientRemediation = ApplyImmediately,
        JOB_REMEDIATE_USER = ApplyImmediately,
        ApplyAtNextSpecified = 13,
        JOB_SCHEDULED_REMEDIATION = ApplyAtNextSpecified,
        // Remediation of a device of a RunPolicy task
        RunPolicyAndTakeEffect = 14,
        Remediation = RunPolicyAndTakeEffect,
        ClientRemediation = RunPolicyAndTakeEffect,
        JOB_REMEDIATE = RunPolicyAndTakeEffect,
        ManualVerification = 15,
        ManualRetry = 16,
        ClientAssessmentAndRemediation = 18,
        ClientCertificateAcquisition = 23,
        SingleClientCertificateAcquisition = 24,
        SingleClientDeviceCertificateAcquisition = 28,
        DeviceCertificateAcquisition = 31,
        ImmediateAssessReplay = 34,
        InstantOnAssessment = 35,
        DiscoveryAndAssessReplay = 36,
        ImmediateRemediationReplay = 39,
        RemediationRetryCredential = 40,
        RemediationRetryReboot = 41,
        AssessmentAll = 42,
        DiscoveryAll = 43,
        RemediationAll = 44,
        WorkCertificateRenewalAll = 45,
        ReportAssessment = 46,
        ReportGroup = 47,
        MonitorDB = 48,
        ServerScheduledOutputAll = 49,
        ServerScheduledOutput = 50,
        ServerDBCleanup = 51,
        JOB_ASSESSMENT_REMEDIATE = 55,
        JOB_SCHEDULED_DISCOVERY = 58,
        JOB_DELETE_DEVICE_CERTIFICATE = 65,
        REMOVE_OLD_POLICY_DATA = 71,
        DELETE_POLICY = REMOVE_OLD_POLICY_DATA,
        TASK_SMARTEVENT_PULL = 72,
        TASK_SMARTEVENT_PUSH = 73,
        DashboardQuery = 74,
        UnassignedCert = 75,
        Subtask = 76
    }
}
