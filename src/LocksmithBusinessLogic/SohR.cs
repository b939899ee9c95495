using System;
using System.Collections.Generic;

namespace LocksmithBusinessLogic
{
    /// <summary>
    /// The reply to a statement of health (see Soh): a TLV of type 2 holding the attributes
    /// 1 (the packet's version), 2 (the packet's correlation bytes) and 3 (the result, a 4-byte
    /// number: 0 success, 1 authentication failure).
    /// </summary>
    public class SohR : IDisposable
    {
        private NapPackageInfo napPackageInfo;
        private int result;

        public void Init(NapPackageInfo napPackageInfo, int result)
        {
            this.napPackageInfo = napPackageInfo;
            this.result = result;
        }

        public byte[] GetBytes()
        {
            List<byte> attributes = new List<byte>();
            Soh.AppendTlv(attributes, Soh.ATTRIBUTE_VERSION, new byte[] { (byte)(this.napPackageInfo.Version >> 8), (byte)this.napPackageInfo.Version });
            Soh.AppendTlv(attributes, Soh.ATTRIBUTE_CORRELATION_ID, this.napPackageInfo.CorrelationId);
            Soh.AppendTlv(attributes, Soh.ATTRIBUTE_RESULT, new byte[] { (byte)(this.result >> 24), (byte)(this.result >> 16), (byte)(this.result >> 8), (byte)this.result });

            List<byte> packet = new List<byte>();
            Soh.AppendTlv(packet, Soh.TLV_TYPE_SOHR, attributes.ToArray());
            return packet.ToArray();
        }

        public void Dispose()
        {
            this.napPackageInfo = null;
        }
    }
}
