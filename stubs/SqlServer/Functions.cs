// Stand-in for SQL Server (a small TDS listener that runs the project's T-SQL on SQLite), not SQL Server.
// This file: the SQL functions the translated statements call (date conversion and formatting, DATEPART,
// DATEADD, DATEDIFF, NEWID, OBJECT_ID …) and the conversion of stored SQLite values to SQL Server types.
using System;
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Functions
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        public static string FormatDateTime(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
        public static string FormatTime(TimeSpan t)
        {
            if (t < TimeSpan.Zero || t.TotalDays >= 1) t = new TimeSpan(((t.Ticks % TimeSpan.TicksPerDay) + TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay);
            return t.ToString("hh\\:mm\\:ss\\.fffffff", Inv);
        }

        static readonly string[] Formats =
        {
            "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
            "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK",
            "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "yyyy-M-d",
            "yyyy/M/d H:m:s.FFFFFFF", "yyyy/M/d H:m:s", "yyyy/M/d H:m", "yyyy/M/d", "yyyy.M.d", "yyyy.M.d H:m:s",
            "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm", "yyyyMMddHHmmss",
            "yyyy年M月d日", "yyyy年M月d日 H:m:s", "yyyy年M月d日 H时m分s秒", "yyyy年M月", "yyyy-M", "yyyy/M",
            "H:m:s.FFFFFFF", "H:m:s", "H:m",
            "MMM d yyyy h:mmtt", "MMM d yyyy h:mm:sstt", "MMM d yyyy",
        };

        /// <summary>Parses a value the way SQL Server converts it to datetime. Empty text is 1900-01-01.</summary>
        public static bool TryParseDateTime(object v, out DateTime d)
        {
            d = default;
            switch (v)
            {
                case DateTime dt: d = dt; return true;
                case long l: try { d = Base1900.AddDays(l); return true; } catch { return false; }
                case double x: try { d = Base1900.AddDays(x); return true; } catch { return false; }
                case string s:
                    s = s.Trim();
                    if (s.Length == 0) { d = Base1900; return true; }
                    s = Regex.Replace(s, @"\s+", " ");
                    if (DateTime.TryParseExact(s, Formats, Inv, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out d))
                    {
                        if (d.Year == 1 && d.Month == 1 && d.Day == 1) d = Base1900.Add(d.TimeOfDay);
                        return true;
                    }
                    if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return true;
                    try { if (DateTime.TryParse(s, new CultureInfo("zh-CN"), DateTimeStyles.AllowWhiteSpaces, out d)) return true; } catch { }
                    return false;
            }
            return false;
        }

        public static bool TryParseTime(object v, out TimeSpan t)
        {
            t = default;
            if (v is TimeSpan ts) { t = ts; return true; }
            if (v is string s)
            {
                s = s.Trim();
                if (s.Length == 0) { t = TimeSpan.Zero; return true; }
                if (TimeSpan.TryParseExact(s, new[] { "h\\:m\\:s\\.FFFFFFF", "h\\:m\\:s", "h\\:m", "hh\\:mm\\:ss\\.FFFFFFF" }, Inv, out t)) return true;
            }
            if (TryParseDateTime(v, out var d)) { t = d.TimeOfDay; return true; }
            return false;
        }

        static Exception DateError() => new InvalidOperationException("Conversion failed when converting date and/or time from character string.");

        static bool IsNull(object v) => v == null || v is DBNull;

        static readonly Regex Canonical = new Regex(@"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?$", RegexOptions.Compiled);
        static readonly Regex CanonicalTime = new Regex(@"^\d{2}:\d{2}:\d{2}(\.\d{1,7})?$", RegexOptions.Compiled);

        /// <summary>CONVERT(varchar, value, style): dates stored as canonical text are formatted by style.</summary>
        static object ConvertToText(object v, object style, object len)
        {
            if (IsNull(v)) return null;
            string r;
            int? st = IsNull(style) ? (int?)null : (int)Convert.ToInt64(style, Inv);
            switch (v)
            {
                case string s:
                    if (st != null && Canonical.IsMatch(s) && TryParseDateTime(s, out var d)) r = FormatStyle(d, st.Value);
                    else if (st != null && CanonicalTime.IsMatch(s) && TryParseTime(s, out var t)) r = FormatStyle(Base1900.Add(t), st.Value == 0 || st.Value == 100 ? 108 : st.Value);
                    else r = s;
                    break;
                case long l: r = l.ToString(Inv); break;
                case double x: r = FormatDouble(x); break;
                case byte[] b: r = Encoding.UTF8.GetString(b); break;
                default: r = Convert.ToString(v, Inv); break;
            }
            if (!IsNull(len))
            {
                long n = Convert.ToInt64(len, Inv);
                if (n >= 0 && r.Length > n) r = r.Substring(0, (int)n);
            }
            return r;
        }

        public static string FormatDouble(double x)
        {
            if (Math.Abs(x) < 1e15 && x == Math.Floor(x)) return ((long)x).ToString(Inv);
            return x.ToString("G15", Inv);
        }

        static string FormatStyle(DateTime d, int style)
        {
            string yy = style >= 100 ? "yyyy" : "yy";
            switch (style)
            {
                case 0: case 100: case 9: case 109:
                    {
                        string s = d.ToString("MMM", Inv) + " " + d.Day.ToString(Inv).PadLeft(2) + " " + d.ToString("yyyy", Inv) + " " +
                                   (d.Hour % 12 == 0 ? 12 : d.Hour % 12).ToString(Inv).PadLeft(2) + ":" + d.ToString("mm", Inv);
                        if (style == 9 || style == 109) s += ":" + d.ToString("ss", Inv) + ":" + d.ToString("fff", Inv);
                        return s + (d.Hour < 12 ? "AM" : "PM");
                    }
                case 1: case 101: return d.ToString("MM/dd/" + yy, Inv);
                case 2: case 102: return d.ToString(yy + ".MM.dd", Inv);
                case 3: case 103: return d.ToString("dd/MM/" + yy, Inv);
                case 4: case 104: return d.ToString("dd.MM." + yy, Inv);
                case 5: case 105: return d.ToString("dd-MM-" + yy, Inv);
                case 6: case 106: return d.ToString("dd MMM " + yy, Inv);
                case 7: case 107: return d.ToString("MMM dd, " + yy, Inv);
                case 8: case 108: case 24: return d.ToString("HH:mm:ss", Inv);
                case 10: case 110: return d.ToString("MM-dd-" + yy, Inv);
                case 11: case 111: return d.ToString(yy + "/MM/dd", Inv);
                case 12: case 112: return d.ToString(yy + "MMdd", Inv);
                case 13: case 113: return d.ToString("dd MMM yyyy HH:mm:ss:fff", Inv);
                case 14: case 114: return d.ToString("HH:mm:ss:fff", Inv);
                case 20: case 120: return d.ToString("yyyy-MM-dd HH:mm:ss", Inv);
                case 23: return d.ToString("yyyy-MM-dd", Inv);
                case 126: case 127: return d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv);
                default: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
            }
        }

        static string Part(object p)
        {
            string s = (Convert.ToString(p, Inv) ?? "").ToLowerInvariant();
            switch (s)
            {
                case "year": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": return "dayofyear";
                case "day": case "dd": case "d": return "day";
                case "week": case "wk": case "ww": return "week";
                case "weekday": case "dw": case "w": return "weekday";
                case "hour": case "hh": return "hour";
                case "minute": case "mi": case "n": return "minute";
                case "second": case "ss": case "s": return "second";
                case "millisecond": case "ms": return "millisecond";
            }
            throw new InvalidOperationException("'" + s + "' is not a recognized datepart option.");
        }

        static DateTime Dt(object v)
        {
            if (!TryParseDateTime(v, out var d)) throw DateError();
            return d;
        }

        static long DatePart(string part, DateTime d)
        {
            switch (part)
            {
                case "year": return d.Year;
                case "quarter": return (d.Month - 1) / 3 + 1;
                case "month": return d.Month;
                case "dayofyear": return d.DayOfYear;
                case "day": return d.Day;
                case "week": return (d.DayOfYear - 1 + (int)new DateTime(d.Year, 1, 1).DayOfWeek) / 7 + 1;
                case "weekday": return (int)d.DayOfWeek + 1;
                case "hour": return d.Hour;
                case "minute": return d.Minute;
                case "second": return d.Second;
                case "millisecond": return d.Millisecond;
            }
            return 0;
        }

        static long DateDiff(string part, DateTime a, DateTime b)
        {
            switch (part)
            {
                case "year": return b.Year - a.Year;
                case "quarter": return (b.Year * 4 + (b.Month - 1) / 3) - (a.Year * 4 + (a.Month - 1) / 3);
                case "month": return (b.Year * 12 + b.Month) - (a.Year * 12 + a.Month);
                case "dayofyear": case "day": case "weekday": return (long)(b.Date - a.Date).TotalDays;
                case "week": return (long)(b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7;
                case "hour": return (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)).TotalHours;
                case "minute": return (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)).TotalMinutes;
                case "second": return (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)).TotalSeconds;
                case "millisecond": return (long)(Trunc(b, TimeSpan.TicksPerMillisecond) - Trunc(a, TimeSpan.TicksPerMillisecond)).TotalMilliseconds;
            }
            return 0;
        }

        static DateTime Trunc(DateTime d, long unit) => new DateTime(d.Ticks - d.Ticks % unit);

        static DateTime DateAdd(string part, long n, DateTime d)
        {
            switch (part)
            {
                case "year": return d.AddYears((int)n);
                case "quarter": return d.AddMonths((int)n * 3);
                case "month": return d.AddMonths((int)n);
                case "dayofyear": case "day": case "weekday": return d.AddDays(n);
                case "week": return d.AddDays(7 * n);
                case "hour": return d.AddHours(n);
                case "minute": return d.AddMinutes(n);
                case "second": return d.AddSeconds(n);
                case "millisecond": return d.AddMilliseconds(n);
            }
            return d;
        }

        static long ToLong(object v)
        {
            switch (v)
            {
                case long l: return l;
                case double d: return (long)Math.Truncate(d);
                case string s:
                    s = s.Trim();
                    if (s.Length == 0) return 0;
                    if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out var r)) return r;
                    throw new InvalidOperationException("Conversion failed when converting the varchar value '" + s + "' to data type int.");
            }
            return Convert.ToInt64(v, Inv);
        }

        static double? ToDouble(object v)
        {
            switch (v)
            {
                case long l: return l;
                case double d: return d;
                case string s: return double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var r) ? r : (double?)null;
            }
            return null;
        }

        public static int ObjectId(string name)
        {
            uint h = 2166136261;
            foreach (char c in (name ?? "").ToLowerInvariant()) { h ^= c; h *= 16777619; }
            return (int)(h & 0x3FFFFFFF) + 1000;
        }

        static string ObjName(object v)
        {
            if (IsNull(v)) return null;
            var s = Convert.ToString(v, Inv).Trim();
            var parts = s.Split('.');
            s = parts[parts.Length - 1];
            return s.Trim().TrimStart('[').TrimEnd(']').Trim('"');
        }

        /// <summary>Registers the functions on a connection.</summary>
        public static void Register(SqliteConnection c)
        {
            c.CreateFunction<object, object>("sqlsrv_dt", v => IsNull(v) ? null : FormatDateTime(Dt(v)), true);
            c.CreateFunction<object, object>("sqlsrv_date", v => IsNull(v) ? null : FormatDateTime(Dt(v).Date), true);
            c.CreateFunction<object, object>("sqlsrv_time", v =>
            {
                if (IsNull(v)) return null;
                if (!TryParseTime(v, out var t)) throw DateError();
                return FormatTime(t);
            }, true);
            c.CreateFunction<object, object, object, object>("sqlsrv_convert", ConvertToText, true);
            c.CreateFunction<object, object>("sqlsrv_int", v => IsNull(v) ? null : (object)ToLong(v), true);
            c.CreateFunction<object, object, object>("sqlsrv_datepart", (p, v) => IsNull(v) ? null : (object)DatePart(Part(p), Dt(v)), true);
            c.CreateFunction<object, object, object>("sqlsrv_datename", (p, v) =>
            {
                if (IsNull(v)) return null;
                var part = Part(p); var d = Dt(v);
                if (part == "month") return d.ToString("MMMM", Inv);
                if (part == "weekday") return d.ToString("dddd", Inv);
                return DatePart(part, d).ToString(Inv);
            }, true);
            c.CreateFunction<object, object, object, object>("sqlsrv_datediff", (p, a, b) => IsNull(a) || IsNull(b) ? null : (object)DateDiff(Part(p), Dt(a), Dt(b)), true);
            c.CreateFunction<object, object, object, object>("sqlsrv_dateadd", (p, n, d) => IsNull(n) || IsNull(d) ? null : FormatDateTime(DateAdd(Part(p), ToLong(n), Dt(d))), true);
            c.CreateFunction<object>("sqlsrv_newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), false);
            c.CreateFunction<object, object>("sqlsrv_objid", v => IsNull(v) ? null : (object)(long)ObjectId(Convert.ToString(v, Inv)), true);
            c.CreateFunction<object, object>("sqlsrv_objname", v => ObjName(v), true);
            c.CreateFunction<object, object>("sqlsrv_isnumeric", v => (object)(long)(v is long || v is double || (v is string s && s.Trim().Length > 0 && double.TryParse(s.Trim(), NumberStyles.Any, Inv, out _)) ? 1 : 0), true);
            c.CreateFunction<object, object>("sqlsrv_ceiling", v => IsNull(v) ? null : v is long ? v : (object)Math.Ceiling(ToDouble(v) ?? 0), true);
            c.CreateFunction<object, object>("sqlsrv_floor", v => IsNull(v) ? null : v is long ? v : (object)Math.Floor(ToDouble(v) ?? 0), true);
            c.CreateFunction<object, object, object>("sqlsrv_power", (a, b) =>
            {
                if (IsNull(a) || IsNull(b)) return null;
                double r = Math.Pow(ToDouble(a) ?? 0, ToDouble(b) ?? 0);
                return a is long && b is long && (long)b >= 0 ? (object)(long)r : r;
            }, true);
            c.CreateFunction<object, object, object, object>("sqlsrv_round", (x, n, f) =>
            {
                if (IsNull(x)) return null;
                int digits = (int)ToLong(IsNull(n) ? 0L : n);
                bool trunc = !IsNull(f) && ToLong(f) != 0;
                if (x is long l)
                {
                    if (digits >= 0) return l;
                    long p = (long)Math.Pow(10, -digits);
                    return trunc ? l / p * p : (long)Math.Round((decimal)l / p, MidpointRounding.AwayFromZero) * p;
                }
                double d = ToDouble(x) ?? 0;
                try
                {
                    decimal m = (decimal)d;
                    if (digits >= 0)
                    {
                        digits = Math.Min(digits, 28);
                        return (double)(trunc ? Math.Truncate(m * (decimal)Math.Pow(10, digits)) / (decimal)Math.Pow(10, digits) : Math.Round(m, digits, MidpointRounding.AwayFromZero));
                    }
                    decimal q = (decimal)Math.Pow(10, -digits);
                    return (double)((trunc ? Math.Truncate(m / q) : Math.Round(m / q, MidpointRounding.AwayFromZero)) * q);
                }
                catch (OverflowException) { return d; }
            }, true);
            c.CreateFunction<object, object, object>("sqlsrv_right", (s, n) =>
            {
                if (IsNull(s) || IsNull(n)) return null;
                string str = Convert.ToString(s is double dd ? FormatDouble(dd) : s, Inv); long k = ToLong(n);
                if (k <= 0) return "";
                return k >= str.Length ? str : str.Substring(str.Length - (int)k);
            }, true);
            c.CreateFunction<object, object, object, object>("sqlsrv_charindex", (sub, s, start) =>
            {
                if (IsNull(sub) || IsNull(s)) return null;
                string a = Convert.ToString(sub, Inv), b = Convert.ToString(s, Inv);
                int st = (int)Math.Max(1, IsNull(start) ? 1 : ToLong(start));
                if (st > b.Length) return 0L;
                return (long)(b.IndexOf(a, st - 1, StringComparison.OrdinalIgnoreCase) + 1);
            }, true);
            c.CreateFunction<object, object>("sqlsrv_reverse", s =>
            {
                if (IsNull(s)) return null;
                var a = Convert.ToString(s, Inv).ToCharArray(); Array.Reverse(a); return new string(a);
            }, true);
            c.CreateFunction<object, object>("sqlsrv_str", x => StrFn(x, 10L, 0L), true);
            c.CreateFunction<object, object, object>("sqlsrv_str", (x, l) => StrFn(x, l, 0L), true);
            c.CreateFunction<object, object, object, object>("sqlsrv_str", StrFn, true);
            c.CreateFunction<object, object>("sqlsrv_collen", t =>
            {
                var st = SqlType.Parse(t as string);
                if (st == null) return 4L;
                switch (st.Kind)
                {
                    case SqlKind.NVarChar: return st.Length < 0 ? -1L : (long)(st.Ansi ? st.Length : st.Length * 2);
                    case SqlKind.VarBinary: return (long)st.Length;
                    case SqlKind.Int: return (long)st.Size;
                    case SqlKind.Float: return (long)st.Size;
                    case SqlKind.Decimal: return 9L;
                    case SqlKind.Bit: return 1L;
                    case SqlKind.Guid: return 16L;
                    default: return 8L;
                }
            }, true);
            c.CreateFunction<object, object>("sqlsrv_typename", t => t is string s ? (s == "INTEGER" ? "int" : (s.IndexOf('(') >= 0 ? s.Substring(0, s.IndexOf('(')) : s).Trim().ToLowerInvariant()) : null, true);
            c.CreateFunction<object, object>("sqlsrv_charlen", t =>
            {
                var st = SqlType.Parse(t as string);
                if (st == null || (st.Kind != SqlKind.NVarChar && st.Kind != SqlKind.VarBinary)) return null;
                return (object)(long)st.Length;
            }, true);
        }

        static object StrFn(object x, object len, object dec)
        {
            if (IsNull(x)) return null;
            double d = ToDouble(x) ?? 0;
            int l = (int)ToLong(len), k = (int)ToLong(dec);
            string s = Math.Round(d, Math.Max(0, Math.Min(k, 15)), MidpointRounding.AwayFromZero).ToString("F" + Math.Max(0, k), Inv);
            return s.Length > l ? new string('*', l) : s.PadLeft(l);
        }
    }

    /// <summary>Converts stored SQLite values to the .NET value that matches a SQL Server column type.</summary>
    static class Values
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static object Coerce(object v, SqlType t)
        {
            if (v == null) return null;
            try
            {
                switch (t.Kind)
                {
                    case SqlKind.Int:
                        switch (v)
                        {
                            case long l: return l;
                            case double d: return (long)Math.Truncate(d);
                            case string s:
                                s = s.Trim();
                                if (s.Length == 0) return 0L;
                                if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out var r)) return r;
                                if (double.TryParse(s, NumberStyles.Float, Inv, out var dd)) return (long)Math.Truncate(dd);
                                return null;
                        }
                        return null;
                    case SqlKind.Bit:
                        switch (v)
                        {
                            case long l: return l != 0;
                            case double d: return d != 0;
                            case string s:
                                s = s.Trim();
                                if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
                                if (s.Equals("false", StringComparison.OrdinalIgnoreCase) || s.Length == 0) return false;
                                return double.TryParse(s, NumberStyles.Float, Inv, out var x) ? (object)(x != 0) : null;
                        }
                        return null;
                    case SqlKind.Float:
                        switch (v)
                        {
                            case long l: return (double)l;
                            case double d: return d;
                            case string s:
                                s = s.Trim();
                                if (s.Length == 0) return 0.0;
                                return double.TryParse(s, NumberStyles.Float, Inv, out var x) ? (object)x : null;
                        }
                        return null;
                    case SqlKind.Decimal:
                    case SqlKind.Money:
                        {
                            decimal m;
                            switch (v)
                            {
                                case long l: m = l; break;
                                case double d: m = (decimal)d; break;
                                case string s:
                                    s = s.Trim();
                                    if (s.Length == 0) m = 0;
                                    else if (!decimal.TryParse(s, NumberStyles.Float, Inv, out m)) return null;
                                    break;
                                default: return null;
                            }
                            int scale = t.Kind == SqlKind.Money ? 4 : Math.Min(t.Scale, 28);
                            return Math.Round(m, scale, MidpointRounding.AwayFromZero);
                        }
                    case SqlKind.DateTime:
                    case SqlKind.SmallDateTime:
                    case SqlKind.DateTime2:
                        return Functions.TryParseDateTime(v is string ? v : v is DateTime ? v : null, out var dt) ? (object)dt : null;
                    case SqlKind.Date:
                        return Functions.TryParseDateTime(v is string ? v : null, out var dd2) ? (object)dd2.Date : null;
                    case SqlKind.Time:
                        return Functions.TryParseTime(v is string ? v : null, out var ts) ? (object)ts : null;
                    case SqlKind.Guid:
                        if (v is byte[] gb && gb.Length == 16) return new Guid(gb);
                        return Guid.TryParse(Convert.ToString(v, Inv), out var g) ? (object)g : null;
                    case SqlKind.NVarChar:
                        {
                            string s;
                            switch (v)
                            {
                                case string x: s = x; break;
                                case long l: s = l.ToString(Inv); break;
                                case double d: s = Functions.FormatDouble(d); break;
                                case byte[] b: s = Encoding.UTF8.GetString(b); break;
                                default: s = Convert.ToString(v, Inv); break;
                            }
                            if (t.Fixed && t.Length > 0 && s.Length < t.Length) s = s.PadRight(t.Length);
                            return s;
                        }
                    case SqlKind.VarBinary:
                        switch (v)
                        {
                            case byte[] b: return b;
                            case string s: return Encoding.UTF8.GetBytes(s);
                            case long l: return BitConverter.GetBytes(l);
                        }
                        return null;
                }
            }
            catch (OverflowException) { return null; }
            return v;
        }
    }
}
