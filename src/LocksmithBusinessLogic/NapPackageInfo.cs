namespace LocksmithBusinessLogic
{
    /// <summary>
    /// The packet fields of a statement of health that its reply (SohR) repeats: the package
    /// version and the correlation bytes the device chose to match the reply to its packet.
    /// </summary>
    public class NapPackageInfo
    {
        public NapPackageInfo()
        {
            this.CorrelationId = new byte[0];
        }

        public int Version { get; set; }

        public byte[] CorrelationId { get; set; }
    }
}
