namespace Common
{
    /// <summary>
    /// IKE retry settings of an IPsec policy.
    /// </summary>
    public class IPSecSpecificSettings
    {
        public string Retries { get; set; }

        public string RetransmitInterval { get; set; }

        public string DPDTimeInterval { get; set; }
    }
}
