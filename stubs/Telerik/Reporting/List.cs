// Stand-in for the commercial report renderer: a data item with its own data rows. Its items are a
// row template (positions relative to the row) drawn once per row of its DataSource, one row
// under the other; Fields in the template read the list's row. The list grows to hold its rows.
namespace Telerik.Reporting
{
    public class List : ReportItem
    {
        public object DataSource { get; set; }
    }
}
