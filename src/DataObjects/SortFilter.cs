using Common;

namespace DataObjects
{
    /// <summary>
    /// One ORDER BY term of a query: the column ("table alias.column") and the direction.
    /// </summary>
    public class SortFilter
    {
        public SortFilter(string tableAndFieldName, LSSortOrder type)
        {
            this.TableAndFieldName = tableAndFieldName;
            this.Type = type;
        }

        public string TableAndFieldName { get; private set; }

        public LSSortOrder Type { get; private set; }
    }
}
