// Stand-in for Microsoft SQL Server (which can't be had here): a small TDS 7.4 server on 127.0.0.1
// that SqlClient talks to unchanged. No TLS, no authentication check. A SQL batch whose text is a
// procedure name and an RPC call by name both run that procedure from SqlDatabase's dispatch table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Midebex.Stubs.SqlServer
{
    public class TdsServer : IDisposable
    {
        private static readonly Encoding VarCharEncoding = Encoding.GetEncoding(1252);
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, flags 0xD0, sort id 52 (code page 1252).
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly SqlDatabase _database;
        private readonly TcpListener _listener;
        private Thread _acceptThread;

        public TdsServer(SqlDatabase database, int port)
        {
            _database = database;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            _acceptThread = new Thread(AcceptLoop) { IsBackground = true };
            _acceptThread.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            int packetSize = 4096;
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    byte[] message;
                    while (ReadMessage(stream, out type, out message))
                    {
                        TdsWriter reply = new TdsWriter();
                        switch (type)
                        {
                            case 0x12: // PRELOGIN
                                WritePreLogin(reply);
                                break;
                            case 0x10: // LOGIN7
                                packetSize = BitConverter.ToInt32(message, 8);
                                WriteLogin(reply, packetSize);
                                break;
                            case 0x01: // SQL batch: ALL_HEADERS, then the text
                                int headers = BitConverter.ToInt32(message, 0);
                                string text = Encoding.Unicode.GetString(message, headers, message.Length - headers);
                                Run(reply, ParseBatch(text), false);
                                break;
                            case 0x03: // RPC
                                Run(reply, ParseRpc(message), true);
                                break;
                            case 0x06: // attention
                                // A request is always answered in full before the next message is
                                // read, so an attention only gets its acknowledging DONE here. SQL
                                // Server would also cancel a batch that is still running.
                                reply.Done(0xFD, 0x0020, 0);
                                break;
                            default:
                                throw new InvalidDataException("Unsupported TDS packet type " + type);
                        }
                        WriteMessage(stream, reply.ToArray(), packetSize);
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("TDS connection closed: " + ex.Message);
                }
            }
        }

        private void Run(TdsWriter reply, SqlCall call, bool isRpc)
        {
            List<SqlResultSet> resultSets;
            try
            {
                resultSets = _database.Execute(call);
            }
            catch (Exception ex)
            {
                int number = ex is KeyNotFoundException ? 2812 : 50000;
                reply.Error(number, ex.Message, call.Name);
                reply.Done(isRpc ? (byte)0xFE : (byte)0xFD, 0x0002, 0);
                return;
            }
            foreach (SqlResultSet resultSet in resultSets)
            {
                reply.ResultSet(resultSet);
                reply.Done(isRpc ? (byte)0xFF : (byte)0xFD, 0x0011, resultSet.Rows.Count);
            }
            if (isRpc)
            {
                // RETURNSTATUS is always 0 in this stub, whereas SQL Server sends the procedure's
                // own RETURN value.
                reply.Byte(0x79).Int(0); // RETURNSTATUS
                foreach (SqlParameterValue parameter in call.Parameters.Values)
                {
                    if (parameter.IsOutput)
                    {
                        reply.ReturnValue(parameter);
                    }
                }
                reply.Done(0xFE, 0x0000, 0);
            }
            else
            {
                reply.Done(0xFD, 0x0000, 0);
            }
        }

        private static SqlCall ParseBatch(string text)
        {
            // SQL Server parses the batch as T-SQL, but this stub takes the whole text as a
            // procedure name. For "exec proc_GetState @SESSIONID='x'" the name becomes
            // "proc_GetState @SESSIONID='x'", which is not in the table, so the call fails with
            // error 2812. A batch never passes parameters.
            string name = text.Trim().TrimEnd(';').Trim();
            if (name.StartsWith("exec ", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(5).Trim();
            }
            return new SqlCall(name);
        }

        private static SqlCall ParseRpc(byte[] message)
        {
            TdsReader reader = new TdsReader(message);
            reader.Position = BitConverter.ToInt32(message, 0);
            int nameLength = reader.UShort();
            // SQL Server also accepts a procedure id in place of the name. Here that throws, and
            // Serve closes the connection.
            if (nameLength == 0xFFFF)
            {
                throw new InvalidDataException("RPC by procedure id is not supported");
            }
            SqlCall call = new SqlCall(reader.Unicode(nameLength));
            reader.UShort(); // option flags
            int ordinal = 0;
            while (reader.Position < message.Length && message[reader.Position] != 0x80 && message[reader.Position] != 0xFF)
            {
                SqlParameterValue parameter = new SqlParameterValue();
                parameter.Ordinal = ordinal++;
                parameter.Name = reader.Unicode(reader.Byte());
                parameter.IsOutput = (reader.Byte() & 0x01) != 0;
                parameter.Value = reader.TypedValue();
                call.Parameters[parameter.Name] = parameter;
            }
            return call;
        }

        private static void WritePreLogin(TdsWriter reply)
        {
            // Options VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then their data.
            byte[][] data =
            {
                new byte[] { 11, 0, 0x0B, 0xB8, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 }
            };
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                reply.Byte((byte)i).Byte((byte)(offset >> 8)).Byte((byte)offset).Byte(0).Byte((byte)data[i].Length);
                offset += data[i].Length;
            }
            reply.Byte(0xFF);
            foreach (byte[] item in data)
            {
                reply.Bytes(item);
            }
        }

        private static void WriteLogin(TdsWriter reply, int packetSize)
        {
            reply.EnvChange(1, "CLBRT", "master");
            reply.Byte(0xE3).UShort(3 + Collation.Length).Byte(7).Byte((byte)Collation.Length).Bytes(Collation).Byte(0);
            string program = "Stand-in SQL Server";
            reply.Byte(0xAD).UShort(1 + 4 + 1 + program.Length * 2 + 4).Byte(1)
                 .Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }).BVarChar(program).Bytes(new byte[] { 11, 0, 0x0B, 0xB8 });
            reply.EnvChange(4, packetSize.ToString(), "4096");
            reply.Done(0xFD, 0x0000, 0);
        }

        private static bool ReadMessage(Stream stream, out byte type, out byte[] message)
        {
            MemoryStream body = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(stream, header, 8))
                {
                    message = null;
                    return false;
                }
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] data = new byte[length - 8];
                if (!ReadFully(stream, data, data.Length))
                {
                    message = null;
                    return false;
                }
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0)
                {
                    message = body.ToArray();
                    return true;
                }
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private static void WriteMessage(Stream stream, byte[] message, int packetSize)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int chunk = Math.Min(packetSize - 8, message.Length - offset);
                bool last = offset + chunk >= message.Length;
                int length = chunk + 8;
                byte[] header = { 0x04, (byte)(last ? 0x01 : 0x00), (byte)(length >> 8), (byte)length, 0, 0, packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(message, offset, chunk);
                offset += chunk;
            }
            while (offset < message.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads the values of RPC parameters (TYPE_INFO then the value) into .NET values.
        /// </summary>
        private class TdsReader
        {
            private readonly byte[] _data;
            public int Position;

            public TdsReader(byte[] data)
            {
                _data = data;
            }

            public byte Byte()
            {
                return _data[Position++];
            }

            public int UShort()
            {
                int value = BitConverter.ToUInt16(_data, Position);
                Position += 2;
                return value;
            }

            public int Int()
            {
                int value = BitConverter.ToInt32(_data, Position);
                Position += 4;
                return value;
            }

            public byte[] Bytes(int count)
            {
                byte[] value = new byte[count];
                Array.Copy(_data, Position, value, 0, count);
                Position += count;
                return value;
            }

            public string Unicode(int chars)
            {
                return Encoding.Unicode.GetString(Bytes(chars * 2));
            }

            public object TypedValue()
            {
                byte type = Byte();
                switch (type)
                {
                    case 0x1F: return null;
                    case 0x30: return Convert(type, Bytes(1));
                    case 0x32: return Convert(type, Bytes(1));
                    case 0x34: return Convert(type, Bytes(2));
                    case 0x38: return Convert(type, Bytes(4));
                    case 0x7F: return Convert(type, Bytes(8));
                    case 0x3E: return Convert(type, Bytes(8));
                    case 0x3D: return Convert(type, Bytes(8));
                    case 0x24: // GUID, INTN, BITN, FLTN, DATETIMN: length byte in TYPE_INFO and value
                    case 0x26:
                    case 0x68:
                    case 0x6D:
                    case 0x6F:
                        Byte();
                        int length = Byte();
                        return length == 0 ? null : Convert(type, Bytes(length));
                    case 0xA5: // BIGVARBIN, BIGBINARY
                    case 0xAD:
                    case 0xA7: // BIGVARCHR, BIGCHAR, NVARCHAR, NCHAR (with collation)
                    case 0xAF:
                    case 0xE7:
                    case 0xEF:
                        int maxLength = UShort();
                        if (type != 0xA5 && type != 0xAD)
                        {
                            Bytes(5);
                        }
                        byte[] data = maxLength == 0xFFFF ? Plp() : ShortLengthData();
                        return data == null ? null : Convert(type, data);
                    case 0x22: // IMAGE, TEXT, NTEXT
                    case 0x23:
                    case 0x63:
                        Int();
                        if (type != 0x22)
                        {
                            Bytes(5);
                        }
                        int longLength = Int();
                        return longLength == -1 ? null : Convert(type, Bytes(longLength));
                    default:
                        // Parameter types this reader does not know, such as DECIMAL/NUMERIC, DATE
                        // or DATETIME2, throw here and end the connection through Serve. SQL
                        // Server accepts them.
                        throw new NotSupportedException("Unsupported parameter type 0x" + type.ToString("X2"));
                }
            }

            private byte[] ShortLengthData()
            {
                int length = UShort();
                return length == 0xFFFF ? null : Bytes(length);
            }

            private byte[] Plp()
            {
                ulong total = BitConverter.ToUInt64(_data, Position);
                Position += 8;
                if (total == ulong.MaxValue)
                {
                    return null;
                }
                MemoryStream value = new MemoryStream();
                for (int chunk = Int(); chunk != 0; chunk = Int())
                {
                    value.Write(Bytes(chunk), 0, chunk);
                }
                return value.ToArray();
            }

            private static object Convert(byte type, byte[] data)
            {
                switch (type)
                {
                    case 0x30: return (int)data[0];
                    case 0x32: return data[0] != 0;
                    case 0x68: return data[0] != 0;
                    case 0x34: return (int)BitConverter.ToInt16(data, 0);
                    case 0x38: return BitConverter.ToInt32(data, 0);
                    case 0x7F: return BitConverter.ToInt64(data, 0);
                    case 0x26:
                        return data.Length == 8 ? (object)BitConverter.ToInt64(data, 0)
                             : data.Length == 4 ? BitConverter.ToInt32(data, 0)
                             : data.Length == 2 ? BitConverter.ToInt16(data, 0) : data[0];
                    case 0x3E: return BitConverter.ToDouble(data, 0);
                    case 0x6D: return data.Length == 8 ? BitConverter.ToDouble(data, 0) : BitConverter.ToSingle(data, 0);
                    case 0x24: return new Guid(data);
                    case 0x3D:
                    case 0x6F:
                        if (data.Length == 4)
                        {
                            return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(data, 0)).AddMinutes(BitConverter.ToUInt16(data, 2));
                        }
                        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(data, 0))
                                                       .AddMilliseconds(Math.Round(BitConverter.ToUInt32(data, 4) * 10 / 3.0));
                    case 0xA7:
                    case 0xAF:
                    case 0x23:
                        return VarCharEncoding.GetString(data);
                    case 0xE7:
                    case 0xEF:
                    case 0x63:
                        return Encoding.Unicode.GetString(data);
                    default:
                        return data;
                }
            }
        }

        /// <summary>
        /// Builds a TDS token stream: result sets, return values, errors and DONE tokens.
        /// </summary>
        private class TdsWriter
        {
            private readonly MemoryStream _stream = new MemoryStream();

            public byte[] ToArray()
            {
                return _stream.ToArray();
            }

            public TdsWriter Byte(byte value)
            {
                _stream.WriteByte(value);
                return this;
            }

            public TdsWriter Bytes(byte[] value)
            {
                _stream.Write(value, 0, value.Length);
                return this;
            }

            public TdsWriter UShort(int value)
            {
                return Bytes(BitConverter.GetBytes((ushort)value));
            }

            public TdsWriter Int(int value)
            {
                return Bytes(BitConverter.GetBytes(value));
            }

            public TdsWriter BVarChar(string value)
            {
                return Byte((byte)value.Length).Bytes(Encoding.Unicode.GetBytes(value));
            }

            public void EnvChange(byte type, string newValue, string oldValue)
            {
                Byte(0xE3).UShort(3 + (newValue.Length + oldValue.Length) * 2).Byte(type).BVarChar(newValue).BVarChar(oldValue);
            }

            public void Done(byte token, int status, long rowCount)
            {
                Byte(token).UShort(status).UShort(0xC1).Bytes(BitConverter.GetBytes(rowCount));
            }

            public void Error(int number, string message, string procedure)
            {
                string server = "STANDIN";
                procedure = procedure ?? string.Empty;
                int length = 4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + procedure.Length * 2 + 4;
                Byte(0xAA).UShort(length).Int(number).Byte(1).Byte(16).UShort(message.Length).Bytes(Encoding.Unicode.GetBytes(message))
                    .BVarChar(server).BVarChar(procedure).Int(1);
            }

            public void ResultSet(SqlResultSet resultSet)
            {
                Byte(0x81).UShort(resultSet.Columns.Count);
                foreach (KeyValuePair<string, Type> column in resultSet.Columns)
                {
                    Int(0).UShort(0x0001);
                    TypeInfo(column.Value);
                    BVarChar(column.Key);
                }
                foreach (object[] row in resultSet.Rows)
                {
                    Byte(0xD1);
                    for (int i = 0; i < row.Length; i++)
                    {
                        Value(resultSet.Columns[i].Value, row[i]);
                    }
                }
            }

            public void ReturnValue(SqlParameterValue parameter)
            {
                // The type sent back follows the value's runtime type, not the parameter's
                // declared type as in SQL Server. A null output therefore goes back as an INTN
                // NULL. A type FixedType does not know throws outside Run's try, which ends the
                // connection.
                Type type = parameter.Value == null ? typeof(int) : parameter.Value.GetType();
                Byte(0xAC).UShort(parameter.Ordinal).BVarChar(parameter.Name).Byte(0x01).Int(0).UShort(0x0001);
                TypeInfo(type);
                Value(type, parameter.Value);
            }

            private void TypeInfo(Type type)
            {
                // Every string column is described as NVARCHAR(MAX) and every byte[] column as
                // VARBINARY(MAX), whatever the procedure holds. SQL Server reports each column's
                // own type and length.
                if (type == typeof(string))
                {
                    Byte(0xE7).UShort(0xFFFF).Bytes(Collation);
                }
                else if (type == typeof(byte[]))
                {
                    Byte(0xA5).UShort(0xFFFF);
                }
                else
                {
                    Byte(FixedType(type)).Byte((byte)FixedBytes(type, null).Length);
                }
            }

            private void Value(Type type, object value)
            {
                if (value == null || value is DBNull)
                {
                    if (type == typeof(string) || type == typeof(byte[]))
                    {
                        Bytes(BitConverter.GetBytes(ulong.MaxValue));
                    }
                    else
                    {
                        Byte(0);
                    }
                }
                else if (type == typeof(string) || type == typeof(byte[]))
                {
                    byte[] data = value as byte[] ?? Encoding.Unicode.GetBytes(System.Convert.ToString(value));
                    Bytes(BitConverter.GetBytes((ulong)data.Length));
                    if (data.Length > 0)
                    {
                        Int(data.Length).Bytes(data);
                    }
                    Int(0);
                }
                else
                {
                    byte[] data = FixedBytes(type, value);
                    Byte((byte)data.Length).Bytes(data);
                }
            }

            private static byte FixedType(Type type)
            {
                if (type == typeof(int) || type == typeof(long)) return 0x26;
                if (type == typeof(bool)) return 0x68;
                if (type == typeof(double)) return 0x6D;
                if (type == typeof(DateTime)) return 0x6F;
                if (type == typeof(Guid)) return 0x24;
                throw new NotSupportedException("Unsupported column type " + type);
            }

            private static byte[] FixedBytes(Type type, object value)
            {
                if (type == typeof(int)) return BitConverter.GetBytes(System.Convert.ToInt32(value));
                if (type == typeof(long)) return BitConverter.GetBytes(System.Convert.ToInt64(value));
                if (type == typeof(bool)) return new[] { (byte)(System.Convert.ToBoolean(value) ? 1 : 0) };
                if (type == typeof(double)) return BitConverter.GetBytes(System.Convert.ToDouble(value));
                if (type == typeof(Guid)) return (value == null ? Guid.Empty : (Guid)value).ToByteArray();
                if (type == typeof(DateTime))
                {
                    DateTime date = value == null ? new DateTime(1900, 1, 1) : (DateTime)value;
                    TimeSpan sinceBase = date - new DateTime(1900, 1, 1);
                    byte[] data = new byte[8];
                    BitConverter.GetBytes(sinceBase.Days).CopyTo(data, 0);
                    BitConverter.GetBytes((uint)Math.Round(sinceBase.Subtract(TimeSpan.FromDays(sinceBase.Days)).TotalMilliseconds * 0.3)).CopyTo(data, 4);
                    return data;
                }
                throw new NotSupportedException("Unsupported column type " + type);
            }
        }
    }
}
