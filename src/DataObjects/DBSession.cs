using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Reflection;
using System.Text;
using Common;
using LocksmithCore;

namespace DataObjects
{
    /// <summary>
    /// One conversation with the database: a connection opened on first use and kept until
    /// CloseSession, the saves and deletes of the data objects (each in one transaction), and the
    /// queries that return data objects. Objects read through a session keep it in their DB
    /// property and save through it; a closed session opens a new connection when used again.
    /// Threads that share a session take turns on its connection.
    /// </summary>
    public class DBSession
    {
        private readonly object sync = new object();
        private readonly string connectionString;
        private SqlConnection connection;
        private SqlTransaction transaction;

        /// <summary>
        /// A session on DataConstants.DBConnectionString.
        /// </summary>
        public DBSession()
        {
        }

        internal DBSession(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void CloseSession()
        {
            lock (this.sync)
            {
                if (this.connection != null && this.transaction == null)
                {
                    this.connection.Close();
                    this.connection = null;
                }
            }
        }

        #region queries returning data objects

        /// <summary>
        /// The first object of the type whose columns equal the values, given as column name and
        /// value pairs; null when there is none.
        /// </summary>
        public object Get(Type type, params object[] columnsAndValues)
        {
            IList list = this.GetList(type, columnsAndValues);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// The first object of the type whose column matches the value: by LIKE (with the value's
        /// % wildcards) when matchLike is set, else by equality; null when there is none.
        /// </summary>
        public object Get(Type type, string columnName, object value, bool matchLike)
        {
            if (!matchLike)
            {
                return this.Get(type, new object[] { columnName, value });
            }
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@value", value) };
            IList list = this.SelectObjects(type, columnName + " LIKE @value", parameters);
            return list.Count > 0 ? list[0] : null;
        }

        public object Get(Type type, Dictionary<string, object> criteria)
        {
            IList list = this.GetList(type, criteria);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// All objects of the type whose columns equal the values, as a List of that type.
        /// </summary>
        public IList GetList(Type type, params object[] columnsAndValues)
        {
            return this.GetList(type, ToCriteria(columnsAndValues));
        }

        public IList GetList(Type type, Dictionary<string, object> criteria)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string where = BuildWhere(criteria, " AND ", parameters);
            return this.SelectObjects(type, where, parameters);
        }

        /// <summary>
        /// Objects matching either of two column values.
        /// </summary>
        public IList GetListWithAnOR(Type type, string columnName1, object value1, string columnName2, object value2)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            Dictionary<string, object> criteria = new Dictionary<string, object>();
            criteria.Add(columnName1, value1);
            string where = BuildWhere(criteria, " AND ", parameters);
            criteria.Clear();
            criteria.Add(columnName2, value2);
            where = where + " OR " + BuildWhere(criteria, " AND ", parameters);
            return this.SelectObjects(type, where, parameters);
        }

        /// <summary>
        /// The number of rows of the type whose columns equal the values.
        /// </summary>
        public int GetCount(Type type, params object[] columnsAndValues)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            string where = BuildWhere(ToCriteria(columnsAndValues), " AND ", parameters);
            string sql = "SELECT COUNT(*) AS NumRecords FROM " + DBTableMap.For(type).FullTableName + (where.Length > 0 ? " WHERE " + where : string.Empty);
            return Convert.ToInt32(this.Select(sql, parameters)[0]["NumRecords"]);
        }

        /// <summary>
        /// The number of rows of the type in any state.
        /// </summary>
        public int GetCountOf(Type type)
        {
            return this.GetCount(type);
        }

        #endregion

        #region queries for devices, assessment logs and tasks

        /// <summary>
        /// The active devices that have a connection matching the given one in the way the mode
        /// says: same MAC address, same IP address, same IP address on a connection without a MAC
        /// address, or same host name.
        /// </summary>
        public IList GetDeviceListViaConnection(Connection connection, DeviceQueryMode mode)
        {
            string connections = DataConstants.QUERY_TABLE_PREFIX + ".DeviceToConnectionsTable";
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(CreateParameter("@active", State.Active, typeof(State)));
            string match;
            switch (mode)
            {
                case DeviceQueryMode.UseMacAddressOnly:
                    parameters.Add(CreateParameter("@mac", connection.MacAddress, typeof(string)));
                    match = "(MacAddress = @mac OR ID IN (SELECT KEY_ID FROM " + connections + " WHERE MacAddress = @mac))";
                    break;
                case DeviceQueryMode.UseIPAddressIfNoMacAddress:
                    parameters.Add(CreateParameter("@ip", connection.IPAddress, typeof(string)));
                    match = "ID IN (SELECT KEY_ID FROM " + connections + " WHERE IPAddress = @ip AND (MacAddress IS NULL OR MacAddress = ''))";
                    break;
                case DeviceQueryMode.UseHostName:
                    parameters.Add(CreateParameter("@host", connection.HostName, typeof(string)));
                    match = "(HostName = @host OR ID IN (SELECT KEY_ID FROM " + connections + " WHERE HostName = @host))";
                    break;
                default:
                    parameters.Add(CreateParameter("@ip", connection.IPAddress, typeof(string)));
                    match = "(IpAddress = @ip OR ID IN (SELECT KEY_ID FROM " + connections + " WHERE IPAddress = @ip))";
                    break;
            }
            return this.SelectObjects(typeof(Device), "State = @active AND " + match, parameters);
        }

        /// <summary>
        /// The assessment log of a device for one assessment; null when there is none.
        /// </summary>
        public DeviceAssessmentLog GetDeviceAssessmentLog(Guid deviceId, Guid uniqueAssessmentID, string ipAddress)
        {
            return (DeviceAssessmentLog)this.Get(typeof(DeviceAssessmentLog), "DeviceDBRef", deviceId, "AssessmentAndPolicyUniqueID", uniqueAssessmentID);
        }

        /// <summary>
        /// The assessment log of a device under a policy on a server; null when there is none.
        /// </summary>
        public DeviceAssessmentLog GetDeviceAssessmentLog(PolicyReference policyRef, DeviceReference deviceRef, ServerReference serverRef)
        {
            return (DeviceAssessmentLog)this.Get(typeof(DeviceAssessmentLog), "PolicyDBRef", policyRef.PolicyDBRef, "DeviceDBRef", deviceRef.DeviceDBRef, "ServerDBRef", serverRef.ServerDBRef);
        }

        /// <summary>
        /// An assessment log made under the policy; null when there is none.
        /// </summary>
        public DeviceAssessmentLog GetDeviceAssessmentLogForPolicy(Guid policyID)
        {
            return (DeviceAssessmentLog)this.Get(typeof(DeviceAssessmentLog), "PolicyDBRef", policyID);
        }

        /// <summary>
        /// Active pending tasks whose next run time has come.
        /// </summary>
        public IList GetListOfScheduledTasksWaitingToBeProcessed(DateTime now)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(CreateParameter("@active", State.Active, typeof(State)));
            parameters.Add(CreateParameter("@pending", TaskStatus.Pending, typeof(TaskStatus)));
            parameters.Add(CreateParameter("@now", now, typeof(DateTime)));
            return this.SelectObjects(typeof(ScheduledTask), "State = @active AND Status = @pending AND NextRunDate <= @now", parameters);
        }

        /// <summary>
        /// The active child tasks of a parent that are still waiting or running.
        /// </summary>
        public IList GetListOfChildernTasksNotDone(Guid parentID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(CreateParameter("@parent", parentID, typeof(Guid)));
            parameters.Add(CreateParameter("@active", State.Active, typeof(State)));
            parameters.Add(CreateParameter("@s0", TaskStatus.Pending, typeof(TaskStatus)));
            parameters.Add(CreateParameter("@s1", TaskStatus.TASK_WAITING, typeof(TaskStatus)));
            parameters.Add(CreateParameter("@s2", TaskStatus.Running, typeof(TaskStatus)));
            parameters.Add(CreateParameter("@s3", TaskStatus.Processing, typeof(TaskStatus)));
            return this.SelectObjects(typeof(ScheduledTask), "ParentID = @parent AND State = @active AND Status IN (@s0, @s1, @s2, @s3)", parameters);
        }

        /// <summary>
        /// The active tasks whose device filter names the group (isGroupID set) or the policy.
        /// </summary>
        public List<ScheduledTask> GetTasksWithGroupIDOrPolicyID(Guid id, bool isGroupID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(CreateParameter("@active", State.Active, typeof(State)));
            parameters.Add(CreateParameter("@id", id, typeof(Guid)));
            string where = "State = @active AND QFilterDevice_ref IN (SELECT ID FROM " + DBTableMap.For(typeof(QueryFilterDevice)).FullTableName
                + (isGroupID ? " WHERE GroupID = @id)" : " WHERE PolicyDBRef = @id)");
            return (List<ScheduledTask>)this.SelectObjects(typeof(ScheduledTask), where, parameters);
        }

        #endregion

        #region object reading and writing

        /// <summary>
        /// The object with the ID, or null when there is no such row.
        /// </summary>
        internal BaseDataObjects GetByID(Type type, Guid id)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(CreateParameter("@ID", id, typeof(Guid)));
            IList list = this.SelectObjects(type, "ID = @ID", parameters);
            return list.Count > 0 ? (BaseDataObjects)list[0] : null;
        }

        internal IList SelectObjects(Type type, string where, List<SqlParameter> parameters)
        {
            DBTableMap map = DBTableMap.For(type);
            string sql = "SELECT * FROM " + map.FullTableName + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where);
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (Dictionary<string, object> row in this.Select(sql, parameters))
            {
                list.Add(this.Materialize(type, row));
            }
            return list;
        }

        /// <summary>
        /// Builds the object of one row: the class named in the type column ("full name,
        /// assembly") when the table has one, the columns, the referenced objects and then the
        /// object's collections.
        /// </summary>
        internal BaseDataObjects Materialize(Type type, Dictionary<string, object> row)
        {
            DBTableMap map = DBTableMap.For(type);
            Type objectType = type;
            if (map.TypeColumn != null && row.ContainsKey(map.TypeColumn) && row[map.TypeColumn] is string)
            {
                Type stored = Type.GetType((string)row[map.TypeColumn], false);
                if (stored != null && type.IsAssignableFrom(stored))
                {
                    objectType = stored;
                }
            }

            BaseDataObjects o = (BaseDataObjects)Activator.CreateInstance(objectType, true);
            foreach (KeyValuePair<string, PropertyInfo> column in DBTableMap.For(objectType).Columns)
            {
                object value;
                if (!row.TryGetValue(column.Key, out value))
                {
                    continue;
                }
                Type propertyType = column.Value.PropertyType;
                if (typeof(BaseDataObjects).IsAssignableFrom(propertyType))
                {
                    value = value is Guid ? this.GetByID(propertyType, (Guid)value) : null;
                }
                else
                {
                    value = FromDB(value, propertyType);
                }
                column.Value.SetValue(o, value, null);
            }
            o.DB = this;
            o.LoadCollections(this);
            return o;
        }

        /// <summary>
        /// Saves the object, the objects it references and its collections in one transaction.
        /// </summary>
        internal void Save(BaseDataObjects o)
        {
            this.InTransaction(() => this.SaveObject(o));
        }

        internal void Delete(BaseDataObjects o)
        {
            this.InTransaction(() =>
            {
                o.DeleteCollections(this);
                this.Execute("DELETE FROM " + DBTableMap.For(o.GetType()).FullTableName + " WHERE ID = @ID", "@ID", o.ID);
            });
        }

        /// <summary>
        /// Writes one object's row. A new object (version 0) is inserted; a stored one is updated
        /// and its version raised. Objects that check versions throw ExceptionDatabaseStaleData
        /// when the stored version is not the one they were read with.
        /// </summary>
        internal void SaveObject(BaseDataObjects o)
        {
            DBTableMap map = DBTableMap.For(o.GetType());
            if (o.ID == Guid.Empty)
            {
                o.ID = Guid.NewGuid();
            }
            o.BeforeSave();

            List<SqlParameter> parameters = new List<SqlParameter>();
            List<string> columns = new List<string>();
            foreach (KeyValuePair<string, PropertyInfo> column in map.Columns)
            {
                if (column.Key == "ID" || column.Key == "DBVersion")
                {
                    continue;
                }
                object value = column.Value.GetValue(o, null);
                Type valueType = column.Value.PropertyType;
                if (typeof(BaseDataObjects).IsAssignableFrom(valueType))
                {
                    BaseDataObjects referenced = (BaseDataObjects)value;
                    if (referenced != null)
                    {
                        this.SaveObject(referenced);
                    }
                    value = referenced == null ? (object)null : referenced.ID;
                    valueType = typeof(Guid);
                }
                columns.Add(column.Key);
                parameters.Add(CreateParameter("@p" + parameters.Count, value, valueType));
            }
            if (map.TypeColumn != null)
            {
                columns.Add(map.TypeColumn);
                parameters.Add(CreateParameter("@p" + parameters.Count, o.GetType().FullName + ", " + o.GetType().Assembly.GetName().Name, typeof(string)));
            }

            long newVersion = o.DBVersion + 1;
            parameters.Add(CreateParameter("@ID", o.ID, typeof(Guid)));
            parameters.Add(CreateParameter("@newVersion", newVersion, typeof(long)));
            int rows = 0;
            if (o.DBVersion != 0)
            {
                parameters.Add(CreateParameter("@oldVersion", o.DBVersion, typeof(long)));
                StringBuilder update = new StringBuilder("UPDATE " + map.FullTableName + " SET DBVersion = @newVersion");
                for (int i = 0; i < columns.Count; i++)
                {
                    update.Append(", ").Append(columns[i]).Append(" = @p").Append(i);
                }
                update.Append(" WHERE ID = @ID");
                if (o.CheckVersionOnSave)
                {
                    update.Append(" AND DBVersion = @oldVersion");
                }
                rows = this.Execute(update.ToString(), parameters);
                if (rows == 0 && o.CheckVersionOnSave)
                {
                    throw new ExceptionDatabaseStaleData(o.GetType().Name + " " + o.ID + " was changed or removed since version " + o.DBVersion + " was read");
                }
            }
            if (rows == 0)
            {
                StringBuilder insert = new StringBuilder("INSERT INTO " + map.FullTableName + " (ID, DBVersion");
                StringBuilder values = new StringBuilder(" VALUES (@ID, @newVersion");
                for (int i = 0; i < columns.Count; i++)
                {
                    insert.Append(", ").Append(columns[i]);
                    values.Append(", @p").Append(i);
                }
                this.Execute(insert.Append(")").Append(values).Append(")").ToString(), parameters);
            }
            o.DBVersion = newVersion;
            o.SaveCollections(this);
        }

        /// <summary>
        /// Runs the action in a transaction, or inside the one already open on this session.
        /// </summary>
        internal void InTransaction(Action action)
        {
            lock (this.sync)
            {
                if (this.transaction != null)
                {
                    action();
                    return;
                }
                SqlConnection cn = this.OpenConnection();
                try
                {
                    this.transaction = cn.BeginTransaction();
                    action();
                    this.transaction.Commit();
                }
                catch (SqlException e)
                {
                    this.Rollback();
                    throw Translate(e);
                }
                catch (Exception)
                {
                    this.Rollback();
                    throw;
                }
                finally
                {
                    this.transaction = null;
                }
            }
        }

        private void Rollback()
        {
            try
            {
                if (this.transaction != null)
                {
                    this.transaction.Rollback();
                }
            }
            catch (Exception e)
            {
                LocksmithLog.DataLogger.Warn("DBSession - rollback failed: " + e.Message);
            }
        }

        #endregion

        #region statements

        /// <summary>
        /// Runs a statement; the parameters are given as name and value pairs.
        /// </summary>
        internal int Execute(string sql, params object[] namesAndValues)
        {
            return this.Execute(sql, ToParameters(namesAndValues));
        }

        internal int Execute(string sql, List<SqlParameter> parameters)
        {
            lock (this.sync)
            {
                return this.ExecuteLocked(sql, parameters);
            }
        }

        private int ExecuteLocked(string sql, List<SqlParameter> parameters)
        {
            try
            {
                using (SqlCommand command = this.CreateCommand(sql, parameters))
                {
                    int rows = command.ExecuteNonQuery();
                    command.Parameters.Clear();
                    return rows;
                }
            }
            catch (SqlException e)
            {
                throw Translate(e);
            }
        }

        internal List<Dictionary<string, object>> Select(string sql, params object[] namesAndValues)
        {
            return this.Select(sql, ToParameters(namesAndValues));
        }

        /// <summary>
        /// The rows of a query, each as column name (any case) and value. The reader is closed
        /// before the rows are returned, so the caller may query again on the same connection.
        /// </summary>
        internal List<Dictionary<string, object>> Select(string sql, List<SqlParameter> parameters)
        {
            lock (this.sync)
            {
                return this.SelectLocked(sql, parameters);
            }
        }

        private List<Dictionary<string, object>> SelectLocked(string sql, List<SqlParameter> parameters)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            try
            {
                using (SqlCommand command = this.CreateCommand(sql, parameters))
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[reader.GetName(i)] = reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                    reader.Close();
                    command.Parameters.Clear();
                }
            }
            catch (SqlException e)
            {
                throw Translate(e);
            }
            return rows;
        }

        private SqlCommand CreateCommand(string sql, List<SqlParameter> parameters)
        {
            SqlCommand command = new SqlCommand(sql, this.OpenConnection(), this.transaction);
            foreach (SqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private SqlConnection OpenConnection()
        {
            if (this.connection == null || this.connection.State != ConnectionState.Open)
            {
                try
                {
                    this.connection = new SqlConnection(this.connectionString ?? DataConstants.DBConnectionString);
                    this.connection.Open();
                }
                catch (Exception e)
                {
                    this.connection = null;
                    throw new ExceptionDatabaseConnection("DB connection error: " + e.Message, e);
                }
            }
            return this.connection;
        }

        /// <summary>
        /// Database-full errors become ExceptionDatabaseFull and lost connections
        /// ExceptionDatabaseConnection; other errors are passed on as they are.
        /// </summary>
        private static Exception Translate(SqlException e)
        {
            string message = e.Message;
            if (message.Contains("Could not allocate space") || message.Contains("filegroup is full") || message.Contains("insufficient disk space"))
            {
                return new ExceptionDatabaseFull(message, e);
            }
            if (message.Contains("error occurred while establishing a connection") || message.Contains("Cannot open database"))
            {
                return new ExceptionDatabaseConnection("DB connection error: " + message, e);
            }
            return e;
        }

        #endregion

        #region values and parameters

        private static Dictionary<string, object> ToCriteria(object[] columnsAndValues)
        {
            Dictionary<string, object> criteria = new Dictionary<string, object>();
            for (int i = 0; i + 1 < columnsAndValues.Length; i += 2)
            {
                criteria[(string)columnsAndValues[i]] = columnsAndValues[i + 1];
            }
            return criteria;
        }

        /// <summary>
        /// "column = @cN" for each criterion, joined by the conjunction; a null value gives
        /// "column IS NULL". Column names come from the code, values always go as parameters.
        /// </summary>
        internal static string BuildWhere(Dictionary<string, object> criteria, string conjunction, List<SqlParameter> parameters)
        {
            List<string> terms = new List<string>();
            foreach (KeyValuePair<string, object> criterion in criteria)
            {
                if (criterion.Value == null)
                {
                    terms.Add(criterion.Key + " IS NULL");
                    continue;
                }
                string name = "@c" + parameters.Count;
                parameters.Add(CreateParameter(name, criterion.Value, criterion.Value.GetType()));
                terms.Add(criterion.Key + " = " + name);
            }
            return string.Join(conjunction, terms);
        }

        private static List<SqlParameter> ToParameters(object[] namesAndValues)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                object value = namesAndValues[i + 1];
                parameters.Add(CreateParameter((string)namesAndValues[i], value, value == null ? typeof(string) : value.GetType()));
            }
            return parameters;
        }

        /// <summary>
        /// A parameter typed after the CLR type: enums and bytes go as int, DateTime values outside
        /// SQL Server's datetime range go as its smallest (below) or its largest value (above), so
        /// that date columns read into DataSets always hold a date.
        /// </summary>
        internal static SqlParameter CreateParameter(string name, object value, Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            SqlParameter parameter = new SqlParameter();
            parameter.ParameterName = name;
            if (t.IsEnum || t == typeof(int) || t == typeof(byte) || t == typeof(short))
            {
                parameter.SqlDbType = SqlDbType.Int;
                value = value == null ? null : (object)Convert.ToInt32(value);
            }
            else if (t == typeof(long))
            {
                parameter.SqlDbType = SqlDbType.BigInt;
            }
            else if (t == typeof(bool))
            {
                parameter.SqlDbType = SqlDbType.Bit;
            }
            else if (t == typeof(Guid))
            {
                parameter.SqlDbType = SqlDbType.UniqueIdentifier;
            }
            else if (t == typeof(DateTime))
            {
                parameter.SqlDbType = SqlDbType.DateTime;
                if (value != null)
                {
                    DateTime date = (DateTime)value;
                    if (date < SqlDateTime.MinValue.Value)
                    {
                        value = SqlDateTime.MinValue.Value;
                    }
                    else if (date > SqlDateTime.MaxValue.Value)
                    {
                        value = SqlDateTime.MaxValue.Value;
                    }
                }
            }
            else if (t == typeof(double) || t == typeof(float))
            {
                parameter.SqlDbType = SqlDbType.Float;
            }
            else if (t == typeof(byte[]))
            {
                parameter.SqlDbType = SqlDbType.VarBinary;
                parameter.Size = -1;
            }
            else
            {
                parameter.SqlDbType = SqlDbType.NVarChar;
                parameter.Size = -1;
                value = value == null ? null : value.ToString();
            }
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// A column value as the property type: null becomes the type's default (MinValue for
        /// dates), SQL Server's smallest and largest datetime become DateTime.MinValue and MaxValue.
        /// </summary>
        internal static object FromDB(object value, Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
            {
                if (t == typeof(DateTime))
                {
                    return DateTime.MinValue;
                }
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, Convert.ToInt32(value));
            }
            if (t == typeof(Guid))
            {
                return value is Guid ? value : new Guid(value.ToString());
            }
            if (t == typeof(DateTime))
            {
                DateTime date = Convert.ToDateTime(value);
                return date >= SqlDateTime.MaxValue.Value.AddSeconds(-1) ? DateTime.MaxValue : date <= SqlDateTime.MinValue.Value ? DateTime.MinValue : date;
            }
            if (t == typeof(string))
            {
                return value.ToString();
            }
            if (t == typeof(byte[]))
            {
                return (byte[])value;
            }
            return Convert.ChangeType(value, t);
        }

        #endregion
    }
}
