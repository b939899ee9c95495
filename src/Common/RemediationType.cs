namespace Common
{
    /// <summary>
    /// How a recommendation may be remediated. Policies hold ManualOnly or AutomaticAndManual;
    /// the policy items check automatic remediation under names of their own, which are aliases
    /// of AutomaticAndManual.
    /// </summary>
    public enum RemediationType
    {
        ManualOnly = 0,
        AutomaticAndManual = 2,
        Allowed = AutomaticAndManual,
        AutomatedRemediation = AutomaticAndManual,
        AutoFixForPolicy = AutomaticAndManual,
        Enforced = AutomaticAndManual
    }
}
