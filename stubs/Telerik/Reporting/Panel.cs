// Stand-in for the commercial report renderer: a container item; its items are placed relative to
// the panel's position.
namespace Telerik.Reporting
{
    public class Panel : ReportItem
    {
    }
}
