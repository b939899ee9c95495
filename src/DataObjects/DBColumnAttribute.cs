using System;

namespace DataObjects
{
    /// <summary>
    /// Marks a property that is stored in a column of its class's table. A property whose type
    /// is a data object is stored as the referenced row's ID and saved before its owner.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class DBColumnAttribute : Attribute
    {
        public DBColumnAttribute(string columnName)
        {
            this.ColumnName = columnName;
        }

        public string ColumnName { get; private set; }
    }
}
