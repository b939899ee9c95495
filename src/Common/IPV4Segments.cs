namespace Common
{
    /// <summary>
    /// Index of the parts of an IPv4 address.
    /// </summary>
    public enum IPV4Segments
    {
        First = 0,
        Second = 1,
        Third = 2
    }
}
