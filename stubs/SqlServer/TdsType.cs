// Part of the SQL Server stand-in (see Program.cs): the TDS data types, as the client declares them
// (RPC parameters, read and echoed back for output parameters) and as the stand-in declares the
// columns PostgreSQL returns. Reads and writes their TYPE_INFO and their values.
using System;
using System.IO;
using System.Numerics;
using System.Text;
using NpgsqlTypes;

namespace SqlServer
{
    public class TdsType
    {
        public const byte Guid = 0x24, IntN = 0x26, DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B,
            Bit = 0x32, Int1 = 0x30, Int2 = 0x34, Int4 = 0x38, Int8 = 0x7F, Flt8 = 0x3E, DateTime = 0x3D,
            BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, FltN = 0x6D, MoneyN = 0x6E, DateTimeN = 0x6F,
            BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF, Xml = 0xF1,
            Text = 0x23, NText = 0x63, Image = 0x22;

        /// <summary>The collation sent with character types: Latin1 general, case-insensitive (LCID 0x0409).</summary>
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime Day0 = new DateTime(1, 1, 1), Day1900 = new DateTime(1900, 1, 1);

        public byte Code;
        public int Length;          // the declared length in bytes (0xFFFF: a MAX type, sent in chunks)
        public byte Precision, Scale;
        public byte[] Collation = DefaultCollation;

        public bool Plp { get { return Code == Xml || (Length == 0xFFFF && (Code == NVarChar || Code == BigVarChar || Code == BigVarBinary)); } }

        private bool Unicode { get { return Code == NVarChar || Code == NChar || Code == NText || Code == Xml; } }

        // ---- TYPE_INFO ----

        public static TdsType Read(BinaryReader r)
        {
            var t = new TdsType { Code = r.ReadByte() };
            switch (t.Code)
            {
                case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: case Guid:
                    t.Length = r.ReadByte(); break;
                case DecimalN: case NumericN:
                    t.Length = r.ReadByte(); t.Precision = r.ReadByte(); t.Scale = r.ReadByte(); break;
                case TimeN: case DateTime2N: case DateTimeOffsetN:
                    t.Scale = r.ReadByte(); break;
                case BigVarChar: case BigChar: case NVarChar: case NChar:
                    t.Length = r.ReadUInt16(); t.Collation = r.ReadBytes(5); break;
                case BigVarBinary: case BigBinary:
                    t.Length = r.ReadUInt16(); break;
                case Text: case NText:
                    t.Length = r.ReadInt32(); t.Collation = r.ReadBytes(5); break;
                case Image:
                    t.Length = r.ReadInt32(); break;
                case Xml:
                    if (r.ReadByte() != 0) { Tds.ReadBVarChar(r); Tds.ReadBVarChar(r); Tds.ReadUsVarChar(r); }
                    break;
                case Bit: case Int1: t.Length = 1; break;
                case Int2: t.Length = 2; break;
                case Int4: t.Length = 4; break;
                case Int8: case Flt8: case DateTime: t.Length = 8; break;
                case DateN: break;
                // Types not listed, such as sql_variant or table-valued parameters, throw here,
                // while SQL Server accepts them.
                default: throw new NotSupportedException(string.Format("TDS type 0x{0:X2} is not served", t.Code));
            }
            return t;
        }

        public void Write(BinaryWriter w)
        {
            w.Write(Code);
            switch (Code)
            {
                case IntN: case BitN: case FltN: case MoneyN: case DateTimeN: case Guid:
                    w.Write((byte)Length); break;
                case DecimalN: case NumericN:
                    w.Write((byte)Length); w.Write(Precision); w.Write(Scale); break;
                case TimeN: case DateTime2N: case DateTimeOffsetN:
                    w.Write(Scale); break;
                case BigVarChar: case BigChar: case NVarChar: case NChar:
                    w.Write((ushort)Length); w.Write(Collation); break;
                case BigVarBinary: case BigBinary:
                    w.Write((ushort)Length); break;
                case Xml:
                    w.Write((byte)0); break;
                case Text: case NText:
                    w.Write(Length); w.Write(Collation); break;
                case Image:
                    w.Write(Length); break;
            }
        }

        // ---- values ----

        public object ReadValue(BinaryReader r)
        {
            if (Plp)
            {
                ulong total = r.ReadUInt64();
                if (total == ulong.MaxValue) return DBNull.Value;
                var ms = new MemoryStream();
                for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32())
                    ms.Write(r.ReadBytes(chunk), 0, chunk);
                return Decode(ms.ToArray());
            }
            int len;
            switch (Code)
            {
                case BigVarChar: case BigChar: case NVarChar: case NChar: case BigVarBinary: case BigBinary:
                    len = r.ReadUInt16();
                    return len == 0xFFFF ? DBNull.Value : Decode(r.ReadBytes(len));
                case Text: case NText: case Image:
                    len = r.ReadByte();     // text pointer length; 0 means null
                    if (len == 0) return DBNull.Value;
                    r.ReadBytes(len + 8);   // text pointer and timestamp
                    return Decode(r.ReadBytes(r.ReadInt32()));
                case Bit: case Int1: case Int2: case Int4: case Int8: case Flt8: case DateTime:
                    len = Length; break;
                default:
                    len = r.ReadByte(); break;
            }
            if (len == 0) return DBNull.Value;
            byte[] b = r.ReadBytes(len);
            switch (Code)
            {
                case IntN: case Int1: case Int2: case Int4: case Int8:
                    return len == 1 ? (object)b[0] : len == 2 ? (object)BitConverter.ToInt16(b, 0) : len == 4 ? (object)BitConverter.ToInt32(b, 0) : BitConverter.ToInt64(b, 0);
                case BitN: case Bit: return b[0] != 0;
                case FltN: case Flt8: return len == 4 ? (object)BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                case Guid: return new Guid(b);
                case MoneyN:
                    long cents = len == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                    return cents / 10000m;
                case DecimalN: case NumericN:
                    var mag = new byte[len];    // little-endian magnitude, with a zero byte on top
                    Array.Copy(b, 1, mag, 0, len - 1);
                    decimal d = (decimal)new BigInteger(mag) / (decimal)BigInteger.Pow(10, Scale);
                    return b[0] == 1 ? d : -d;
                case DateTimeN: case DateTime:
                    if (len == 4)
                        return Day1900.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                    return Day1900.AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (TimeSpan.TicksPerSecond / 300.0)));
                case DateN: return Day0.AddDays(ReadUInt(b, 0, 3));
                case TimeN: return new TimeSpan(TimeTicks(b, 0, len));
                case DateTime2N: return Day0.AddDays(ReadUInt(b, len - 3, 3)).AddTicks(TimeTicks(b, 0, len - 3));
                case DateTimeOffsetN:
                    var utc = Day0.AddDays(ReadUInt(b, len - 5, 3)).AddTicks(TimeTicks(b, 0, len - 5));
                    var offset = TimeSpan.FromMinutes(BitConverter.ToInt16(b, len - 2));
                    return new DateTimeOffset(utc + offset, offset);
            }
            throw new NotSupportedException(string.Format("TDS type 0x{0:X2} is not served", Code));
        }

        private object Decode(byte[] bytes)
        {
            if (Code == BigVarBinary || Code == BigBinary || Code == Image) return bytes;
            return (Unicode ? Encoding.Unicode : Encoding.UTF8).GetString(bytes);
        }

        private static long ReadUInt(byte[] b, int at, int count)
        {
            long v = 0;
            for (int i = count - 1; i >= 0; i--) v = (v << 8) | b[at + i];
            return v;
        }

        private long TimeTicks(byte[] b, int at, int count)
        {
            return ReadUInt(b, at, count) * (long)Math.Pow(10, 7 - Scale);
        }

        private int TimeLength { get { return Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5; } }

        public void WriteValue(BinaryWriter w, object value)
        {
            bool isNull = value == null || value is DBNull;
            if (Plp || Code == BigVarChar || Code == BigChar || Code == NVarChar || Code == NChar || Code == BigVarBinary || Code == BigBinary)
            {
                byte[] bytes = isNull ? null : value as byte[] ?? (Unicode ? Encoding.Unicode : Encoding.UTF8).GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                if (!Plp)
                {
                    w.Write(isNull ? (ushort)0xFFFF : (ushort)bytes.Length);
                    if (!isNull) w.Write(bytes);
                    return;
                }
                w.Write(isNull ? ulong.MaxValue : (ulong)bytes.Length);
                if (isNull) return;
                if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); }
                w.Write(0);
                return;
            }
            if (isNull) { w.Write((byte)0); return; }
            switch (Code)
            {
                case IntN:
                    long l = Convert.ToInt64(value is char ? (int)(char)value : value);
                    w.Write((byte)Length);
                    if (Length == 1) w.Write((byte)l); else if (Length == 2) w.Write((short)l); else if (Length == 4) w.Write((int)l); else w.Write(l);
                    return;
                case BitN: w.Write((byte)1); w.Write(Convert.ToBoolean(value) ? (byte)1 : (byte)0); return;
                case FltN:
                    w.Write((byte)Length);
                    if (Length == 4) w.Write(Convert.ToSingle(value)); else w.Write(Convert.ToDouble(value));
                    return;
                case Guid:
                    w.Write((byte)16); w.Write((value is Guid ? (Guid)value : new Guid(value.ToString())).ToByteArray()); return;
                case MoneyN:
                    long money = (long)Math.Round(Convert.ToDecimal(value) * 10000m);
                    w.Write((byte)8); w.Write((int)(money >> 32)); w.Write((uint)money); return;
                case DecimalN: case NumericN:
                    WriteDecimal(w, Convert.ToDecimal(value)); return;
                case DateTimeN:
                    DateTime dt = ToDateTime(value);
                    w.Write((byte)8); w.Write((int)(dt.Date - Day1900).TotalDays);
                    w.Write((uint)Math.Round(dt.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0)));
                    return;
                case DateN:
                    w.Write((byte)3); WriteUInt(w, (long)(ToDateTime(value).Date - Day0).TotalDays, 3); return;
                case TimeN:
                    w.Write((byte)TimeLength); WriteTime(w, value is TimeSpan ? ((TimeSpan)value).Ticks : ToDateTime(value).TimeOfDay.Ticks); return;
                case DateTime2N:
                    DateTime d2 = ToDateTime(value);
                    w.Write((byte)(TimeLength + 3)); WriteTime(w, d2.TimeOfDay.Ticks); WriteUInt(w, (long)(d2.Date - Day0).TotalDays, 3);
                    return;
                case DateTimeOffsetN:
                    DateTimeOffset dto = value is DateTimeOffset ? (DateTimeOffset)value : new DateTimeOffset(ToDateTime(value));
                    DateTime u = dto.UtcDateTime;
                    w.Write((byte)(TimeLength + 5)); WriteTime(w, u.TimeOfDay.Ticks); WriteUInt(w, (long)(u.Date - Day0).TotalDays, 3);
                    w.Write((short)dto.Offset.TotalMinutes);
                    return;
            }
            throw new NotSupportedException(string.Format("TDS type 0x{0:X2} is not served", Code));
        }

        private static DateTime ToDateTime(object value)
        {
            if (value is DateTimeOffset) return ((DateTimeOffset)value).DateTime;
            if (value is NpgsqlDateTime) return ((NpgsqlDateTime)value).ToDateTime();
            if (value is NpgsqlDate) return (DateTime)(NpgsqlDate)value;
            return Convert.ToDateTime(value);
        }

        private void WriteTime(BinaryWriter w, long ticks)
        {
            WriteUInt(w, ticks / (long)Math.Pow(10, 7 - Scale), TimeLength);
        }

        private static void WriteUInt(BinaryWriter w, long v, int count)
        {
            for (int i = 0; i < count; i++, v >>= 8) w.Write((byte)v);
        }

        private void WriteDecimal(BinaryWriter w, decimal d)
        {
            d = Math.Round(d, Scale);
            int[] bits = decimal.GetBits(d);
            int scale = (bits[3] >> 16) & 0xFF;
            var mag = new BigInteger(new decimal(bits[0], bits[1], bits[2], false, 0)) * BigInteger.Pow(10, Scale - scale);
            byte[] b = mag.ToByteArray();
            w.Write((byte)Length);
            w.Write(d < 0 ? (byte)0 : (byte)1);
            for (int i = 0; i < Length - 1; i++) w.Write(i < b.Length ? b[i] : (byte)0);
        }

        // ---- the type a PostgreSQL column is sent as ----

        public static TdsType ForColumn(string pgType, int precision, int scale)
        {
            switch (pgType)
            {
                case "char": return new TdsType { Code = IntN, Length = 1 };   // PostgreSQL's one-byte type "char": tinyint
                case "smallint": return new TdsType { Code = IntN, Length = 2 };
                case "integer": case "oid": return new TdsType { Code = IntN, Length = 4 };
                case "bigint": return new TdsType { Code = IntN, Length = 8 };
                case "boolean": return new TdsType { Code = BitN, Length = 1 };
                case "real": return new TdsType { Code = FltN, Length = 4 };
                case "double precision": return new TdsType { Code = FltN, Length = 8 };
                case "money": return new TdsType { Code = MoneyN, Length = 8 };
                case "uuid": return new TdsType { Code = Guid, Length = 16 };
                case "date": return new TdsType { Code = DateN };
                case "time without time zone": return new TdsType { Code = TimeN, Scale = 7 };
                case "timestamp without time zone": case "timestamp with time zone": return new TdsType { Code = DateTime2N, Scale = 7 };
                case "bytea": return new TdsType { Code = BigVarBinary, Length = 0xFFFF };
                case "numeric":
                    byte p = (byte)(precision > 0 ? Math.Min(precision, 38) : 38), s = (byte)(precision > 0 ? scale : 10);
                    return new TdsType { Code = NumericN, Length = 17, Precision = p, Scale = s };
                default: return new TdsType { Code = NVarChar, Length = 0xFFFF };
            }
        }

        /// <summary>The Npgsql type a parameter of this TDS type is sent to PostgreSQL as (strings as
        /// unknown, so PostgreSQL types them by where they stand).</summary>
        public NpgsqlDbType PgType
        {
            get
            {
                switch (Code)
                {
                    case IntN: case Int1: case Int2: case Int4: case Int8:
                        return Length == 8 ? NpgsqlDbType.Bigint : Length == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Smallint;
                    case BitN: case Bit: return NpgsqlDbType.Boolean;
                    case FltN: case Flt8: return Length == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double;
                    case Guid: return NpgsqlDbType.Uuid;
                    case MoneyN: case DecimalN: case NumericN: return NpgsqlDbType.Numeric;
                    case DateTimeN: case DateTime: case DateTime2N: return NpgsqlDbType.Timestamp;
                    case DateN: return NpgsqlDbType.Date;
                    case TimeN: return NpgsqlDbType.Time;
                    case DateTimeOffsetN: return NpgsqlDbType.TimestampTz;
                    case BigVarBinary: case BigBinary: case Image: return NpgsqlDbType.Bytea;
                    default: return NpgsqlDbType.Unknown;
                }
            }
        }
    }
}
