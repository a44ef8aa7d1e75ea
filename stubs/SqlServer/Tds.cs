// Stand-in for the SQL Server the pages reach (no SQL Server can be had here): listens on 127.0.0.1,
// speaks enough TDS 7.4 for Mono's SqlClient (PRELOGIN without encryption, LOGIN7, SQL batches,
// RPC calls of stored procedures and sp_executesql, attention) and answers from SQLite (Database.cs).
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        var db = new Database(args[1]);
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new TdsSession(client, db).Run()) { IsBackground = true }.Start();
        }
    }
}

class TdsSession
{
    readonly Stream stream;
    readonly TcpClient client;
    readonly Database db;
    readonly MemoryStream output = new MemoryStream();
    /// <summary>
    /// The packet size is fixed at 4096, and the size a client asks for in LOGIN7 is never read.
    /// Real SQL Server negotiates the packet size with the client.
    /// </summary>
    int packetSize = 4096;

    public TdsSession(TcpClient client, Database db)
    {
        this.client = client;
        this.db = db;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                byte type, status;
                var message = ReadMessage(out type, out status);
                if (message == null) break;
                // On the reset-connection flag, this stub only sends the ENVCHANGE acknowledgement
                // and resets nothing. SQL Server would clear the session's settings.
                if ((status & 0x08) != 0) EnvChange(18, new byte[0], new byte[0]);
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    // LOGIN7 contents are ignored, so any user name and password are accepted and
                    // the database is always reported as Site. SQL Server checks the credentials
                    // and uses the database the client requested.
                    case 0x10: Login(); break;
                    case 0x01: Batch(message); break;
                    case 0x03: Rpc(message); break;
                    case 0x06: Done(0xFD, 0x20, 0, 0); break;
                    default: Done(0xFD, 0, 0, 0); break;
                }
                Flush();
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.WriteLine(e); }
        client.Close();
    }

    byte[] ReadMessage(out byte type, out byte status)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        type = status = 0;
        while (true)
        {
            if (!ReadFull(header, 8)) return null;
            type = header[0];
            status = message.Length == 0 ? header[1] : status;
            int length = (header[2] << 8) | header[3];
            var body = new byte[length - 8];
            if (!ReadFull(body, body.Length)) return null;
            message.Write(body);
            if ((header[1] & 0x01) != 0) return message.ToArray();
        }
    }

    bool ReadFull(byte[] buffer, int count)
    {
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n <= 0) return false;
            read += n;
        }
        return true;
    }

    void Flush()
    {
        var data = output.ToArray();
        output.SetLength(0);
        int offset = 0, packet = 1;
        do
        {
            int chunk = Math.Min(packetSize - 8, data.Length - offset);
            bool last = offset + chunk >= data.Length;
            var header = new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((chunk + 8) >> 8), (byte)(chunk + 8), 0, 0, (byte)packet++, 0 };
            stream.Write(header, 0, 8);
            stream.Write(data, offset, chunk);
            offset += chunk;
        } while (offset < data.Length);
        stream.Flush();
    }

    // --- writing tokens ---
    void B(int b) { output.WriteByte((byte)b); }
    void U16(int v) { B(v); B(v >> 8); }
    void U32(long v) { U16((int)(v & 0xFFFF)); U16((int)(v >> 16)); }
    void U64(long v) { U32(v & 0xFFFFFFFF); U32(v >> 32); }
    void Bytes(byte[] b) { output.Write(b, 0, b.Length); }
    void BVarChar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    void PreLogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
        byte[][] values = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            B(i); B(offset >> 8); B(offset); B(0); B(values[i].Length);
            offset += values[i].Length;
        }
        B(0xFF);
        foreach (var v in values) Bytes(v);
    }

    void Login()
    {
        EnvChange(1, Encoding.Unicode.GetBytes("Site"), Encoding.Unicode.GetBytes("master"), true);
        EnvChange(7, Collation, new byte[0]);
        EnvChange(4, Encoding.Unicode.GetBytes(packetSize.ToString()), Encoding.Unicode.GetBytes(packetSize.ToString()), true);
        var name = "SQL Server stand-in";
        B(0xAD); U16(1 + 4 + 1 + name.Length * 2 + 4);
        B(1); B(0x74); B(0); B(0); B(4);
        BVarChar(name);
        B(16); B(0); B(0); B(0);
        Done(0xFD, 0, 0, 0);
    }

    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    void EnvChange(int type, byte[] newValue, byte[] oldValue, bool unicode = false)
    {
        int div = unicode ? 2 : 1;
        B(0xE3); U16(1 + 1 + newValue.Length + 1 + oldValue.Length);
        B(type);
        B(newValue.Length / div); Bytes(newValue);
        B(oldValue.Length / div); Bytes(oldValue);
    }

    void Done(int token, int status, int curCmd, long count)
    {
        B(token); U16(status); U16(curCmd); U64(count);
    }

    void Error(string message)
    {
        var server = "stand-in";
        B(0xAA);
        U16(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4);
        // Every failure is reported as error 50000, state 1, severity 16, and only the message is
        // carried over. SQL Server sends the real error number and severity.
        U32(50000); B(1); B(16);
        UsVarChar(message); BVarChar(server); B(0); U32(1);
    }

    // --- requests ---
    static int SkipHeaders(byte[] m)
    {
        return BitConverter.ToInt32(m, 0);
    }

    void Batch(byte[] message)
    {
        int start = SkipHeaders(message);
        string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
        try
        {
            var outcome = db.Execute(sql, new Dictionary<string, object>());
            WriteResults(outcome, false);
        }
        catch (Exception e)
        {
            Error(e.Message);
            Done(0xFD, 0x02, 0, 0);
        }
    }

    void Rpc(byte[] m)
    {
        int p = SkipHeaders(m);
        string name;
        int nameLength = BitConverter.ToUInt16(m, p); p += 2;
        if (nameLength == 0xFFFF)
        {
            int id = BitConverter.ToUInt16(m, p); p += 2;
            // Procedure ids other than 10 become "proc" plus the id. SQL Server maps these ids to
            // its own system procedures.
            name = id == 10 ? "sp_executesql" : "proc" + id;
        }
        else
        {
            name = Encoding.Unicode.GetString(m, p, nameLength * 2); p += nameLength * 2;
        }
        p += 2; // option flags
        var parameters = new List<KeyValuePair<string, object>>();
        while (p < m.Length)
        {
            int len = m[p++];
            string pname = Encoding.Unicode.GetString(m, p, len * 2); p += len * 2;
            p++; // status flags
            parameters.Add(new KeyValuePair<string, object>(pname, ReadValue(m, ref p)));
        }
        try
        {
            Database.Outcome outcome;
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 2; i < parameters.Count; i++) named[parameters[i].Key] = parameters[i].Value;
                outcome = db.Execute((string)parameters[0].Value, named);
            }
            else
            {
                var named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var kv in parameters) named[kv.Key.TrimStart('@')] = kv.Value;
                outcome = db.Call(name.Replace("[", "").Replace("]", "").Replace("dbo.", ""), named);
            }
            WriteResults(outcome, true);
        }
        catch (Exception e)
        {
            Error(e.InnerException != null ? e.InnerException.Message : e.Message);
            Done(0xFE, 0x02, 0, 0);
        }
    }

    object ReadValue(byte[] m, ref int p)
    {
        byte type = m[p++];
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    p++; // max length
                    int len = m[p++];
                    int at = p; p += len;
                    if (len == 0) return DBNull.Value;
                    if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(m, at) : BitConverter.ToDouble(m, at);
                    if (type == 0x6F) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, at)).AddMilliseconds(BitConverter.ToUInt32(m, at + 4) * 10 / 3.0);
                    return len == 1 ? m[at] : len == 2 ? BitConverter.ToInt16(m, at) : len == 4 ? BitConverter.ToInt32(m, at) : BitConverter.ToInt64(m, at);
                }
            case 0x6A: case 0x6C:
                {
                    p += 2; int scale = m[p++];
                    int len = m[p++];
                    if (len == 0) return DBNull.Value;
                    bool positive = m[p] == 1;
                    var bits = new int[3];
                    for (int i = 0; i < Math.Min(3, (len - 1) / 4); i++) bits[i] = BitConverter.ToInt32(m, p + 1 + i * 4);
                    p += len;
                    return new decimal(bits[0], bits[1], bits[2], !positive, (byte)scale);
                }
            case 0xE7: case 0xA7: case 0xAF: case 0xEF:
                {
                    int max = BitConverter.ToUInt16(m, p); p += 2;
                    p += 5; // collation
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        ulong total = BitConverter.ToUInt64(m, p); p += 8;
                        if (total == ulong.MaxValue) return DBNull.Value;
                        var buffer = new MemoryStream();
                        while (true)
                        {
                            int chunk = BitConverter.ToInt32(m, p); p += 4;
                            if (chunk == 0) break;
                            buffer.Write(m, p, chunk); p += chunk;
                        }
                        data = buffer.ToArray();
                    }
                    else
                    {
                        int len = BitConverter.ToUInt16(m, p); p += 2;
                        if (len == 0xFFFF) return DBNull.Value;
                        data = new byte[len]; Array.Copy(m, p, data, 0, len); p += len;
                    }
                    return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                }
            default:
                // Only int, bit, float, datetime, decimal/numeric and character parameters are
                // read. Any other type fails the whole call, where SQL Server would accept it.
                throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }
    }

    // --- results ---
    void WriteResults(Database.Outcome outcome, bool procedure)
    {
        int inner = procedure ? 0xFF : 0xFD;
        foreach (var table in outcome.Tables)
        {
            WriteTable(table);
            Done(inner, 0x10 | 0x01, 0xC1, table.Rows.Count);
        }
        if (procedure)
        {
            // The return status is always 0 rather than the value the procedure returns.
            B(0x79); U32(0);
            Done(0xFE, outcome.Affected >= 0 ? 0x10 : 0, 0xC3, Math.Max(outcome.Affected, 0));
        }
        else
            Done(0xFD, outcome.Affected >= 0 ? 0x10 : 0, 0xC3, Math.Max(outcome.Affected, 0));
    }

    void WriteTable(Database.Table table)
    {
        int n = table.Names.Length;
        var kinds = new char[n];
        var scales = new int[n];
        B(0x81); U16(n);
        for (int c = 0; c < n; c++)
        {
            kinds[c] = Database.Kind(table, c, out scales[c]);
            U32(0); U16(0x09);
            switch (kinds[c])
            {
                case 'i': B(0x26); B(8); break;
                case 'f': B(0x6D); B(8); break;
                case 'm': B(0x6A); B(17); B(38); B(scales[c]); break;
                case 'd': B(0x6F); B(8); break;
                // Columns are described as bigint, float, decimal(38), datetime or nvarchar(max),
                // as Database.Kind sorts them. SQL Server reports each column's declared type
                // instead.
                default: B(0xE7); U16(0xFFFF); Bytes(Collation); break;
            }
            BVarChar(table.Names[c]);
        }
        foreach (var row in table.Rows)
        {
            B(0xD1);
            for (int c = 0; c < n; c++) WriteValue(kinds[c], scales[c], Database.Convert(kinds[c], row[c]));
        }
    }

    void WriteValue(char kind, int scale, object value)
    {
        bool isNull = value == null;
        switch (kind)
        {
            case 'i': if (isNull) B(0); else { B(8); U64((long)value); } break;
            case 'f': if (isNull) B(0); else { B(8); Bytes(BitConverter.GetBytes((double)value)); } break;
            case 'd':
                if (isNull) { B(0); break; }
                var date = (DateTime)value;
                B(8);
                U32((date.Date - new DateTime(1900, 1, 1)).Days);
                U32((long)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            case 'm':
                if (isNull) { B(0); break; }
                var number = (decimal)value;
                var scaled = Math.Round(Math.Abs(number), scale);
                for (int i = 0; i < scale; i++) scaled *= 10;
                var bits = decimal.GetBits(decimal.Truncate(scaled));
                B(17); B(number < 0 ? 0 : 1);
                U32((uint)bits[0]); U32((uint)bits[1]); U32((uint)bits[2]); U32(0);
                break;
            default:
                if (isNull) { U64(-1); break; }
                var text = Encoding.Unicode.GetBytes((string)value);
                U64(text.Length);
                if (text.Length > 0) { U32(text.Length); Bytes(text); }
                U32(0);
                break;
        }
    }
}
