// Stand-in for the commercial report renderer: the parameters of a report, found by name.
using System.Collections.ObjectModel;

namespace Telerik.Reporting
{
    public class ReportParameterCollection : Collection<ReportParameter>
    {
        /// <summary>
        /// The parameter with this name (case-insensitive), or null when the report has none.
        /// </summary>
        public ReportParameter this[string name]
        {
            get
            {
                foreach (ReportParameter parameter in this)
                {
                    if (string.Equals(parameter.Name, name, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return parameter;
                    }
                }
                return null;
            }
        }
    }
}
