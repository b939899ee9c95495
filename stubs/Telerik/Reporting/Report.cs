// Stand-in for the commercial report renderer: a report definition. Its items are its sections;
// DataSource gives the data rows (a list gives one row per element, any other object one row);
// ReportParameters hold the values that expressions read as Parameters.Name.Value.
namespace Telerik.Reporting
{
    public class Report : ReportItemBase
    {
        public Report()
        {
            this.ReportParameters = new ReportParameterCollection();
        }

        public object DataSource { get; set; }

        public ReportParameterCollection ReportParameters { get; private set; }
    }
}
