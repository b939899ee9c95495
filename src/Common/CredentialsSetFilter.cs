namespace Common
{
    /// <summary>
    /// Device filter: credentials set or not.
    /// </summary>
    public enum CredentialsSetFilter
    {
        HasCredentials = 0,
        NoCredentials = 1
    }
}
