namespace Common
{
    /// <summary>
    /// Setting of the device platform's firmware white and black lists.
    /// </summary>
    public enum LSCheckFWSettingListEnableType
    {
        NotSet = 0,
        Disabled = 1,
        Enabled = 2
    }
}
