// Stand-in for the commercial report renderer: a text item. Its Value is either plain text or an
// expression that starts with "=" (see Processing/ReportExpression.cs). Text wider than the box
// wraps, and the section grows to hold it.
namespace Telerik.Reporting
{
    public class TextBox : ReportItem
    {
        public string Value { get; set; }
    }
}
