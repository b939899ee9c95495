/*
 * Gives each task status one number, grouped by meaning: not started, waiting, running, finished,
 * stopping, task manager phases, error endings, list filters and worker results. Names that share
 * a number are aliases, so a comparison against any of them matches the same value, and casting or
 * parsing any of them gives that member. With several names on one value, ToString is not bound to
 * return any particular one, so code should compare values rather than names. Statuses are stored
 * as numbers, so renumbering a member changes what stored rows mean.
 */
namespace Common
{
    /// <summary>
    /// Status of a scheduled task (stored in ScheduledTaskTable.Status), of a worker task's
    /// result and of a task manager. The task classes and managers use several names for one
    /// status; those names are aliases of one member.
    /// </summary>
    public enum TaskStatus
    {
        // Not set / not started
        None = 0,
        /// <summary>
        /// These are all 0, the default of an unset field, so an uninitialised status reads as any
        /// of them.
        /// </summary>
        NoStatus = None,
        NOT_STARTED = None,
        NeverRun = None,
        TASK_NOTSET = None,
        processingNotStarted = None,

        // Waiting for its next run (an edited schedule starts the task over)
        Pending = 1,
        processingPending = Pending,
        /// <summary>
        /// NotStarted is 1 (Pending), while NOT_STARTED above is 0, so the two spellings are
        /// different statuses.
        /// </summary>
        NotStarted = Pending,

        // Running
        Running = 2,
        RUNNING = Running,
        TaskRunning = Running,
        Executing = Running,
        InProgress = Running,
        /// <summary>
        /// Ready is 2 here, so a check for Ready also matches a running task.
        /// </summary>
        Ready = Running,
        processingInProgress = Running,

        // Being processed by the scheduler (the "Running" filter of the task list)
        Processing = 3,

        // Finished
        Completed = 4,
        COMPLETED = Completed,
        Complete = Completed,
        Done = Completed,
        TaskCompleteNoErrors = Completed,
        TaskAssessmentSucceeded = Completed,
        SucceededDiscoveryPhase = Completed,
        processingComplete = Completed,

        /// <summary>
        /// A value apart from Completed (4), so a check for Completed does not catch a run that
        /// finished with failures.
        /// </summary>
        CompletedWithFailures = 5,
        CompletedErrors = CompletedWithFailures,
        processingCompleteWithError = CompletedWithFailures,

        Canceled = 6,
        Cancelled = Canceled,
        TASK_CANCELLED = Canceled,

        /// <summary>
        /// Error (7) is apart from every error ending from 30 up.
        /// </summary>
        Error = 7,
        ERROR = Error,

        Expired = 8,
        Unknown = 9,
        UNKNOWN = Unknown,
        Invalid = 10,
        Static = 11,
        Registered = 12,

        // Waiting in a queue
        TASK_WAITING = 13,
        WAITING = TASK_WAITING,
        processingQueued = TASK_WAITING,

        // Stopping / stopped
        Stopping = 14,
        ShutdownRequested = Stopping,
        TerminationRequested = Stopping,
        SHUTTING_DOWN = Stopping,
        processingStopping = Stopping,

        /// <summary>
        /// Stopped (15) is its own value after Stopping (14), so a task asked to stop reads
        /// differently from one that has stopped.
        /// </summary>
        Stopped = 15,
        Shutdown = Stopped,
        ShutdownAcknowleged = Stopped,
        TaskTerminated = Stopped,
        processingStopped = Stopped,

        Preempted = 16,
        Throttled = 17,
        ErrorPendingNextRun = 18,
        ErrorPendingNextCheck = 19,

        // Task manager states
        STARTING = 20,
        CONFIGURING = 21,
        ERROR_CONFIGURING = 22,
        ERROR_COULD_NOT_START = 23,
        /// <summary>
        /// No member has 25 to 29; the error endings start at 30.
        /// </summary>
        TIMEOUT = 24,

        // Final status of a task that ended on an error
        TaskErrorDatabaseConnection = 30,
        /// <summary>
        /// Seven names share 30, so any of them set on a task reads back as the same
        /// database-connection status.
        /// </summary>
        TaskDatabaseConnectionError = TaskErrorDatabaseConnection,
        FailedDatabaseConnection = TaskErrorDatabaseConnection,
        FailedDatabaseConnectionFailure = TaskErrorDatabaseConnection,
        ERROR_DATABASE_CONNECTIVE = TaskErrorDatabaseConnection,
        AbortedDatabaseConnection = TaskErrorDatabaseConnection,
        ErrorDBDown = TaskErrorDatabaseConnection,

        TaskErrorDatabaseFull = 31,
        TaskDatabaseFull = TaskErrorDatabaseFull,
        FailedDatabaseFull = TaskErrorDatabaseFull,
        ERROR_DATABASE_FULL = TaskErrorDatabaseFull,
        AbortedDatabaseFull = TaskErrorDatabaseFull,
        ErrorDBExceptionDBFull = TaskErrorDatabaseFull,

        TaskDatabaseError = 32,
        TaskErrorDBFault = TaskDatabaseError,
        FailedDatabase = TaskDatabaseError,
        FailedDatabaseError = TaskDatabaseError,
        ERROR_DATABASE = TaskDatabaseError,
        AbortedDatabase = TaskDatabaseError,

        TaskEAPError = 33,
        TaskCompleteWithErrorEap = TaskEAPError,
        FailedInternalEAPError = TaskEAPError,
        FailedEAPProcessingError = TaskEAPError,

        /// <summary>
        /// Seven names, FailedInvalidFilterNoDevices among them, share 34, so the status value
        /// cannot tell these cases apart.
        /// </summary>
        NoDevicesFound = 34,
        TaskCompleteWithErrorNoDevices = NoDevicesFound,
        TaskNoDevicesFound = NoDevicesFound,
        FailedNoDevicesFound = NoDevicesFound,
        FailedInvalidFilterNoDevices = NoDevicesFound,
        ERROR_NO_DEVICES = NoDevicesFound,
        ErrorNoValidDevices = NoDevicesFound,

        /// <summary>
        /// Unlike the other error endings, this one has no aliases and stays apart from
        /// TaskLicenseError (37).
        /// </summary>
        TaskNoLicensedDevicesFound = 35,

        TaskPolicyError = 36,
        TaskCompleteWithErrorInvalidPolicy = TaskPolicyError,
        FailedInalidPolicy = TaskPolicyError,

        TaskLicenseError = 37,
        TaskCompleteWithErrorLicense = TaskLicenseError,
        FailedNotEnoughLicenses = TaskLicenseError,
        FailedNoMoreLicenses = TaskLicenseError,
        ERROR_LICENSES = TaskLicenseError,
        AbortedLicense = TaskLicenseError,
        NO_LICENSE = TaskLicenseError,

        NoValidRecommendations = 38,
        TaskCompleteWithErrorNoRecommendations = NoValidRecommendations,
        TaskNoValidRecommendations = NoValidRecommendations,
        FailedNoValidRecommendations = NoValidRecommendations,
        ERROR_NO_VALID_RECS = NoValidRecommendations,

        ERROR_CERTIFICATE_PROCESSING = 39,
        ErrorTaskGeneric = 40,
        CantSendCertificate = 41,
        MissingEmailInformation = 42,
        FUTURE_DELETED_GROUP = 43,
        FUTURE_DELETED_POLICY = 44,

        // Kept for the task list filters
        Complete_RestoreConfigFailed = 50,
        /// <summary>
        /// No member has 45 to 49; these filter statuses start at 50.
        /// </summary>
        ComFailed_NotManaged = 51,
        ComFailed_Unreachable = 52,
        ComFailed_SSHLogonAttemptsExceeded = 53,
        ComFailed_DataError = 54,
        ComFailed_InternalError = 55,
        ComFailed_Unknown = 56,

        // Other processing states of the task list queries
        processingStoppedWithError = 60,
        processingCompleteButNothingToDo = 61,
        processingCompleteWithWarning = 62,
        processingFailed = 63,
        processingInternalReport = 64,
        processingInternalList = 65,
        processingInternalLog = 66,
        processingScheduledReport = 67,
        processingScheduledNightly = 68,

        // Worker results a parent task collects (the worst one wins)
        TASK_FAILURE = 70,
        /// <summary>
        /// Values 70 to 83 are not aliases of the earlier error endings, so a worker's
        /// TASK_DEVICE_NOT_FOUND (72) differs from NoDevicesFound (34).
        /// </summary>
        TASK_DEVICE_COMMAND_FAILED = 71,
        TASK_DEVICE_NOT_FOUND = 72,
        TASK_DEVICE_CONNECT_FAILED = 73,
        TASK_SUBSCALE_INVALID = 74,
        TASK_EXECUTED_VALID = 75,
        TASK_ROOTED = 76,
        TASK_PASSWORDLESS = 77,
        TASK_NOT_SUPPORTED = 78,
        TASK_INVALID_BADPASSWORD = 79,
        TASK_INVALID_AUTH_REQUIRED = 80,
        TASK_INVALID_ERROR = 81,
        TASK_INVALID_UNREACHABLE = 82,
        TASK_INVALID_NONSPECIFIC = 83
    }
}
