namespace Common
{
    /// <summary>
    /// How device roles are compared with the policy's roles.
    /// </summary>
    public enum OverwirteOption
    {
        Replace = 0,
        Append = 1,
        NoOverwrite = 2
    }
}
