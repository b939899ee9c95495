namespace Common
{
    /// <summary>
    /// First and last port of a range.
    /// </summary>
    public class PortRange
    {
        public string RangeStart { get; set; }

        public string RangeEnd { get; set; }
    }
}
