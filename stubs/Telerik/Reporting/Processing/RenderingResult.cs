// Stand-in for the commercial report renderer: the rendered document.
namespace Telerik.Reporting.Processing
{
    public class RenderingResult
    {
        internal RenderingResult(byte[] documentBytes)
        {
            this.DocumentBytes = documentBytes;
        }

        public byte[] DocumentBytes { get; private set; }
    }
}
