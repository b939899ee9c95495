using System;

namespace DataObjects
{
    /// <summary>
    /// Names the table that holds the rows of a data object class. TypeColumn, when set, names a
    /// column that stores the full name of each row's class, so rows of one table come back as
    /// the subclass that saved them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DBTableAttribute : Attribute
    {
        public DBTableAttribute(string tableName)
        {
            this.TableName = tableName;
        }

        public string TableName { get; private set; }

        public string TypeColumn { get; set; }
    }
}
