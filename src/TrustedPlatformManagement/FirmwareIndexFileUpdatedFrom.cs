namespace TrustedPlatformManagement
{
    /// <summary>
    /// How a stored firmware index got its images: NotUpdated for one downloaded from the index
    /// web site as it is, COPIEDFILE for one read from a local index file.
    /// </summary>
    public enum FirmwareIndexFileUpdatedFrom
    {
        NotUpdated = 0,
        COPIEDFILE = 1
    }
}
