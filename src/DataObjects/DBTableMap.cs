/*
 * Builds and caches, once per class, the table name, type column and ordered column-to-property
 * pairs that data objects are stored with. For is the only way in: it looks the class up under a
 * lock and builds the map on first use. The constructor reads the DBTable attribute, including an
 * inherited one, then walks the class chain from the topmost base down, taking properties that
 * carry a DBColumn attribute.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DataObjects
{
    /// <summary>
    /// The table, the type column and the stored properties of one data object class, read once
    /// from its DBTable and DBColumn attributes.
    /// </summary>
    internal sealed class DBTableMap
    {
        /// <summary>
        /// Shared by every caller for the life of the process and guarded by locking on itself in
        /// For.
        /// </summary>
        private static readonly Dictionary<Type, DBTableMap> maps = new Dictionary<Type, DBTableMap>();

        private DBTableMap(Type type)
        {
            DBTableAttribute table = (DBTableAttribute)Attribute.GetCustomAttribute(type, typeof(DBTableAttribute), true);
            if (table == null)
            {
                throw new ArgumentException("DBTableMap - no table for type: " + type.FullName);
            }
            this.TableName = table.TableName;
            this.TypeColumn = table.TypeColumn;
            this.Columns = new List<KeyValuePair<string, PropertyInfo>>();

            // Base class columns come first; a property hidden by a subclass is taken once.
            List<Type> hierarchy = new List<Type>();
            // Inserting each class at the front gives base-first order, and object itself is left
            // out.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }
            HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Type t in hierarchy)
            {
                foreach (PropertyInfo property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    DBColumnAttribute column = (DBColumnAttribute)Attribute.GetCustomAttribute(property, typeof(DBColumnAttribute), true);
                    // Column names are compared ignoring case, and the first class to claim a name
                    // keeps it, so for a repeated name the base class's property is the one
                    // stored.
                    if (column != null && names.Add(column.ColumnName))
                    {
                        this.Columns.Add(new KeyValuePair<string, PropertyInfo>(column.ColumnName, property));
                    }
                }
            }
        }

        internal string TableName { get; private set; }

        internal string TypeColumn { get; private set; }

        internal List<KeyValuePair<string, PropertyInfo>> Columns { get; private set; }

        internal string FullTableName
        {
            get { return Common.DataConstants.QUERY_TABLE_PREFIX + "." + this.TableName; }
        }

        internal static DBTableMap For(Type type)
        {
            lock (maps)
            {
                DBTableMap map;
                if (!maps.TryGetValue(type, out map))
                {
                    // A class without a DBTable attribute throws here and is not cached, so each
                    // later call for it throws again.
                    map = new DBTableMap(type);
                    maps.Add(type, map);
                }
                return map;
            }
        }
    }
}
