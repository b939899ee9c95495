using System;
using System.Collections.Generic;

namespace DataObjects
{
    /// <summary>
    /// The version of the database schema, kept in the one row of DBSchemaVersionTable. From
    /// version 5 on the data keys are kept encrypted with DPAPI.
    /// </summary>
    public class DBSchemaVersion
    {
        private DBSchemaVersion(int schemaVersion)
        {
            this.SchemaVersion = schemaVersion;
        }

        public int SchemaVersion { get; private set; }

        /// <summary>
        /// Reads the highest version recorded in the database; 0 when none is.
        /// </summary>
        public static DBSchemaVersion GetDBSchemaVersion(string connectionString, string tablePrefix)
        {
            DBSession session = new DBSession(connectionString);
            try
            {
                List<Dictionary<string, object>> rows = session.Select("SELECT MAX(SchemaVersion) AS SchemaVersion FROM " + tablePrefix + ".DBSchemaVersionTable");
                object version = rows.Count > 0 ? rows[0]["SchemaVersion"] : null;
                return new DBSchemaVersion(version == null || version is DBNull ? 0 : Convert.ToInt32(version));
            }
            finally
            {
                session.CloseSession();
            }
        }
    }
}
