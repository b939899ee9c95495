// Stand-in for the commercial report renderer: the sections of a report. The page header and page
// footer are drawn on every page, the report header once before the first data row, and the
// detail section once per data row; the page sections and the report header read the first data
// row. Height is in centimetres; a section grows when its text needs more room.
namespace Telerik.Reporting
{
    public abstract class ReportSectionBase : ReportItemBase
    {
        public double Height { get; set; }
    }

    public class PageHeaderSection : ReportSectionBase
    {
    }

    public class ReportHeaderSection : ReportSectionBase
    {
    }

    public class DetailSection : ReportSectionBase
    {
    }

    public class PageFooterSection : ReportSectionBase
    {
    }
}
