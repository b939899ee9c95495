namespace Common
{
    /// <summary>
    /// Which device id column a device list filters on.
    /// </summary>
    public enum DeviceIDFilterType
    {
        DEVICE_ID = 0,
        Device = DEVICE_ID,
        ALL_DEVICES = 1,
        DEVICE_CHANGE_DEVICE_ID = 2,
        RECOMMENDATION_DEVICE_ID = 3,
        ASSESSMENT_DEVICE_ID = 4,
        DeviceChangeMarkForDeleteType = 5,
        DeviceUpdateMarkForDeleteType = 6,
        DeviceAssessmentSummaryMarkForDeleteType = 7
    }
}
