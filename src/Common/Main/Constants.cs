namespace Common.Main
{
    /// <summary>
    /// Constants of the service process.
    /// </summary>
    public static class Constants
    {
        /// <summary>Event-log source of the service.</summary>
        public static string SRV_NAME
        {
            get { return DataConstants.EVENT_SOURCE; }
        }
    }
}
