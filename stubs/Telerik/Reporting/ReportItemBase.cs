// Stand-in for the commercial report renderer: the base of every part of a report definition
// (the report, its sections and the items in them). Each part has a name, a style and its child
// items; Items.Find looks parts up by name.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telerik.Reporting
{
    public abstract class ReportItemBase
    {
        protected ReportItemBase()
        {
            this.Items = new ItemCollection();
            this.Style = new Style();
        }

        public string Name { get; set; }

        public Style Style { get; private set; }

        public ItemCollection Items { get; private set; }

        /// <summary>
        /// The child items of a report part, in drawing order.
        /// </summary>
        public class ItemCollection : Collection<ReportItemBase>
        {
            public void AddRange(ReportItemBase[] items)
            {
                foreach (ReportItemBase item in items)
                {
                    this.Add(item);
                }
            }

            /// <summary>
            /// Returns the items with the given name (case-insensitive), among these items only or,
            /// when recursive, among all their descendants too. An unknown name gives an empty array.
            /// </summary>
            public ReportItemBase[] Find(string name, bool recursive)
            {
                List<ReportItemBase> found = new List<ReportItemBase>();
                this.Collect(name, recursive, found);
                return found.ToArray();
            }

            private void Collect(string name, bool recursive, List<ReportItemBase> found)
            {
                foreach (ReportItemBase item in this)
                {
                    if (string.Equals(item.Name, name, System.StringComparison.OrdinalIgnoreCase))
                    {
                        found.Add(item);
                    }

                    if (recursive)
                    {
                        item.Items.Collect(name, recursive, found);
                    }
                }
            }
        }
    }
}
