// Stand-in for Microsoft SQL Server: one client connection. It reads the TDS requests that
// System.Data.SqlClient sends (prelogin without encryption, login, SQL batch, RPC sp_executesql with
// typed parameters, transaction manager requests, attention) and answers them from the SQLite file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class TdsSession
    {
        private const byte SqlBatch = 1;
        private const byte Rpc = 3;
        private const byte Attention = 6;
        private const byte TransactionManager = 14;
        private const byte Login7 = 16;
        private const byte Prelogin = 18;
        private const ushort ExecuteSqlProcId = 10;

        private readonly Stream stream;
        private readonly Database database;
        private SqliteConnection connection;
        private SqliteTransaction transaction;
        private long transactionId;
        private int packetSize = 4096;

        public TdsSession(Stream stream, Database database)
        {
            this.stream = stream;
            this.database = database;
        }

        public void Run()
        {
            try
            {
                connection = database.Open();
                byte type;
                byte status;
                byte[] message;
                while ((message = ReadMessage(out type, out status)) != null)
                {
                    // Status 0x08: the client reuses a pooled connection and asks for a reset.
                    if ((status & 0x08) != 0)
                    {
                        // Only an open transaction is rolled back here. SQL Server's reset on a
                        // pooled connection also clears other session state, such as temporary
                        // tables and SET options.
                        EndTransaction(false);
                    }
                    var reply = new TdsWriter();
                    switch (type)
                    {
                        case Prelogin: PreloginReply(reply); break;
                        case Login7: Login(new Reader(message), reply); break;
                        case SqlBatch: Batch(new Reader(message), reply); break;
                        case Rpc: RemoteProcedureCall(new Reader(message), reply); break;
                        case TransactionManager: TransactionRequest(new Reader(message), reply); break;
                        case Attention: reply.DoneToken(TdsWriter.Done, TdsWriter.DoneAttention, 0, 0); break;
                        default:
                            reply.Error(50000, "Unsupported request type " + type);
                            reply.DoneToken(TdsWriter.Done, TdsWriter.DoneError, 0, 0);
                            break;
                    }
                    reply.Send(stream, packetSize);
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                EndTransaction(false);
                connection?.Dispose();
                stream.Dispose();
            }
        }

        /// <summary>Reads packets up to the one marked end of message; null when the client has gone.</summary>
        private byte[] ReadMessage(out byte type, out byte status)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            status = 0;
            do
            {
                if (!ReadExactly(header))
                {
                    return null;
                }
                type = header[0];
                status |= header[1];
                var payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(payload))
                {
                    return null;
                }
                message.Write(payload, 0, payload.Length);
            }
            while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private bool ReadExactly(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>Options VERSION, ENCRYPTION (not supported), INSTOPT and MARS (off).</summary>
        private static void PreloginReply(TdsWriter reply)
        {
            var data = new byte[][] { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            var options = new byte[] { 0, 1, 2, 4 };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.Byte(options[i]);
                reply.Byte((byte)(offset >> 8));
                reply.Byte((byte)offset);
                reply.Byte(0);
                reply.Byte((byte)data[i].Length);
                offset += data[i].Length;
            }
            reply.Byte(0xFF);
            foreach (var bytes in data)
            {
                reply.Bytes(bytes);
            }
        }

        /// <summary>
        /// Any login is accepted without checking the user name, password or whether the database
        /// exists. SQL Server authenticates the login and refuses a failed one with an error.
        /// </summary>
        private void Login(Reader login, TdsWriter reply)
        {
            login.Position = 4;
            uint tdsVersion = login.UInt();
            packetSize = (int)login.UInt();
            login.Position = 68;
            int databaseOffset = login.UShort();
            int databaseLength = login.UShort();
            login.Position = databaseOffset;
            string databaseName = databaseLength > 0 ? login.Unicode(databaseLength) : "master";

            reply.EnvChange(1, databaseName, "master");
            reply.EnvChange(7, TdsWriter.Collation, new byte[0]);
            reply.LoginAck(tdsVersion);
            reply.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
            reply.DoneToken(TdsWriter.Done, 0, 0, 0);
        }

        private void Batch(Reader request, TdsWriter reply)
        {
            request.SkipAllHeaders();
            string sql = request.Unicode((request.Length - request.Position) / 2);
            Execute(sql, new List<KeyValuePair<string, object>>(), reply, false);
        }

        /// <summary>sp_executesql: @stmt, @params (the declarations, not needed here), then the values.</summary>
        private void RemoteProcedureCall(Reader request, TdsWriter reply)
        {
            request.SkipAllHeaders();
            int nameLength = request.UShort();
            string name = nameLength == 0xFFFF ? null : request.Unicode(nameLength);
            ushort procId = nameLength == 0xFFFF ? request.UShort() : (ushort)0;
            request.UShort();

            if (name != null && name.EndsWith("sp_reset_connection", StringComparison.OrdinalIgnoreCase))
            {
                EndTransaction(false);
                reply.ReturnStatus(0);
                reply.DoneToken(TdsWriter.DoneProc, 0, 0, 0);
                return;
            }
            // Apart from sp_reset_connection, sp_executesql is the only procedure this stub runs.
            // Every other name or procedure id gets error 2812, whereas SQL Server runs its other
            // system procedures and user procedures.
            if (procId != ExecuteSqlProcId && (name == null || !name.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase)))
            {
                reply.Error(2812, "Could not find stored procedure '" + (name ?? procId.ToString(CultureInfo.InvariantCulture)) + "'.");
                reply.DoneToken(TdsWriter.DoneProc, TdsWriter.DoneError, 0, 0);
                return;
            }

            var parameters = new List<KeyValuePair<string, object>>();
            try
            {
                while (request.Position < request.Length && request.Peek() < 0x80)
                {
                    string parameterName = request.Unicode(request.Byte());
                    // The status flags are skipped, so output parameters are treated as plain
                    // inputs and no RETURNVALUE tokens are sent back. SQL Server returns the
                    // values of output parameters.
                    request.Byte();
                    parameters.Add(new KeyValuePair<string, object>(parameterName.ToLowerInvariant(), request.ParameterValue()));
                }
            }
            catch (InvalidOperationException e)
            {
                reply.Error(50000, e.Message);
                reply.DoneToken(TdsWriter.DoneProc, TdsWriter.DoneError, 0, 0);
                return;
            }
            string sql = parameters.Count > 0 ? (string)parameters[0].Value : "";
            Execute(sql, parameters.Skip(2).ToList(), reply, true);
        }

        /// <summary>
        /// Runs each statement of the batch. A result set is COLMETADATA, ROWs and a DONE with the
        /// row count; an INSERT, UPDATE or DELETE gives a DONE with the rows it changed. The first
        /// error ends the batch with an ERROR token.
        /// </summary>
        private void Execute(string sql, List<KeyValuePair<string, object>> parameters, TdsWriter reply, bool inProcedure)
        {
            byte doneToken = inProcedure ? TdsWriter.DoneInProc : TdsWriter.Done;
            try
            {
                var statements = SqlTranslator.Translate(sql);
                for (int i = 0; i < statements.Count; i++)
                {
                    ushort more = (ushort)(inProcedure || i < statements.Count - 1 ? TdsWriter.DoneMore : 0);
                    if (statements[i].Sql == null)
                    {
                        reply.DoneToken(doneToken, more, 0, 0);
                        continue;
                    }
                    var result = Database.Run(connection, transaction, statements[i].Sql, parameters);
                    if (result.Rows != null)
                    {
                        reply.ColumnMetadata(result.Rows);
                        foreach (var row in result.Rows.Rows)
                        {
                            reply.Row(result.Rows, row);
                        }
                        reply.DoneToken(doneToken, (ushort)(more | TdsWriter.DoneCount), 0xC1, result.RecordsAffected);
                    }
                    else
                    {
                        int command = Array.IndexOf(new[] { "INSERT", "DELETE", "UPDATE" }, statements[i].Verb);
                        reply.DoneToken(doneToken, (ushort)(command >= 0 ? more | TdsWriter.DoneCount : more),
                            (ushort)(command >= 0 ? 0xC3 + command : 0), command >= 0 ? result.RecordsAffected : 0);
                    }
                }
                if (inProcedure)
                {
                    reply.ReturnStatus(0);
                    reply.DoneToken(TdsWriter.DoneProc, 0, 0, 0);
                }
                else if (statements.Count == 0)
                {
                    reply.DoneToken(TdsWriter.Done, 0, 0, 0);
                }
            }
            catch (Exception e)
            {
                var sqlite = e as SqliteException;
                if (sqlite != null && sqlite.SqliteErrorCode == 13)
                {
                    reply.Error(1105, "Could not allocate space for object in database because the 'PRIMARY' filegroup is full.");
                }
                else
                {
                    // Every error except a full SQLite file is reported as number 50000 with
                    // SQLite's own message. SQL Server uses specific numbers, such as 2627 for a
                    // duplicate key.
                    reply.Error(50000, e.Message);
                }
                reply.DoneToken(inProcedure ? TdsWriter.DoneProc : TdsWriter.Done, TdsWriter.DoneError, 0, 0);
            }
        }

        /// <summary>Begin (5), commit (7) and rollback (8) of a local transaction.</summary>
        private void TransactionRequest(Reader request, TdsWriter reply)
        {
            request.SkipAllHeaders();
            int requestType = request.UShort();
            var descriptor = BitConverter.GetBytes(transactionId);
            if (requestType == 5 && transaction == null)
            {
                transaction = connection.BeginTransaction();
                descriptor = BitConverter.GetBytes(++transactionId);
                reply.EnvChange(8, descriptor, new byte[0]);
            }
            else if ((requestType == 7 || requestType == 8) && transaction != null)
            {
                EndTransaction(requestType == 7);
                reply.EnvChange((byte)(requestType == 7 ? 9 : 10), new byte[0], descriptor);
            }
            else
            {
                reply.Error(50000, "Unsupported transaction request " + requestType);
                reply.DoneToken(TdsWriter.Done, TdsWriter.DoneError, 0, 0);
                return;
            }
            reply.DoneToken(TdsWriter.Done, 0, 0, 0);
        }

        private void EndTransaction(bool commit)
        {
            if (transaction == null)
            {
                return;
            }
            if (commit)
            {
                transaction.Commit();
            }
            else
            {
                transaction.Rollback();
            }
            transaction.Dispose();
            transaction = null;
        }

        /// <summary>Reads the little-endian fields of a request.</summary>
        private sealed class Reader
        {
            private readonly byte[] data;
            public int Position;

            public Reader(byte[] data)
            {
                this.data = data;
            }

            public int Length
            {
                get { return data.Length; }
            }

            public byte Peek()
            {
                return data[Position];
            }

            public byte Byte()
            {
                return data[Position++];
            }

            public byte[] Bytes(int count)
            {
                var bytes = new byte[count];
                Array.Copy(data, Position, bytes, 0, count);
                Position += count;
                return bytes;
            }

            public ushort UShort()
            {
                Position += 2;
                return BitConverter.ToUInt16(data, Position - 2);
            }

            public uint UInt()
            {
                Position += 4;
                return BitConverter.ToUInt32(data, Position - 4);
            }

            public string Unicode(int characters)
            {
                return Encoding.Unicode.GetString(Bytes(characters * 2));
            }

            /// <summary>ALL_HEADERS (transaction descriptor and the like) come first in TDS 7.2 and later.</summary>
            public void SkipAllHeaders()
            {
                Position += (int)BitConverter.ToUInt32(data, Position);
            }

            /// <summary>
            /// TYPE_INFO and value of one RPC parameter, as the value SQLite stores: Guids as
            /// lower-case text, datetimes as text, bits and integers as integers, null as null.
            /// </summary>
            public object ParameterValue()
            {
                byte type = Byte();
                switch (type)
                {
                    case 0x24: // uniqueidentifier
                    {
                        Byte();
                        int length = Byte();
                        return length == 0 ? null : new Guid(Bytes(16)).ToString();
                    }
                    case 0x68: // bit
                    {
                        Byte();
                        int length = Byte();
                        return length == 0 ? null : (object)(Byte() != 0 ? 1L : 0L);
                    }
                    case 0x26: // tinyint, smallint, int, bigint
                    {
                        Byte();
                        int length = Byte();
                        var bytes = Bytes(length);
                        switch (length)
                        {
                            case 0: return null;
                            case 1: return (long)bytes[0];
                            case 2: return (long)BitConverter.ToInt16(bytes, 0);
                            case 4: return (long)BitConverter.ToInt32(bytes, 0);
                            default: return BitConverter.ToInt64(bytes, 0);
                        }
                    }
                    case 0x6D: // float, real
                    {
                        Byte();
                        int length = Byte();
                        var bytes = Bytes(length);
                        return length == 0 ? null : (object)(length == 4 ? BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0));
                    }
                    case 0x6F: // datetime, smalldatetime
                    {
                        Byte();
                        int length = Byte();
                        var bytes = Bytes(length);
                        if (length == 0)
                        {
                            return null;
                        }
                        var value = length == 4
                            ? TdsWriter.ReadDateTime(BitConverter.ToUInt16(bytes, 0), 0).AddMinutes(BitConverter.ToUInt16(bytes, 2))
                            : TdsWriter.ReadDateTime(BitConverter.ToInt32(bytes, 0), BitConverter.ToUInt32(bytes, 4));
                        return value.ToString(Database.DateFormat, CultureInfo.InvariantCulture);
                    }
                    case 0xE7: // nvarchar
                    case 0xEF: // nchar
                    case 0xA7: // varchar
                    case 0xAF: // char
                    case 0xA5: // varbinary
                    case 0xAD: // binary
                    {
                        int maxLength = UShort();
                        if (type != 0xA5 && type != 0xAD)
                        {
                            // The five collation bytes are skipped, so char, varchar and text are
                            // always decoded as code page 1252. SQL Server uses the code page of
                            // the collation that was sent.
                            Bytes(5);
                        }
                        byte[] bytes;
                        if (maxLength == 0xFFFF)
                        {
                            bytes = Plp();
                        }
                        else
                        {
                            int length = UShort();
                            bytes = length == 0xFFFF ? null : Bytes(length);
                        }
                        return Decode(type, bytes);
                    }
                    case 0x63: // ntext
                    case 0x23: // text
                    case 0x22: // image
                    {
                        UInt();
                        if (type != 0x22)
                        {
                            Bytes(5);
                        }
                        int length = (int)UInt();
                        return Decode(type, length == -1 ? null : Bytes(length));
                    }
                    // Types not listed above, such as decimal, money, date and datetime2, end the
                    // call with an error. SQL Server accepts them as parameters.
                    default:
                        throw new InvalidOperationException("Unsupported parameter type 0x" + type.ToString("X2", CultureInfo.InvariantCulture));
                }
            }

            private static object Decode(byte type, byte[] bytes)
            {
                if (bytes == null)
                {
                    return null;
                }
                switch (type)
                {
                    case 0xE7:
                    case 0xEF:
                    case 0x63:
                        return Encoding.Unicode.GetString(bytes);
                    case 0xA7:
                    case 0xAF:
                    case 0x23:
                        return Encoding.GetEncoding(1252).GetString(bytes);
                    default:
                        return bytes;
                }
            }

            /// <summary>A (max) value: total length, then chunks up to a zero-length one.</summary>
            private byte[] Plp()
            {
                Position += 8;
                if (BitConverter.ToInt64(data, Position - 8) == -1)
                {
                    return null;
                }
                var value = new MemoryStream();
                int chunk;
                while ((chunk = (int)UInt()) != 0)
                {
                    value.Write(data, Position, chunk);
                    Position += chunk;
                }
                return value.ToArray();
            }
        }
    }
}
