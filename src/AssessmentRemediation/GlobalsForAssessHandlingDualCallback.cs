/*
 * Declares the callback delegates that report request results, each keyed by a Guid, and the enums
 * that classify how items and parameters are used and how assessments compare values. The
 * delegates carry a request or device id plus the event data. The enums with explicit numbers fix
 * each member's integer value.
 */
using System;

namespace AssessmentRemediation
{

    #region CA Mgr Response from Request

    /// <summary>
    /// Reports a CA manager result: the Guid of the request being answered and the CAManager event
    /// arguments for it.
    /// </summary>
    internal delegate void CaManagerCallback(Guid caManagerRequestId, CAManager.CaManagerEventArgs eventArgs);

    #endregion


    #region EAP Response Delegate from Request

    /// <summary>
    /// Gets an id and an EventType value, so one delegate type serves both the per-device event and
    /// the batch-complete event.
    /// </summary>
    internal delegate void EapEventCallback(Guid id, EventType eventType);

    /// <summary>
    /// None is the first member, so it is the default value of an uninitialised EventType field.
    /// </summary>
    public enum EventType
    {
        None,
        EAPDeviceDone,    // One device's EAP processing is complete
        EAPRequestDone    // Batch of devices' EAP processing is complete
    } ;

    #endregion


    #region MCO Response Delegate from Request

    /// <summary>
    /// Unlike EapEventCallback, passes the originating McoDevicesRequest and a McoEventInformation
    /// object, not a bare event type, so handlers can tie the event back to its request.
    /// </summary>
    internal delegate void McoEapEventCallback(Guid id, McoTranslation.Message.McoDevicesRequest request, McoEventInformation eventInfo);

    /// <summary>
    /// Has the same shape as EventType, with None as the default and separate device-done and
    /// request-done members.
    /// </summary>
    public enum McoEventType
    {
        None,
        McoDeviceDone,
        McoRequestDone
    } ;

    #endregion


    #region Hpcm Response from Request

    /// <summary>
    /// HPCM result callback for a request
    /// </summary>
    /// <param name="caManagerRequestId">RequestID being processed</param>
    /// <param name="eventArgs">The HPCM results</param>

    internal delegate void HPCMCallback(Guid caManagerRequestId, HP.HPCM.HPCMResultEventArgs eventArgs);

    #endregion

    #region Low Level Error codes

    // DeviceValueStatusType is DeviceValue.DeviceValueStatus (DeviceValue.cs).

    #endregion

    #region Ancillary types


    #region ItemUseType

    internal enum ItemUseType
    {
        /// <summary>
        /// None is the zero value and the default for an uninitialised ItemUseType.
        /// </summary>
        None,
        Assessment,
        Remediation,
        Identification,
        Verification,
        MetaData,
        CSR
    }

    #endregion

    #region ParameterType

    /// <summary>
    /// None is the zero value; Set, Get and Both follow in declaration order.
    /// </summary>
    internal enum ParameterType
    {
        None,
        Set,
        Get,
        Both
    }

    #endregion

    #region ConditionOperationType - Used in BEP choose option type params

    /// <summary>
    /// Equals is the zero value, so an uninitialised ConditionOperationType means Equals, not "no
    /// condition".
    /// </summary>
    internal enum ConditionOperationType
    {
        Equals,
        NotEquals,
        HasValue
    }

    #endregion

    #region ConditionJoinType - Used in BEP choose option type params
    /// <summary>
    /// None is declared last, so default(ConditionJoinType) is And rather than None.
    /// </summary>
    internal enum ConditionJoinType
    {
        And,
        Or,
        None
    }
    #endregion

    #endregion

    #region AssessItemUseType

    /// <summary>
    /// Every member has an explicit number from 0 to 9. Adding or reordering members does not
    /// change existing integer values, but changing a number does.
    /// </summary>
    internal enum AssessItemUseType
    {
        Simple = 0,

        #region IdentityCert
        IdentityCert = 1,
        #endregion

        #region CaCert
        CaCert = 2,
        #endregion

        SnmpV3 = 3,
        Firmware = 4,
        DiskPassword = 5,
        BootPassword = 6,
        ServiceAccessCode = 7,

        #region Authenticate8021x
        Authenticate8021x = 8,
        #endregion

        IPSec = 9
    }

    #endregion

    #region AssessmentBehaviorType

    /// <summary>
    /// Values run without gaps from 0 to 25. Keep the explicit numbers when adding behaviours,
    /// because code that stores or compares the integers depends on them.
    /// </summary>
    internal enum AssessmentBehaviorType
    {
        None = 0,
        ExactMatch = 1,
        ExactMatchIgnoreCase = 2,
        DeviceContains = 3,
        MatchMapped = 4,
        MatchDevice = 5,
        BestPossible = 6,
        BestPossibleAvailable = 7,

        Credential = 8,
        CaCertificate = 9,
        CaCertificateDeletion = 10,
        IdentityCertificate = 11,
        Expiration = 12,
        ExpirationCa = 13,
        Valid = 14,
        ValidCa = 15,
        SnmpV3 = 16,
        ExactMatchFlexible = 17,
        Acl = 18,
        ValidateServerCertificateBestOption = 19,
        FirmwareMatchFromWeb = 20,   // Firmware action
        SmtpMaxAttachMatch = 21,
        Check8021xUsername = 22,
        RbacMatch = 23,
        AssignRolesMatch = 24,
        IPSecMatch = 25
    } ;


    #endregion


}
