// Stand-in for the commercial report renderer: what the report processor renders.
namespace Telerik.Reporting
{
    public abstract class ReportSource
    {
        internal abstract Report GetReport();
    }
}
