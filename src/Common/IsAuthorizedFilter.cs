namespace Common
{
    /// <summary>
    /// Device filter: authorized or not.
    /// </summary>
    public enum IsAuthorizedFilter
    {
        IsAuthorized = 0,
        IsUnauthorized = 1
    }
}
