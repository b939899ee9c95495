-- Schema of the service's database (SQL Server, T-SQL), as the data layer (src/DataObjects) and the
-- queries of the business logic use it. Every data object table has the row ID, the save count
-- (DBVersion) and the life-cycle state (State, 2 = active); the tables named ...To...Table hold the
-- collections of an object (the owner's ID in ID or KEY_ID). Run once on an empty database.

CREATE TABLE dbo.AssessmentValueTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    PolicyItemId nvarchar(max) NULL,
    Value nvarchar(max) NULL
)
GO

CREATE TABLE dbo.CredentialsTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    AdminPassword nvarchar(256) NULL,
    FlagAdminPasswordSet bit NULL,
    FileSystemPassword nvarchar(256) NULL,
    FlagFileSystemPasswordSet bit NULL,
    SnmpV1GetCommunityName nvarchar(256) NULL,
    FlagSnmpV1GetCommunityNameSet bit NULL,
    SnmpV1SetCommunityName nvarchar(256) NULL,
    FlagSnmpV1SetCommunityNameSet bit NULL,
    PjlPassword nvarchar(256) NULL,
    FlagPjlPasswordSet bit NULL,
    BootloaderPassword nvarchar(256) NULL,
    FlagBootloaderPasswordSet bit NULL,
    SnmpV3UserName nvarchar(256) NULL,
    FlagSnmpV3UserNameSet bit NULL,
    SnmpV3AuthenticationProtocol int NULL,
    FlagSnmpV3AuthenticationProtocolSet bit NULL,
    SnmpV3AuthenticationPassword nvarchar(256) NULL,
    FlagSnmpV3AuthenticationPasswordSet bit NULL,
    SnmpV3PrivacyProtocol int NULL,
    FlagSnmpV3PrivacyProtocolSet bit NULL,
    SnmpV3PrivacyPassword nvarchar(256) NULL,
    FlagSnmpV3PrivacyPasswordSet bit NULL
)
GO

CREATE TABLE dbo.DataKeysTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Entropy varbinary(max) NULL,
    PassPhrase nvarchar(256) NULL,
    SaltValue nvarchar(max) NULL
)
GO

CREATE TABLE dbo.DeviceAssessmentLogTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    AssessmentAndPolicyUniqueID uniqueidentifier NULL,
    HighestAssessedPLSeverityLevel int NULL,
    HighestAssessedRecommendationState int NULL,
    Date datetime NULL,
    DeviceDBRef uniqueidentifier NULL,
    DeviceName nvarchar(256) NULL,
    DeviceRefIpAddress nvarchar(256) NULL,
    DeviceRefMacAddress nvarchar(256) NULL,
    DeviceRefHostName nvarchar(256) NULL,
    PolicyDBRef uniqueidentifier NULL,
    PolicyName nvarchar(256) NULL,
    ServerDBRef uniqueidentifier NULL
)
GO

CREATE TABLE dbo.DeviceChangeTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    DeviceID uniqueidentifier NULL,
    RecommendationID uniqueidentifier NULL,
    PolicyName nvarchar(256) NULL,
    PolicySetID nvarchar(256) NULL,
    PLSeverity int NULL,
    TaskName nvarchar(256) NULL,
    DeviceName nvarchar(256) NULL,
    HostName nvarchar(256) NULL,
    MacAddress nvarchar(256) NULL,
    IPAddress nvarchar(256) NULL,
    Date datetime NULL,
    ToXML nvarchar(max) NULL,
    FromXML nvarchar(max) NULL,
    ReasonId int NULL,
    PolicyItemName nvarchar(256) NULL,
    AssessName nvarchar(256) NULL,
    lastPolicyName nvarchar(256) NULL,
    PolicyLabelName nvarchar(256) NULL,
    WhenDeleted datetime NULL
)
GO

CREATE TABLE dbo.DeviceTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    SerialNumber nvarchar(256) NULL,
    Model nvarchar(256) NULL,
    DeviceName nvarchar(256) NULL,
    IpAddress nvarchar(256) NULL,
    MacAddress nvarchar(256) NULL,
    HostName nvarchar(256) NULL,
    DeviceHostName nvarchar(256) NULL,
    HostnameResolutionFailed bit NULL,
    DeviceFWVersion nvarchar(256) NULL,
    NetworkFWVersion nvarchar(256) NULL,
    NetworkModel nvarchar(256) NULL,
    VendorType int NULL,
    creationTime datetime NULL,
    LastChangedWhen datetime NULL,
    WhenDeleted datetime NULL,
    IsNewDevice bit NULL,
    isManaged bit NULL,
    isLicensed bit NULL,
    IsLicensedWhen datetime NULL,
    isAuthorized bit NULL,
    IsAuthorizedWhen datetime NULL,
    NotLicensedForAssessmentError bit NULL,
    wasHdapDiscovered bit NULL,
    WasHdapDiscoveredWhen datetime NULL,
    Credentials_REF uniqueidentifier NULL,
    Credentialtype int NULL,
    IsCredentialRetryRequired bit NULL,
    AdminCredentialWorks int NULL,
    AdminCredentialWorksWhen datetime NULL,
    SnmpV1ReadWorks int NULL,
    SnmpV1ReadWorksWhen datetime NULL,
    SnmpV1ReadWriteWorks int NULL,
    SnmpV1ReadWriteWorksWhen datetime NULL,
    SnmpV3Works int NULL,
    SnmpV3WorksWhen datetime NULL,
    BootLoaderCredentialWorks int NULL,
    CannotAccessEWS bit NULL,
    SslValidCert int NULL,
    EnforceSslCertifcateValidation bit NULL,
    HasCredentialsSet bit NULL,
    HasValidCredentials int NULL,
    ConnectivityStatus int NULL,
    ModelIsSupported int NULL,
    FWIsSupported int NULL,
    NetworkModelIsSupported int NULL,
    IsSupportedUpdatedWhen datetime NULL,
    isDeviceSupported int NULL,
    MaxAssessmentStatus int NULL,
    NumberRecommendations int NULL,
    LastAssessedDate datetime NULL,
    LastAssessedPolicyId uniqueidentifier NULL,
    lastPolicyName nvarchar(256) NULL,
    uiDeviceStatus int NULL,
    UIDeviceStatusExtended int NULL,
    uiAssessmentStatus int NULL,
    CaRequestId int NULL,
    CertifcateApprovalPending bit NULL,
    DeviceIdentityCsr nvarchar(max) NULL,
    IdentityCertThumbprint nvarchar(256) NULL,
    NetworkAddress nvarchar(64) NULL,
    PjlCredentialWorks int NULL DEFAULT 0,
    DiskEncryptionCredentialWorks int NULL DEFAULT 0,
    NetworkFWIsSupported int NULL DEFAULT 0,
    taskName nvarchar(256) NULL,
    PolicyLabelName nvarchar(256) NULL
)
GO

CREATE TABLE dbo.DiscoveryTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    DiscoveryType int NULL,
    StartIPRange nvarchar(256) NULL,
    EndIPRange nvarchar(256) NULL,
    IPAddresses nvarchar(max) NULL,
    Hops int NULL,
    GroupID uniqueidentifier NULL
)
GO

CREATE TABLE dbo.GroupTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    GroupID uniqueidentifier NULL,
    Name nvarchar(256) NULL,
    ParentID uniqueidentifier NULL,
    ParentName nvarchar(256) NULL,
    GroupType int NULL,
    IsAutoGroup bit NULL,
    FilterValue nvarchar(max) NULL,
    Filter_REF uniqueidentifier NULL
)
GO

CREATE TABLE dbo.LSGroupsTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL
)
GO

CREATE TABLE dbo.MetaDataTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    ProductID nvarchar(256) NULL
)
GO

CREATE TABLE dbo.PolicyTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Name nvarchar(256) NULL,
    PolicyName nvarchar(256) NULL,
    PolicySetID nvarchar(256) NULL,
    Version nvarchar(256) NULL,
    PolicyState int NULL,
    LastUpdated datetime NULL,
    LastUsed datetime NULL,
    LockedBy nvarchar(256) NULL,
    LockedID nvarchar(256) NULL,
    DateLocked datetime NULL,
    PolicyXML nvarchar(max) NULL
)
GO

CREATE TABLE dbo.QueryFilterTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    QueryName nvarchar(256) NULL,
    GroupID uniqueidentifier NULL,
    GroupName nvarchar(256) NULL,
    PolicyDBRef uniqueidentifier NULL,
    PolicyName nvarchar(256) NULL,
    NotAssessed bit NULL,
    DeviceSupportedStatusSuccess bit NULL,
    DeviceSupportedStatusError bit NULL,
    DeviceSupportedStatusNoInfo bit NULL
)
GO

CREATE TABLE dbo.ReasonTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    ReasonId int NULL,
    AssessmentStatus int NULL,
    PolicyItemId nvarchar(max) NULL
)
GO

CREATE TABLE dbo.ReasonValueTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Value nvarchar(max) NULL
)
GO

CREATE TABLE dbo.RecommendationActionTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    ActionValue_REF uniqueidentifier NULL,
    DatItemId nvarchar(max) NULL,
    DeviceItemId nvarchar(max) NULL,
    PolicyItemId nvarchar(max) NULL,
    DeviceValue nvarchar(max) NULL
)
GO

CREATE TABLE dbo.RecommendationTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Date datetime NULL,
    AssessmentAndPolicyUniqueID uniqueidentifier NULL,
    Severity int NULL,
    DeviceName nvarchar(256) NULL,
    RecAssessmentStatus int NULL,
    recState int NULL,
    WhenDeleted datetime NULL,
    DeviceDBRef uniqueidentifier NULL,
    DeviceRefIpAddress nvarchar(256) NULL,
    DeviceRefMacAddress nvarchar(256) NULL,
    DeviceRefHostName nvarchar(256) NULL,
    DeviceRefPort int NULL,
    PolicyDBRef uniqueidentifier NULL,
    policyName nvarchar(256) NULL,
    PolicySetId nvarchar(256) NULL,
    ServerDBRef uniqueidentifier NULL,
    AssessmentItemId nvarchar(max) NULL,
    AssessItemName nvarchar(256) NULL,
    policyLabelName nvarchar(256) NULL,
    UsageReferenceName nvarchar(256) NULL,
    DesiredXML nvarchar(max) NULL,
    ActualXML nvarchar(max) NULL,
    CertificateRequestInfo nvarchar(max) NULL,
    RecAssessmentSubStatus int NULL DEFAULT 0,
    version int NULL DEFAULT 0
)
GO

CREATE TABLE dbo.RoleTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Name nvarchar(256) NULL
)
GO

CREATE TABLE dbo.ScheduleTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    StartTime datetime NULL,
    RepeatCycle int NULL
)
GO

CREATE TABLE dbo.ScheduledReportsTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Name nvarchar(256) NULL,
    GroupID uniqueidentifier NULL,
    IsPDF bit NULL,
    IsCSV bit NULL,
    EmailAddresses nvarchar(max) NULL,
    FileLocation nvarchar(256) NULL,
    OverWriteFileName bit NULL,
    CreatedDate datetime NULL,
    ScheduledBy nvarchar(256) NULL,
    ExecutiveSummary bit NULL,
    DevicesAssessed bit NULL,
    DevicesNotAssessed bit NULL,
    PolicyItemsAssessed bit NULL,
    Recommendation bit NULL,
    Remediation bit NULL
)
GO

CREATE TABLE dbo.ScheduledTaskTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Name nvarchar(256) NULL,
    ParentID uniqueidentifier NULL,
    ParentName nvarchar(256) NULL,
    TaskParentID uniqueidentifier NULL,
    Status int NULL,
    StatusMessage nvarchar(max) NULL,
    ErrorMessage nvarchar(max) NULL,
    TaskJob int NULL,
    TaskType int NULL,
    TaskProcessingStep int NULL,
    LastRunDate datetime NULL,
    NextRunDate datetime NULL,
    RunCount int NULL,
    RunningTasksCount int NULL,
    WhenDeleted datetime NULL,
    WhenCompleted datetime NULL,
    BlockingFlag bit NULL,
    SendEmail bit NULL,
    Schedule_ref uniqueidentifier NULL,
    QFilterDevice_ref uniqueidentifier NULL,
    ScheduledReports_ref uniqueidentifier NULL,
    Discovery_ref uniqueidentifier NULL,
    ObjectType nvarchar(256) NULL
)
GO

CREATE TABLE dbo.SerialNumberFiltersTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Entries nvarchar(max) NULL
)
GO

CREATE TABLE dbo.ServerConfigTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Server_REF uniqueidentifier NULL,
    Hostname nvarchar(256) NULL,
    IPV4Addresses nvarchar(256) NULL,
    GlobalCredentialID uniqueidentifier NULL,
    DefaultCredentialID uniqueidentifier NULL,
    ReportOnly bit NULL,
    ResolveIpToHostName bit NULL,
    GeneratePassedRecommendations bit NULL,
    UseHdapListener bit NULL,
    HdapConnectPortNumber int NULL,
    HdapAuthenticationMode int NULL,
    HdapCertThumbprint nvarchar(256) NULL,
    DoSerialNumberAuthenticationHdap bit NULL,
    DoAutoAssessmentOnHdapAnnouncement bit NULL,
    ActiveHdapPolicyID uniqueidentifier NULL,
    SmtpServer nvarchar(256) NULL,
    SmtpPort int NULL,
    SmtpDomain nvarchar(256) NULL,
    SmtpEnableSSL bit NULL,
    SmtpFromAddress nvarchar(256) NULL,
    SmtpUsername nvarchar(256) NULL,
    SmtpPassword nvarchar(256) NULL,
    SmtpEncryptedPassword nvarchar(256) NULL,
    SmtpUseDefaultCredentials bit NULL,
    SmtpRecipients nvarchar(max) NULL,
    SmtpSubjectLine nvarchar(256) NULL,
    NumberLicensesTotal int NULL,
    NumberLicensesAssigned int NULL,
    NumberLicensesAvailable int NULL,
    NumberDaysUntilLicenseExpire int NULL,
    LastTimeConnectedToLicenseServer datetime NULL,
    LicenseServerConnectionStatus int NULL,
    LicenseSession nvarchar(max) NULL,
    LicenseServerSecurityToken nvarchar(max) NULL,
    LicenseSecurityToken nvarchar(max) NULL
)
GO

CREATE TABLE dbo.ServerTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    name nvarchar(256) NULL,
    address nvarchar(256) NULL,
    HostName nvarchar(256) NULL,
    ipV4SubNetMask nvarchar(64) NULL,
    serverConnectionStatus int NULL DEFAULT 0,
    role int NULL DEFAULT 0,
    lastSuccessfulConnectionTime datetime NULL,
    lastAttemptedConnectionTime datetime NULL,
    url nvarchar(256) NULL,
    retryCount int NULL DEFAULT 0
)
GO

CREATE TABLE dbo.TokenDetailsTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Token nvarchar(max) NULL,
    TokenType nvarchar(256) NULL,
    TokenUsageType nvarchar(256) NULL,
    ExpiryTime datetime NULL
)
GO

CREATE TABLE dbo.UserTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Name nvarchar(256) NULL
)
GO

CREATE TABLE dbo.DeviceToConnectionsTable (
    KEY_ID uniqueidentifier NOT NULL,
    MacAddress nvarchar(64) NULL,
    IPAddress nvarchar(64) NULL,
    HostName nvarchar(256) NULL
)
GO

CREATE TABLE dbo.DeviceToDeviceNodeIdenityTable (
    ID uniqueidentifier NOT NULL,
    Device_ID uniqueidentifier NOT NULL
)
GO

CREATE TABLE dbo.DeviceReferenceTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    DeviceDBRef uniqueidentifier NULL,
    DeviceName nvarchar(256) NULL,
    IPAddress nvarchar(64) NULL,
    MacAddress nvarchar(64) NULL,
    HostName nvarchar(256) NULL
)
GO

CREATE TABLE dbo.GroupToChildrenTable (
    ID uniqueidentifier NOT NULL,
    LSGroup_ID uniqueidentifier NOT NULL,
    Child_Group uniqueidentifier NOT NULL
)
GO

CREATE TABLE dbo.GroupsToGroupTable (
    ID uniqueidentifier NOT NULL,
    Group_ID uniqueidentifier NOT NULL,
    LSGroup uniqueidentifier NOT NULL
)
GO

CREATE TABLE dbo.TaskToDevicesRemainingTable (
    ID uniqueidentifier NOT NULL,
    IPAddress nvarchar(64) NOT NULL,
    DeviceID uniqueidentifier NULL
)
GO

CREATE TABLE dbo.TaskToRecTable (
    ID uniqueidentifier NOT NULL,
    Value_KEY_ID uniqueidentifier NOT NULL
)
GO

CREATE TABLE dbo.RecToReasonsTable (
    KEY_ID uniqueidentifier NOT NULL,
    Reason uniqueidentifier NOT NULL
)
GO

CREATE TABLE dbo.ReasonToReasonValuesTable (
    ID uniqueidentifier NOT NULL,
    ReasonValueName int NOT NULL,
    ReasonValue_ID uniqueidentifier NOT NULL
)
GO

CREATE TABLE dbo.RecToRecommendationActionsTable (
    KEY_ID uniqueidentifier NOT NULL,
    RecommendationAction uniqueidentifier NOT NULL
)
GO

CREATE TABLE dbo.RecActionsToParametersTable (
    ID uniqueidentifier NOT NULL,
    ParameterName nvarchar(256) NOT NULL,
    ParameterValue nvarchar(max) NULL
)
GO

CREATE TABLE dbo.PolicyLabelTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    PolicyDBRef uniqueidentifier NULL,
    LabelName nvarchar(256) NULL,
    UsageReferenceName nvarchar(256) NULL,
    Severity int NULL DEFAULT 0
)
GO

CREATE TABLE dbo.AssessmentResultTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Name nvarchar(256) NULL,
    status int NULL DEFAULT 0,
    Date datetime NULL,
    NumTotalDevices int NULL DEFAULT 0,
    NumPassDevices int NULL DEFAULT 0,
    NumFailedDevices int NULL DEFAULT 0,
    NumHighSeverityPLs int NULL DEFAULT 0,
    NumMediumSeverityPLs int NULL DEFAULT 0,
    NumLowSeverityPLs int NULL DEFAULT 0,
    NumRecommendations int NULL DEFAULT 0,
    policyDBRef uniqueidentifier NULL,
    assessmentAndPolicyUniqueID uniqueidentifier NULL,
    assessmentTaskDBRef uniqueidentifier NULL
)
GO

CREATE TABLE dbo.UserPreferencesTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    User_Ref uniqueidentifier NULL,
    PreferenceName nvarchar(256) NULL,
    PreferenceValue nvarchar(256) NULL
)
GO

CREATE TABLE dbo.DBSchemaVersionTable (
    SchemaVersion int NOT NULL
)
GO

CREATE TABLE dbo.FirmwareInfoTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    ImageType int NULL,
    SupportedModels nvarchar(max) NULL,
    Version nvarchar(256) NULL,
    DateCode datetime NULL
)
GO

CREATE TABLE dbo.FirmwareIndexFileInfoTable (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    DBVersion bigint NOT NULL DEFAULT 0,
    State int NULL DEFAULT 2,
    Name nvarchar(max) NULL,
    LastModified nvarchar(256) NULL,
    TimeStamp datetime NULL,
    UpdatedFrom int NULL,
    FirmwareIdxLocationType int NULL,
    FirmwareIndexLocationType int NULL
)
GO

INSERT INTO dbo.DBSchemaVersionTable (SchemaVersion) VALUES (5)
GO

INSERT INTO dbo.MetaDataTable (ID, DBVersion, State, ProductID) VALUES ('5F0D3B1E-4C58-4B0C-9F5A-2E3A7D6C1B90', 1, 2, '75C77ED5-438D-42F4-B17C-D0766EAFC594')
GO
