// Stand-in for the commercial report renderer: a picture item. Its Value is a System.Drawing.Image
// or an expression that starts with "=" and gives one (e.g. "= Fields.Severity"). The picture is
// scaled to fit the box, keeping its proportions; a null value leaves the box empty.
namespace Telerik.Reporting
{
    public class PictureBox : ReportItem
    {
        public object Value { get; set; }
    }
}
