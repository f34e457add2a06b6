// Part of the SQL Server stand-in (see Program.cs): one client connection. The login opens the
// PostgreSQL database of the login's name with the login's user and password; each SQL batch and RPC
// then runs there (Translator), its result sets, row counts, output parameters and errors sent back
// as TDS tokens; the transactions the client begins, commits or rolls back are PostgreSQL's.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServer
{
    public class Session
    {
        private readonly TcpClient _client;
        private readonly string _pgHost;
        private readonly int _pgPort;
        private Tds _tds;
        private NpgsqlConnection _pg;
        private NpgsqlTransaction _tx;
        private string _user, _password, _database;
        private long _txId;

        public Session(TcpClient client, string pgHost, int pgPort)
        {
            _client = client;
            _pgHost = pgHost;
            _pgPort = pgPort;
        }

        public void Run()
        {
            try
            {
                _tds = new Tds(_client.GetStream());
                byte type, status;
                for (byte[] message; (message = _tds.ReadMessage(out type, out status)) != null; )
                {
                    var r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
                    // Only an open transaction is undone on a reset here, whereas SQL Server's
                    // reset also clears the rest of the session's state.
                    if ((status & 0x18) != 0 && _tx != null)
                        Rollback();     // the client resets a pooled connection
                    switch (type)
                    {
                        case Tds.PreLogin: PreLogin(); break;
                        case Tds.Login7: if (!Login(message)) return; break;
                        case Tds.SqlBatch: SkipHeaders(r); Batch(Encoding.Unicode.GetString(r.ReadBytes(message.Length))); break;
                        case Tds.Rpc: SkipHeaders(r); Rpc(r); break;
                        case Tds.TransactionManager: SkipHeaders(r); TransactionRequest(r); break;
                        // An attention gets only its acknowledging DONE here and nothing is
                        // cancelled, since each request has run to its end before the next message
                        // is read; SQL Server stops the running request.
                        case Tds.Attention: _tds.Done(0xFD, Tds.DoneAttn, 0, 0); break;
                        default: throw new NotSupportedException("TDS message type " + type);
                    }
                    _tds.Flush();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("session ended: " + ex);
            }
            finally
            {
                if (_pg != null) _pg.Dispose();
                _client.Close();
            }
        }

        private static void SkipHeaders(BinaryReader r)
        {
            int total = r.ReadInt32();
            r.ReadBytes(total - 4);
        }

        // ---- login ----

        private void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported: the client connects without encryption), INSTOPT, THREADID, MARS
            byte[][] data = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                _tds.W.Write((byte)i);
                _tds.W.Write((byte)(offset >> 8)); _tds.W.Write((byte)offset);
                _tds.W.Write((byte)0); _tds.W.Write((byte)data[i].Length);
                offset += data[i].Length;
            }
            _tds.W.Write((byte)0xFF);
            foreach (byte[] d in data) _tds.W.Write(d);
        }

        private bool Login(byte[] m)
        {
            uint version = BitConverter.ToUInt32(m, 4);
            int packetSize = BitConverter.ToInt32(m, 8);
            Func<int, string> field = at => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
            _user = field(40);
            byte[] pw = new byte[BitConverter.ToUInt16(m, 46) * 2];
            for (int i = 0, at = BitConverter.ToUInt16(m, 44); i < pw.Length; i++)
            {
                int b = m[at + i] ^ 0xA5;
                pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
            }
            _password = Encoding.Unicode.GetString(pw);
            _database = field(68);
            try
            {
                _pg = Open(_database);
                _database = _pg.Database;
            }
            catch (Exception ex)
            {
                Error(18456, 14, string.Format("Login failed for user '{0}'. {1}", _user, ex.Message));
                _tds.Done(0xFD, Tds.DoneError, 0, 0);
                _tds.Flush();
                return false;
            }
            _tds.EnvChange(1, _database, "master");
            _tds.EnvChange(7, TdsType.DefaultCollation, new byte[0]);
            _tds.LoginAck(version);
            if (packetSize >= 512)
            {
                _tds.EnvChange(4, packetSize.ToString(), _tds.PacketSize.ToString());
                _tds.PacketSize = packetSize;
            }
            _tds.Done(0xFD, 0, 0, 0);
            return true;
        }

        /// <summary>A connection of its own for each session (none kept in a pool past its session).</summary>
        private NpgsqlConnection Open(string database)
        {
            var cs = new NpgsqlConnectionStringBuilder { Host = _pgHost, Port = _pgPort, Username = _user, Password = _password, Database = database, Enlist = false, Pooling = false };
            var pg = new NpgsqlConnection(cs.ConnectionString);
            pg.Open();
            return pg;
        }

        // ---- requests ----

        private void Batch(string sql)
        {
            var backup = Translator.Backup(sql);
            if (backup != null)
                BackupDatabase(backup, new Dictionary<string, object>(), 0xFD);
            else
                Execute(Translator.Sql(sql, _database), CommandType.Text, new List<RpcParameter>(), 0xFD);
            _tds.Done(0xFD, 0, 0, 0);
        }

        private class RpcParameter
        {
            public string Name;
            public bool ByRef;
            public TdsType Type;
            public object Value;
        }

        private void Rpc(BinaryReader r)
        {
            ushort nameLength = r.ReadUInt16();
            string name = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
            r.ReadUInt16();     // option flags
            var parameters = new List<RpcParameter>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                var p = new RpcParameter { Name = Tds.ReadBVarChar(r) };
                p.ByRef = (r.ReadByte() & 0x01) != 0;
                p.Type = TdsType.Read(r);
                p.Value = p.Type.ReadValue(r);
                parameters.Add(p);
            }

            if (name == "#10" || name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                // sp_executesql: the statement, the parameters' declarations, then the parameters
                string sql = (string)parameters[0].Value;
                var args = parameters.Skip(2).ToList();
                var backup = Translator.Backup(sql);
                if (backup != null)
                    BackupDatabase(backup, args.ToDictionary(a => a.Name, a => a.Value, StringComparer.OrdinalIgnoreCase), 0xFF);
                else
                    Execute(Translator.Sql(sql, _database), CommandType.Text, args, 0xFF);
            }
            else if (name.StartsWith("#"))
            {
                Error(2812, 16, "Procedure " + name + " is not served by the SQL Server stand-in");
            }
            else
            {
                Execute(Translator.ProcedureName(name, _database), CommandType.StoredProcedure, parameters, 0xFF);
            }
            _tds.Done(0xFE, 0, 0, 0);
        }

        /// <summary>Runs a command on PostgreSQL and sends its result sets (each closed by a DONE of the given
        /// token), its row count and the values of its by-reference parameters; false after an error.</summary>
        private bool Execute(string sql, CommandType commandType, List<RpcParameter> parameters, byte doneToken)
        {
            using (var cmd = new NpgsqlCommand(sql, _pg, _tx) { CommandType = commandType, CommandTimeout = 0 })
            {
                foreach (var p in parameters)
                {
                    var np = new NpgsqlParameter { ParameterName = p.Name, NpgsqlDbType = p.Type.PgType, Value = p.Value ?? DBNull.Value };
                    if (p.ByRef) np.Direction = p.Value is DBNull ? ParameterDirection.Output : ParameterDirection.InputOutput;
                    cmd.Parameters.Add(np);
                }
                try
                {
                    bool resultSet = false;
                    using (var reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount == 0) continue;
                            resultSet = true;
                            var schema = reader.GetColumnSchema();
                            var names = new List<string>();
                            var types = new List<TdsType>();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                names.Add(reader.GetName(i));
                                types.Add(TdsType.ForColumn(Regex.Replace(reader.GetDataTypeName(i), @"\(.*?\)", string.Empty), schema[i].NumericPrecision ?? 0, schema[i].NumericScale ?? 0));
                            }
                            _tds.ColMetadata(names, types);
                            long rows = 0;
                            var values = new object[reader.FieldCount];
                            while (reader.Read())
                            {
                                for (int i = 0; i < values.Length; i++)
                                    values[i] = reader.IsDBNull(i) ? DBNull.Value : reader.GetProviderSpecificValue(i);
                                _tds.Row(types, values);
                                rows++;
                            }
                            _tds.Done(doneToken, Tds.DoneMore | Tds.DoneCount, Tds.CmdSelect, rows);
                        }
                        while (reader.NextResult());
                        if (!resultSet && reader.RecordsAffected >= 0)
                            _tds.Done(doneToken, Tds.DoneMore | Tds.DoneCount, 0, reader.RecordsAffected);
                    }
                    // The return status is always 0 here, whereas SQL Server sends the procedure's
                    // own RETURN value.
                    if (doneToken == 0xFF) _tds.ReturnStatus(0);
                    for (int i = 0; i < parameters.Count; i++)
                        if (parameters[i].ByRef)
                            _tds.ReturnValue((ushort)i, parameters[i].Name, parameters[i].Type, cmd.Parameters[i].Value);
                    return true;
                }
                catch (PostgresException ex)
                {
                    // Every PostgreSQL error goes out as number 50000, so client code that tests
                    // SqlException.Number for SQL Server's own error numbers finds no match.
                    Error(50000, 16, ex.SqlState + ": " + ex.MessageText + (ex.Detail != null ? " " + ex.Detail : string.Empty));
                    return false;
                }
                catch (NpgsqlException ex)
                {
                    Error(50000, 16, ex.Message);
                    return false;
                }
            }
        }

        private void Error(int number, byte severity, string text)
        {
            _tds.Message(true, number, 1, severity, text, "127.0.0.1", string.Empty);
            _tds.Done(0xFD, Tds.DoneError | Tds.DoneMore, 0, 0);
        }

        /// <summary>BACKUP DATABASE name TO DISK = file: a dump of the database (pg_dump) written to that file.</summary>
        private void BackupDatabase(Translator.BackupRequest backup, Dictionary<string, object> args, byte doneToken)
        {
            Func<string, string> value = s => s.StartsWith("@") ? Convert.ToString(args[s]) : s.Trim('\'', '[', ']', '"');
            string database = value(backup.Database), file = value(backup.File).Replace('\\', '/');
            var start = new ProcessStartInfo("pg_dump", string.Format("-h {0} -p {1} -U \"{2}\" -d \"{3}\" -f \"{4}\"", _pgHost, _pgPort, _user, database, file))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["PGPASSWORD"] = _password;
            using (var dump = Process.Start(start))
            {
                string errors = dump.StandardError.ReadToEnd();
                dump.WaitForExit();
                if (dump.ExitCode != 0)
                {
                    Error(3201, 16, string.Format("BACKUP DATABASE {0} failed: {1}", database, errors.Trim()));
                    return;
                }
            }
            _tds.Message(false, 3014, 1, 0, string.Format("BACKUP DATABASE successfully processed {0} to {1}.", database, file), "127.0.0.1", string.Empty);
            _tds.Done(doneToken, Tds.DoneMore, 0, 0);
        }

        // ---- transactions ----

        private void TransactionRequest(BinaryReader r)
        {
            ushort request = r.ReadUInt16();
            switch (request)
            {
                case 5:     // begin
                    Begin(r.ReadByte());
                    break;
                case 7:     // commit
                case 8:     // rollback
                    Tds.ReadBVarChar(r);
                    bool beginAgain = r.BaseStream.Position < r.BaseStream.Length && (r.ReadByte() & 0x01) != 0;
                    if (_tx != null)
                    {
                        byte[] id = BitConverter.GetBytes(_txId);
                        try
                        {
                            if (request == 7) _tx.Commit(); else _tx.Rollback();
                        }
                        catch (PostgresException ex)
                        {
                            Error(50000, 16, ex.SqlState + ": " + ex.MessageText);
                        }
                        _tx = null;
                        _tds.EnvChange(request == 7 ? (byte)9 : (byte)10, new byte[0], id);
                    }
                    if (beginAgain) Begin(r.ReadByte());
                    break;
                case 9:     // save point
                    _tx.Save(Tds.ReadBVarChar(r));
                    break;
                default:
                    Error(8501, 16, "Distributed transactions are not served by the SQL Server stand-in");
                    break;
            }
            _tds.Done(0xFD, 0, 0, 0);
        }

        private void Begin(byte isolation)
        {
            var level = isolation == 1 ? IsolationLevel.ReadUncommitted : isolation == 3 ? IsolationLevel.RepeatableRead
                : isolation == 4 ? IsolationLevel.Serializable : isolation == 5 ? IsolationLevel.Snapshot : IsolationLevel.ReadCommitted;
            _tx = _pg.BeginTransaction(level);
            _txId++;
            _tds.EnvChange(8, BitConverter.GetBytes(_txId), new byte[0]);
        }

        private void Rollback()
        {
            try { _tx.Rollback(); } catch (Exception) { }
            _tx = null;
        }
    }
}
