namespace Common
{
    /// <summary>
    /// How a recommendation may be remediated.
    /// </summary>
    public enum RemediationType
    {
        ManualOnly = 0,
        Allowed = 1,
        AutomaticAndManual = 2,
        AutomatedRemediation = 3,
        AutoFixForPolicy = 4,
        Enforced = 5
    }
}
