// Stand-in for the commercial report renderer: a report source that hands over a report object
// that the caller has built and filled.
namespace Telerik.Reporting
{
    public class InstanceReportSource : ReportSource
    {
        public Report ReportDocument { get; set; }

        internal override Report GetReport()
        {
            return this.ReportDocument;
        }
    }
}
