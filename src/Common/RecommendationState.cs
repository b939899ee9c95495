namespace Common
{
    /// <summary>
    /// State of a recommendation (RecommendationTable.RecState). The finalized states carry their
    /// stored values in their names.
    /// </summary>
    public enum RecommendationState
    {
        Detected = 0,
        NotRequired = 1,
        PolicyExistsPerformManualRemediation = 2,
        PolicyExistsPerformManualIgnored = 3,
        PolicyExistsDeviceNotManagedAutoRemediation = 4,
        PolicyExistsDeviceNotManagedIgnored = 5,
        PolicyExistsDeviceRequiresFutureIpAddressUpdate = 6,
        PolicyExistsDeviceRemediationFailure = 7,
        PostRemediationFailure = 8,
        DeviceIncompatible = 9,
        NA_FOR_NO_LICENSE = 10,
        NA_FOR_UNREACHABLE = 11,
        NA_FOR_NO_EAPCAP = 12,
        NA_FOR_STATUS_RECEIVED = 13,
        NA_FOR_COMM_ERROR = 14,
        finalizedFailNoChange = 39,
        finalizedNotRemediated40 = 40,
        finalizedMatchError42 = 42,
        orphanedRec42 = 42,
        finalizedPass44 = 44,
        finalizedIntentional45 = 45,
        finalizedRemediated46 = 46,
        finalizedNotRemediated47 = 47,
        finalizedMismatch48 = 48
    }
}
