using System.IO;

namespace TaskManager
{
    /// <summary>
    /// Sends the reply to a statement of health (the SohR packet, already a whole TLV) back over
    /// the device's SSL connection.
    /// </summary>
    public class DirectSSLSohWriter
    {
        public void Write(Stream stream, byte[] sohrBytes)
        {
            stream.Write(sohrBytes, 0, sohrBytes.Length);
            stream.Flush();
        }
    }
}
