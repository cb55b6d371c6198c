// Stand-in for the SQL Server that holds the DSM2 database, which no registry serves. It speaks
// just enough TDS 7.4 for System.Data.SqlClient without encryption (Encrypt=False): PRELOGIN,
// LOGIN7 (any login is accepted), SQL batches and RPC sp_executesql with nvarchar parameters.
// Each statement runs on an in-memory SQLite database, loaded from the scripts given at start,
// after the rewrites that the project's T-SQL needs: (NOLOCK) and the dbo. prefix are dropped,
// TOP n becomes LIMIT n. Result columns take their TDS type from the declared column type:
// int, bit, float/decimal/numeric/real (sent as float), datetime, anything else nvarchar(4000).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class TdsServer : IDisposable
    {
        /// <summary>
        /// Send always splits responses by this size, and the login reply announces it, whatever
        /// packet size the client asked for in LOGIN7; SQL Server adopts the size the client
        /// requests.
        /// </summary>
        private const int PacketSize = 4096;
        private const ushort SpExecuteSql = 10;

        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly SqliteConnection _database;
        private readonly TcpListener _listener;

        public TdsServer(int port, params string[] scriptPaths)
        {
            _database = new SqliteConnection("Data Source=:memory:");
            _database.Open();
            foreach (var path in scriptPaths)
            {
                using var command = _database.CreateCommand();
                command.CommandText = File.ReadAllText(path);
                command.ExecuteNonQuery();
            }

            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _ = AcceptClients();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Dispose()
        {
            _listener.Stop();
            _database.Dispose();
        }

        private async Task AcceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception ex) when (ex is ObjectDisposedException || ex is SocketException)
                {
                    return;
                }

                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    while (ReadMessage(stream, out var type, out var payload))
                    {
                        var response = new TokenWriter();
                        switch (type)
                        {
                            case 0x12:
                                WritePreLogin(response);
                                break;
                            case 0x10:
                                WriteLogin(response);
                                break;
                            case 0x01:
                                var headersLength = BitConverter.ToInt32(payload, 0);
                                Execute(response, Encoding.Unicode.GetString(payload, headersLength, payload.Length - headersLength), new Dictionary<string, object>(), false);
                                break;
                            case 0x03:
                                ExecuteRpc(response, payload);
                                break;
                            case 0x06:
                                response.Done(0xFD, 0x20, 0, 0);
                                break;
                            // Any other message type, transaction manager requests among them,
                            // closes the connection without a reply, where SQL Server would answer
                            // it.
                            default:
                                return;
                        }

                        Send(stream, response.ToArray());
                    }
                }
                catch (IOException)
                {
                    // the client went away
                }
            }
        }

        private static bool ReadMessage(Stream stream, out byte type, out byte[] payload)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            do
            {
                if (!ReadExactly(stream, header, 8))
                {
                    payload = null;
                    return false;
                }

                type = header[0];
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadExactly(stream, body, body.Length))
                {
                    payload = null;
                    return false;
                }

                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 0x01) == 0);

            payload = message.ToArray();
            return true;
        }

        private static bool ReadExactly(Stream stream, byte[] buffer, int count)
        {
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }

                read += n;
            }

            return true;
        }

        /// <summary>
        /// Sends a tabular result message, split into packets of the negotiated size.
        /// </summary>
        private static void Send(Stream stream, byte[] message)
        {
            byte packetId = 1;
            var offset = 0;
            do
            {
                var length = Math.Min(PacketSize - 8, message.Length - offset);
                var last = offset + length == message.Length;
                var total = length + 8;
                stream.Write(new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)(total >> 8), (byte)total, 0, 0, packetId++, 0 }, 0, 8);
                stream.Write(message, offset, length);
                offset += length;
            }
            while (offset < message.Length);

            stream.Flush();
        }

        /// <summary>
        /// Version 16.0, encryption not supported, no instance, no MARS.
        /// </summary>
        private static void WritePreLogin(TokenWriter response)
        {
            response.Bytes(
                0x00, 0, 26, 0, 6,
                0x01, 0, 32, 0, 1,
                0x02, 0, 33, 0, 1,
                0x03, 0, 34, 0, 4,
                0x04, 0, 38, 0, 1,
                0xFF,
                16, 0, 0x03, 0xE8, 0, 0,
                0x02,
                0x00,
                0, 0, 0, 0,
                0x00);
        }

        private static void WriteLogin(TokenWriter response)
        {
            response.Bytes(0xE3);
            response.UInt16(8);
            response.Bytes(7, 5);
            response.Bytes(Collation);
            response.Bytes(0);

            response.Bytes(0xE3);
            response.UInt16(1 + 9 + 9);
            response.Bytes(4);
            response.BVarChar("4096");
            response.BVarChar("4096");

            const string serverName = "SQL Server stand-in";
            response.Bytes(0xAD);
            response.UInt16((ushort)(1 + 4 + 1 + serverName.Length * 2 + 4));
            response.Bytes(1, 0x74, 0x00, 0x00, 0x04);
            response.BVarChar(serverName);
            response.Bytes(16, 0, 0x03, 0xE8);
            response.Done(0xFD, 0, 0, 0);
        }

        /// <summary>
        /// Runs sp_executesql: the statement, its parameter declarations, then the named values.
        /// </summary>
        private void ExecuteRpc(TokenWriter response, byte[] payload)
        {
            var reader = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
            reader.BaseStream.Position = reader.ReadInt32();
            var nameLength = reader.ReadUInt16();
            var procedure = nameLength == 0xFFFF ? reader.ReadUInt16().ToString(CultureInfo.InvariantCulture) : new string(reader.ReadChars(nameLength));
            reader.ReadUInt16();
            var values = new List<KeyValuePair<string, object>>();
            while (reader.BaseStream.Position < payload.Length)
            {
                var name = new string(reader.ReadChars(reader.ReadByte()));
                reader.ReadByte();
                var type = reader.ReadByte();
                if (type != 0xE7)
                {
                    response.Error($"Parameter {name} of type 0x{type:X2} is not supported, only nvarchar");
                    response.Done(0xFE, 0x02, 0, 0);
                    return;
                }

                values.Add(new KeyValuePair<string, object>(name, ReadNVarChar(reader)));
            }

            if (procedure != SpExecuteSql.ToString(CultureInfo.InvariantCulture) && procedure != "sp_executesql" || values.Count == 0)
            {
                response.Error($"Procedure {procedure} is not supported, only sp_executesql");
                response.Done(0xFE, 0x02, 0, 0);
                return;
            }

            var parameters = new Dictionary<string, object>();
            for (var i = 2; i < values.Count; i++)
            {
                parameters[values[i].Key] = values[i].Value;
            }

            if (Execute(response, (string)values[0].Value, parameters, true))
            {
                response.Bytes(0x79);
                response.Int32(0);
                response.Done(0xFE, 0, 0, 0);
            }
        }

        private static string ReadNVarChar(BinaryReader reader)
        {
            var maxLength = reader.ReadUInt16();
            reader.ReadBytes(5);
            if (maxLength != 0xFFFF)
            {
                var length = reader.ReadUInt16();
                return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
            }

            if (reader.ReadUInt64() == ulong.MaxValue)
            {
                return null;
            }

            var text = new MemoryStream();
            for (var chunk = reader.ReadUInt32(); chunk != 0; chunk = reader.ReadUInt32())
            {
                text.Write(reader.ReadBytes((int)chunk));
            }

            return Encoding.Unicode.GetString(text.ToArray());
        }

        /// <summary>
        /// Runs the statements on SQLite and writes each result; false after an error.
        /// </summary>
        private bool Execute(TokenWriter response, string sql, Dictionary<string, object> parameters, bool inProcedure)
        {
            lock (_database)
            {
                try
                {
                    using var command = _database.CreateCommand();
                    command.CommandText = Rewrite(sql);
                    foreach (var parameter in parameters)
                    {
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                    }

                    using var reader = command.ExecuteReader();
                    do
                    {
                        var types = new char[reader.FieldCount];
                        if (types.Length > 0)
                        {
                            response.Bytes(0x81);
                            response.UInt16((ushort)types.Length);
                            for (var i = 0; i < types.Length; i++)
                            {
                                types[i] = WriteColumn(response, reader.GetDataTypeName(i), reader.GetName(i));
                            }
                        }

                        long rows = 0;
                        while (reader.Read())
                        {
                            rows++;
                            response.Bytes(0xD1);
                            for (var i = 0; i < types.Length; i++)
                            {
                                WriteValue(response, types[i], reader, i);
                            }
                        }

                        response.Done(inProcedure ? (byte)0xFF : (byte)0xFD, (ushort)(0x10 | (inProcedure ? 0x01 : 0x00)), 0xC1, types.Length > 0 ? rows : Math.Max(reader.RecordsAffected, 0));
                    }
                    while (reader.NextResult());

                    return true;
                }
                catch (SqliteException ex)
                {
                    response.Error(ex.Message);
                    response.Done(inProcedure ? (byte)0xFE : (byte)0xFD, 0x02, 0, 0);
                    return false;
                }
            }
        }

        private static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\(\s*NOLOCK\s*\)", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bdbo\.", string.Empty, RegexOptions.IgnoreCase).TrimEnd(' ', '\t', '\r', '\n', ';');
            var top = Regex.Match(sql, @"\bSELECT\s+TOP\s+(\d+)", RegexOptions.IgnoreCase);
            return top.Success
                ? sql.Remove(top.Index, top.Length).Insert(top.Index, "SELECT") + " LIMIT " + top.Groups[1].Value
                : sql;
        }

        /// <summary>
        /// Writes one column's metadata; gives its kind: i(nt), b(it), f(loat), d(atetime), n(varchar).
        /// </summary>
        private static char WriteColumn(TokenWriter response, string declaredType, string name)
        {
            var type = (declaredType ?? string.Empty).ToUpperInvariant();
            // The INT test comes first, so BIGINT and SMALLINT also go out as 4-byte int, and any
            // type containing DATE goes out as 8-byte datetime; SQL Server sends bigint, date and
            // datetime2 as their own types.
            var kind = type.Contains("INT") ? 'i'
                : type.Contains("BIT") ? 'b'
                : type.Contains("FLOAT") || type.Contains("DECIMAL") || type.Contains("NUMERIC") || type.Contains("REAL") ? 'f'
                : type.Contains("DATE") ? 'd'
                : 'n';
            response.Int32(0);
            response.UInt16(0x0001);
            switch (kind)
            {
                case 'i':
                    response.Bytes(0x26, 4);
                    break;
                case 'b':
                    response.Bytes(0x68, 1);
                    break;
                case 'f':
                    response.Bytes(0x6D, 8);
                    break;
                case 'd':
                    response.Bytes(0x6F, 8);
                    break;
                default:
                    response.Bytes(0xE7);
                    response.UInt16(8000);
                    response.Bytes(Collation);
                    break;
            }

            response.BVarChar(name);
            return kind;
        }

        private static void WriteValue(TokenWriter response, char kind, SqliteDataReader reader, int ordinal)
        {
            if (reader.IsDBNull(ordinal))
            {
                if (kind == 'n')
                {
                    response.UInt16(0xFFFF);
                }
                else
                {
                    response.Bytes(0);
                }

                return;
            }

            switch (kind)
            {
                case 'i':
                    response.Bytes(4);
                    response.Int32(reader.GetInt32(ordinal));
                    break;
                case 'b':
                    response.Bytes(1, (byte)(reader.GetInt64(ordinal) != 0 ? 1 : 0));
                    break;
                case 'f':
                    response.Bytes(8);
                    response.Bytes(BitConverter.GetBytes(reader.GetDouble(ordinal)));
                    break;
                case 'd':
                    var value = reader.GetDateTime(ordinal);
                    response.Bytes(8);
                    response.Int32((value.Date - new DateTime(1900, 1, 1)).Days);
                    response.Int32((int)(value.TimeOfDay.Ticks * 300 / TimeSpan.TicksPerSecond));
                    break;
                default:
                    var text = Convert.ToString(reader.GetValue(ordinal), CultureInfo.InvariantCulture);
                    var bytes = Encoding.Unicode.GetBytes(text.Length > 4000 ? text.Substring(0, 4000) : text);
                    response.UInt16((ushort)bytes.Length);
                    response.Bytes(bytes);
                    break;
            }
        }

        private sealed class TokenWriter
        {
            private readonly MemoryStream _buffer = new MemoryStream();

            public void Bytes(params byte[] bytes) => _buffer.Write(bytes, 0, bytes.Length);

            public void UInt16(ushort value) => Bytes(BitConverter.GetBytes(value));

            public void Int32(int value) => Bytes(BitConverter.GetBytes(value));

            public void BVarChar(string text)
            {
                Bytes((byte)text.Length);
                Bytes(Encoding.Unicode.GetBytes(text));
            }

            public void Done(byte token, ushort status, ushort command, long rows)
            {
                Bytes(token);
                UInt16(status);
                UInt16(command);
                Bytes(BitConverter.GetBytes(rows));
            }

            /// <summary>
            /// An ERROR token of severity 16, which the client raises as a SqlException.
            /// </summary>
            public void Error(string message)
            {
                const string server = "SqlServerStandIn";
                Bytes(0xAA);
                UInt16((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
                Int32(50000);
                Bytes(1, 16);
                UInt16((ushort)message.Length);
                Bytes(Encoding.Unicode.GetBytes(message));
                BVarChar(server);
                BVarChar(string.Empty);
                Int32(1);
            }

            public byte[] ToArray() => _buffer.ToArray();
        }
    }
}
