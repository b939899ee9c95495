namespace Common
{
    /// <summary>
    /// Lifetime of a security association.
    /// </summary>
    public class SALifetime
    {
        public string NumberKilobytes { get; set; }

        public string NumberSeconds { get; set; }
    }
}
