namespace Common
{
    /// <summary>
    /// Device status as the user interface shows it.
    /// </summary>
    public enum UIDeviceStatus
    {
        NotTried = 0,
        Completed = 1,
        Error = 2,
        NoInfo = 3,
        NotAssessedDueToIOError = 4
    }
}
