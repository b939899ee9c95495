namespace Common
{
    /// <summary>
    /// State of a recommendation (RecommendationTable.RecState). The finalized states carry their
    /// stored values in their names. A failed recommendation has one state that the lists, the
    /// device status query (finalized names) and the assessment summary (NA_FOR_ names) each read
    /// under a name of their own, so those names are aliases of one member.
    /// </summary>
    public enum RecommendationState
    {
        Detected = 0,
        NotRequired = 1,
        PolicyExistsPerformManualIgnored = 3,
        PolicyExistsDeviceNotManagedIgnored = 5,
        PolicyExistsDeviceRequiresFutureIpAddressUpdate = 6,
        PostRemediationFailure = 8,
        DeviceIncompatible = 9,
        NA_FOR_NO_LICENSE = 10,
        NA_FOR_UNREACHABLE = 11,
        // Failed, to be fixed by hand: no change is made to the device
        finalizedFailNoChange = 39,
        PolicyExistsPerformManualRemediation = finalizedFailNoChange,
        NA_FOR_STATUS_RECEIVED = finalizedFailNoChange,
        finalizedNotRemediated40 = 40,
        finalizedMatchError42 = 42,
        orphanedRec42 = 42,
        finalizedPass44 = 44,
        finalizedIntentional45 = 45,
        finalizedRemediated46 = 46,
        // Failed, with actions for an automatic remediation
        finalizedNotRemediated47 = 47,
        PolicyExistsDeviceNotManagedAutoRemediation = finalizedNotRemediated47,
        NA_FOR_NO_EAPCAP = finalizedNotRemediated47,
        // Failed again after its automatic remediation
        finalizedMismatch48 = 48,
        PolicyExistsDeviceRemediationFailure = finalizedMismatch48,
        NA_FOR_COMM_ERROR = finalizedMismatch48
    }
}
