// Stand-in for Microsoft SQL Server: runs the translated statements on the SQLite file and gives each
// result column the SQL Server type of the column it comes from (the type written in CREATE TABLE);
// computed columns get a type from their values. Guids are stored as lower-case text, datetimes as
// "yyyy-MM-dd HH:mm:ss.fff" text, bits as 0 and 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public enum SqlType { UniqueIdentifier, Bit, Int, BigInt, DateTime, Float, NVarChar, VarBinary }

    public sealed class ResultSet
    {
        public string[] Names;
        public SqlType[] Types;
        public List<object[]> Rows = new List<object[]>();
    }

    public sealed class StatementResult
    {
        /// <summary>Null when the statement returns no rows.</summary>
        public ResultSet Rows;
        public int RecordsAffected;
    }

    public sealed class Database
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// Some types have no entry here, such as decimal, numeric, money, time and datetimeoffset,
        /// and so does the INTEGER that SqlTranslator writes for identity columns. Columns of those
        /// types get no declared type and fall back to InferType.
        /// </summary>
        private static readonly Dictionary<string, SqlType> DeclaredTypes = new Dictionary<string, SqlType>(StringComparer.OrdinalIgnoreCase)
        {
            { "uniqueidentifier", SqlType.UniqueIdentifier },
            { "bit", SqlType.Bit },
            { "tinyint", SqlType.Int }, { "smallint", SqlType.Int }, { "int", SqlType.Int },
            { "bigint", SqlType.BigInt },
            { "datetime", SqlType.DateTime }, { "smalldatetime", SqlType.DateTime }, { "datetime2", SqlType.DateTime }, { "date", SqlType.DateTime },
            { "float", SqlType.Float }, { "real", SqlType.Float },
            { "nvarchar", SqlType.NVarChar }, { "varchar", SqlType.NVarChar }, { "nchar", SqlType.NVarChar }, { "char", SqlType.NVarChar },
            { "ntext", SqlType.NVarChar }, { "text", SqlType.NVarChar }, { "xml", SqlType.NVarChar }, { "sysname", SqlType.NVarChar },
            { "varbinary", SqlType.VarBinary }, { "binary", SqlType.VarBinary }, { "image", SqlType.VarBinary },
        };

        private readonly string connectionString;

        public Database(string path)
        {
            connectionString = new SqliteConnectionStringBuilder { DataSource = path, DefaultTimeout = 60, Pooling = false }.ToString();
            using (var connection = Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "PRAGMA journal_mode=WAL";
                command.ExecuteNonQuery();
            }
        }

        public SqliteConnection Open()
        {
            var connection = new SqliteConnection(connectionString);
            connection.Open();
            connection.CreateFunction<object, object, string>("PARSENAME", ParseName, true);
            // SQL Server's default collation ignores case beyond ASCII too (SQLite's NOCASE and
            // LIKE fold only A-Z).
            connection.CreateCollation("NOCASE", (a, b) => string.Compare(a, b, StringComparison.OrdinalIgnoreCase));
            connection.CreateFunction<string, string, bool?>("like", Like, true);
            return connection;
        }

        /// <summary>Runs a T-SQL script (batches separated by GO lines) on one connection.</summary>
        public void RunScript(string text)
        {
            using (var connection = Open())
            {
                var batch = new List<string>();
                foreach (var line in text.Split('\n').Append("GO"))
                {
                    if (!string.Equals(line.Trim(), "GO", StringComparison.OrdinalIgnoreCase))
                    {
                        batch.Add(line);
                        continue;
                    }
                    foreach (var statement in SqlTranslator.Translate(string.Join("\n", batch)).Where(s => s.Sql != null))
                    {
                        Run(connection, null, statement.Sql, new KeyValuePair<string, object>[0]);
                    }
                    batch.Clear();
                }
            }
        }

        public static StatementResult Run(SqliteConnection connection, SqliteTransaction transaction, string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Transaction = transaction;
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                }
                using (var reader = command.ExecuteReader())
                {
                    if (reader.FieldCount == 0)
                    {
                        return new StatementResult { RecordsAffected = reader.RecordsAffected };
                    }
                    var result = new ResultSet
                    {
                        Names = new string[reader.FieldCount],
                        Types = new SqlType[reader.FieldCount],
                    };
                    var declared = new SqlType?[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        result.Names[i] = reader.GetName(i);
                        SqlType type;
                        declared[i] = DeclaredTypes.TryGetValue(reader.GetDataTypeName(i), out type) ? type : (SqlType?)null;
                    }
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        result.Rows.Add(row);
                    }
                    for (int i = 0; i < result.Types.Length; i++)
                    {
                        result.Types[i] = declared[i] ?? InferType(result.Rows.Select(r => r[i]));
                        foreach (var row in result.Rows)
                        {
                            row[i] = ToClrValue(row[i], result.Types[i]);
                        }
                    }
                    return new StatementResult { Rows = result, RecordsAffected = result.Rows.Count };
                }
            }
        }

        /// <summary>Type of a computed column, from the SQLite values it holds.</summary>
        private static SqlType InferType(IEnumerable<object> values)
        {
            var present = values.Where(v => !(v is DBNull)).ToList();
            if (present.Count == 0 || present.Any(v => v is string)) return SqlType.NVarChar;
            if (present.Any(v => v is byte[])) return SqlType.VarBinary;
            if (present.Any(v => v is double)) return SqlType.Float;
            // SQL Server types a computed column by its expression, but here the values decide. A
            // COUNT_BIG holding small values comes back as Int, and a column with no rows or only
            // nulls comes back as NVarChar.
            return present.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? SqlType.Int : SqlType.BigInt;
        }

        /// <summary>A stored SQLite value as the .NET value of the column's SQL Server type, or null.</summary>
        private static object ToClrValue(object value, SqlType type)
        {
            if (value is DBNull) return null;
            var invariant = CultureInfo.InvariantCulture;
            switch (type)
            {
                case SqlType.UniqueIdentifier:
                    return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(Convert.ToString(value, invariant));
                case SqlType.Bit:
                    return value is string text ? (text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase)) : Convert.ToDouble(value, invariant) != 0;
                case SqlType.Int:
                    return Convert.ToInt32(value, invariant);
                case SqlType.BigInt:
                    return Convert.ToInt64(value, invariant);
                case SqlType.DateTime:
                    return DateTime.Parse(Convert.ToString(value, invariant), invariant);
                case SqlType.Float:
                    return Convert.ToDouble(value, invariant);
                case SqlType.VarBinary:
                    return value is byte[] ? value : System.Text.Encoding.UTF8.GetBytes(Convert.ToString(value, invariant));
                default:
                    return value is double number ? number.ToString("R", invariant) : Convert.ToString(value, invariant);
            }
        }

        /// <summary>value LIKE pattern, without regard to case: % is any run of characters, _ any one.</summary>
        private static bool? Like(string pattern, string value)
        {
            if (pattern == null || value == null)
            {
                return null;
            }
            var expression = new StringBuilder("^");
            foreach (char c in pattern)
            {
                // Only % and _ are wildcards here, so SQL Server's [abc] and [^abc] character sets
                // are matched as literal text.
                expression.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
            }
            expression.Append('$');
            return Regex.IsMatch(value, expression.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        }

        /// <summary>PARSENAME(name, part): part 1 is the last dot-separated part, 4 the first.</summary>
        private static string ParseName(object name, object part)
        {
            if (name == null || name is DBNull || part == null || part is DBNull)
            {
                return null;
            }
            // Every dot splits here, unlike SQL Server's PARSENAME, which keeps a dot inside a
            // bracketed or quoted part such as [a.b].
            var parts = Convert.ToString(name, CultureInfo.InvariantCulture).Split('.');
            int index = Convert.ToInt32(part, CultureInfo.InvariantCulture);
            if (parts.Length > 4 || index < 1 || index > parts.Length)
            {
                return null;
            }
            var value = parts[parts.Length - index];
            return value.Length == 0 ? null : value;
        }
    }
}
