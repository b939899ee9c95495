namespace Common
{
    /// <summary>
    /// Severity of a policy item or recommendation (stored as int). Higher is more severe:
    /// the code keeps the maximum and compares with &lt; and &gt;. low3, medium4 and high5 carry
    /// their stored values in their names. Declared in value order, Mono's ToString (the reports'
    /// risk text) gives LowRisk, MediumRisk and HighRisk for 3 to 5.
    /// </summary>
    public enum SeverityType
    {
        none = 0,
        NEUTRAL_SEVERITY = none,
        Unknown = none,
        NotAssessed = 1,
        NOT_ASSESSED = NotAssessed,
        Pass = 2,
        low = 3,
        low3 = low,
        LowRisk = low,
        Low = low,
        medium = 4,
        medium4 = medium,
        MediumRisk = medium,
        high = 5,
        HighRisk = high,
        high5 = high,
        Critical = 6
    }
}
