// Stand-in for SQL Server (a small TDS listener that runs the project's T-SQL on SQLite), not SQL Server.
// This file: a T-SQL tokenizer, a statement splitter and a translator from the T-SQL forms the project
// uses to SQLite. String literals are tokens, so they are never rewritten.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    enum TK { Ident, QIdent, Str, Num, Var, SysVar, Op, LP, RP, Comma, Dot, Semi, Hex, Raw }

    sealed class Tok
    {
        public TK K;
        public string V;
        public Tok(TK k, string v) { K = k; V = v; }

        public bool Is(string kw) => K == TK.Ident && string.Equals(V, kw, StringComparison.OrdinalIgnoreCase);
        public bool IsAny(params string[] kws) { if (K != TK.Ident) return false; foreach (var k in kws) if (string.Equals(V, k, StringComparison.OrdinalIgnoreCase)) return true; return false; }
        public bool IsName => K == TK.Ident || K == TK.QIdent;
        public bool IsOp(string op) => K == TK.Op && V == op;
        public string Upper => V.ToUpperInvariant();

        // SQLite keywords that T-SQL lets stand as plain names; they are quoted on the way out.
        static readonly HashSet<string> SqliteReserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "AUTOINCREMENT", "FILTER", "GLOB", "INDEXED", "ISNULL", "LIMIT", "NATURAL", "NOTHING", "NOTNULL", "REGEXP",
          "RETURNING", "WINDOW", "DEFERRABLE", "CURRENT_DATE", "CURRENT_TIME", "VACUUM", "PRAGMA", "ATTACH", "DETACH", "ANALYZE" };

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        public string Sql
        {
            get
            {
                switch (K)
                {
                    case TK.Ident: return SqliteReserved.Contains(V) ? Quote(V) : V;
                    case TK.QIdent: return Quote(V);
                    case TK.Str: return "'" + V.Replace("'", "''") + "'";
                    case TK.Var: return V.ToLowerInvariant();
                    case TK.Hex: return "X'" + (V.Length % 2 == 1 ? "0" + V : V) + "'";
                    default: return V;
                }
            }
        }

        public override string ToString() => Sql;
        public static Tok Raw(string s) => new Tok(TK.Raw, s);
        public static Tok Id(string s) => new Tok(TK.QIdent, s);
    }

    /// <summary>An error to send back as a TDS ERROR token.</summary>
    sealed class SqlError : Exception
    {
        public int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    static class Lexer
    {
        static bool IdStart(char c) => char.IsLetter(c) || c == '_' || c == '#' || (c > 127 && !char.IsWhiteSpace(c) && !char.IsPunctuation(c) && !char.IsSymbol(c));
        static bool IdPart(char c) => IdStart(c) || char.IsDigit(c) || c == '@' || c == '$';

        public static List<Tok> Tokenize(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c) || c == '\0') { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 1; i += 2;
                    while (i < n && depth > 0)
                    {
                        if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; }
                        else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    }
                    if (depth > 0) throw new SqlError(113, "Missing end comment mark '*/'.");
                    continue;
                }
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'')
                {
                    var sb = new StringBuilder(); i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                        if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    list.Add(new Tok(TK.Str, sb.ToString()));
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    var sb = new StringBuilder(); i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                        if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    list.Add(new Tok(TK.QIdent, sb.ToString()));
                    continue;
                }
                if (c == '@')
                {
                    bool sys = i + 1 < n && s[i + 1] == '@';
                    int st = i; i += sys ? 2 : 1;
                    while (i < n && IdPart(s[i])) i++;
                    list.Add(new Tok(sys ? TK.SysVar : TK.Var, s.Substring(st, i - st)));
                    continue;
                }
                if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    int st = i + 2; i += 2;
                    while (i < n && Uri.IsHexDigit(s[i])) i++;
                    list.Add(new Tok(TK.Hex, s.Substring(st, i - st)));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1]) && (list.Count == 0 || list[list.Count - 1].K != TK.Dot && !list[list.Count - 1].IsName)))
                {
                    int st = i;
                    while (i < n && char.IsDigit(s[i])) i++;
                    if (i < n && s[i] == '.') { i++; while (i < n && char.IsDigit(s[i])) i++; }
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
                    {
                        i += 2; while (i < n && char.IsDigit(s[i])) i++;
                    }
                    list.Add(new Tok(TK.Num, s.Substring(st, i - st)));
                    continue;
                }
                if (IdStart(c))
                {
                    int st = i;
                    while (i < n && IdPart(s[i])) i++;
                    list.Add(new Tok(TK.Ident, s.Substring(st, i - st)));
                    continue;
                }
                switch (c)
                {
                    case '(': list.Add(new Tok(TK.LP, "(")); i++; continue;
                    case ')': list.Add(new Tok(TK.RP, ")")); i++; continue;
                    case ',': list.Add(new Tok(TK.Comma, ",")); i++; continue;
                    case '.': list.Add(new Tok(TK.Dot, ".")); i++; continue;
                    case ';': list.Add(new Tok(TK.Semi, ";")); i++; continue;
                }
                if (i + 1 < n)
                {
                    string two = s.Substring(i, 2);
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "||" ||
                        two == "+=" || two == "-=" || two == "*=" || two == "/=")
                    {
                        list.Add(new Tok(TK.Op, two == "!<" ? ">=" : two == "!>" ? "<=" : two)); i += 2; continue;
                    }
                }
                list.Add(new Tok(TK.Op, c.ToString())); i++;
            }
            int depth0 = 0;
            foreach (var t in list)
            {
                if (t.K == TK.LP) depth0++;
                else if (t.K == TK.RP && --depth0 < 0) throw new SqlError(102, "Incorrect syntax near ')'.");
            }
            if (depth0 != 0) throw new SqlError(102, "Incorrect syntax near '('.");
            return NormalizeNames(list);
        }

        /// <summary>Drops database and dbo schema prefixes; maps sys.X and INFORMATION_SCHEMA.X to the stand-in's views.</summary>
        static List<Tok> NormalizeNames(List<Tok> t)
        {
            var o = new List<Tok>(t.Count);
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].IsName || i + 1 >= t.Count || t[i + 1].K != TK.Dot) { o.Add(t[i]); continue; }
                // collect a dotted chain; empty parts (db..table) are kept as null
                var parts = new List<Tok> { t[i] };
                int k = i + 1;
                while (k < t.Count && t[k].K == TK.Dot)
                {
                    if (k + 1 < t.Count && t[k + 1].IsName) { parts.Add(t[k + 1]); k += 2; }
                    else if (k + 1 < t.Count && t[k + 1].K == TK.Dot) { parts.Add(null); k += 1; }
                    else break;
                }
                bool star = k < t.Count && t[k].K == TK.Dot; // alias.* : leave the trailing dot in place
                var names = parts;
                // strip a leading server/database part when the schema part is dbo, sys or INFORMATION_SCHEMA
                int schemaIdx = -1;
                for (int p = 0; p < names.Count - 1; p++)
                    if (names[p] == null || names[p].V.Equals("dbo", StringComparison.OrdinalIgnoreCase) || names[p].V.Equals("sys", StringComparison.OrdinalIgnoreCase) || names[p].V.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
                    { schemaIdx = p; break; }
                if (schemaIdx >= 0)
                {
                    var schema = names[schemaIdx];
                    var rest = names.Skip(schemaIdx + 1).ToList();
                    if (schema != null && !schema.V.Equals("dbo", StringComparison.OrdinalIgnoreCase) && rest.Count > 0)
                    {
                        string prefix = schema.V.Equals("sys", StringComparison.OrdinalIgnoreCase) ? "sys_" : "information_schema_";
                        rest[0] = new Tok(TK.Ident, prefix + rest[0].V.ToLowerInvariant());
                    }
                    names = rest;
                }
                for (int p = 0; p < names.Count; p++)
                {
                    if (p > 0) o.Add(new Tok(TK.Dot, "."));
                    o.Add(names[p] ?? new Tok(TK.QIdent, ""));
                }
                i = k - 1;
                if (star) { /* the next loop iteration copies the dot */ }
            }
            return o;
        }
    }

    abstract class Stmt { }
    sealed class SimpleStmt : Stmt { public List<Tok> T; public SimpleStmt(List<Tok> t) { T = t; } }
    sealed class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
    sealed class BlockStmt : Stmt { public List<Stmt> Body = new List<Stmt>(); }

    /// <summary>Splits a batch into statements (by ';' and by the start of the next statement, as T-SQL allows).</summary>
    sealed class StmtParser
    {
        readonly List<Tok> t; int pos;
        StmtParser(List<Tok> t) { this.t = t; }

        static readonly HashSet<string> StmtStart = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "EXEC", "EXECUTE", "SET", "DECLARE", "BEGIN", "IF",
          "RETURN", "PRINT", "TRUNCATE", "BACKUP", "RESTORE", "WHILE", "COMMIT", "ROLLBACK", "RAISERROR", "USE", "SAVE", "MERGE", "WITH" };

        public static List<Stmt> ParseBatch(List<Tok> toks)
        {
            var p = new StmtParser(toks);
            var list = new List<Stmt>();
            while (true)
            {
                while (p.pos < toks.Count && toks[p.pos].K == TK.Semi) p.pos++;
                if (p.pos >= toks.Count) break;
                if (toks[p.pos].Is("GO")) { p.pos++; continue; }
                list.Add(p.ParseStatement());
            }
            return list;
        }

        bool IsBlockBegin(int i) => t[i].Is("BEGIN") && !(i + 1 < t.Count && t[i + 1].IsAny("TRAN", "TRANSACTION", "DISTRIBUTED", "TRY", "CATCH"));

        Stmt ParseStatement()
        {
            if (t[pos].Is("IF"))
            {
                var st = new IfStmt();
                pos++;
                int depth = 0; var cond = new List<Tok>();
                while (pos < t.Count)
                {
                    var x = t[pos];
                    if (x.K == TK.LP) depth++;
                    else if (x.K == TK.RP) depth--;
                    else if (depth == 0 && x.K == TK.Ident && StmtStart.Contains(x.V) && !x.Is("WITH") && cond.Count > 0) break;
                    cond.Add(x); pos++;
                }
                st.Cond = cond;
                if (pos >= t.Count) throw new SqlError(102, "Incorrect syntax near the end of the IF statement.");
                st.Then = ParseStatement();
                int save = pos;
                while (pos < t.Count && t[pos].K == TK.Semi) pos++;
                if (pos < t.Count && t[pos].Is("ELSE")) { pos++; st.Else = ParseStatement(); }
                else pos = save;
                return st;
            }
            if (IsBlockBegin(pos))
            {
                var b = new BlockStmt();
                pos++;
                while (true)
                {
                    while (pos < t.Count && t[pos].K == TK.Semi) pos++;
                    if (pos >= t.Count) throw new SqlError(102, "Incorrect syntax: BEGIN without END.");
                    if (t[pos].Is("END")) { pos++; break; }
                    b.Body.Add(ParseStatement());
                }
                return b;
            }
            var cur = new List<Tok>();
            int d = 0, caseDepth = 0;
            while (pos < t.Count)
            {
                var x = t[pos];
                if (d == 0)
                {
                    if (x.K == TK.Semi) break;
                    if (caseDepth == 0 && (x.Is("END") || x.Is("ELSE"))) break;
                    if (cur.Count > 0 && StartsNew(cur, x)) break;
                }
                if (x.K == TK.LP) d++;
                else if (x.K == TK.RP) d--;
                else if (x.Is("CASE")) caseDepth++;
                else if (x.Is("END") && caseDepth > 0) caseDepth--;
                cur.Add(x); pos++;
            }
            return new SimpleStmt(cur);
        }

        static bool StartsNew(List<Tok> cur, Tok x)
        {
            if (x.K != TK.Ident) return false;
            string kw = x.Upper;
            string first = cur[0].K == TK.Ident ? cur[0].Upper : "";
            var prev = cur[cur.Count - 1];
            switch (kw)
            {
                case "INSERT": case "UPDATE": case "DELETE":
                    if (prev.IsAny("ON", "FOR", "AFTER", "OF", "INSTEAD") || prev.K == TK.Comma) return false;
                    return true;
                case "CREATE": case "EXEC": case "EXECUTE": case "DECLARE": case "BACKUP": case "RESTORE": case "TRUNCATE":
                case "IF": case "USE": case "PRINT": case "COMMIT": case "WHILE": case "RETURN": case "RAISERROR": case "BEGIN": case "MERGE":
                    return first != "BACKUP" || kw != "WITH";
                case "ROLLBACK": return !prev.IsAny("ON");
                case "DROP": case "ALTER": return first != "ALTER";
                case "SET":
                    if (first == "UPDATE" || prev.IsAny("DELETE", "UPDATE") || first == "ALTER") return false;
                    return true;
                case "SELECT":
                    if (prev.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT", "AS")) return false;
                    if (first == "INSERT" && !cur.Any(c => c.Is("VALUES"))) return false;
                    if (first == "WITH" || first == "CREATE" && cur.Any(c => c.Is("VIEW"))) return !cur.Any(c => c.Is("SELECT"));
                    return true;
            }
            return false;
        }
    }

    sealed class ColumnInfo
    {
        public string Name;
        public string Decl;
        public SqlType Type;
        public bool NotNull;
        public string Default;
        public int Pk;
    }

    sealed class TableInfo
    {
        public string Name;
        public List<ColumnInfo> Columns = new List<ColumnInfo>();
        public ColumnInfo Find(string col) => Columns.FirstOrDefault(c => string.Equals(c.Name, col, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>One item of a SELECT list: the column name SQL Server would send and a type when the expression fixes one.</summary>
    sealed class SelItem
    {
        public bool Star;
        public int Width = -1;   // columns a table.* / alias.* stands for, -1 when not known
        public string Name;
        public SqlType Hint;
        public List<Tok> Expr;
    }

    /// <summary>Translates one T-SQL statement to SQLite.</summary>
    sealed class Translator
    {
        readonly Func<string, TableInfo> getTable;
        readonly Dictionary<string, ParamValue> ps;
        readonly string catalog;
        readonly Dictionary<string, string> alias = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> tables = new List<string>();

        public const string NowSql = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
        public const string NewIdSql = "upper(hex(randomblob(4))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(6)))";

        public Translator(Func<string, TableInfo> getTable, Dictionary<string, ParamValue> ps, string catalog)
        {
            this.getTable = getTable; this.ps = ps ?? new Dictionary<string, ParamValue>(); this.catalog = catalog;
        }

        // ---------------------------------------------------------------- helpers
        public static int Match(List<Tok> s, int lp)
        {
            int d = 0;
            for (int i = lp; i < s.Count; i++)
            {
                if (s[i].K == TK.LP) d++;
                else if (s[i].K == TK.RP && --d == 0) return i;
            }
            throw new SqlError(102, "Incorrect syntax near '('.");
        }

        /// <summary>Splits s[from..to) at depth-0 commas.</summary>
        public static List<List<Tok>> SplitTop(List<Tok> s, int from, int to, TK sep = TK.Comma)
        {
            var res = new List<List<Tok>>();
            var cur = new List<Tok>();
            int d = 0;
            for (int i = from; i < to; i++)
            {
                var x = s[i];
                if (x.K == TK.LP) d++;
                else if (x.K == TK.RP) d--;
                if (d == 0 && x.K == sep) { res.Add(cur); cur = new List<Tok>(); continue; }
                cur.Add(x);
            }
            res.Add(cur);
            return res;
        }

        public static string Join(IEnumerable<Tok> t) => string.Join(" ", t.Select(x => x.Sql));
        static string Text(List<Tok> t) => string.Join("", t.Select(x => x.V));

        /// <summary>Builds the table list and alias map of a statement.</summary>
        void CollectTables(List<Tok> s)
        {
            for (int i = 0; i < s.Count; i++)
            {
                if (!s[i].IsAny("FROM", "JOIN", "UPDATE", "INTO", "TABLE")) continue;
                int k = i + 1;
                while (k < s.Count)
                {
                    if (!s[k].IsName) break;
                    string name = s[k].V; k++;
                    if (!tables.Contains(name, StringComparer.OrdinalIgnoreCase)) tables.Add(name);
                    if (k < s.Count && s[k].Is("AS")) k++;
                    if (k < s.Count && s[k].IsName && !(s[k].K == TK.Ident && AliasStop.Contains(s[k].V))) { alias[s[k].V] = name; k++; }
                    if (s[i].Is("FROM") && k < s.Count && s[k].K == TK.Comma) { k++; continue; }
                    break;
                }
            }
        }

        static readonly HashSet<string> AliasStop = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "WHERE", "ON", "LEFT", "RIGHT", "INNER", "OUTER", "FULL", "CROSS", "JOIN", "ORDER", "GROUP", "HAVING", "UNION", "SET", "VALUES",
          "SELECT", "WITH", "APPLY", "AS", "LIMIT", "EXCEPT", "INTERSECT", "FOR", "OPTION", "USING", "NATURAL", "DEFAULT", "OUTPUT",
          "ADD", "DROP", "ALTER", "INSERT", "UPDATE", "DELETE", "EXEC", "EXECUTE", "BEGIN", "END", "IF", "ELSE", "FROM", "INTO", "TOP" };

        public ColumnInfo LookupColumn(string qual, string col)
        {
            if (qual != null)
            {
                string tn = alias.TryGetValue(qual, out var a) ? a : qual;
                return getTable(tn)?.Find(col);
            }
            foreach (var tn in tables)
            {
                var c = getTable(tn)?.Find(col);
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>If s[i] ends a column reference, returns its column.</summary>
        ColumnInfo ColumnEndingAt(List<Tok> s, int i)
        {
            if (i < 0 || i >= s.Count || !s[i].IsName) return null;
            if (s[i].K == TK.Ident && (Keywords.Contains(s[i].V))) return null;
            if (i + 1 < s.Count && s[i + 1].K == TK.LP) return null;
            if (i >= 2 && s[i - 1].K == TK.Dot && s[i - 2].IsName) return LookupColumn(s[i - 2].V, s[i].V);
            return LookupColumn(null, s[i].V);
        }

        /// <summary>If a column reference starts at s[i], returns its column.</summary>
        ColumnInfo ColumnStartingAt(List<Tok> s, int i, out int end)
        {
            end = i;
            if (i >= s.Count || !s[i].IsName) return null;
            if (s[i].K == TK.Ident && Keywords.Contains(s[i].V)) return null;
            if (i + 2 < s.Count && s[i + 1].K == TK.Dot && s[i + 2].IsName)
            {
                if (i + 3 < s.Count && s[i + 3].K == TK.LP) return null;
                end = i + 2; return LookupColumn(s[i].V, s[i + 2].V);
            }
            if (i + 1 < s.Count && (s[i + 1].K == TK.LP || s[i + 1].K == TK.Dot)) return null;
            return LookupColumn(null, s[i].V);
        }

        static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "NULL", "IS", "IN", "LIKE", "BETWEEN", "CASE", "WHEN", "THEN", "ELSE", "END",
          "AS", "ON", "JOIN", "LEFT", "RIGHT", "INNER", "OUTER", "ORDER", "BY", "GROUP", "HAVING", "UNION", "ALL", "DISTINCT", "TOP",
          "INSERT", "INTO", "VALUES", "UPDATE", "SET", "DELETE", "EXISTS", "ASC", "DESC", "ESCAPE" };

        enum Cls { U, S, N }

        Cls ParamCls(Tok v)
        {
            if (!ps.TryGetValue(v.V.ToLowerInvariant(), out var p) || p.Type == null) return Cls.U;
            if (p.Type.IsText || p.Type.Kind == SqlKind.Guid) return Cls.S;
            if (p.Type.IsNumeric || p.Type.IsDateTime) return Cls.N;
            return Cls.U;
        }

        static Cls TypeCls(SqlType t) => t == null ? Cls.U : (t.IsText || t.Kind == SqlKind.Guid) ? Cls.S : (t.IsNumeric || t.IsDateTime) ? Cls.N : Cls.U;

        static readonly HashSet<string> StrFuncs = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "SUBSTRING", "SUBSTR", "LEFT", "RIGHT", "UPPER", "LOWER", "LTRIM", "RTRIM", "TRIM", "REPLACE", "DATENAME", "STR", "NEWID", "CONCAT",
          "REPLICATE", "SPACE", "STUFF", "FORMAT", "REVERSE", "CHAR", "NCHAR", "DB_NAME", "QUOTENAME", "OBJECT_NAME" };
        static readonly HashSet<string> NumFuncs = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "COUNT", "COUNT_BIG", "SUM", "AVG", "LEN", "DATALENGTH", "ABS", "ROUND", "DATEPART", "YEAR", "MONTH", "DAY", "DATEDIFF", "CHARINDEX",
          "FLOOR", "CEILING", "SCOPE_IDENTITY", "IDENT_CURRENT", "ROW_NUMBER", "RANK", "DENSE_RANK", "POWER", "SQRT", "ISNUMERIC", "GETDATE", "DATEADD", "SIGN" };

        Cls FuncCls(List<Tok> s, int nameIdx, int lp)
        {
            string f = s[nameIdx].V;
            if (StrFuncs.Contains(f)) return Cls.S;
            if (NumFuncs.Contains(f)) return Cls.N;
            int rp = Match(s, lp);
            var args = SplitTop(s, lp + 1, rp);
            if (f.Equals("CONVERT", StringComparison.OrdinalIgnoreCase) || f.Equals("TRY_CONVERT", StringComparison.OrdinalIgnoreCase))
                return TypeCls(SqlType.Parse(Text(args[0])));
            if (f.Equals("CAST", StringComparison.OrdinalIgnoreCase) || f.Equals("TRY_CAST", StringComparison.OrdinalIgnoreCase))
            {
                var a = args[0]; int asI = a.FindLastIndex(x => x.Is("AS"));
                return asI >= 0 ? TypeCls(SqlType.Parse(Text(a.GetRange(asI + 1, a.Count - asI - 1)))) : Cls.U;
            }
            if (f.Equals("ISNULL", StringComparison.OrdinalIgnoreCase) || f.Equals("COALESCE", StringComparison.OrdinalIgnoreCase) ||
                f.Equals("MAX", StringComparison.OrdinalIgnoreCase) || f.Equals("MIN", StringComparison.OrdinalIgnoreCase) || f.Equals("NULLIF", StringComparison.OrdinalIgnoreCase))
            {
                foreach (var a in args) { var c = RangeCls(a); if (c != Cls.U) return c; }
            }
            return Cls.U;
        }

        Cls RangeCls(List<Tok> a)
        {
            for (int i = 0; i < a.Count; i++)
            {
                var c = OperandAt(a, i, out int end);
                if (c != Cls.U) return c;
                i = end;
            }
            return Cls.U;
        }

        /// <summary>Class of the operand that starts at s[i].</summary>
        Cls OperandAt(List<Tok> s, int i, out int end)
        {
            end = i;
            if (i >= s.Count) return Cls.U;
            var x = s[i];
            switch (x.K)
            {
                case TK.Str: return Cls.S;
                case TK.Num: return Cls.N;
                case TK.Var: return ParamCls(x);
                case TK.SysVar: return Cls.N;
                case TK.LP: { end = Match(s, i); return RangeCls(s.GetRange(i + 1, end - i - 1)); }
                case TK.Ident:
                case TK.QIdent:
                    if (x.K == TK.Ident && i + 1 < s.Count && s[i + 1].K == TK.LP) { end = Match(s, i + 1); return FuncCls(s, i, i + 1); }
                    if (x.Is("CASE") || x.Is("NULL")) return Cls.U;
                    {
                        var c = ColumnStartingAt(s, i, out end);
                        return c == null ? Cls.U : TypeCls(c.Type);
                    }
            }
            return Cls.U;
        }

        /// <summary>Class of the operand that ends at s[i].</summary>
        Cls OperandEndingAt(List<Tok> s, int i)
        {
            if (i < 0) return Cls.U;
            var x = s[i];
            switch (x.K)
            {
                case TK.Str: return Cls.S;
                case TK.Num: return Cls.N;
                case TK.Var: return ParamCls(x);
                case TK.SysVar: return Cls.N;
                case TK.RP:
                    {
                        int d = 0, j = i;
                        for (; j >= 0; j--) { if (s[j].K == TK.RP) d++; else if (s[j].K == TK.LP && --d == 0) break; }
                        if (j > 0 && s[j - 1].K == TK.Ident && !Keywords.Contains(s[j - 1].V)) return FuncCls(s, j - 1, j);
                        return RangeCls(s.GetRange(j + 1, i - j - 1));
                    }
                case TK.Ident:
                case TK.QIdent:
                    { var c = ColumnEndingAt(s, i); return c == null ? Cls.U : TypeCls(c.Type); }
            }
            return Cls.U;
        }

        static bool IsOperandEnd(Tok t) => t.K == TK.Str || t.K == TK.Num || t.K == TK.Var || t.K == TK.SysVar || t.K == TK.RP || t.K == TK.QIdent || (t.K == TK.Ident && !Keywords.Contains(t.V)) || t.Is("END") || t.Is("NULL");

        bool IsStringOperand(Tok t) => t.K == TK.Str || (t.K == TK.Var && ParamCls(t) == Cls.S);

        static string DateFn(SqlType t) => t.Kind == SqlKind.Date ? "sqlsrv_date" : t.Kind == SqlKind.Time ? "sqlsrv_time" : "sqlsrv_dt";
        static bool IsDateish(SqlType t) => t != null && (t.IsDateTime || t.Kind == SqlKind.Time);

        // ---------------------------------------------------------------- statement level
        /// <summary>Translates a SELECT/INSERT/UPDATE/DELETE (or any statement passed through) to SQLite text.
        /// Returns the select items (names and type hints) of the first top-level SELECT, or null.</summary>
        public string Translate(List<Tok> stmt, out List<SelItem> items)
        {
            var s = new List<Tok>(stmt);
            // DELETE t WHERE … → DELETE FROM t WHERE …; DELETE t FROM t … → DELETE FROM t …
            if (s.Count > 1 && s[0].Is("DELETE") && !s[1].Is("FROM"))
            {
                if (s.Count > 2 && s[2].Is("FROM")) s.RemoveAt(1);
                else s.Insert(1, new Tok(TK.Ident, "FROM"));
            }
            if (s.Count > 1 && s[0].Is("INSERT") && !s[1].Is("INTO")) s.Insert(1, new Tok(TK.Ident, "INTO"));
            // INSERT INTO t VALUES (…) without a column list skips the IDENTITY column, as SQL Server does
            if (s.Count > 3 && s[0].Is("INSERT") && s[2].IsName && s[3].IsAny("VALUES", "SELECT"))
            {
                var ti = getTable(s[2].V);
                if (ti != null && ti.Columns.Any(c => c.Decl == "INTEGER" && c.Pk > 0))
                {
                    var list = new List<Tok> { new Tok(TK.LP, "(") };
                    foreach (var c in ti.Columns.Where(c => !(c.Decl == "INTEGER" && c.Pk > 0)))
                    {
                        if (list.Count > 1) list.Add(new Tok(TK.Comma, ","));
                        list.Add(Tok.Id(c.Name));
                    }
                    list.Add(new Tok(TK.RP, ")"));
                    s.InsertRange(3, list);
                }
            }
            if (s.Count > 1 && s[0].Is("UPDATE")) StripSetQualifiers(s);
            CollectTables(s);
            // column names come from the statement as written; type hints after OUTER APPLY is resolved
            var named = AnalyzeSelect(s, false);
            s = SubstituteApply(s);
            CollectTables(s);
            items = AnalyzeSelect(s, true);
            if (items != null && named != null && named.Count == items.Count)
                for (int i = 0; i < items.Count; i++) items[i].Name = named[i].Name;
            return Join(Rw(s));
        }

        static void StripSetQualifiers(List<Tok> s)
        {
            int setI = s.FindIndex(x => x.Is("SET"));
            if (setI < 0) return;
            int d = 0;
            bool atStart = true;
            for (int i = setI + 1; i < s.Count; i++)
            {
                var x = s[i];
                if (x.K == TK.LP) d++;
                else if (x.K == TK.RP) d--;
                if (d == 0 && (x.Is("WHERE") || x.Is("FROM") || x.Is("OUTPUT"))) break;
                if (d == 0 && x.K == TK.Comma) { atStart = true; continue; }
                if (atStart && d == 0 && x.IsName && i + 3 < s.Count && s[i + 1].K == TK.Dot && s[i + 2].IsName && s[i + 3].K == TK.Op)
                {
                    s.RemoveRange(i, 2);
                }
                atStart = false;
            }
        }

        /// <summary>Finds the first top-level SELECT list. With hints=false only names are computed.</summary>
        public List<SelItem> AnalyzeSelect(List<Tok> s, bool hints)
        {
            int d = 0, selI = -1;
            for (int i = 0; i < s.Count; i++)
            {
                if (s[i].K == TK.LP) d++;
                else if (s[i].K == TK.RP) d--;
                else if (d == 0 && s[i].Is("SELECT")) { selI = i; break; }
            }
            if (selI < 0) return null;
            if (s[0].IsAny("INSERT", "CREATE", "ALTER")) return null;
            return AnalyzeItems(s, selI, hints);
        }

        List<SelItem> AnalyzeItems(List<Tok> s, int selI, bool hints)
        {
            int k = selI + 1;
            while (k < s.Count && s[k].IsAny("DISTINCT", "ALL")) k++;
            if (k < s.Count && s[k].Is("TOP"))
            {
                k++;
                if (k < s.Count && s[k].K == TK.LP) k = Match(s, k) + 1; else k++;
                if (k < s.Count && s[k].Is("PERCENT")) k++;
                if (k + 1 < s.Count && s[k].Is("WITH") && s[k + 1].Is("TIES")) k += 2;
            }
            int end = k, d = 0;
            for (; end < s.Count; end++)
            {
                var x = s[end];
                if (x.K == TK.LP) d++;
                else if (x.K == TK.RP) { if (d == 0) break; d--; }
                else if (d == 0 && (x.IsAny("FROM", "INTO", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "OPTION", "FOR") || x.K == TK.Semi)) break;
            }
            var parts = SplitTop(s, k, end);
            var res = new List<SelItem>();
            // "alias = expr" items are turned into "expr AS alias" in place (back to front keeps indexes valid)
            int offset = k;
            var spans = new List<(int start, int count)>();
            foreach (var p in parts) { spans.Add((offset, p.Count)); offset += p.Count + 1; }
            for (int pi = parts.Count - 1; pi >= 0; pi--)
            {
                var p = parts[pi];
                if (p.Count > 2 && p[0].IsName && p[1].IsOp("=") && !(p[0].K == TK.Ident && Keywords.Contains(p[0].V)))
                {
                    var re = p.Skip(2).ToList(); re.Add(new Tok(TK.Ident, "AS")); re.Add(p[0]);
                    s.RemoveRange(spans[pi].start, spans[pi].count);
                    s.InsertRange(spans[pi].start, re);
                    parts[pi] = re;
                }
            }
            foreach (var p in parts)
            {
                if (p.Count == 0) return null;
                if (p[p.Count - 1].IsOp("*"))
                {
                    // * or alias.*: the items before and after it are matched from the two ends of the result;
                    // with several, each alias.* stands for the columns of its table
                    var st = new SelItem { Star = true, Name = null, Expr = p };
                    if (p.Count == 3 && p[0].IsName && p[1].K == TK.Dot)
                        st.Width = getTable(alias.TryGetValue(p[0].V, out var tn) ? tn : p[0].V)?.Columns.Count ?? -1;
                    res.Add(st);
                    continue;
                }
                var it = new SelItem();
                List<Tok> expr = p;
                if (p.Count >= 2 && p[p.Count - 2].Is("AS") && (p[p.Count - 1].IsName || p[p.Count - 1].K == TK.Str))
                { it.Name = p[p.Count - 1].V; expr = p.Take(p.Count - 2).ToList(); }
                else if (p.Count >= 2 && (p[p.Count - 1].K == TK.QIdent || (p[p.Count - 1].K == TK.Ident && !Keywords.Contains(p[p.Count - 1].V))) &&
                         (p[p.Count - 2].IsName && !(p[p.Count - 2].K == TK.Ident && Keywords.Contains(p[p.Count - 2].V) && !p[p.Count - 2].Is("END")) || p[p.Count - 2].K == TK.RP || p[p.Count - 2].K == TK.Num || p[p.Count - 2].K == TK.Str || p[p.Count - 2].K == TK.Var || p[p.Count - 2].Is("END"))
                         && !(p[p.Count - 2].K == TK.Dot))
                { it.Name = p[p.Count - 1].V; expr = p.Take(p.Count - 1).ToList(); }
                else if (IsColumnRef(expr)) it.Name = expr[expr.Count - 1].V;
                else it.Name = "";
                it.Expr = expr;
                if (hints) { try { it.Hint = HintOf(expr); } catch (SqlError) { it.Hint = null; } }
                res.Add(it);
            }
            return res;
        }

        static bool IsColumnRef(List<Tok> e)
        {
            if (e.Count == 1) return e[0].IsName && !(e[0].K == TK.Ident && Keywords.Contains(e[0].V));
            if (e.Count == 3) return e[0].IsName && e[1].K == TK.Dot && e[2].IsName;
            return false;
        }

        // ---------------------------------------------------------------- type hints
        SqlType ColumnTypeOf(List<Tok> e)
        {
            if (IsColumnRef(e))
            {
                var c = e.Count == 3 ? LookupColumn(e[0].V, e[2].V) : LookupColumn(null, e[0].V);
                return c?.Type?.Clone();
            }
            return HintOf(e);
        }

        public SqlType HintOf(List<Tok> e)
        {
            if (e.Count == 0) return null;
            if (e[0].K == TK.LP && Match(e, 0) == e.Count - 1)
            {
                var inner = e.GetRange(1, e.Count - 2);
                if (inner.Count > 0 && inner[0].Is("SELECT"))
                {
                    var its = AnalyzeItems(new List<Tok>(inner), 0, true);
                    if (its != null && its.Count == 1) return its[0].Hint ?? ColumnTypeOf(its[0].Expr);
                    return null;
                }
                return ColumnTypeOf(inner);
            }
            if (e.Count == 1)
            {
                var x = e[0];
                switch (x.K)
                {
                    case TK.Num:
                        if (x.V.Contains('e') || x.V.Contains('E')) return SqlType.Float64;
                        if (x.V.Contains('.')) { int sc = x.V.Length - x.V.IndexOf('.') - 1; return SqlType.Dec(38, sc); }
                        return long.TryParse(x.V, out var lv) && lv <= int.MaxValue ? SqlType.Int32 : SqlType.Dec(38, 0);
                    case TK.Var: return ps.TryGetValue(x.V.ToLowerInvariant(), out var p) && p.Type != null ? p.Type.Clone() : null;
                    case TK.SysVar:
                        {
                            string u = x.Upper;
                            if (u == "@@IDENTITY") return SqlType.Dec(38, 0);
                            if (u == "@@ROWCOUNT" || u == "@@ERROR" || u == "@@TRANCOUNT" || u == "@@SPID") return SqlType.Int32;
                            return SqlType.NVarChar;
                        }
                    case TK.Ident:
                        if (x.Is("CURRENT_TIMESTAMP")) return SqlType.DateTimeT;
                        return null;
                }
                return null;
            }
            if (IsColumnRef(e)) return null;
            if (e[0].K == TK.Ident && e.Count >= 3 && e[1].K == TK.LP && Match(e, 1) == e.Count - 1)
                return FuncHint(e[0].Upper, SplitTop(e, 2, e.Count - 1));
            if (e[0].K == TK.Ident && e.Count >= 3 && e[1].K == TK.LP && Match(e, 1) + 1 < e.Count && e[Match(e, 1) + 1].Is("OVER"))
                return FuncHint(e[0].Upper, SplitTop(e, 2, Match(e, 1))); // window function
            if (e.Any(x => x.Is("CASE") || x.Is("SELECT"))) return null;
            return ArithHint(e);
        }

        SqlType FuncHint(string f, List<List<Tok>> args)
        {
            SqlType a0 = null;
            switch (f)
            {
                case "COUNT": return SqlType.Int32;
                case "COUNT_BIG": case "ROW_NUMBER": case "RANK": case "DENSE_RANK": case "NTILE": return SqlType.Int64;
                case "SCOPE_IDENTITY": case "IDENT_CURRENT": return SqlType.Dec(38, 0);
                case "GETDATE": case "SYSDATETIME": case "GETUTCDATE": case "DATEADD": return SqlType.DateTimeT;
                case "LEN": case "CHARINDEX": case "DATEPART": case "YEAR": case "MONTH": case "DAY": case "DATEDIFF": case "DATALENGTH":
                case "ISNUMERIC": case "OBJECT_ID": case "COL_LENGTH": case "OBJECTPROPERTY": case "UNICODE": case "ASCII":
                    return SqlType.Int32;
                case "NEWID": return new SqlType { Kind = SqlKind.Guid, Name = "uniqueidentifier" };
                case "CONVERT": case "TRY_CONVERT":
                    { var t = SqlType.Parse(Text(args[0])); return t; }
                case "CAST": case "TRY_CAST":
                    {
                        var a = args[0]; int asI = a.FindLastIndex(x => x.Is("AS"));
                        return asI >= 0 ? SqlType.Parse(Text(a.GetRange(asI + 1, a.Count - asI - 1))) : null;
                    }
                case "SUM":
                    a0 = ColumnTypeOf(StripDistinct(args[0]));
                    if (a0 == null) return null;
                    switch (a0.Kind)
                    {
                        case SqlKind.Int: return a0.Size == 8 ? SqlType.Int64 : SqlType.Int32;
                        case SqlKind.Bit: return null;
                        case SqlKind.Decimal: return SqlType.Dec(38, a0.Scale);
                        case SqlKind.Money: case SqlKind.Float: return a0;
                    }
                    return null;
                case "AVG":
                    a0 = ColumnTypeOf(StripDistinct(args[0]));
                    if (a0 == null) return null;
                    switch (a0.Kind)
                    {
                        case SqlKind.Int: return a0.Size == 8 ? SqlType.Int64 : SqlType.Int32;
                        case SqlKind.Decimal: return SqlType.Dec(38, Math.Max(6, a0.Scale));
                        case SqlKind.Money: case SqlKind.Float: return a0;
                    }
                    return null;
                case "MIN": case "MAX": case "ABS": case "ROUND": case "FLOOR": case "CEILING":
                    return ColumnTypeOf(StripDistinct(args[0]));
                case "ISNULL": case "COALESCE": case "IFNULL":
                    foreach (var a in args) { var t = ColumnTypeOf(a); if (t != null) return t; }
                    return null;
                case "IIF":
                    return args.Count > 2 ? (ColumnTypeOf(args[1]) ?? ColumnTypeOf(args[2])) : null;
                default:
                    if (StrFuncs.Contains(f)) return SqlType.NVarChar;
                    return null;
            }
        }

        static List<Tok> StripDistinct(List<Tok> a) => a.Count > 1 && a[0].IsAny("DISTINCT", "ALL") ? a.Skip(1).ToList() : a;

        SqlType ArithHint(List<Tok> e)
        {
            var operands = new List<List<Tok>>();
            var cur = new List<Tok>();
            int d = 0;
            bool expectOperand = true;
            foreach (var x in e)
            {
                if (x.K == TK.LP) d++;
                else if (x.K == TK.RP) d--;
                if (d == 0 && x.K == TK.Op && (x.V == "+" || x.V == "-" || x.V == "*" || x.V == "/" || x.V == "%"))
                {
                    if (expectOperand && (x.V == "-" || x.V == "+")) continue; // unary sign
                    operands.Add(cur); cur = new List<Tok>(); expectOperand = true; continue;
                }
                if (d == 0 && x.K == TK.Op) return null; // comparison or bit operator
                cur.Add(x); expectOperand = false;
            }
            operands.Add(cur);
            if (operands.Count < 2 && operands[0].Count == e.Count) return null;
            SqlType best = null;
            bool anyStr = false;
            foreach (var o in operands)
            {
                if (o.Count == 0) return null;
                if (o.Count == 1 && o[0].K == TK.Str) { anyStr = true; continue; }
                var t = ColumnTypeOf(o);
                if (t == null) { if (o.Count == 1 && o[0].K == TK.Var) continue; return null; }
                if (t.IsText) { anyStr = true; continue; }
                best = Wider(best, t);
            }
            if (anyStr) return best == null ? SqlType.NVarChar : null;
            return best;
        }

        static int Rank(SqlType t)
        {
            switch (t.Kind)
            {
                case SqlKind.DateTime: case SqlKind.SmallDateTime: case SqlKind.DateTime2: case SqlKind.Date: return 6;
                case SqlKind.Float: return 5;
                case SqlKind.Money: return 4;
                case SqlKind.Decimal: return 3;
                case SqlKind.Int: return t.Size == 8 ? 2 : 1;
                case SqlKind.Bit: return 0;
            }
            return -1;
        }

        static SqlType Wider(SqlType a, SqlType b)
        {
            if (a == null) return b.Clone();
            if (Rank(b) > Rank(a)) { var r = b.Clone(); if (r.Kind == SqlKind.Decimal && a.Kind == SqlKind.Decimal) r.Scale = Math.Max(a.Scale, b.Scale); return r; }
            if (a.Kind == SqlKind.Decimal && b.Kind == SqlKind.Decimal) a.Scale = Math.Max(a.Scale, b.Scale);
            if (a.Kind == SqlKind.Int && a.Size < 4) a.Size = 4;
            return a;
        }

        // ---------------------------------------------------------------- OUTER APPLY
        /// <summary>OUTER APPLY (SELECT [TOP 1] e1 AS n1, … FROM … WHERE …) AS a, used to fetch at most one row, becomes
        /// a scalar subquery in place of each a.n.</summary>
        List<Tok> SubstituteApply(List<Tok> s)
        {
            for (int guard = 0; guard < 50; guard++)
            {
                int i = -1;
                for (int k = 0; k + 2 < s.Count; k++)
                    if (s[k].IsAny("OUTER", "CROSS") && s[k + 1].Is("APPLY") && s[k + 2].K == TK.LP) { i = k; break; }
                if (i < 0) return s;
                int rp = Match(s, i + 2);
                var inner = s.GetRange(i + 3, rp - i - 3);
                int k2 = rp + 1;
                if (k2 < s.Count && s[k2].Is("AS")) k2++;
                if (k2 >= s.Count || !s[k2].IsName) throw new SqlError(102, "Incorrect syntax near 'APPLY'.");
                string al = s[k2].V;
                s.RemoveRange(i, k2 - i + 1);
                if (inner.Count == 0 || !inner[0].Is("SELECT")) throw new SqlError(102, "Incorrect syntax near 'APPLY'.");
                // split the inner select
                int p = 1;
                var top = new List<Tok>();
                if (p < inner.Count && inner[p].Is("TOP"))
                {
                    int st = p; p++;
                    if (inner[p].K == TK.LP) p = Match(inner, p) + 1; else p++;
                    top = inner.GetRange(st, p - st);
                }
                int from = p, d = 0;
                for (; from < inner.Count; from++)
                {
                    if (inner[from].K == TK.LP) d++;
                    else if (inner[from].K == TK.RP) d--;
                    else if (d == 0 && inner[from].Is("FROM")) break;
                }
                var rest = inner.GetRange(from, inner.Count - from);
                var map = new Dictionary<string, List<Tok>>(StringComparer.OrdinalIgnoreCase);
                foreach (var it in SplitTop(inner, p, from))
                {
                    if (it.Count == 0) continue;
                    string name; List<Tok> expr;
                    if (it.Count >= 3 && it[it.Count - 2].Is("AS")) { name = it[it.Count - 1].V; expr = it.Take(it.Count - 2).ToList(); }
                    else if (IsColumnRef(it)) { name = it[it.Count - 1].V; expr = it; }
                    else if (it.Count >= 2 && it[it.Count - 1].IsName && it[it.Count - 2].K != TK.Dot) { name = it[it.Count - 1].V; expr = it.Take(it.Count - 1).ToList(); }
                    else continue;
                    map[name] = expr;
                }
                if (top.Count == 0) top = new List<Tok> { new Tok(TK.Ident, "TOP"), new Tok(TK.Num, "1") };
                var o = new List<Tok>();
                for (int k = 0; k < s.Count; k++)
                {
                    if (s[k].IsName && string.Equals(s[k].V, al, StringComparison.OrdinalIgnoreCase) && k + 2 < s.Count && s[k + 1].K == TK.Dot && s[k + 2].IsName
                        && map.TryGetValue(s[k + 2].V, out var ex) && (k == 0 || s[k - 1].K != TK.Dot))
                    {
                        o.Add(new Tok(TK.LP, "(")); o.Add(new Tok(TK.Ident, "SELECT")); o.AddRange(top); o.AddRange(ex); o.AddRange(rest); o.Add(new Tok(TK.RP, ")"));
                        k += 2; continue;
                    }
                    o.Add(s[k]);
                }
                s = o;
            }
            return s;
        }

        // ---------------------------------------------------------------- expression rewrite
        static readonly HashSet<string> TableHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "NOLOCK", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "PAGLOCK", "READUNCOMMITTED", "READCOMMITTED",
          "SERIALIZABLE", "REPEATABLEREAD", "XLOCK", "NOWAIT" };

        static bool IsHintGroup(List<Tok> s, int lp)
        {
            int rp = Match(s, lp);
            if (rp == lp + 1) return false;
            for (int i = lp + 1; i < rp; i++) if (!(s[i].K == TK.Comma || (s[i].K == TK.Ident && TableHints.Contains(s[i].V)))) return false;
            return true;
        }

        static bool IsCompare(Tok t) => t.K == TK.Op && (t.V == "=" || t.V == "<>" || t.V == "!=" || t.V == "<" || t.V == ">" || t.V == "<=" || t.V == ">=");

        public List<Tok> Rw(List<Tok> s)
        {
            var o = new List<Tok>();
            List<Tok> limit = null;
            for (int i = 0; i < s.Count; i++)
            {
                var t = s[i];
                switch (t.K)
                {
                    case TK.LP:
                        {
                            if (i > 0 && s[i - 1].IsName && IsHintGroup(s, i)) { i = Match(s, i); continue; }
                            int j = Match(s, i);
                            o.Add(t); o.AddRange(Rw(s.GetRange(i + 1, j - i - 1))); o.Add(s[j]);
                            i = j; continue;
                        }
                    case TK.SysVar:
                        switch (t.Upper)
                        {
                            case "@@IDENTITY": o.Add(Tok.Raw("last_insert_rowid()")); continue;
                            case "@@ROWCOUNT": o.Add(Tok.Raw("changes()")); continue;
                            case "@@ERROR": o.Add(Tok.Raw("0")); continue;
                            case "@@TRANCOUNT": o.Add(Tok.Raw("0")); continue;
                            case "@@SPID": o.Add(Tok.Raw("51")); continue;
                            case "@@VERSION": o.Add(Tok.Raw("'Microsoft SQL Server stand-in (TDS listener on SQLite)'")); continue;
                            case "@@SERVERNAME": o.Add(Tok.Raw("'SQLSTANDIN'")); continue;
                        }
                        throw new SqlError(137, "Must declare the scalar variable \"" + t.V + "\".");
                    case TK.Ident:
                        {
                            string u = t.Upper;
                            if (u == "WITH" && i + 1 < s.Count && s[i + 1].K == TK.LP && IsHintGroup(s, i + 1)) { i = Match(s, i + 1); continue; }
                            if (i + 1 < s.Count && s[i + 1].K == TK.LP && !Keywords.Contains(t.V) && !t.IsAny("VALUES", "IN", "EXISTS", "ON", "AS", "OVER", "USING", "TABLE", "INTO", "KEY", "UNIQUE", "CHECK", "REFERENCES"))
                            {
                                int j = Match(s, i + 1);
                                var args = SplitTop(s, i + 2, j);
                                if (args.Count == 1 && args[0].Count == 0) args.Clear();
                                var f = Func(u, t, args);
                                o.AddRange(f);
                                i = j; continue;
                            }
                            if (u == "SELECT")
                            {
                                o.Add(t);
                                int k = i + 1;
                                while (k < s.Count && s[k].IsAny("DISTINCT", "ALL")) { o.Add(s[k]); k++; }
                                if (k < s.Count && s[k].Is("TOP"))
                                {
                                    k++;
                                    if (k >= s.Count) throw new SqlError(102, "Incorrect syntax near 'TOP'.");
                                    if (s[k].K == TK.LP) { int j = Match(s, k); limit = Rw(s.GetRange(k + 1, j - k - 1)); k = j + 1; }
                                    else { limit = new List<Tok> { s[k] }; k++; }
                                    if (k < s.Count && s[k].Is("PERCENT")) throw new SqlError(50000, "TOP … PERCENT is not supported by the SQL Server stand-in.");
                                    if (k + 1 < s.Count && s[k].Is("WITH") && s[k + 1].Is("TIES")) k += 2;
                                }
                                i = k - 1; continue;
                            }
                            if (u == "COLLATE" && i + 1 < s.Count)
                            {
                                o.Add(Tok.Raw("COLLATE")); o.Add(Tok.Raw(s[i + 1].V.ToUpperInvariant().Contains("_CS") || s[i + 1].V.ToUpperInvariant().Contains("BIN") ? "BINARY" : "NOCASE"));
                                i++; continue;
                            }
                            if (u == "CURRENT_TIMESTAMP") { o.Add(Tok.Raw(NowSql)); continue; }
                            if (u == "OFFSET")
                            {
                                // ORDER BY … OFFSET n ROWS [FETCH NEXT m ROWS ONLY] → LIMIT m OFFSET n
                                int k = s.FindIndex(i + 1, x => x.IsAny("ROWS", "ROW"));
                                if (k > i + 1)
                                {
                                    string off = Join(Rw(s.GetRange(i + 1, k - i - 1)));
                                    string lim = "-1";
                                    int e = k + 1;
                                    if (e + 1 < s.Count && s[e].Is("FETCH") && s[e + 1].IsAny("NEXT", "FIRST"))
                                    {
                                        int r2 = s.FindIndex(e + 2, x => x.IsAny("ROWS", "ROW"));
                                        if (r2 > e + 2) { lim = Join(Rw(s.GetRange(e + 2, r2 - e - 2))); e = r2 + 1; if (e < s.Count && s[e].Is("ONLY")) e++; }
                                    }
                                    o.Add(Tok.Raw("LIMIT (" + lim + ") OFFSET (" + off + ")"));
                                    i = e - 1; continue;
                                }
                            }
                            if (u == "AS" && i + 1 < s.Count && s[i + 1].K == TK.Str) { o.Add(t); o.Add(Tok.Id(s[i + 1].V)); i++; continue; }
                            if (u == "BETWEEN" && i + 3 < s.Count && s[i + 2].Is("AND"))
                            {
                                var c = ColumnEndingAt(s, i - 1);
                                if (c != null && IsDateish(c.Type) && (IsStringOperand(s[i + 1]) || IsStringOperand(s[i + 3])))
                                {
                                    string fn = DateFn(c.Type);
                                    o.Add(t);
                                    o.Add(IsStringOperand(s[i + 1]) ? Tok.Raw(fn + "(" + s[i + 1].Sql + ")") : s[i + 1]);
                                    o.Add(s[i + 2]);
                                    o.Add(IsStringOperand(s[i + 3]) ? Tok.Raw(fn + "(" + s[i + 3].Sql + ")") : s[i + 3]);
                                    i += 3; continue;
                                }
                            }
                            o.Add(t); continue;
                        }
                    case TK.Op:
                        if (t.V == "+" && i > 0 && IsOperandEnd(s[i - 1]) && i + 1 < s.Count)
                        {
                            var L = OperandEndingAt(s, i - 1);
                            var R = OperandAt(s, i + 1, out _);
                            bool concat = L != Cls.N && R != Cls.N && (L == Cls.S || R == Cls.S);
                            o.Add(Tok.Raw(concat ? "||" : "+"));
                            continue;
                        }
                        if (IsCompare(t) && i > 0 && i + 1 < s.Count)
                        {
                            var lc = ColumnEndingAt(s, i - 1);
                            if (lc != null && IsDateish(lc.Type) && IsStringOperand(s[i + 1]) && !(i + 2 < s.Count && (s[i + 2].K == TK.LP || s[i + 2].K == TK.Dot)))
                            {
                                o.Add(t); o.Add(Tok.Raw(DateFn(lc.Type) + "(" + s[i + 1].Sql + ")")); i++; continue;
                            }
                            if (IsStringOperand(s[i - 1]) && o.Count > 0 && !(i >= 2 && s[i - 2].K == TK.Dot))
                            {
                                var rc = ColumnStartingAt(s, i + 1, out _);
                                if (rc != null && IsDateish(rc.Type))
                                {
                                    o[o.Count - 1] = Tok.Raw(DateFn(rc.Type) + "(" + s[i - 1].Sql + ")");
                                }
                            }
                        }
                        o.Add(t); continue;
                }
                o.Add(t);
            }
            if (limit != null) { o.Add(Tok.Raw("LIMIT")); o.AddRange(limit); }
            return o;
        }

        string A(List<Tok> a) => Join(Rw(a));

        List<Tok> R(string sql) => new List<Tok> { Tok.Raw(sql) };

        static string DatePartName(List<Tok> a)
        {
            if (a.Count != 1) throw new SqlError(155, "'" + Text(a) + "' is not a recognized datepart option.");
            return a[0].V.ToLowerInvariant();
        }

        List<Tok> Func(string u, Tok name, List<List<Tok>> a)
        {
            switch (u)
            {
                case "ISNULL": if (a.Count == 2) return R("IFNULL(" + A(a[0]) + ", " + A(a[1]) + ")"); break;
                case "GETDATE": case "SYSDATETIME": return R(NowSql);
                case "GETUTCDATE": case "SYSUTCDATETIME": return R("strftime('%Y-%m-%d %H:%M:%f','now')");
                case "SCOPE_IDENTITY": return R("last_insert_rowid()");
                case "IDENT_CURRENT": return R("(SELECT seq FROM sqlite_sequence WHERE name = sqlsrv_objname(" + A(a[0]) + ") COLLATE NOCASE)");
                case "LEN": return R("length(rtrim(" + A(a[0]) + "))");
                case "DATALENGTH": return R("length(CAST(" + A(a[0]) + " AS BLOB))");
                case "CHARINDEX":
                    if (a.Count == 2) return R("instr(" + A(a[1]) + ", " + A(a[0]) + ")");
                    if (a.Count == 3) return R("sqlsrv_charindex(" + A(a[0]) + ", " + A(a[1]) + ", " + A(a[2]) + ")");
                    break;
                case "SUBSTRING": return R("substr(" + string.Join(", ", a.Select(A)) + ")");
                case "LEFT": if (a.Count == 2) return R("substr(" + A(a[0]) + ", 1, " + A(a[1]) + ")"); break;
                case "RIGHT": if (a.Count == 2) return R("sqlsrv_right(" + A(a[0]) + ", " + A(a[1]) + ")"); break;
                case "CONVERT": case "TRY_CONVERT":
                    if (a.Count >= 2) return R(Convert(Text(a[0]), A(a[1]), a.Count > 2 ? A(a[2]) : null));
                    break;
                case "CAST": case "TRY_CAST":
                    {
                        var x = a[0]; int asI = x.FindLastIndex(t => t.Is("AS"));
                        if (asI > 0) return R(Convert(Text(x.GetRange(asI + 1, x.Count - asI - 1)), A(x.GetRange(0, asI)), null));
                        break;
                    }
                case "DATEPART": if (a.Count == 2) return R("sqlsrv_datepart('" + DatePartName(a[0]) + "', " + A(a[1]) + ")"); break;
                case "DATENAME": if (a.Count == 2) return R("sqlsrv_datename('" + DatePartName(a[0]) + "', " + A(a[1]) + ")"); break;
                case "YEAR": case "MONTH": case "DAY": if (a.Count == 1) return R("sqlsrv_datepart('" + u.ToLowerInvariant() + "', " + A(a[0]) + ")"); break;
                case "DATEDIFF": if (a.Count == 3) return R("sqlsrv_datediff('" + DatePartName(a[0]) + "', " + A(a[1]) + ", " + A(a[2]) + ")"); break;
                case "DATEADD": if (a.Count == 3) return R("sqlsrv_dateadd('" + DatePartName(a[0]) + "', " + A(a[1]) + ", " + A(a[2]) + ")"); break;
                case "NEWID": return R("sqlsrv_newid()");
                case "OBJECT_ID":
                    return R("(SELECT sqlsrv_objid(name) FROM main.sqlite_master WHERE type IN ('table','view') AND name = sqlsrv_objname(" + A(a[0]) + ") COLLATE NOCASE)");
                case "OBJECT_NAME": return R("(SELECT name FROM sqlsrv_objects WHERE id = (" + A(a[0]) + "))");
                case "OBJECTPROPERTY": return R("(CASE WHEN (" + A(a[0]) + ") IS NULL THEN NULL ELSE 1 END)");
                case "COL_LENGTH":
                    if (a.Count == 2) return R("(SELECT 1 FROM pragma_table_info(sqlsrv_objname(" + A(a[0]) + ")) WHERE name = (" + A(a[1]) + ") COLLATE NOCASE)");
                    break;
                case "DB_NAME": return R("'" + catalog.Replace("'", "''") + "'");
                case "ISNUMERIC": return R("sqlsrv_isnumeric(" + A(a[0]) + ")");
                case "CEILING": return R("sqlsrv_ceiling(" + A(a[0]) + ")");
                case "FLOOR": return R("sqlsrv_floor(" + A(a[0]) + ")");
                case "POWER": if (a.Count == 2) return R("sqlsrv_power(" + A(a[0]) + ", " + A(a[1]) + ")"); break;
                case "SQRT": return R("sqlsrv_power(" + A(a[0]) + ", 0.5)");
                case "SQUARE": return R("((" + A(a[0]) + ") * (" + A(a[0]) + "))");
                case "ROUND":
                    if (a.Count == 3) return R("sqlsrv_round(" + A(a[0]) + ", " + A(a[1]) + ", " + A(a[2]) + ")");
                    if (a.Count == 2) return R("sqlsrv_round(" + A(a[0]) + ", " + A(a[1]) + ", 0)");
                    break;
                case "SPACE": return R("printf('%*s', " + A(a[0]) + ", '')");
                case "REPLICATE": if (a.Count == 2) return R("replace(hex(zeroblob(" + A(a[1]) + ")), '00', " + A(a[0]) + ")"); break;
                case "CONCAT": return R("(" + string.Join(" || ", a.Select(x => "IFNULL(CAST(" + A(x) + " AS TEXT), '')")) + ")");
                case "ASCII": case "UNICODE": return R("unicode(" + A(a[0]) + ")");
                case "NCHAR": return R("char(" + A(a[0]) + ")");
                case "COUNT_BIG": return R("count(" + string.Join(", ", a.Select(A)) + ")");
                case "REVERSE": return R("sqlsrv_reverse(" + A(a[0]) + ")");
                case "STR": return R("sqlsrv_str(" + string.Join(", ", a.Select(A)) + ")");
                case "QUOTENAME": return R("('[' || replace(" + A(a[0]) + ", ']', ']]') || ']')");
            }
            // any other function: keep its name, rewrite its arguments
            var o = new List<Tok> { Tok.Raw(name.V), new Tok(TK.LP, "(") };
            for (int k = 0; k < a.Count; k++)
            {
                if (k > 0) o.Add(new Tok(TK.Comma, ","));
                o.AddRange(Rw(a[k]));
            }
            o.Add(new Tok(TK.RP, ")"));
            return o;
        }

        /// <summary>CONVERT/CAST to a SQL Server type.</summary>
        static string Convert(string typeText, string expr, string style)
        {
            var t = SqlType.Parse(typeText);
            if (t == null) return expr;
            switch (t.Kind)
            {
                case SqlKind.NVarChar:
                    // without a length, CONVERT/CAST to a character type means 30 characters
                    string len = !typeText.Contains("(") ? "30" : t.Length == -1 ? "NULL" : t.Length.ToString(CultureInfo.InvariantCulture);
                    return "sqlsrv_convert(" + expr + ", " + (style ?? "NULL") + ", " + len + ")";
                case SqlKind.Int: return "sqlsrv_int(" + expr + ")";
                case SqlKind.Bit: return "(CASE WHEN (" + expr + ") IS NULL THEN NULL WHEN sqlsrv_int(" + expr + ") <> 0 THEN 1 ELSE 0 END)";
                case SqlKind.Float: return "CAST(" + expr + " AS REAL)";
                case SqlKind.Decimal: case SqlKind.Money: return "round(CAST(" + expr + " AS REAL), " + t.Scale.ToString(CultureInfo.InvariantCulture) + ")";
                case SqlKind.Date: return "sqlsrv_date(" + expr + ")";
                case SqlKind.Time: return "sqlsrv_time(" + expr + ")";
                case SqlKind.DateTime: case SqlKind.SmallDateTime: case SqlKind.DateTime2: return "sqlsrv_dt(" + expr + ")";
                case SqlKind.Guid: return "upper(CAST(" + expr + " AS TEXT))";
                case SqlKind.VarBinary: return "CAST(" + expr + " AS BLOB)";
            }
            return expr;
        }

        // ---------------------------------------------------------------- CREATE TABLE
        public sealed class ColumnDef
        {
            public string Name;
            public SqlType Type;
            public string TypeText;
            public bool Identity; public long Seed = 1;
            public bool NotNull, PrimaryKey, Unique;
            public string Default;       // SQLite expression text, without parentheses
            public List<string> Extra = new List<string>();
        }

        /// <summary>Parses a column definition (T-SQL). i is the index after the column name.</summary>
        public ColumnDef ParseColumnDef(string name, List<Tok> d, int i)
        {
            var c = new ColumnDef { Name = name };
            // type: name [ ( args ) ]
            if (i < d.Count && d[i].IsName)
            {
                var tt = new StringBuilder(d[i].V.ToLowerInvariant()); i++;
                if (i < d.Count && d[i].IsName && d[i].V.Equals("varying", StringComparison.OrdinalIgnoreCase)) { tt.Append(" varying"); i++; }
                if (i < d.Count && d[i].K == TK.LP)
                {
                    int j = Match(d, i);
                    // (max) is kept as (-1): SQLite type names take numbers only; SqlType.Parse reads -1 as max
                    tt.Append("(").Append(string.Join(",", SplitTop(d, i + 1, j).Select(x => Text(x).ToLowerInvariant()).Select(x => x == "max" ? "-1" : x))).Append(")");
                    i = j + 1;
                }
                c.TypeText = tt.ToString();
                c.Type = SqlType.Parse(c.TypeText);
                if (c.Type == null) throw new SqlError(2715, "Column, parameter, or variable #1: Cannot find data type " + c.TypeText + ".");
            }
            else throw new SqlError(173, "The definition for column '" + name + "' must include a data type.");
            while (i < d.Count)
            {
                var x = d[i];
                if (x.Is("IDENTITY"))
                {
                    c.Identity = true; i++;
                    if (i < d.Count && d[i].K == TK.LP)
                    {
                        int j = Match(d, i);
                        var args = SplitTop(d, i + 1, j);
                        if (args.Count > 0 && args[0].Count > 0) long.TryParse(Text(args[0]), out c.Seed);
                        i = j + 1;
                    }
                    continue;
                }
                if (x.Is("NOT") && i + 1 < d.Count && d[i + 1].Is("NULL")) { c.NotNull = true; i += 2; continue; }
                if (x.Is("NULL")) { i++; continue; }
                if (x.Is("PRIMARY") && i + 1 < d.Count && d[i + 1].Is("KEY")) { c.PrimaryKey = true; i += 2; continue; }
                if (x.Is("UNIQUE")) { c.Unique = true; i++; continue; }
                if (x.IsAny("CLUSTERED", "NONCLUSTERED", "ASC", "DESC", "ROWGUIDCOL", "SPARSE", "FILESTREAM")) { i++; continue; }
                if (x.Is("CONSTRAINT")) { i += 2; continue; }
                if (x.Is("COLLATE")) { i += 2; continue; }
                if (x.Is("DEFAULT"))
                {
                    i++;
                    var expr = new List<Tok>();
                    if (i < d.Count && d[i].K == TK.LP) { int j = Match(d, i); expr = d.GetRange(i, j - i + 1); i = j + 1; }
                    else
                    {
                        if (i < d.Count && d[i].IsOp("-")) { expr.Add(d[i]); i++; }
                        if (i < d.Count) { expr.Add(d[i]); i++; }
                        if (i < d.Count && d[i].K == TK.LP && expr.Count > 0 && expr[expr.Count - 1].K == TK.Ident) { int j = Match(d, i); expr.AddRange(d.GetRange(i, j - i + 1)); i = j + 1; }
                    }
                    c.Default = A(expr);
                    continue;
                }
                if (x.Is("CHECK") && i + 1 < d.Count && d[i + 1].K == TK.LP)
                {
                    int j = Match(d, i + 1);
                    c.Extra.Add("CHECK (" + A(d.GetRange(i + 2, j - i - 2)) + ")");
                    i = j + 1; continue;
                }
                if (x.Is("REFERENCES"))
                {
                    i++;
                    if (i < d.Count && d[i].IsName) i++;
                    if (i < d.Count && d[i].K == TK.LP) i = Match(d, i) + 1;
                    while (i + 1 < d.Count && d[i].Is("ON") && d[i + 1].IsAny("DELETE", "UPDATE"))
                    {
                        i += 2;
                        while (i < d.Count && d[i].IsAny("CASCADE", "SET", "NULL", "NO", "ACTION", "DEFAULT")) i++;
                    }
                    continue;
                }
                if (x.Is("FOREIGN") && i + 1 < d.Count && d[i + 1].Is("KEY")) { i += 2; continue; }
                if (x.IsAny("WITH") && i + 1 < d.Count && d[i + 1].K == TK.LP) { i = Match(d, i + 1) + 1; continue; }
                if (x.Is("ON") && i + 1 < d.Count) { i += 2; continue; }
                throw new SqlError(102, "Incorrect syntax near '" + x.V + "'.");
            }
            return c;
        }

        public static bool IsTextType(SqlType t) => t != null && t.Kind == SqlKind.NVarChar;

        /// <summary>The SQLite column definition of c.</summary>
        public static string ColumnSql(ColumnDef c, bool identityPk)
        {
            var sb = new StringBuilder(Tok.Quote(c.Name)).Append(' ');
            if (identityPk) sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
            else sb.Append(c.TypeText);
            if (c.NotNull) sb.Append(" NOT NULL");
            if (!identityPk && c.PrimaryKey) sb.Append(" PRIMARY KEY");
            if (c.Unique) sb.Append(" UNIQUE");
            if (c.Default != null) sb.Append(" DEFAULT (").Append(c.Default).Append(')');
            if (IsTextType(c.Type)) sb.Append(" COLLATE NOCASE");
            foreach (var e in c.Extra) sb.Append(' ').Append(e);
            return sb.ToString();
        }

        public sealed class CreateTableResult
        {
            public string Table;
            public string Sql;
            public ColumnDef IdentityColumn;
            public List<ColumnDef> Columns = new List<ColumnDef>();
        }

        public CreateTableResult TranslateCreateTable(List<Tok> s)
        {
            // CREATE TABLE name ( … ) [ON [PRIMARY]] [TEXTIMAGE_ON [PRIMARY]]
            int i = 2;
            if (i >= s.Count || !s[i].IsName) throw new SqlError(102, "Incorrect syntax near 'TABLE'.");
            var r = new CreateTableResult { Table = s[i].V };
            if (r.Table.StartsWith("#")) throw new SqlError(50000, "Temporary tables are not supported by the SQL Server stand-in.");
            i++;
            if (i >= s.Count || s[i].K != TK.LP) throw new SqlError(102, "Incorrect syntax near '" + r.Table + "'.");
            int rp = Match(s, i);
            var defs = SplitTop(s, i + 1, rp);
            var tableCons = new List<string>();
            List<string> pkCols = null;
            foreach (var d0 in defs)
            {
                var d = d0;
                if (d.Count == 0) continue;
                int k = 0;
                string consName = null;
                if (d[0].Is("CONSTRAINT") && d.Count > 2) { consName = d[1].V; k = 2; }
                if (d[k].Is("PRIMARY") || d[k].Is("UNIQUE") || d[k].Is("CHECK") || d[k].Is("FOREIGN"))
                {
                    bool pk = d[k].Is("PRIMARY");
                    if (d[k].Is("CHECK")) { tableCons.Add(A(d.Skip(k).ToList())); continue; }
                    if (d[k].Is("FOREIGN")) continue;
                    int lp = d.FindIndex(k, x => x.K == TK.LP);
                    if (lp < 0) throw new SqlError(102, "Incorrect syntax near 'KEY'.");
                    int j = Match(d, lp);
                    var cols = SplitTop(d, lp + 1, j).Where(x => x.Count > 0).Select(x => x[0].V).ToList();
                    if (pk) pkCols = cols;
                    else tableCons.Add("UNIQUE (" + string.Join(", ", cols.Select(Tok.Quote)) + ")");
                    continue;
                }
                if (!d[k].IsName) throw new SqlError(102, "Incorrect syntax near '" + d[k].V + "'.");
                if (d.Count >= 3 && d[k + 1].Is("AS")) throw new SqlError(50000, "Computed columns are not supported by the SQL Server stand-in.");
                r.Columns.Add(ParseColumnDef(d[k].V, d, k + 1));
            }
            var ident = r.Columns.FirstOrDefault(c => c.Identity);
            r.IdentityColumn = ident;
            var parts = new List<string>();
            foreach (var c in r.Columns)
            {
                bool idPk = c == ident;
                if (!idPk && c.PrimaryKey && ident != null) { c.PrimaryKey = false; c.Unique = true; }
                if (idPk) c.NotNull = false;
                parts.Add(ColumnSql(c, idPk));
            }
            if (pkCols != null)
            {
                bool onlyIdent = ident != null && pkCols.Count == 1 && pkCols[0].Equals(ident.Name, StringComparison.OrdinalIgnoreCase);
                if (!onlyIdent)
                {
                    if (ident != null) tableCons.Insert(0, "UNIQUE (" + string.Join(", ", pkCols.Select(Tok.Quote)) + ")");
                    else tableCons.Insert(0, "PRIMARY KEY (" + string.Join(", ", pkCols.Select(Tok.Quote)) + ")");
                }
            }
            parts.AddRange(tableCons);
            r.Sql = "CREATE TABLE " + Tok.Quote(r.Table) + " (" + string.Join(", ", parts) + ")";
            return r;
        }
    }
}
