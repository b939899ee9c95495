// Stand-in for the device-communication platform: the result of one MCO in a device's answer.
// The callers use several names for some results. 0 means no result was given.
namespace McoTranslation.Message
{
    public enum McoResultCode
    {
        RESULT_UNKNOWN = 0,

        Success = 1,
        mcosuccess = Success,

        Failure = 2,
        Failed = Failure,
        AssessmentFailure = Failure,

        // The device has no such setting.
        Unsupported = 3,
        UnsupportedByDevice = Unsupported,
        RESULT_OBJ_NOT_EXIST = Unsupported,

        RESULT_OBJ_NO_ACCESS = 4,
        RESULT_OBJ_NOT_WRITABLE = 5,
        RESULT_OBJ_WRONG_TYPE = 6,
        RESULT_OBJ_WRONG_VALUE = 7,
        Status_Problem = 8,

        // A check the platform makes failed (its verify-credential MCO when no secure channel
        // can be made); unlike Failure, which is also the code of an MCO a response lacks.
        mcofailure = 9
    }
}
