namespace Common
{
    /// <summary>
    /// Which device id column a device list filters on: the device table's ID, or the device
    /// reference of the device change, recommendation or assessment log table. The names the
    /// queries use for one column are aliases (the mark-for-deletion names name their table's
    /// column; Device and ALL_DEVICES are used in the recommendation queries).
    /// </summary>
    public enum DeviceIDFilterType
    {
        DEVICE_ID = 0,
        DEVICE_CHANGE_DEVICE_ID = 2,
        RECOMMENDATION_DEVICE_ID = 3,
        ASSESSMENT_DEVICE_ID = 4,
        DeviceUpdateMarkForDeleteType = DEVICE_ID,
        DeviceChangeMarkForDeleteType = DEVICE_CHANGE_DEVICE_ID,
        DeviceAssessmentSummaryMarkForDeleteType = ASSESSMENT_DEVICE_ID,
        Device = RECOMMENDATION_DEVICE_ID,
        ALL_DEVICES = RECOMMENDATION_DEVICE_ID
    }
}
