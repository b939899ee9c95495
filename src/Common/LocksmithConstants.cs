namespace Common
{
    /// <summary>
    /// Fixed values of the service.
    /// </summary>
    public static class LocksmithConstants
    {
        public static class MetaDataConstants
        {
            /// <summary>Event-log source of the service.</summary>
            public static string SERVICE_NAME
            {
                get { return DataConstants.EVENT_SOURCE; }
            }
        }
    }
}
