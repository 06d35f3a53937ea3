// Stand-in for Microsoft SQL Server, part of stubs/SqlServer: the TDS 7.4 protocol as far as
// System.Data.SqlClient needs it (pre-login without encryption, login, SQL batches, RPC calls,
// transaction-manager requests, attention) and the token stream of results and errors.
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A result column: name and SQL Server type.</summary>
public record Column(string Name, SqlType Type);

/// <summary>The SQL Server types the stand-in sends and receives.</summary>
public enum SqlKind { Int, SmallInt, TinyInt, BigInt, Bit, Decimal, Money, Float, NVarChar, DateTime, Guid, Binary, Timestamp }

public record SqlType(SqlKind Kind, int Precision = 38, int Scale = 0)
{
    public static readonly SqlType Int = new(SqlKind.Int), BigInt = new(SqlKind.BigInt), NVarChar = new(SqlKind.NVarChar),
        Float = new(SqlKind.Float), Binary = new(SqlKind.Binary), DateTime = new(SqlKind.DateTime), Bit = new(SqlKind.Bit);
}

/// <summary>A result set as the engine produced it.</summary>
public class ResultSet
{
    public List<Column> Columns = new();
    public List<object[]> Rows = new();
}

/// <summary>Raised for a T-SQL error; goes to the client as an ERROR token.</summary>
public class SqlError : Exception
{
    public int Number { get; }
    public SqlError(string message, int number = 50000) : base(message) => Number = number;
}

/// <summary>Writes the token stream of one response and sends it in packets.</summary>
public class TdsWriter
{
    private readonly MemoryStream _buffer = new();
    private readonly BinaryWriter _w;

    public TdsWriter() => _w = new BinaryWriter(_buffer, Encoding.Unicode);

    public void Byte(int b) => _w.Write((byte)b);
    public void UShort(int v) => _w.Write((ushort)v);
    public void Int(int v) => _w.Write(v);
    public void UInt(uint v) => _w.Write(v);
    public void Long(long v) => _w.Write(v);
    public void Bytes(byte[] b) => _w.Write(b);
    public void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void Done(int token, int status, long rowCount, int curCmd = 0xC1)
    {
        Byte(token); UShort(status); UShort(curCmd); Long(rowCount);
    }

    public void Error(SqlError e, int token = 0xAA)
    {
        var body = new TdsWriter();
        body.Int(e.Number); body.Byte(1); body.Byte(token == 0xAA ? 16 : 0);
        // The state is always 1, the server name always STANDIN and the line number always 1. SQL
        // Server reports its own state, its instance name and the line of the batch that failed.
        body.UsVarChar(e.Message); body.BVarChar("STANDIN"); body.BVarChar(""); body.Int(1);
        var bytes = body.ToArray();
        Byte(token); UShort(bytes.Length); Bytes(bytes);
    }

    public void EnvChange(int type, byte[] newValue, byte[] oldValue)
    {
        Byte(0xE3); UShort(3 + newValue.Length + oldValue.Length);
        Byte(type); Byte(newValue.Length); Bytes(newValue); Byte(oldValue.Length); Bytes(oldValue);
    }

    public void EnvChange(int type, string newValue, string oldValue)
    {
        var n = Encoding.Unicode.GetBytes(newValue);
        var o = Encoding.Unicode.GetBytes(oldValue);
        Byte(0xE3); UShort(3 + n.Length + o.Length);
        Byte(type); Byte(newValue.Length); Bytes(n); Byte(oldValue.Length); Bytes(o);
    }

    public void ReturnStatus(int value) { Byte(0x79); Int(value); }

    public void ReturnValue(int ordinal, string name, int value)
    {
        Byte(0xAC); UShort(ordinal); BVarChar(name); Byte(1); UInt(0); UShort(0);
        Byte(0x26); Byte(4); Byte(4); Int(value);
    }

    public void Result(ResultSet rs)
    {
        // Column types are sized from the values rather than declared. An nvarchar column goes out
        // as nvarchar(4000) unless some value passes 4000 characters, and binary as 8000 bytes
        // unless a value passes that; either then goes out as max. SQL Server sends each column's
        // declared type.
        var maxLengths = new int[rs.Columns.Count];
        foreach (var row in rs.Rows)
            for (var i = 0; i < row.Length; i++)
                if (row[i] is string s) maxLengths[i] = Math.Max(maxLengths[i], s.Length);
                else if (row[i] is byte[] b) maxLengths[i] = Math.Max(maxLengths[i], b.Length);
        Byte(0x81); UShort(rs.Columns.Count);
        for (var i = 0; i < rs.Columns.Count; i++)
        {
            var c = rs.Columns[i];
            UInt(0); UShort(0x0009);
            TypeInfo(c.Type, maxLengths[i]);
            BVarChar(c.Name ?? "");
        }
        foreach (var row in rs.Rows)
        {
            Byte(0xD1);
            for (var i = 0; i < row.Length; i++) Value(rs.Columns[i].Type, row[i], maxLengths[i]);
        }
    }

    private static bool Plp(SqlType t, int maxLength) =>
        t.Kind == SqlKind.NVarChar ? maxLength > 4000 : t.Kind == SqlKind.Binary && maxLength > 8000;

    private void TypeInfo(SqlType t, int maxLength)
    {
        switch (t.Kind)
        {
            case SqlKind.Int: Byte(0x26); Byte(4); break;
            case SqlKind.SmallInt: Byte(0x26); Byte(2); break;
            case SqlKind.TinyInt: Byte(0x26); Byte(1); break;
            case SqlKind.BigInt: Byte(0x26); Byte(8); break;
            case SqlKind.Bit: Byte(0x68); Byte(1); break;
            case SqlKind.Float: Byte(0x6D); Byte(8); break;
            case SqlKind.Money: Byte(0x6E); Byte(8); break;
            case SqlKind.DateTime: Byte(0x6F); Byte(8); break;
            case SqlKind.Guid: Byte(0x24); Byte(16); break;
            case SqlKind.Decimal: Byte(0x6A); Byte(17); Byte(t.Precision); Byte(t.Scale); break;
            case SqlKind.Timestamp: Byte(0xAD); UShort(8); break;
            case SqlKind.Binary: Byte(0xA5); UShort(Plp(t, maxLength) ? 0xFFFF : 8000); break;
            default: Byte(0xE7); UShort(Plp(t, maxLength) ? 0xFFFF : 8000); Bytes(Collation); break;
        }
    }

    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    private void Value(SqlType t, object v, int maxLength)
    {
        if (v == null || v is DBNull)
        {
            switch (t.Kind)
            {
                case SqlKind.NVarChar:
                case SqlKind.Binary:
                    if (Plp(t, maxLength)) Long(-1); else UShort(0xFFFF);
                    break;
                case SqlKind.Timestamp: UShort(0xFFFF); break;
                default: Byte(0); break;
            }
            return;
        }
        switch (t.Kind)
        {
            case SqlKind.Int: Byte(4); Int((int)Convert.ToInt64(v)); break;
            case SqlKind.SmallInt: Byte(2); _w.Write((short)Convert.ToInt64(v)); break;
            case SqlKind.TinyInt: Byte(1); Byte((byte)Convert.ToInt64(v)); break;
            case SqlKind.BigInt: Byte(8); Long(Convert.ToInt64(v)); break;
            case SqlKind.Bit: Byte(1); Byte(Values.ToBool(v) ? 1 : 0); break;
            case SqlKind.Float: Byte(8); _w.Write(Convert.ToDouble(v)); break;
            case SqlKind.Money:
                var money = (long)Math.Round(Values.ToDecimal(v) * 10000m);
                Byte(8); Int((int)(money >> 32)); UInt((uint)money); break;
            case SqlKind.DateTime:
                var d = Values.ToDateTime(v);
                var days = (d.Date - new System.DateTime(1900, 1, 1)).Days;
                var ticks = (uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                Byte(8); Int(days); UInt(ticks); break;
            case SqlKind.Guid: Byte(16); Bytes(System.Guid.Parse(v.ToString()).ToByteArray()); break;
            case SqlKind.Decimal:
                var dec = decimal.Round(Values.ToDecimal(v), t.Scale);
                var bits = decimal.GetBits(decimal.Truncate(dec * (decimal)Math.Pow(10, t.Scale)));
                Byte(17); Byte(dec >= 0 ? 1 : 0);
                Int(bits[0]); Int(bits[1]); Int(bits[2]); Int(0); break;
            case SqlKind.Timestamp:
                var ts = v as byte[] ?? BitConverter.GetBytes(Convert.ToInt64(v));
                UShort(8); Bytes(ts.Length == 8 ? ts : ts.Concat(new byte[8]).Take(8).ToArray()); break;
            case SqlKind.Binary:
                var bin = v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString());
                if (Plp(t, maxLength)) { Long(bin.Length); if (bin.Length > 0) { Int(bin.Length); Bytes(bin); } Int(0); }
                else { UShort(bin.Length); Bytes(bin); }
                break;
            default:
                var text = Encoding.Unicode.GetBytes(Values.ToText(v));
                if (Plp(t, maxLength)) { Long(text.Length); if (text.Length > 0) { Int(text.Length); Bytes(text); } Int(0); }
                else { UShort(text.Length); Bytes(text); }
                break;
        }
    }

    public byte[] ToArray() { _w.Flush(); return _buffer.ToArray(); }

    /// <summary>Sends the buffer as packets of the given type.</summary>
    public void Send(Stream stream, int packetType, int packetSize)
    {
        var data = ToArray();
        var chunk = packetSize - 8;
        var offset = 0;
        var id = 1;
        do
        {
            var n = Math.Min(chunk, data.Length - offset);
            var last = offset + n >= data.Length;
            // The header's SPID bytes stay 0, while SQL Server puts the session's SPID there.
            var header = new byte[] { (byte)packetType, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id++, 0 };
            stream.Write(header, 0, 8);
            stream.Write(data, offset, n);
            offset += n;
        } while (offset < data.Length);
        stream.Flush();
    }
}

/// <summary>Reads the fields of a request message.</summary>
public class TdsReader
{
    private readonly byte[] _data;
    public int Position;

    public TdsReader(byte[] data, int position = 0) { _data = data; Position = position; }

    public bool AtEnd => Position >= _data.Length;
    public int Byte() => _data[Position++];
    public int UShort() { var v = BitConverter.ToUInt16(_data, Position); Position += 2; return v; }
    public int Int() { var v = BitConverter.ToInt32(_data, Position); Position += 4; return v; }
    public long Long() { var v = BitConverter.ToInt64(_data, Position); Position += 8; return v; }
    public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(_data, Position, b, 0, n); Position += n; return b; }
    public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    public void SkipAllHeaders()
    {
        var total = BitConverter.ToInt32(_data, Position);
        Position += total;
    }

    /// <summary>Reads an RPC parameter's TYPE_INFO and value.</summary>
    public object TypedValue(out string typeName)
    {
        var type = Byte();
        switch (type)
        {
            case 0x30: typeName = "tinyint"; return (long)Byte();
            case 0x32: typeName = "bit"; return (long)Byte();
            case 0x34: typeName = "smallint"; return (long)(short)UShort();
            case 0x38: typeName = "int"; return (long)Int();
            case 0x7F: typeName = "bigint"; return Long();
            case 0x3E: typeName = "float"; { var d = BitConverter.ToDouble(_data, Position); Position += 8; return d; }
            case 0x1F: typeName = "int"; return null;
            case 0x26:
            {
                Byte(); var len = Byte();
                typeName = len switch { 1 => "tinyint", 2 => "smallint", 8 => "bigint", _ => "int" };
                return len switch { 0 => null, 1 => (long)Byte(), 2 => (long)(short)UShort(), 4 => (long)Int(), _ => Long() };
            }
            case 0x68: { Byte(); typeName = "bit"; var len = Byte(); return len == 0 ? null : (long)Byte(); }
            case 0x6D:
            {
                Byte(); typeName = "float"; var len = Byte();
                if (len == 0) return null;
                if (len == 4) { var f = BitConverter.ToSingle(_data, Position); Position += 4; return (double)f; }
                var d = BitConverter.ToDouble(_data, Position); Position += 8; return d;
            }
            // Money and decimal parameters come back as double, so a value such as
            // 12345678901234.5678 loses its last digits. SQL Server keeps such values exact.
            case 0x6E:
            {
                Byte(); typeName = "money"; var len = Byte();
                if (len == 0) return null;
                if (len == 4) return Int() / 10000.0;
                long hi = Int(); long lo = (uint)Int();
                return (double)(((hi << 32) | lo) / 10000m);
            }
            case 0x6F:
            {
                Byte(); typeName = "datetime"; var len = Byte();
                if (len == 0) return null;
                if (len == 4)
                {
                    var days4 = UShort(); var mins = UShort();
                    return Values.FromDateTime(new DateTime(1900, 1, 1).AddDays(days4).AddMinutes(mins));
                }
                var days = Int(); var ticks = (uint)Int();
                return Values.FromDateTime(new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3)));
            }
            case 0x24: { Byte(); typeName = "uniqueidentifier"; var len = Byte(); return len == 0 ? null : new Guid(Bytes(16)).ToString().ToUpperInvariant(); }
            case 0x6A:
            case 0x6C:
            {
                Byte(); Byte(); var scale = Byte(); typeName = "decimal"; var len = Byte();
                if (len == 0) return null;
                var sign = Byte();
                var mag = Bytes(len - 1).Concat(new byte[16]).Take(16).ToArray();
                var value = new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), sign == 0, (byte)scale);
                return (double)value;
            }
            case 0x28: // date
            {
                typeName = "datetime"; var len = Byte();
                if (len == 0) return null;
                var b = Bytes(3); var days = b[0] | (b[1] << 8) | (b[2] << 16);
                return Values.FromDateTime(new DateTime(1, 1, 1).AddDays(days));
            }
            case 0x2A: // datetime2
            {
                var scale = Byte(); typeName = "datetime"; var len = Byte();
                if (len == 0) return null;
                var tb = Bytes(len - 3).Concat(new byte[8]).Take(8).ToArray();
                var units = BitConverter.ToInt64(tb, 0);
                var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - scale));
                var b = Bytes(3); var days = b[0] | (b[1] << 8) | (b[2] << 16);
                return Values.FromDateTime(new DateTime(1, 1, 1).AddDays(days).Add(time));
            }
            case 0xA7:
            case 0xAF:
            case 0xE7:
            case 0xEF:
            {
                var max = UShort(); Bytes(5);
                var unicode = type == 0xE7 || type == 0xEF;
                typeName = unicode ? "nvarchar" : "varchar";
                var bytes = max == 0xFFFF ? Plp() : VarBytes();
                if (bytes == null) return null;
                return unicode ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            case 0xA5:
            case 0xAD:
            {
                var max = UShort(); typeName = "varbinary";
                return max == 0xFFFF ? Plp() : VarBytes();
            }
            case 0x63:
            case 0x23:
            {
                Int(); Bytes(5); typeName = type == 0x63 ? "nvarchar" : "varchar";
                var ptr = Byte();
                if (ptr == 0) return null;
                Bytes(ptr + 8); var len = Int();
                var bytes = Bytes(len);
                return type == 0x63 ? Encoding.Unicode.GetString(bytes) : Encoding.Latin1.GetString(bytes);
            }
            // Types with no case above, such as time or datetimeoffset, raise an error here,
            // though SQL Server accepts them.
            default:
                throw new SqlError($"The stand-in does not take parameters of TDS type 0x{type:X2}.");
        }
    }

    private byte[] VarBytes()
    {
        var len = UShort();
        return len == 0xFFFF ? null : Bytes(len);
    }

    private byte[] Plp()
    {
        var total = Long();
        if (total == -1) return null;
        var result = new MemoryStream();
        while (true)
        {
            var chunk = Int();
            if (chunk == 0) break;
            result.Write(Bytes(chunk));
        }
        return result.ToArray();
    }
}

/// <summary>One client connection: reads messages and answers them.</summary>
public class TdsSession
{
    private readonly TcpClient _client;
    private readonly Engine _engine;
    private readonly Stream _stream;
    private int _packetSize = 4096;
    private readonly Session _session;

    public TdsSession(TcpClient client, Engine engine, int spid)
    {
        _client = client;
        _engine = engine;
        _stream = client.GetStream();
        _session = new Session(spid);
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, data) = ReadMessage();
                if (data == null) break;
                var w = new TdsWriter();
                switch (type)
                {
                    case 0x12: PreLogin(w); break;
                    case 0x10: Login(new TdsReader(data), w); break;
                    case 0x01: Batch(data, w); break;
                    case 0x03: Rpc(data, w); break;
                    case 0x0E: TransactionManager(data, w); break;
                    case 0x06: w.Done(0xFD, 0x0020, 0); break;
                    default: w.Error(new SqlError($"Unsupported TDS message 0x{type:X2}.")); w.Done(0xFD, 0x0002, 0); break;
                }
                w.Send(_stream, 0x04, _packetSize);
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        finally
        {
            _engine.Disconnect(_session);
            _client.Close();
        }
    }

    private (int, byte[]) ReadMessage()
    {
        var message = new MemoryStream();
        var type = 0;
        var first = true;
        while (true)
        {
            var header = ReadExactly(8);
            if (header == null) return (0, null);
            type = header[0];
            // A pooled connection taken again asks for a reset: its temporary tables go.
            if (first && (header[1] & 0x18) != 0) _engine.Disconnect(_session);
            first = false;
            var length = (header[2] << 8) | header[3];
            var body = ReadExactly(length - 8);
            if (body == null) return (0, null);
            message.Write(body);
            if ((header[1] & 0x01) != 0) break;
        }
        return (type, message.ToArray());
    }

    private byte[] ReadExactly(int n)
    {
        var buffer = new byte[n];
        var read = 0;
        while (read < n)
        {
            var r = _stream.Read(buffer, read, n - read);
            if (r <= 0) return null;
            read += r;
        }
        return buffer;
    }

    private static void PreLogin(TdsWriter w)
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator; then data.
        var options = new (int token, byte[] data)[]
        {
            (0, new byte[] { 16, 0, 0x10, 0x00, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
            (3, new byte[] { 0, 0, 0, 0 }), (4, new byte[] { 0 })
        };
        var offset = options.Length * 5 + 1;
        foreach (var (token, data) in options)
        {
            w.Byte(token); w.Byte(offset >> 8); w.Byte(offset & 0xFF); w.Byte(data.Length >> 8); w.Byte(data.Length & 0xFF);
            offset += data.Length;
        }
        w.Byte(0xFF);
        foreach (var (_, data) in options) w.Bytes(data);
    }

    private void Login(TdsReader r, TdsWriter w)
    {
        var start = r.Position;
        r.Position = start + 8;
        var packetSize = r.Int();
        string Field(int offsetPosition)
        {
            r.Position = start + offsetPosition;
            var offset = r.UShort(); var length = r.UShort();
            r.Position = start + offset;
            return r.Unicode(length);
        }
        _session.UserName = Field(40);
        var database = Field(68);
        // An empty database name selects iMIS, where SQL Server would use the login's default
        // database.
        _session.Database = string.IsNullOrEmpty(database) ? "iMIS" : database;
        if (packetSize >= 512 && packetSize <= 32767) _packetSize = packetSize;

        w.EnvChange(1, _session.Database, "master");
        w.EnvChange(7, TdsWriter.Collation, Array.Empty<byte>());
        w.EnvChange(2, "us_english", "");
        var ack = new TdsWriter();
        ack.Byte(1); ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); ack.BVarChar("Microsoft SQL Server");
        ack.Bytes(new byte[] { 16, 0, 0x10, 0x00 });
        var bytes = ack.ToArray();
        w.Byte(0xAD); w.UShort(bytes.Length); w.Bytes(bytes);
        w.EnvChange(4, _packetSize.ToString(), "4096");
        w.Done(0xFD, 0, 0, 0);
    }

    private void Batch(byte[] data, TdsWriter w)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        var text = System.Text.Encoding.Unicode.GetString(data, r.Position, data.Length - r.Position);
        _engine.ExecuteBatch(_session, text, null, w, false);
    }

    private void Rpc(byte[] data, TdsWriter w)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        var nameLength = r.UShort();
        string procedure;
        if (nameLength == 0xFFFF)
        {
            var id = r.UShort();
            procedure = id switch { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", 15 => "sp_unprepare", _ => "proc" + id };
        }
        else procedure = r.Unicode(nameLength);
        r.UShort();
        var parameters = new List<(string Name, object Value, string Type)>();
        while (!r.AtEnd)
        {
            var name = r.Unicode(r.Byte());
            r.Byte();
            var value = r.TypedValue(out var typeName);
            parameters.Add((name, value, typeName));
        }
        _engine.ExecuteRpc(_session, procedure, parameters, w);
    }

    private void TransactionManager(byte[] data, TdsWriter w)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        var request = r.UShort();
        var descriptor = BitConverter.GetBytes((long)_session.Spid);
        try
        {
            // Only begin, commit and rollback do anything. Other requests, a savepoint among them,
            // get a bare DONE and change nothing. The isolation level and transaction name in a
            // begin request are not read, unlike SQL Server, which applies them.
            switch (request)
            {
                case 5:
                    _engine.BeginTransaction(_session);
                    w.EnvChange(8, descriptor, Array.Empty<byte>());
                    break;
                case 7:
                    _engine.Commit(_session);
                    w.EnvChange(9, Array.Empty<byte>(), descriptor);
                    break;
                case 8:
                    _engine.Rollback(_session);
                    w.EnvChange(10, Array.Empty<byte>(), descriptor);
                    break;
            }
            w.Done(0xFD, 0, 0);
        }
        catch (SqlError e)
        {
            w.Error(e);
            w.Done(0xFD, 0x0002, 0);
        }
    }
}
