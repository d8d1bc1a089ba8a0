// Stand-in for SQL Server (no registry serves it): a TDS 7.4 listener on the loopback addresses that
// answers pre-login (no encryption), login with any SQL login (integrated security is refused), and
// SQL batches: the INFORMATION_SCHEMA.TABLES query of the RDL generator and, under SET FMTONLY ON,
// the column metadata of "SELECT * FROM [catalog].[schema].[table]". The tables, views and their
// columns come from a catalog file, one line each:
//   TABLE|VIEW catalog.schema.name: column type, column type, ...
// where a type of int is sent as an integer column and any other as nvarchar.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public class CatalogTable
    {
        public string Catalog, Schema, Name, Type;
        public List<KeyValuePair<string, string>> Columns = new List<KeyValuePair<string, string>>();
    }

    public class TdsServer
    {
        private readonly List<CatalogTable> tables = new List<CatalogTable>();
        private readonly List<TcpListener> listeners = new List<TcpListener>();

        public TdsServer(string catalogFile)
        {
            foreach (string raw in File.ReadAllLines(catalogFile))
            {
                string line = raw.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                Match m = Regex.Match(line, @"^(TABLE|VIEW)\s+([^.\s]+)\.([^.\s]+)\.([^:]+):(.*)$", RegexOptions.IgnoreCase);
                if (!m.Success) throw new FormatException("Catalog line not understood: " + line);
                CatalogTable table = new CatalogTable
                {
                    Type = m.Groups[1].Value.ToUpper() == "TABLE" ? "BASE TABLE" : "VIEW",
                    Catalog = m.Groups[2].Value,
                    Schema = m.Groups[3].Value,
                    Name = m.Groups[4].Value.Trim()
                };
                foreach (string column in m.Groups[5].Value.Split(','))
                {
                    string[] parts = column.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 0) table.Columns.Add(new KeyValuePair<string, string>(parts[0], parts.Length > 1 ? parts[1].ToLower() : "nvarchar"));
                }
                tables.Add(table);
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn.exe catalog-file [port]");
                Environment.Exit(2);
            }
            TdsServer server = new TdsServer(args[0]);
            server.Start(args.Length > 1 ? int.Parse(args[1]) : 1433);
            Console.WriteLine("SQL Server stand-in listening on localhost");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            foreach (IPAddress address in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
            {
                TcpListener listener = new TcpListener(address, port);
                try { listener.Start(); }
                catch (SocketException) { if (address == IPAddress.Loopback) throw; continue; }
                listeners.Add(listener);
                Thread accept = new Thread(() => Accept(listener));
                accept.IsBackground = true;
                accept.Start();
            }
        }

        public void Stop()
        {
            foreach (TcpListener listener in listeners) listener.Stop();
            listeners.Clear();
        }

        private void Accept(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread session = new Thread(() => Serve(client));
                    session.IsBackground = true;
                    session.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        // Any other message type, such as an RPC request, is read and gets no
                        // reply, whereas SQL Server answers it.
                        if (type == 0x12) Send(stream, PreLoginResponse());
                        else if (type == 0x10) Send(stream, LoginResponse(message));
                        else if (type == 0x01) Send(stream, BatchResponse(message));
                        else if (type == 0x06) Send(stream, Done(0x0020, 0));
                    }
                }
                catch (IOException) { }
            }
        }

        // A message is one or more packets; the last has status bit 0x01 (end of message).
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(stream, 8);
                if (header == null) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(stream, length - 8);
                if (body == null) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        private static void Send(Stream stream, byte[] payload)
        {
            const int size = 4096;
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < payload.Length; offset += size - 8)
            {
                int chunk = Math.Min(size - 8, payload.Length - offset);
                bool last = offset + chunk >= payload.Length;
                byte[] packet = new byte[chunk + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, chunk);
                stream.Write(packet, 0, packet.Length);
            }
            stream.Flush();
        }

        private static byte[] PreLoginResponse()
        {
            // Options: VERSION, ENCRYPTION (not supported), INSTOPT (match), THREADID (none), MARS (off).
            byte[][] data = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[0], new byte[] { 0x00 } };
            int offset = data.Length * 5 + 1;
            MemoryStream options = new MemoryStream(), values = new MemoryStream();
            for (int i = 0; i < data.Length; i++)
            {
                options.WriteByte((byte)i);
                options.WriteByte((byte)(offset >> 8)); options.WriteByte((byte)offset);
                options.WriteByte((byte)(data[i].Length >> 8)); options.WriteByte((byte)data[i].Length);
                values.Write(data[i], 0, data[i].Length);
                offset += data[i].Length;
            }
            options.WriteByte(0xFF);
            values.WriteTo(options);
            return options.ToArray();
        }

        private byte[] LoginResponse(byte[] login)
        {
            // LOGIN7: OptionFlags2 at offset 25, bit 0x80 asks for integrated security.
            if ((login[25] & 0x80) != 0)
                return Concat(Error(18452, "Login failed. The login is from an untrusted domain and cannot be used with integrated authentication."), Done(0x0002, 0));
            // Any login name and password are accepted without a check, and the requested database
            // is echoed back as it stands, unlike SQL Server, which verifies the credentials and
            // refuses a database it does not have.
            string database = LoginString(login, 68);
            TokenWriter w = new TokenWriter();
            w.Byte(0xE3); w.UShort((ushort)(3 + 2 * database.Length + 2 * "master".Length));
            w.Byte(1); w.BVarChar(database); w.BVarChar("master");
            string program = "SQL Server stand-in";
            w.Byte(0xAD); w.UShort((ushort)(10 + 2 * program.Length));
            w.Byte(1); w.Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.BVarChar(program); w.Raw(new byte[] { 16, 0, 0, 0 });
            return Concat(w.ToArray(), Done(0, 0));
        }

        // LOGIN7 strings are given by an offset and a length in characters at the named position.
        private static string LoginString(byte[] login, int position)
        {
            int offset = BitConverter.ToUInt16(login, position);
            int length = BitConverter.ToUInt16(login, position + 2);
            return Encoding.Unicode.GetString(login, offset, length * 2);
        }

        private byte[] BatchResponse(byte[] batch)
        {
            int headers = BitConverter.ToInt32(batch, 0);
            string sql = Encoding.Unicode.GetString(batch, headers, batch.Length - headers);
            // Every batch that names INFORMATION_SCHEMA.TABLES gets the same four columns and all
            // catalog entries as rows, whatever its select list, WHERE or ORDER BY say, unlike SQL
            // Server, which evaluates them.
            if (Regex.IsMatch(sql, @"FROM\s+INFORMATION_SCHEMA\.TABLES", RegexOptions.IgnoreCase))
            {
                string[] names = { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" };
                TokenWriter w = new TokenWriter();
                w.ColumnMetadata(names.Select(n => new KeyValuePair<string, string>(n, "nvarchar")).ToList());
                foreach (CatalogTable t in tables)
                {
                    w.Byte(0xD1);
                    foreach (string value in new[] { t.Catalog, t.Schema, t.Name, t.Type }) w.NVarCharValue(value);
                }
                return Concat(w.ToArray(), Done(0x0010, tables.Count));
            }
            Match select = Regex.Match(sql, @"SELECT\s+\*\s+FROM\s+\[((?:[^\]]|\]\])+)\]\.\[((?:[^\]]|\]\])+)\]\.\[((?:[^\]]|\]\])+)\]", RegexOptions.IgnoreCase);
            // Only this one query form yields metadata, and only under FMTONLY; any other batch, a
            // SELECT * without FMTONLY included, ends in error 40000 below, whereas SQL Server
            // describes any query's result under FMTONLY and runs the SELECT without it.
            if (select.Success && Regex.IsMatch(sql, @"SET\s+FMTONLY\s+ON", RegexOptions.IgnoreCase))
            {
                string[] parts = { Unquote(select.Groups[1].Value), Unquote(select.Groups[2].Value), Unquote(select.Groups[3].Value) };
                CatalogTable table = tables.FirstOrDefault(t => Same(t.Catalog, parts[0]) && Same(t.Schema, parts[1]) && Same(t.Name, parts[2]));
                if (table == null)
                    return Concat(Error(208, "Invalid object name '" + string.Join(".", parts) + "'."), Done(0x0002, 0));
                TokenWriter w = new TokenWriter();
                w.ColumnMetadata(table.Columns);
                return Concat(w.ToArray(), Done(0, 0));
            }
            return Concat(Error(40000, "The SQL Server stand-in does not run this statement: " + sql), Done(0x0002, 0));
        }

        private static string Unquote(string part)
        {
            return part.Replace("]]", "]");
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static byte[] Error(int number, string message)
        {
            TokenWriter body = new TokenWriter();
            body.Int(number); body.Byte(1); body.Byte(16);
            body.UShort((ushort)message.Length); body.Raw(Encoding.Unicode.GetBytes(message));
            body.BVarChar("localhost"); body.BVarChar(""); body.Int(1);
            byte[] data = body.ToArray();
            TokenWriter w = new TokenWriter();
            w.Byte(0xAA); w.UShort((ushort)data.Length); w.Raw(data);
            return w.ToArray();
        }

        private static byte[] Done(ushort status, long rows)
        {
            TokenWriter w = new TokenWriter();
            w.Byte(0xFD); w.UShort(status); w.UShort(0xC1); w.Raw(BitConverter.GetBytes(rows));
            return w.ToArray();
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        private class TokenWriter
        {
            private readonly MemoryStream data = new MemoryStream();
            private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

            public void Byte(byte b) { data.WriteByte(b); }
            public void UShort(ushort v) { Raw(BitConverter.GetBytes(v)); }
            public void Int(int v) { Raw(BitConverter.GetBytes(v)); }
            public void Raw(byte[] bytes) { data.Write(bytes, 0, bytes.Length); }
            public void BVarChar(string s) { Byte((byte)s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

            public void NVarCharValue(string s)
            {
                byte[] bytes = Encoding.Unicode.GetBytes(s);
                UShort((ushort)bytes.Length); Raw(bytes);
            }

            public void ColumnMetadata(List<KeyValuePair<string, string>> columns)
            {
                Byte(0x81); UShort((ushort)columns.Count);
                foreach (KeyValuePair<string, string> column in columns)
                {
                    Int(0); UShort(0x0001);
                    // Every column that is not int is described as nvarchar of 510 bytes with one
                    // fixed collation, whatever its catalog type, where SQL Server reports each
                    // column's own type, length and collation.
                    if (column.Value == "int") { Byte(0x26); Byte(4); }
                    else { Byte(0xE7); UShort(510); Raw(Collation); }
                    BVarChar(column.Key);
                }
            }

            public byte[] ToArray() { return data.ToArray(); }
        }
    }
}
