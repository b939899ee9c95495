// Stand-in for the commercial report renderer: a named report parameter and its value.
namespace Telerik.Reporting
{
    public class ReportParameter
    {
        public ReportParameter(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }
}
