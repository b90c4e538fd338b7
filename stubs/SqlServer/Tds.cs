// Stand-in for SQL Server (a small TDS listener that runs the project's T-SQL on SQLite), not SQL Server.
// This file: TDS packets, the tokens the stand-in writes, and the SQL Server types it reads and writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One TDS message (all packets up to the one marked end-of-message).</summary>
    sealed class TdsMessage
    {
        public byte Type;
        public byte Status;
        public byte[] Data;
    }

    static class PacketType
    {
        public const byte SqlBatch = 1, Rpc = 3, Reply = 4, Attention = 6, TransMgr = 14, Login7 = 16, PreLogin = 18;
    }

    /// <summary>Reads and writes TDS packets on a socket stream.</summary>
    sealed class TdsStream
    {
        readonly Stream s;
        byte packetId = 1;
        public int PacketSize = 4096;

        public TdsStream(Stream s) { this.s = s; }

        bool ReadExactly(byte[] buf, int off, int count)
        {
            while (count > 0)
            {
                int n = s.Read(buf, off, count);
                if (n <= 0) return false;
                off += n; count -= n;
            }
            return true;
        }

        /// <summary>Returns null at end of stream.</summary>
        public TdsMessage Read()
        {
            var ms = new MemoryStream();
            var h = new byte[8];
            TdsMessage msg = null;
            while (true)
            {
                if (!ReadExactly(h, 0, 8)) return null;
                int len = (h[2] << 8) | h[3];
                if (len < 8) return null;
                var body = new byte[len - 8];
                if (!ReadExactly(body, 0, body.Length)) return null;
                if (msg == null) msg = new TdsMessage { Type = h[0], Status = h[1] };
                ms.Write(body, 0, body.Length);
                if ((h[1] & 0x01) != 0) break;
            }
            msg.Data = ms.ToArray();
            return msg;
        }

        public void Write(byte type, byte[] payload)
        {
            int max = Math.Max(512, PacketSize) - 8;
            int off = 0;
            do
            {
                int n = Math.Min(max, payload.Length - off);
                bool last = off + n >= payload.Length;
                var p = new byte[n + 8];
                p[0] = type;
                p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8);
                p[3] = (byte)((n + 8) & 0xFF);
                p[4] = 0; p[5] = 0x33;
                p[6] = packetId++;
                p[7] = 0;
                Buffer.BlockCopy(payload, off, p, 8, n);
                s.Write(p, 0, p.Length);
                off += n;
            } while (off < payload.Length);
            s.Flush();
        }
    }

    /// <summary>Little-endian reader over a message body.</summary>
    sealed class TdsReader
    {
        public readonly byte[] B;
        public int Pos;
        public TdsReader(byte[] b, int pos = 0) { B = b; Pos = pos; }
        public bool Eof => Pos >= B.Length;
        public byte U8() => B[Pos++];
        public ushort U16() { var v = (ushort)(B[Pos] | (B[Pos + 1] << 8)); Pos += 2; return v; }
        public int I32() { var v = BitConverter.ToInt32(B, Pos); Pos += 4; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(B, Pos); Pos += 4; return v; }
        public long I64() { var v = BitConverter.ToInt64(B, Pos); Pos += 8; return v; }
        public ulong U64() { var v = BitConverter.ToUInt64(B, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Buffer.BlockCopy(B, Pos, r, 0, n); Pos += n; return r; }
        public string Ucs2(int chars) { var r = Encoding.Unicode.GetString(B, Pos, chars * 2); Pos += chars * 2; return r; }
        public string BVarchar() => Ucs2(U8());
        public string UsVarchar() => Ucs2(U16());

        /// <summary>Skips ALL_HEADERS (present on SQL batch, RPC and transaction manager requests).</summary>
        public void SkipAllHeaders()
        {
            if (B.Length - Pos < 4) return;
            int total = BitConverter.ToInt32(B, Pos);
            if (total >= 4 && total <= B.Length - Pos) Pos += total;
        }
    }

    enum SqlKind { Int, Bit, Float, Decimal, Money, DateTime, SmallDateTime, Date, Time, DateTime2, Guid, NVarChar, VarBinary }

    /// <summary>A SQL Server column or parameter type, as the stand-in understands it.</summary>
    sealed class SqlType
    {
        public SqlKind Kind;
        public int Size = 4;          // Int: 1/2/4/8 bytes; Float: 4/8
        public int Precision = 18, Scale = 0;
        public int Length = -1;       // character/binary length; -1 = max
        public bool Fixed;            // char/nchar: values are padded to Length
        public bool Ansi;             // declared varchar/char/text (used only by the '+' rule)
        public string Name = "";      // declared name, lower case

        public bool IsText => Kind == SqlKind.NVarChar;
        public bool IsNumeric => Kind == SqlKind.Int || Kind == SqlKind.Bit || Kind == SqlKind.Float || Kind == SqlKind.Decimal || Kind == SqlKind.Money;
        public bool IsDateTime => Kind == SqlKind.DateTime || Kind == SqlKind.SmallDateTime || Kind == SqlKind.Date || Kind == SqlKind.DateTime2;

        public static SqlType Int32 => new SqlType { Kind = SqlKind.Int, Size = 4, Name = "int" };
        public static SqlType Int64 => new SqlType { Kind = SqlKind.Int, Size = 8, Name = "bigint" };
        public static SqlType Float64 => new SqlType { Kind = SqlKind.Float, Size = 8, Name = "float" };
        public static SqlType NVarChar => new SqlType { Kind = SqlKind.NVarChar, Length = 4000, Name = "nvarchar" };
        public static SqlType VarBinaryMax => new SqlType { Kind = SqlKind.VarBinary, Length = -1, Name = "varbinary" };
        public static SqlType DateTimeT => new SqlType { Kind = SqlKind.DateTime, Name = "datetime" };
        public static SqlType Dec(int p, int s) => new SqlType { Kind = SqlKind.Decimal, Precision = p, Scale = s, Name = "decimal" };

        public SqlType Clone() => (SqlType)MemberwiseClone();

        /// <summary>Parses a declared type such as "nvarchar(50)", "[int]", "decimal (18,2)", "INTEGER". Null if unknown.</summary>
        public static SqlType Parse(string decl)
        {
            if (string.IsNullOrWhiteSpace(decl)) return null;
            string d = decl.Trim().Replace("[", "").Replace("]", "").Replace("\"", "").ToLowerInvariant();
            string name = d, args = null;
            int p = d.IndexOf('(');
            if (p >= 0)
            {
                name = d.Substring(0, p).Trim();
                int q = d.IndexOf(')', p);
                args = (q > p ? d.Substring(p + 1, q - p - 1) : d.Substring(p + 1)).Replace(" ", "");
            }
            name = name.Trim();
            int a1 = -2, a2 = 0;
            if (args != null)
            {
                var parts = args.Split(',');
                if (parts[0] == "max") a1 = -1;
                else int.TryParse(parts[0], out a1);
                if (parts.Length > 1) int.TryParse(parts[1], out a2);
            }
            var t = new SqlType { Name = name };
            switch (name)
            {
                case "int": case "integer": t.Kind = SqlKind.Int; t.Size = 4; break;
                case "bigint": t.Kind = SqlKind.Int; t.Size = 8; break;
                case "smallint": t.Kind = SqlKind.Int; t.Size = 2; break;
                case "tinyint": t.Kind = SqlKind.Int; t.Size = 1; break;
                case "bit": t.Kind = SqlKind.Bit; t.Size = 1; break;
                case "float": t.Kind = SqlKind.Float; t.Size = (args != null && a1 > 0 && a1 <= 24) ? 4 : 8; break;
                case "real": t.Kind = SqlKind.Float; t.Size = 4; break;
                case "double": case "double precision": t.Kind = SqlKind.Float; t.Size = 8; break;
                case "decimal": case "numeric": case "dec":
                    t.Kind = SqlKind.Decimal; t.Precision = a1 > 0 ? a1 : 18; t.Scale = args != null ? a2 : 0; break;
                case "money": case "smallmoney": t.Kind = SqlKind.Money; t.Precision = 19; t.Scale = 4; break;
                case "datetime": t.Kind = SqlKind.DateTime; break;
                case "smalldatetime": t.Kind = SqlKind.SmallDateTime; break;
                case "date": t.Kind = SqlKind.Date; break;
                case "time": t.Kind = SqlKind.Time; t.Scale = a1 >= 0 ? Math.Min(a1, 7) : 7; break;
                case "datetime2": case "datetimeoffset": t.Kind = SqlKind.DateTime2; t.Scale = a1 >= 0 ? Math.Min(a1, 7) : 7; break;
                case "uniqueidentifier": t.Kind = SqlKind.Guid; break;
                case "nvarchar": case "varchar": case "sysname": case "nvarchar2": case "national character varying":
                    t.Kind = SqlKind.NVarChar; t.Length = a1 == -2 ? (name == "sysname" ? 128 : 1) : a1; t.Ansi = name == "varchar"; break;
                case "nchar": case "char": case "character":
                    t.Kind = SqlKind.NVarChar; t.Length = a1 == -2 ? 1 : a1; t.Fixed = true; t.Ansi = name != "nchar"; break;
                case "text": case "ntext": case "xml": case "clob":
                    t.Kind = SqlKind.NVarChar; t.Length = -1; t.Ansi = name == "text"; break;
                case "varbinary": case "binary": case "image": case "blob": case "timestamp": case "rowversion":
                    t.Kind = SqlKind.VarBinary; t.Length = (name == "image" || name == "blob" || a1 == -2) ? -1 : a1; break;
                default: return null;
            }
            return t;
        }

        /// <summary>The SQLite text of this type for CREATE TABLE (the declared type is kept as SQL Server wrote it).</summary>
        public override string ToString() => Name;
    }

    /// <summary>Builds a tabular-result payload out of tokens.</summary>
    sealed class TokenWriter
    {
        public readonly MemoryStream Ms = new MemoryStream();
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 }; // Chinese_PRC_CI_AS (LCID 0x0804)

        public void U8(int v) => Ms.WriteByte((byte)v);
        public void U16(int v) { Ms.WriteByte((byte)v); Ms.WriteByte((byte)(v >> 8)); }
        public void I32(int v) => Ms.Write(BitConverter.GetBytes(v), 0, 4);
        public void U32(uint v) => Ms.Write(BitConverter.GetBytes(v), 0, 4);
        public void I64(long v) => Ms.Write(BitConverter.GetBytes(v), 0, 8);
        public void Raw(byte[] b) => Ms.Write(b, 0, b.Length);
        public void BVarchar(string s) { s = s ?? ""; if (s.Length > 255) s = s.Substring(0, 255); U8(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public void UsVarchar(string s) { s = s ?? ""; if (s.Length > 65535) s = s.Substring(0, 65535); U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public byte[] ToArray() => Ms.ToArray();
        public long Length => Ms.Length;

        // ---- tokens -----------------------------------------------------------------------
        public void EnvChangeString(int type, string newValue, string oldValue)
        {
            var t = new TokenWriter();
            t.U8(type); t.BVarchar(newValue); t.BVarchar(oldValue);
            var b = t.ToArray();
            U8(0xE3); U16(b.Length); Raw(b);
        }

        public void EnvChangeBytes(int type, byte[] newValue, byte[] oldValue)
        {
            var t = new TokenWriter();
            t.U8(type);
            t.U8(newValue.Length); t.Raw(newValue);
            t.U8(oldValue.Length); t.Raw(oldValue);
            var b = t.ToArray();
            U8(0xE3); U16(b.Length); Raw(b);
        }

        public void LoginAck()
        {
            var t = new TokenWriter();
            t.U8(1);                                    // interface: SQL_TSQL
            t.Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            t.BVarchar("Microsoft SQL Server");
            t.Raw(new byte[] { 11, 0, 0x0C, 0x38 });    // 11.0.3128
            var b = t.ToArray();
            U8(0xAD); U16(b.Length); Raw(b);
        }

        public void Message(bool error, int number, byte state, byte cls, string text, int line = 1)
        {
            var t = new TokenWriter();
            t.I32(number); t.U8(state); t.U8(cls);
            t.UsVarchar(text); t.BVarchar("SQLSTANDIN"); t.BVarchar(""); t.I32(line);
            var b = t.ToArray();
            U8(error ? 0xAA : 0xAB); U16(b.Length); Raw(b);
        }

        public const int DoneFinal = 0, DoneMore = 1, DoneError = 2, DoneInXact = 4, DoneCount = 0x10, DoneAttn = 0x20;
        public const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;

        long lastDoneAt = -1, lastDoneEnd = -1;

        public void Done(byte token, int status, int curCmd, long count)
        {
            lastDoneAt = Ms.Position;
            U8(token); U16(status); U16(curCmd); I64(count);
            lastDoneEnd = Ms.Position;
        }

        /// <summary>If the payload ends with a DONE token, clears its "more" bit (it becomes the final one).</summary>
        public bool ClearLastDoneMore()
        {
            if (lastDoneAt < 0 || lastDoneEnd != Ms.Length) return false;
            var buf = Ms.GetBuffer();
            buf[lastDoneAt + 1] = (byte)(buf[lastDoneAt + 1] & ~DoneMore);
            return true;
        }

        public void ReturnStatus(int v) { U8(0x79); I32(v); }

        // ---- result sets ------------------------------------------------------------------
        public void ColMetadata(IList<OutColumn> cols)
        {
            U8(0x81); U16(cols.Count);
            foreach (var c in cols)
            {
                U32(0);          // user type
                U16(0x0009);     // nullable, updatable unknown
                var t = c.Type;
                switch (t.Kind)
                {
                    case SqlKind.Int: U8(0x26); U8(t.Size); break;
                    case SqlKind.Bit: U8(0x68); U8(1); break;
                    case SqlKind.Float: U8(0x6D); U8(t.Size); break;
                    case SqlKind.Money: U8(0x6E); U8(8); break;
                    case SqlKind.Decimal: U8(0x6A); U8(17); U8(38); U8(t.Scale); break;
                    case SqlKind.DateTime: U8(0x6F); U8(8); break;
                    case SqlKind.SmallDateTime: U8(0x6F); U8(4); break;
                    case SqlKind.Date: U8(0x28); break;
                    case SqlKind.Time: U8(0x29); U8(t.Scale); break;
                    case SqlKind.DateTime2: U8(0x2A); U8(t.Scale); break;
                    case SqlKind.Guid: U8(0x24); U8(16); break;
                    case SqlKind.NVarChar:
                        U8(0xE7); U16(c.Plp ? 0xFFFF : c.MaxBytes); Raw(Collation); break;
                    case SqlKind.VarBinary:
                        U8(0xA5); U16(c.Plp ? 0xFFFF : c.MaxBytes); break;
                }
                BVarchar(c.Name);
            }
        }

        public void Row(IList<OutColumn> cols, object[] values)
        {
            U8(0xD1);
            for (int i = 0; i < cols.Count; i++) WriteValue(cols[i], values[i]);
        }

        void WriteValue(OutColumn c, object v)
        {
            var t = c.Type;
            bool isNull = v == null || v is DBNull;
            switch (t.Kind)
            {
                case SqlKind.Int:
                    if (isNull) { U8(0); return; }
                    long l = (long)v;
                    U8(t.Size);
                    if (t.Size == 1) U8((byte)l);
                    else if (t.Size == 2) U16((short)l);
                    else if (t.Size == 4) I32((int)l);
                    else I64(l);
                    return;
                case SqlKind.Bit:
                    if (isNull) { U8(0); return; }
                    U8(1); U8((bool)v ? 1 : 0); return;
                case SqlKind.Float:
                    if (isNull) { U8(0); return; }
                    if (t.Size == 4) { U8(4); Raw(BitConverter.GetBytes((float)(double)v)); }
                    else { U8(8); Raw(BitConverter.GetBytes((double)v)); }
                    return;
                case SqlKind.Money:
                    if (isNull) { U8(0); return; }
                    {
                        long m = (long)decimal.Round((decimal)v * 10000m, 0, MidpointRounding.AwayFromZero);
                        U8(8); I32((int)(m >> 32)); U32((uint)(m & 0xFFFFFFFF));
                    }
                    return;
                case SqlKind.Decimal:
                    if (isNull) { U8(0); return; }
                    {
                        decimal d = (decimal)v;
                        var mag = DecimalMagnitude(d, t.Scale);
                        var bytes = mag.ToByteArray(isUnsigned: true, isBigEndian: false);
                        var buf = new byte[16];
                        Buffer.BlockCopy(bytes, 0, buf, 0, Math.Min(16, bytes.Length));
                        U8(17); U8(d < 0 ? 0 : 1); Raw(buf);
                    }
                    return;
                case SqlKind.DateTime:
                    if (isNull) { U8(0); return; }
                    { EncodeDateTime((DateTime)v, out int days, out uint ticks); U8(8); I32(days); U32(ticks); }
                    return;
                case SqlKind.SmallDateTime:
                    if (isNull) { U8(0); return; }
                    {
                        var dt = (DateTime)v;
                        var dtm = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0).AddMinutes(dt.Second >= 30 ? 1 : 0);
                        U8(4); U16((int)(dtm.Date - new DateTime(1900, 1, 1)).TotalDays); U16((int)dtm.TimeOfDay.TotalMinutes);
                    }
                    return;
                case SqlKind.Date:
                    if (isNull) { U8(0); return; }
                    { U8(3); WriteDays3((DateTime)v); }
                    return;
                case SqlKind.Time:
                    if (isNull) { U8(0); return; }
                    { var ts = (TimeSpan)v; WriteTime(ts, t.Scale, true); }
                    return;
                case SqlKind.DateTime2:
                    if (isNull) { U8(0); return; }
                    {
                        var dt = (DateTime)v;
                        int tl = TimeLen(t.Scale);
                        U8(tl + 3); WriteTime(dt.TimeOfDay, t.Scale, false); WriteDays3(dt);
                    }
                    return;
                case SqlKind.Guid:
                    if (isNull) { U8(0); return; }
                    U8(16); Raw(((Guid)v).ToByteArray()); return;
                case SqlKind.NVarChar:
                    {
                        if (isNull) { if (c.Plp) I64(-1); else U16(0xFFFF); return; }
                        var b = Encoding.Unicode.GetBytes((string)v);
                        WriteVar(c, b);
                    }
                    return;
                case SqlKind.VarBinary:
                    if (isNull) { if (c.Plp) I64(-1); else U16(0xFFFF); return; }
                    WriteVar(c, (byte[])v);
                    return;
            }
        }

        void WriteVar(OutColumn c, byte[] b)
        {
            if (c.Plp)
            {
                I64(b.Length);
                if (b.Length > 0) { I32(b.Length); Raw(b); }
                I32(0);
            }
            else { U16(b.Length); Raw(b); }
        }

        static int TimeLen(int scale) => scale <= 2 ? 3 : scale <= 4 ? 4 : 5;

        void WriteTime(TimeSpan ts, int scale, bool withLen)
        {
            long units = ts.Ticks / (long)Math.Pow(10, 7 - scale);
            int n = TimeLen(scale);
            if (withLen) U8(n);
            for (int i = 0; i < n; i++) U8((int)((units >> (8 * i)) & 0xFF));
        }

        void WriteDays3(DateTime d)
        {
            int days = (int)(d.Date - DateTime.MinValue).TotalDays;
            U8(days & 0xFF); U8((days >> 8) & 0xFF); U8((days >> 16) & 0xFF);
        }

        public static void EncodeDateTime(DateTime dt, out int days, out uint ticks)
        {
            var basis = new DateTime(1900, 1, 1);
            days = (int)Math.Floor((dt.Date - basis).TotalDays);
            long t = (long)Math.Round(dt.TimeOfDay.Ticks / 10000.0 * 0.3, MidpointRounding.AwayFromZero);
            if (t >= 300L * 86400) { t = 0; days++; }
            ticks = (uint)t;
        }

        public static BigInteger DecimalMagnitude(decimal d, int scale)
        {
            decimal r = Math.Round(d, Math.Min(scale, 28), MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(r);
            int cur = (bits[3] >> 16) & 0xFF;
            BigInteger mant = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
            if (cur < scale) mant *= BigInteger.Pow(10, scale - cur);
            else if (cur > scale) mant /= BigInteger.Pow(10, cur - scale);
            return mant;
        }
    }

    /// <summary>A result column as sent in COLMETADATA.</summary>
    sealed class OutColumn
    {
        public string Name;
        public SqlType Type;
        public bool Plp;
        public int MaxBytes = 8000;
    }

    /// <summary>A parameter value read from an RPC call, with its declared SQL Server type.</summary>
    sealed class ParamValue
    {
        public string Name;      // lower case, with '@'
        public SqlType Type;
        public object Value;     // long, double, decimal, string, DateTime, TimeSpan, bool, byte[], Guid, or null
    }

    /// <summary>Reads TYPE_INFO and values of RPC parameters as SqlClient sends them.</summary>
    static class TdsTypeReader
    {
        sealed class TypeInfo
        {
            public byte Tds;
            public int Len;
            public int Prec, Scale;
            public bool Plp;
            public Encoding Enc;
        }

        public static ParamValue ReadParam(TdsReader r)
        {
            var p = new ParamValue();
            p.Name = r.BVarchar().ToLowerInvariant();
            r.U8(); // status flags
            var ti = ReadTypeInfo(r, out var st);
            p.Type = st;
            p.Value = ReadValue(r, ti);
            return p;
        }

        static Encoding EncodingFor(byte[] coll)
        {
            try
            {
                int lcid = coll[0] | (coll[1] << 8) | ((coll[2] & 0x0F) << 16);
                if (coll[4] != 0) return Encoding.GetEncoding(1252);
                var ci = new CultureInfo(lcid);
                return Encoding.GetEncoding(ci.TextInfo.ANSICodePage);
            }
            catch { return Encoding.Latin1; }
        }

        static TypeInfo ReadTypeInfo(TdsReader r, out SqlType st)
        {
            var ti = new TypeInfo { Tds = r.U8() };
            st = new SqlType();
            switch (ti.Tds)
            {
                case 0x26: ti.Len = r.U8(); st = new SqlType { Kind = SqlKind.Int, Size = ti.Len, Name = ti.Len == 8 ? "bigint" : ti.Len == 2 ? "smallint" : ti.Len == 1 ? "tinyint" : "int" }; break;
                case 0x30: ti.Len = 1; st = new SqlType { Kind = SqlKind.Int, Size = 1, Name = "tinyint" }; break;
                case 0x34: ti.Len = 2; st = new SqlType { Kind = SqlKind.Int, Size = 2, Name = "smallint" }; break;
                case 0x38: ti.Len = 4; st = SqlType.Int32; break;
                case 0x7F: ti.Len = 8; st = SqlType.Int64; break;
                case 0x68: ti.Len = r.U8(); st = new SqlType { Kind = SqlKind.Bit, Size = 1, Name = "bit" }; break;
                case 0x32: ti.Len = 1; st = new SqlType { Kind = SqlKind.Bit, Size = 1, Name = "bit" }; break;
                case 0x6D: ti.Len = r.U8(); st = new SqlType { Kind = SqlKind.Float, Size = ti.Len, Name = ti.Len == 4 ? "real" : "float" }; break;
                case 0x3B: ti.Len = 4; st = new SqlType { Kind = SqlKind.Float, Size = 4, Name = "real" }; break;
                case 0x3E: ti.Len = 8; st = SqlType.Float64; break;
                case 0x6E: ti.Len = r.U8(); st = new SqlType { Kind = SqlKind.Money, Name = "money", Scale = 4 }; break;
                case 0x3C: ti.Len = 8; st = new SqlType { Kind = SqlKind.Money, Name = "money", Scale = 4 }; break;
                case 0x7A: ti.Len = 4; st = new SqlType { Kind = SqlKind.Money, Name = "smallmoney", Scale = 4 }; break;
                case 0x6A: case 0x6C: case 0x37: case 0x3F:
                    ti.Len = r.U8(); ti.Prec = r.U8(); ti.Scale = r.U8();
                    st = SqlType.Dec(ti.Prec, ti.Scale); break;
                case 0x6F: ti.Len = r.U8(); st = new SqlType { Kind = ti.Len == 4 ? SqlKind.SmallDateTime : SqlKind.DateTime, Name = ti.Len == 4 ? "smalldatetime" : "datetime" }; break;
                case 0x3D: ti.Len = 8; st = SqlType.DateTimeT; break;
                case 0x3A: ti.Len = 4; st = new SqlType { Kind = SqlKind.SmallDateTime, Name = "smalldatetime" }; break;
                case 0x28: st = new SqlType { Kind = SqlKind.Date, Name = "date" }; break;
                case 0x29: ti.Scale = r.U8(); st = new SqlType { Kind = SqlKind.Time, Scale = ti.Scale, Name = "time" }; break;
                case 0x2A: ti.Scale = r.U8(); st = new SqlType { Kind = SqlKind.DateTime2, Scale = ti.Scale, Name = "datetime2" }; break;
                case 0x2B: ti.Scale = r.U8(); st = new SqlType { Kind = SqlKind.DateTime2, Scale = ti.Scale, Name = "datetimeoffset" }; break;
                case 0x24: ti.Len = r.U8(); st = new SqlType { Kind = SqlKind.Guid, Name = "uniqueidentifier" }; break;
                case 0xE7: case 0xEF: // NVARCHAR, NCHAR
                    ti.Len = r.U16(); r.Bytes(5); ti.Plp = ti.Len == 0xFFFF; ti.Enc = Encoding.Unicode;
                    st = new SqlType { Kind = SqlKind.NVarChar, Length = ti.Plp ? -1 : ti.Len / 2, Name = ti.Tds == 0xEF ? "nchar" : "nvarchar" }; break;
                case 0xA7: case 0xAF: // BIGVARCHAR, BIGCHAR
                    ti.Len = r.U16(); ti.Enc = EncodingFor(r.Bytes(5)); ti.Plp = ti.Len == 0xFFFF;
                    st = new SqlType { Kind = SqlKind.NVarChar, Length = ti.Plp ? -1 : ti.Len, Ansi = true, Name = ti.Tds == 0xAF ? "char" : "varchar" }; break;
                case 0x63: case 0x23: // NTEXT, TEXT
                    ti.Len = r.I32(); ti.Enc = ti.Tds == 0x63 ? Encoding.Unicode : EncodingFor(r.Bytes(5));
                    if (ti.Tds == 0x63) r.Bytes(5);
                    st = new SqlType { Kind = SqlKind.NVarChar, Length = -1, Ansi = ti.Tds == 0x23, Name = ti.Tds == 0x63 ? "ntext" : "text" }; break;
                case 0xA5: case 0xAD: // BIGVARBINARY, BIGBINARY
                    ti.Len = r.U16(); ti.Plp = ti.Len == 0xFFFF;
                    st = new SqlType { Kind = SqlKind.VarBinary, Length = ti.Plp ? -1 : ti.Len, Name = "varbinary" }; break;
                case 0x22: // IMAGE
                    ti.Len = r.I32(); st = SqlType.VarBinaryMax; break;
                case 0xF1: // XML
                    { int schemaPresent = r.U8(); if (schemaPresent != 0) { r.BVarchar(); r.BVarchar(); r.UsVarchar(); } }
                    ti.Plp = true; ti.Enc = Encoding.Unicode;
                    st = new SqlType { Kind = SqlKind.NVarChar, Length = -1, Name = "xml" }; break;
                default:
                    throw new NotSupportedException("parameter type 0x" + ti.Tds.ToString("X2") + " is not supported by the SQL Server stand-in");
            }
            return ti;
        }

        static byte[] ReadPlp(TdsReader r)
        {
            ulong total = r.U64();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int n = r.I32();
                if (n == 0) break;
                ms.Write(r.Bytes(n), 0, n);
            }
            return ms.ToArray();
        }

        static object ReadValue(TdsReader r, TypeInfo ti)
        {
            switch (ti.Tds)
            {
                case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F:
                    {
                        int n = ti.Tds == 0x26 ? r.U8() : ti.Len;
                        if (n == 0) return null;
                        if (n == 1) return (long)r.U8();
                        if (n == 2) return (long)(short)r.U16();
                        if (n == 4) return (long)r.I32();
                        return r.I64();
                    }
                case 0x68: case 0x32:
                    { int n = ti.Tds == 0x68 ? r.U8() : 1; if (n == 0) return null; return r.U8() != 0; }
                case 0x6D: case 0x3B: case 0x3E:
                    {
                        int n = ti.Tds == 0x6D ? r.U8() : ti.Len;
                        if (n == 0) return null;
                        if (n == 4) return (double)BitConverter.ToSingle(r.Bytes(4), 0);
                        return BitConverter.ToDouble(r.Bytes(8), 0);
                    }
                case 0x6E: case 0x3C: case 0x7A:
                    {
                        int n = ti.Tds == 0x6E ? r.U8() : ti.Len;
                        if (n == 0) return null;
                        if (n == 4) return r.I32() / 10000m;
                        long hi = r.I32(); uint lo = r.U32();
                        return ((hi << 32) | lo) / 10000m;
                    }
                case 0x6A: case 0x6C: case 0x37: case 0x3F:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        bool pos = r.U8() == 1;
                        var mag = new BigInteger(r.Bytes(n - 1), isUnsigned: true, isBigEndian: false);
                        decimal v;
                        try { v = (decimal)mag / (decimal)BigInteger.Pow(10, ti.Scale); }
                        catch (OverflowException) { v = (decimal)((double)mag / Math.Pow(10, ti.Scale)); }
                        if (ti.Scale <= 28) { try { v = decimal.Round(v, ti.Scale); } catch { } }
                        return pos ? v : -v;
                    }
                case 0x6F: case 0x3D: case 0x3A:
                    {
                        int n = ti.Tds == 0x6F ? r.U8() : ti.Len;
                        if (n == 0) return null;
                        if (n == 4) { int d = r.U16(); int m = r.U16(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(m); }
                        int days = r.I32(); uint ticks = r.U32();
                        return new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(ticks * 10000000.0 / 300.0));
                    }
                case 0x28:
                    { int n = r.U8(); if (n == 0) return null; return ReadDays3(r); }
                case 0x29:
                    { int n = r.U8(); if (n == 0) return null; return ReadTime(r, n, ti.Scale); }
                case 0x2A:
                    {
                        int n = r.U8(); if (n == 0) return null;
                        var t = ReadTime(r, n - 3, ti.Scale); return ReadDays3(r).Add(t);
                    }
                case 0x2B:
                    {
                        int n = r.U8(); if (n == 0) return null;
                        var t = ReadTime(r, n - 5, ti.Scale); var d = ReadDays3(r).Add(t);
                        short off = (short)r.U16();
                        return d.AddMinutes(off);
                    }
                case 0x24:
                    { int n = r.U8(); if (n == 0) return null; return new Guid(r.Bytes(16)); }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xF1:
                    {
                        byte[] b;
                        if (ti.Plp) b = ReadPlp(r);
                        else { int n = r.U16(); b = n == 0xFFFF ? null : r.Bytes(n); }
                        if (b == null) return null;
                        return ti.Enc.GetString(b);
                    }
                case 0x63: case 0x23: case 0x22:
                    {
                        // In RPC parameters the long types carry a 4-byte length (no text pointer).
                        int n = r.I32();
                        if (n < 0) return null;
                        var b = r.Bytes(n);
                        return ti.Tds == 0x22 ? (object)b : ti.Enc.GetString(b);
                    }
                case 0xA5: case 0xAD:
                    {
                        if (ti.Plp) return ReadPlp(r);
                        int n = r.U16(); return n == 0xFFFF ? null : r.Bytes(n);
                    }
            }
            return null;
        }

        static DateTime ReadDays3(TdsReader r)
        {
            int d = r.U8() | (r.U8() << 8) | (r.U8() << 16);
            return DateTime.MinValue.AddDays(d);
        }

        static TimeSpan ReadTime(TdsReader r, int n, int scale)
        {
            long v = 0;
            for (int i = 0; i < n; i++) v |= (long)r.U8() << (8 * i);
            return new TimeSpan(v * (long)Math.Pow(10, 7 - scale));
        }
    }
}
