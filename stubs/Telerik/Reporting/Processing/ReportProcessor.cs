// Stand-in for the commercial report renderer: renders a report source. Only the "PDF" format is
// rendered (see PdfReportRenderer.cs); the device-info settings are not used.
using System;
using System.Collections;

namespace Telerik.Reporting.Processing
{
    public class ReportProcessor
    {
        public RenderingResult RenderReport(string format, ReportSource reportSource, Hashtable deviceInfo)
        {
            if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Rendering format '" + format + "' is not supported; only PDF is.");
            }

            PdfReportRenderer renderer = new PdfReportRenderer(reportSource.GetReport());
            return new RenderingResult(renderer.Render());
        }
    }
}
