namespace Common
{
    /// <summary>
    /// First and last address of a range.
    /// </summary>
    public class IPAddressRangeAddressTemplate
    {
        public string IPAddressStart { get; set; }

        public string IPAddressEnd { get; set; }
    }
}
