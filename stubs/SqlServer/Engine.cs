// Stand-in for SQL Server (a small TDS listener that runs the project's T-SQL on SQLite), not SQL Server.
// This file: one session's SQLite database (one file per catalog), statement execution, the statements
// that need more than a rewrite (CREATE/ALTER TABLE, sp_rename, BACKUP, transactions), and result sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    sealed class ExecCtx
    {
        public TokenWriter W;
        public bool Rpc;
        public Dictionary<string, ParamValue> Params;
    }

    sealed class Engine : IDisposable
    {
        public readonly string Catalog;
        readonly string dataDir;
        readonly string filePath;
        SqliteConnection conn;
        sqlite3 db;
        int txDepth;
        long txDescriptor;
        public bool NoCount;
        int schemaVersion = -1;
        bool schemaChecked;
        Dictionary<string, TableInfo> schema;
        Dictionary<string, string> identTypes;

        public static bool Verbose;

        public Engine(string dataDir, string catalog)
        {
            this.dataDir = dataDir;
            Catalog = string.IsNullOrWhiteSpace(catalog) ? "master" : catalog.Trim();
            filePath = FileFor(dataDir, Catalog);
            conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = filePath, Pooling = false }.ToString());
            conn.Open();
            db = conn.Handle;
            Exec("PRAGMA busy_timeout=15000");
            try { QueryRows("PRAGMA journal_mode=WAL"); } catch (SqlError) { }
            Exec("PRAGMA foreign_keys=OFF");
            Exec("CREATE TABLE IF NOT EXISTS __sqlsrv_identity(tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT, type TEXT)");
            Functions.Register(conn);
            CreateCatalogViews();
        }

        public static string FileFor(string dataDir, string catalog)
        {
            var sb = new StringBuilder();
            foreach (char c in catalog.Trim().ToLowerInvariant())
                sb.Append(char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' ? c : '_');
            if (sb.Length == 0) sb.Append("master");
            return Path.Combine(dataDir, sb + ".db");
        }

        public void Dispose()
        {
            try { if (txDepth > 0) Exec("ROLLBACK"); } catch { }
            conn?.Dispose();
            conn = null;
        }

        // ---------------------------------------------------------------- low-level helpers
        static Exception Fail(string msg) => MapError(msg);

        void Exec(string sql)
        {
            int rc = raw.sqlite3_exec(db, sql, out string err);
            if (rc != raw.SQLITE_OK) throw Fail(err ?? raw.sqlite3_errmsg(db).utf8_to_string());
        }

        List<object[]> QueryRows(string sql, params object[] args)
        {
            var rows = new List<object[]>();
            int rc = raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt st, out string _);
            if (rc != raw.SQLITE_OK) throw Fail(raw.sqlite3_errmsg(db).utf8_to_string());
            using (st)
            {
                for (int i = 0; i < args.Length; i++) BindObject(st, i + 1, args[i]);
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    int n = raw.sqlite3_column_count(st);
                    var r = new object[n];
                    for (int i = 0; i < n; i++) r[i] = ColumnValue(st, i);
                    rows.Add(r);
                }
                if (rc != raw.SQLITE_DONE) throw Fail(raw.sqlite3_errmsg(db).utf8_to_string());
            }
            return rows;
        }

        object Scalar(string sql, params object[] args)
        {
            var r = QueryRows(sql, args);
            return r.Count > 0 && r[0].Length > 0 ? r[0][0] : null;
        }

        static object ColumnValue(sqlite3_stmt st, int i)
        {
            switch (raw.sqlite3_column_type(st, i))
            {
                case raw.SQLITE_INTEGER: return raw.sqlite3_column_int64(st, i);
                case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(st, i);
                case raw.SQLITE_TEXT: return raw.sqlite3_column_text(st, i).utf8_to_string();
                case raw.SQLITE_BLOB: return raw.sqlite3_column_blob(st, i).ToArray();
                default: return null;
            }
        }

        static void BindObject(sqlite3_stmt st, int i, object v)
        {
            switch (v)
            {
                case null: raw.sqlite3_bind_null(st, i); break;
                case DBNull _: raw.sqlite3_bind_null(st, i); break;
                case long l: raw.sqlite3_bind_int64(st, i, l); break;
                case int n: raw.sqlite3_bind_int64(st, i, n); break;
                case bool b: raw.sqlite3_bind_int64(st, i, b ? 1 : 0); break;
                case double d: raw.sqlite3_bind_double(st, i, d); break;
                case decimal m: raw.sqlite3_bind_double(st, i, (double)m); break;
                case byte[] bytes: raw.sqlite3_bind_blob(st, i, bytes); break;
                case DateTime dt: raw.sqlite3_bind_text(st, i, Functions.FormatDateTime(dt)); break;
                case TimeSpan ts: raw.sqlite3_bind_text(st, i, Functions.FormatTime(ts)); break;
                case Guid g: raw.sqlite3_bind_text(st, i, g.ToString("D").ToUpperInvariant()); break;
                default: raw.sqlite3_bind_text(st, i, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            }
        }

        static void BindParam(sqlite3_stmt st, int i, ParamValue p)
        {
            if (p.Value is DateTime dt && p.Type != null && p.Type.Kind == SqlKind.Date) { raw.sqlite3_bind_text(st, i, Functions.FormatDateTime(dt.Date)); return; }
            if (p.Value is DateTime dt2 && p.Type != null && p.Type.Kind == SqlKind.SmallDateTime)
            {
                var m = new DateTime(dt2.Year, dt2.Month, dt2.Day, dt2.Hour, dt2.Minute, 0).AddMinutes(dt2.Second >= 30 ? 1 : 0);
                raw.sqlite3_bind_text(st, i, Functions.FormatDateTime(m)); return;
            }
            BindObject(st, i, p.Value);
        }

        /// <summary>Maps a SQLite error message to a SQL Server error number and text.</summary>
        public static SqlError MapError(string msg)
        {
            msg = msg ?? "unknown error";
            string m;
            if ((m = After(msg, "no such table: ")) != null) return new SqlError(208, "Invalid object name '" + StripMain(m) + "'.");
            if ((m = After(msg, "no such column: ")) != null) return new SqlError(207, "Invalid column name '" + m.Split('.').Last() + "'.");
            if ((m = After(msg, "table ")) != null && msg.EndsWith(" already exists")) return new SqlError(2714, "There is already an object named '" + m.Substring(0, m.Length - " already exists".Length).Trim('"') + "' in the database.");
            if ((m = After(msg, "index ")) != null && msg.EndsWith(" already exists")) return new SqlError(1913, "The operation failed because an index or statistics with name '" + m.Substring(0, m.Length - " already exists".Length) + "' already exists.");
            if ((m = After(msg, "UNIQUE constraint failed: ")) != null) return new SqlError(2627, "Violation of UNIQUE KEY constraint. Cannot insert duplicate key in object '" + m.Split('.')[0] + "'.");
            if ((m = After(msg, "NOT NULL constraint failed: ")) != null)
            {
                var parts = m.Split('.');
                return new SqlError(515, "Cannot insert the value NULL into column '" + parts.Last() + "', table '" + parts[0] + "'; column does not allow nulls. INSERT fails.");
            }
            if ((m = After(msg, "duplicate column name: ")) != null) return new SqlError(2705, "Column names in each table must be unique. Column name '" + m + "' is specified more than once.");
            if ((m = After(msg, " has no column named ")) != null) return new SqlError(207, "Invalid column name '" + m + "'.");
            if (msg.Contains(" values were supplied") || msg.Contains("values for") && msg.Contains("columns")) return new SqlError(213, "Column name or number of supplied values does not match table definition.");
            if ((m = After(msg, "ambiguous column name: ")) != null) return new SqlError(209, "Ambiguous column name '" + m.Split('.').Last() + "'.");
            if ((m = After(msg, "no such function: ")) != null) return new SqlError(195, "'" + m + "' is not a recognized built-in function name.");
            if (msg.StartsWith("Conversion failed")) return new SqlError(msg.Contains("date and/or time") ? 241 : 245, msg);
            if (msg.Contains("database is locked") || msg.Contains("database table is locked")) return new SqlError(1222, "Lock request time out period exceeded.");
            int near = msg.IndexOf("near \"", StringComparison.Ordinal);
            if (near >= 0 && msg.Contains("syntax error"))
            {
                int e = msg.IndexOf('"', near + 6);
                return new SqlError(102, "Incorrect syntax near '" + (e > near ? msg.Substring(near + 6, e - near - 6) : "") + "'.");
            }
            if (msg.Contains("incomplete input")) return new SqlError(102, "Incorrect syntax near the end of the statement.");
            return new SqlError(50000, msg);
        }

        static string After(string s, string prefix)
        {
            int i = s.IndexOf(prefix, StringComparison.Ordinal);
            return i >= 0 ? s.Substring(i + prefix.Length) : null;
        }

        static string StripMain(string s) => s.StartsWith("main.") ? s.Substring(5) : s;

        // ---------------------------------------------------------------- schema
        void InvalidateSchema() { schemaVersion = -1; schemaChecked = false; }

        TableInfo GetTable(string name)
        {
            EnsureSchema();
            return name != null && schema.TryGetValue(name, out var t) ? t : null;
        }

        void EnsureSchema()
        {
            if (schemaChecked && schema != null) return;
            int v = Convert.ToInt32(Scalar("PRAGMA schema_version"));
            schemaChecked = true;
            if (v == schemaVersion && schema != null) return;
            var s = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
            var ids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var r in QueryRows("SELECT tbl, col, type FROM __sqlsrv_identity")) ids[(string)r[0] + "." + (string)r[1]] = (string)r[2];
            foreach (var r in QueryRows("SELECT name FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!' AND substr(name,1,8) <> '__sqlsrv'"))
            {
                var ti = new TableInfo { Name = (string)r[0] };
                foreach (var c in QueryRows("SELECT name, type, \"notnull\", dflt_value, pk FROM pragma_table_info(?)", ti.Name))
                {
                    string decl = c[1] as string ?? "";
                    var ci = new ColumnInfo { Name = (string)c[0], Decl = decl, NotNull = Convert.ToInt64(c[2]) != 0, Default = c[3] as string, Pk = (int)Convert.ToInt64(c[4]) };
                    if (decl == "INTEGER") ci.Type = ids.TryGetValue(ti.Name + "." + ci.Name, out var it) ? SqlType.Parse(it) ?? SqlType.Int32 : SqlType.Int32;
                    else ci.Type = SqlType.Parse(decl);
                    ti.Columns.Add(ci);
                }
                s[ti.Name] = ti;
            }
            schema = s; identTypes = ids; schemaVersion = v;
        }

        /// <summary>Drops and recreates the triggers that keep datetime/date/time columns in the canonical text form.</summary>
        void RebuildDateTriggers(string table)
        {
            DropDateTriggers(table);
            InvalidateSchema();
            var ti = GetTable(table);
            if (ti == null) return;
            var cols = ti.Columns.Where(c => c.Type != null && (c.Type.IsDateTime || c.Type.Kind == SqlKind.Time)).ToList();
            if (cols.Count == 0) return;
            string q = Tok.Quote(ti.Name);
            string set = string.Join(", ", cols.Select(c => Tok.Quote(c.Name) + " = " + Fn(c) + "(NEW." + Tok.Quote(c.Name) + ")"));
            string when = string.Join(" OR ", cols.Select(c => "NEW." + Tok.Quote(c.Name) + " IS NOT " + Fn(c) + "(NEW." + Tok.Quote(c.Name) + ")"));
            Exec("CREATE TRIGGER " + Tok.Quote("__sqlsrv_dti_" + ti.Name) + " AFTER INSERT ON " + q + " FOR EACH ROW WHEN " + when +
                 " BEGIN UPDATE " + q + " SET " + set + " WHERE rowid = NEW.rowid; END");
            Exec("CREATE TRIGGER " + Tok.Quote("__sqlsrv_dtu_" + ti.Name) + " AFTER UPDATE OF " + string.Join(", ", cols.Select(c => Tok.Quote(c.Name))) + " ON " + q +
                 " FOR EACH ROW WHEN " + when + " BEGIN UPDATE " + q + " SET " + set + " WHERE rowid = NEW.rowid; END");
            InvalidateSchema();
        }

        static string Fn(ColumnInfo c) => c.Type.Kind == SqlKind.Date ? "sqlsrv_date" : c.Type.Kind == SqlKind.Time ? "sqlsrv_time" : "sqlsrv_dt";

        void DropDateTriggers(string table)
        {
            foreach (var r in QueryRows("SELECT name FROM sqlite_master WHERE type='trigger' AND tbl_name = ? COLLATE NOCASE AND substr(name,1,8) = '__sqlsrv'", table))
                Exec("DROP TRIGGER IF EXISTS " + Tok.Quote((string)r[0]));
            InvalidateSchema();
        }

        void CreateCatalogViews()
        {
            string userTables = "FROM main.sqlite_master m WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite!_%' ESCAPE '!' AND substr(m.name,1,8) <> '__sqlsrv'";
            string cat = Catalog.Replace("'", "''");
            var dbs = new List<string> { "master", "tempdb", "model", "msdb" };
            try
            {
                foreach (var f in Directory.GetFiles(dataDir, "*.db"))
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (!dbs.Contains(n, StringComparer.OrdinalIgnoreCase)) dbs.Add(n);
                }
            }
            catch { }
            if (!dbs.Contains(Catalog, StringComparer.OrdinalIgnoreCase)) dbs.Add(Catalog);
            string dbValues = string.Join(" UNION ALL ", dbs.Select((n, i) => "SELECT '" + n.Replace("'", "''") + "' COLLATE NOCASE AS name, " + (i + 1) + " AS dbid, " + (i + 1) + " AS database_id"));
            var views = new[]
            {
                "sysobjects AS SELECT m.name COLLATE NOCASE AS name, sqlsrv_objid(m.name) AS id, CASE m.type WHEN 'view' THEN 'V' ELSE 'U' END AS xtype, CASE m.type WHEN 'view' THEN 'V' ELSE 'U' END AS type, 1 AS uid, 0 AS parent_obj, '2000-01-01 00:00:00.000' AS crdate, 0 AS status " + userTables,
                "sys_objects AS SELECT m.name COLLATE NOCASE AS name, sqlsrv_objid(m.name) AS object_id, 1 AS schema_id, CASE m.type WHEN 'view' THEN 'V' ELSE 'U' END AS type, CASE m.type WHEN 'view' THEN 'VIEW' ELSE 'USER_TABLE' END AS type_desc, 0 AS is_ms_shipped " + userTables,
                "sys_tables AS SELECT m.name COLLATE NOCASE AS name, sqlsrv_objid(m.name) AS object_id, 1 AS schema_id, 'U' AS type, 'USER_TABLE' AS type_desc, 0 AS is_ms_shipped " + userTables + " AND m.type = 'table'",
                "sys_views AS SELECT m.name COLLATE NOCASE AS name, sqlsrv_objid(m.name) AS object_id, 1 AS schema_id, 'V' AS type " + userTables + " AND m.type = 'view'",
                "syscolumns AS SELECT p.name COLLATE NOCASE AS name, sqlsrv_objid(m.name) AS id, p.cid + 1 AS colid, p.cid + 1 AS colorder, p.type AS typename, sqlsrv_collen(p.type) AS length, CASE WHEN p.\"notnull\" OR p.pk > 0 THEN 0 ELSE 1 END AS isnullable, 0 AS xtype, CASE WHEN p.dflt_value IS NULL THEN 0 ELSE sqlsrv_objid('DF_' || m.name || '_' || p.name) END AS cdefault FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite!_%' ESCAPE '!' AND substr(m.name,1,8) <> '__sqlsrv'",
                "sys_columns AS SELECT p.name COLLATE NOCASE AS name, sqlsrv_objid(m.name) AS object_id, p.cid + 1 AS column_id, sqlsrv_collen(p.type) AS max_length, CASE WHEN p.\"notnull\" THEN 0 ELSE 1 END AS is_nullable, 0 AS system_type_id FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite!_%' ESCAPE '!' AND substr(m.name,1,8) <> '__sqlsrv'",
                "information_schema_tables AS SELECT '" + cat + "' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, CASE m.type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE " + userTables,
                "information_schema_columns AS SELECT '" + cat + "' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name COLLATE NOCASE AS TABLE_NAME, p.name COLLATE NOCASE AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, sqlsrv_typename(p.type) AS DATA_TYPE, sqlsrv_charlen(p.type) AS CHARACTER_MAXIMUM_LENGTH FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND m.name NOT LIKE 'sqlite!_%' ESCAPE '!' AND substr(m.name,1,8) <> '__sqlsrv'",
                // every object that has an id here: tables, views and the defaults (named DF_table_column)
                "sqlsrv_objects AS SELECT m.name AS name, sqlsrv_objid(m.name) AS id " + userTables +
                    " UNION ALL SELECT 'DF_' || m.name || '_' || p.name, sqlsrv_objid('DF_' || m.name || '_' || p.name) FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND p.dflt_value IS NOT NULL AND substr(m.name,1,8) <> '__sqlsrv'",
                "sysdatabases AS " + dbValues,
                "sys_databases AS " + dbValues,
            };
            foreach (var v in views) Exec("CREATE TEMP VIEW IF NOT EXISTS " + v);
        }

        // ---------------------------------------------------------------- transactions
        public long BeginTransaction()
        {
            SyncTx();
            if (txDepth == 0) Exec("BEGIN IMMEDIATE");
            txDepth++;
            txDescriptor++;
            return txDescriptor;
        }

        public long CurrentDescriptor => txDescriptor;
        public bool InTransaction { get { SyncTx(); return txDepth > 0; } }

        public void Commit()
        {
            SyncTx();
            if (txDepth == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            txDepth--;
            if (txDepth == 0) Exec("COMMIT");
        }

        public void Rollback()
        {
            SyncTx();
            if (txDepth == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            txDepth = 0;
            Exec("ROLLBACK");
        }

        void SyncTx()
        {
            if (txDepth > 0 && raw.sqlite3_get_autocommit(db) != 0) txDepth = 0;
        }

        /// <summary>Connection reset (a pooled connection taken again): roll back, forget SET options.</summary>
        public void Reset()
        {
            SyncTx();
            if (txDepth > 0) { try { Exec("ROLLBACK"); } catch { } txDepth = 0; }
            NoCount = false;
        }

        // ---------------------------------------------------------------- batches
        public void ExecuteBatch(string sql, List<ParamValue> ps, TokenWriter w, bool rpc)
        {
            var ctx = new ExecCtx { W = w, Rpc = rpc, Params = new Dictionary<string, ParamValue>() };
            if (ps != null) foreach (var p in ps) ctx.Params[p.Name] = p;
            int startLen = (int)w.Length;
            try
            {
                var toks = Lexer.Tokenize(sql);
                foreach (var st in StmtParser.ParseBatch(toks)) Exec(st, ctx);
            }
            catch (Exception e)
            {
                var err = e as SqlError ?? (e is SqliteException se ? MapError(se.Message) : new SqlError(50000, e.Message));
                Console.Error.WriteLine("[sqlserver-standin] error " + err.Number + ": " + err.Message + "\n    in: " + OneLine(sql));
                w.Message(true, err.Number, 1, 16, err.Message);
                if (rpc) { w.ReturnStatus(0); w.Done(TokenWriter.TokDoneProc, TokenWriter.DoneError, 0, 0); }
                else w.Done(TokenWriter.TokDone, TokenWriter.DoneError, 0, 0);
                return;
            }
            if (rpc)
            {
                w.ReturnStatus(0);
                w.Done(TokenWriter.TokDoneProc, 0, 0xE0, 0);
            }
            else if (!w.ClearLastDoneMore()) w.Done(TokenWriter.TokDone, 0, 0, 0);
        }

        static string OneLine(string s) { s = System.Text.RegularExpressions.Regex.Replace(s ?? "", @"\s+", " "); return s.Length > 600 ? s.Substring(0, 600) + "…" : s; }

        void DoneStmt(ExecCtx ctx, int curCmd, long count)
        {
            int status = TokenWriter.DoneMore;
            if (count >= 0 && !NoCount) status |= TokenWriter.DoneCount;
            ctx.W.Done(ctx.Rpc ? TokenWriter.TokDoneInProc : TokenWriter.TokDone, status, curCmd, count < 0 ? 0 : count);
        }

        void Exec(Stmt st, ExecCtx ctx)
        {
            switch (st)
            {
                case BlockStmt b: foreach (var x in b.Body) Exec(x, ctx); return;
                case IfStmt f:
                    {
                        schemaChecked = false;
                        var tr = new Translator(GetTable, ctx.Params, Catalog);
                        string cond = Translator.Join(tr.Rw(f.Cond));
                        var v = QueryWithParams("SELECT CASE WHEN (" + cond + ") THEN 1 ELSE 0 END", ctx);
                        bool yes = v.Count > 0 && Convert.ToInt64(v[0][0] ?? 0L) == 1;
                        if (yes) Exec(f.Then, ctx);
                        else if (f.Else != null) Exec(f.Else, ctx);
                        return;
                    }
                case SimpleStmt s: ExecSimple(s.T, ctx); return;
            }
        }

        List<object[]> QueryWithParams(string sql, ExecCtx ctx)
        {
            var rows = new List<object[]>();
            int rc = raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt st, out string _);
            if (rc != raw.SQLITE_OK) throw Fail(raw.sqlite3_errmsg(db).utf8_to_string());
            using (st)
            {
                BindAll(st, ctx);
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    int n = raw.sqlite3_column_count(st);
                    var r = new object[n];
                    for (int i = 0; i < n; i++) r[i] = ColumnValue(st, i);
                    rows.Add(r);
                }
                if (rc != raw.SQLITE_DONE) throw Fail(raw.sqlite3_errmsg(db).utf8_to_string());
            }
            return rows;
        }

        void BindAll(sqlite3_stmt st, ExecCtx ctx)
        {
            int n = raw.sqlite3_bind_parameter_count(st);
            for (int i = 1; i <= n; i++)
            {
                string name = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                if (name == null) continue;
                if (!ctx.Params.TryGetValue(name.ToLowerInvariant(), out var p))
                    throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
                BindParam(st, i, p);
            }
        }

        void ExecSimple(List<Tok> t, ExecCtx ctx)
        {
            if (t.Count == 0) return;
            schemaChecked = false;
            string k0 = t[0].K == TK.Ident ? t[0].Upper : "";
            string k1 = t.Count > 1 && t[1].K == TK.Ident ? t[1].Upper : "";
            switch (k0)
            {
                case "SET": HandleSet(t); DoneStmt(ctx, 0, -1); return;
                case "BEGIN":
                    if (k1 == "TRAN" || k1 == "TRANSACTION" || k1 == "DISTRIBUTED") { BeginTransaction(); DoneStmt(ctx, 0xD4, -1); return; }
                    break;
                case "COMMIT": Commit(); DoneStmt(ctx, 0xD5, -1); return;
                case "ROLLBACK": Rollback(); DoneStmt(ctx, 0xD5, -1); return;
                case "SAVE": case "USE": case "PRINT": case "GO": DoneStmt(ctx, 0, -1); return;
                case "DECLARE": case "WHILE": case "RAISERROR": case "MERGE": case "RESTORE":
                    throw new SqlError(50000, k0 + " is not supported by the SQL Server stand-in.");
                case "RETURN": return;
                case "EXEC": case "EXECUTE": ExecProc(t, ctx); return;
                case "BACKUP": Backup(t, ctx); return;
                case "TRUNCATE":
                    {
                        if (k1 != "TABLE" || t.Count < 3) throw new SqlError(102, "Incorrect syntax near 'TRUNCATE'.");
                        string tn = t[2].V;
                        RunSql("DELETE FROM " + Tok.Quote(tn), ctx, null, 0, false);
                        if (Scalar("SELECT 1 FROM sqlite_master WHERE name='sqlite_sequence'") != null)
                            QueryRows("DELETE FROM sqlite_sequence WHERE name = ? COLLATE NOCASE", tn);
                        DoneStmt(ctx, 0, -1); return;
                    }
                case "CREATE": CreateStmt(t, ctx); return;
                case "ALTER":
                    if (k1 == "TABLE") { AlterTable(t, ctx); return; }
                    throw new SqlError(50000, "ALTER " + k1 + " is not supported by the SQL Server stand-in.");
                case "DROP": DropStmt(t, ctx); return;
            }
            Generic(t, ctx);
        }

        void HandleSet(List<Tok> t)
        {
            if (t.Count >= 3 && t[1].Is("NOCOUNT")) NoCount = t[2].Is("ON");
            else if (t.Count >= 2 && t[1].K == TK.Var) throw new SqlError(50000, "SET @variable is not supported by the SQL Server stand-in.");
            // every other SET option (ANSI_NULLS, QUOTED_IDENTIFIER, DATEFORMAT, IDENTITY_INSERT, TRANSACTION ISOLATION LEVEL …) is accepted and ignored
        }

        static int CurCmd(List<Tok> t)
        {
            var k = t[0];
            if (k.Is("SELECT") || k.Is("WITH")) return 0xC1;
            if (k.Is("INSERT")) return 0xC3;
            if (k.Is("DELETE")) return 0xC4;
            if (k.Is("UPDATE")) return 0xC5;
            return 0;
        }

        void Generic(List<Tok> t, ExecCtx ctx)
        {
            var tr = new Translator(GetTable, ctx.Params, Catalog);
            string sql = tr.Translate(t, out var items);
            RunSql(sql, ctx, items, CurCmd(t), true);
        }

        /// <summary>Runs one SQLite statement; writes its result set (if any) and its DONE token.</summary>
        void RunSql(string sql, ExecCtx ctx, List<SelItem> items, int curCmd, bool emit)
        {
            if (Verbose) Console.Error.WriteLine("[sqlserver-standin] sqlite: " + OneLine(sql));
            int rc = raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt st, out string _);
            if (rc != raw.SQLITE_OK) throw Fail(raw.sqlite3_errmsg(db).utf8_to_string());
            if (st == null || st.IsInvalid) { if (emit) DoneStmt(ctx, curCmd, -1); return; }
            using (st)
            {
                BindAll(st, ctx);
                int cc = raw.sqlite3_column_count(st);
                if (cc == 0)
                {
                    while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW) { }
                    if (rc != raw.SQLITE_DONE) throw Fail(raw.sqlite3_errmsg(db).utf8_to_string());
                    long changes = (curCmd == 0xC3 || curCmd == 0xC4 || curCmd == 0xC5) ? raw.sqlite3_changes(db) : -1;
                    if (emit) DoneStmt(ctx, curCmd, changes);
                    return;
                }
                var names = new string[cc];
                var decl = new string[cc];
                var tabs = new string[cc];
                var origins = new string[cc];
                for (int i = 0; i < cc; i++)
                {
                    names[i] = raw.sqlite3_column_name(st, i).utf8_to_string() ?? "";
                    decl[i] = raw.sqlite3_column_decltype(st, i).utf8_to_string();
                    tabs[i] = raw.sqlite3_column_table_name(st, i).utf8_to_string();
                    origins[i] = raw.sqlite3_column_origin_name(st, i).utf8_to_string();
                }
                var rows = new List<object[]>();
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var r = new object[cc];
                    for (int i = 0; i < cc; i++) r[i] = ColumnValue(st, i);
                    rows.Add(r);
                }
                if (rc != raw.SQLITE_DONE) throw Fail(raw.sqlite3_errmsg(db).utf8_to_string());
                if (!emit) return;
                // result column i → select item (a * in the list is matched from both ends)
                var itemOf = new SelItem[cc];
                if (items != null)
                {
                    int star = items.FindIndex(x => x.Star), stars = items.Count(x => x.Star);
                    if (star < 0) { if (items.Count == cc) for (int i = 0; i < cc; i++) itemOf[i] = items[i]; }
                    else if (stars > 1)
                    {
                        // several stars: each takes its table's width, one of unknown width takes the rest
                        int rest = cc - (items.Count - stars) - items.Where(x => x.Star && x.Width >= 0).Sum(x => x.Width);
                        int unknown = items.Count(x => x.Star && x.Width < 0);
                        if (rest >= 0 && (unknown == 1 || (unknown == 0 && rest == 0)))
                        {
                            int col = 0;
                            foreach (var it in items)
                                if (!it.Star) itemOf[col++] = it;
                                else col += it.Width >= 0 ? it.Width : rest;
                        }
                    }
                    else if (items.Count - 1 <= cc)
                    {
                        for (int i = 0; i < star; i++) itemOf[i] = items[i];
                        int after = items.Count - star - 1;
                        for (int j = 0; j < after; j++) itemOf[cc - after + j] = items[star + 1 + j];
                    }
                }
                var cols = new List<OutColumn>();
                for (int i = 0; i < cc; i++)
                {
                    bool mapped = itemOf[i] != null;
                    SqlType type = mapped ? itemOf[i].Hint?.Clone() : null;
                    if (type == null && decl[i] != null)
                    {
                        if (decl[i] == "INTEGER") type = tabs[i] != null && origins[i] != null && identTypes != null && identTypes.TryGetValue(tabs[i] + "." + origins[i], out var it) ? SqlType.Parse(it) : SqlType.Int32;
                        else type = SqlType.Parse(decl[i]);
                        if (type == null && decl[i] == "INTEGER") type = SqlType.Int32;
                    }
                    if (type == null) type = Infer(rows, i);
                    string name = mapped ? itemOf[i].Name : names[i];
                    cols.Add(new OutColumn { Name = name ?? "", Type = type });
                }
                // coerce values to the column types; widen where a value does not fit
                for (int i = 0; i < cc; i++)
                {
                    var c = cols[i];
                    foreach (var r in rows) r[i] = Values.Coerce(r[i], c.Type);
                    if (c.Type.Kind == SqlKind.Int && c.Type.Size < 8)
                    {
                        long lim = c.Type.Size == 4 ? int.MaxValue : c.Type.Size == 2 ? short.MaxValue : 255;
                        long low = c.Type.Size == 1 ? 0 : -lim - 1;
                        if (rows.Any(r => r[i] is long l && (l > lim || l < low))) c.Type = SqlType.Int64;
                    }
                    if (c.Type.Kind == SqlKind.NVarChar)
                    {
                        int max = 0;
                        foreach (var r in rows) if (r[i] is string sv && sv.Length > max) max = sv.Length;
                        if (c.Type.Length == -1 || c.Type.Length > 4000 || max > 4000) c.Plp = true;
                        else c.MaxBytes = Math.Max(1, Math.Max(c.Type.Length, max)) * 2;
                    }
                    else if (c.Type.Kind == SqlKind.VarBinary)
                    {
                        int max = 0;
                        foreach (var r in rows) if (r[i] is byte[] bv && bv.Length > max) max = bv.Length;
                        if (c.Type.Length == -1 || c.Type.Length > 8000 || max > 8000) c.Plp = true;
                        else c.MaxBytes = Math.Max(1, Math.Max(c.Type.Length, max));
                    }
                }
                ctx.W.ColMetadata(cols);
                foreach (var r in rows) ctx.W.Row(cols, r);
                int status = TokenWriter.DoneMore | (NoCount ? 0 : TokenWriter.DoneCount);
                ctx.W.Done(ctx.Rpc ? TokenWriter.TokDoneInProc : TokenWriter.TokDone, status, 0xC1, rows.Count);
            }
        }

        static SqlType Infer(List<object[]> rows, int i)
        {
            bool anyLong = false, anyDouble = false, anyText = false, anyBlob = false;
            long min = 0, max = 0;
            foreach (var r in rows)
            {
                switch (r[i])
                {
                    case long l: anyLong = true; if (l < min) min = l; if (l > max) max = l; break;
                    case double _: anyDouble = true; break;
                    case string _: anyText = true; break;
                    case byte[] _: anyBlob = true; break;
                }
            }
            if (anyText) return SqlType.NVarChar;
            if (anyBlob) return SqlType.VarBinaryMax;
            if (anyDouble) return SqlType.Float64;
            if (anyLong) return (min < int.MinValue || max > int.MaxValue) ? SqlType.Int64 : SqlType.Int32;
            return SqlType.Int32;
        }

        // ---------------------------------------------------------------- DDL
        void CreateStmt(List<Tok> t, ExecCtx ctx)
        {
            int k = 1;
            bool unique = false;
            while (k < t.Count && t[k].IsAny("UNIQUE", "CLUSTERED", "NONCLUSTERED")) { if (t[k].Is("UNIQUE")) unique = true; k++; }
            if (k >= t.Count) throw new SqlError(102, "Incorrect syntax near 'CREATE'.");
            var what = t[k].Upper;
            switch (what)
            {
                case "TABLE": CreateTable(t, ctx); return;
                case "INDEX":
                    {
                        // CREATE [UNIQUE] INDEX name ON table (cols) …
                        if (k + 3 >= t.Count || !t[k + 2].Is("ON")) throw new SqlError(102, "Incorrect syntax near 'INDEX'.");
                        string ix = t[k + 1].V, tn = t[k + 3].V;
                        int lp = t.FindIndex(k + 4, x => x.K == TK.LP);
                        if (lp < 0) throw new SqlError(102, "Incorrect syntax near '" + tn + "'.");
                        int rp = Translator.Match(t, lp);
                        var cols = Translator.SplitTop(t, lp + 1, rp).Where(c => c.Count > 0)
                            .Select(c => Tok.Quote(c[0].V) + (c.Count > 1 && c[1].Is("DESC") ? " DESC" : "")).ToList();
                        RunSql("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Tok.Quote(ix) + " ON " + Tok.Quote(tn) + " (" + string.Join(", ", cols) + ")", ctx, null, 0, false);
                        InvalidateSchema();
                        DoneStmt(ctx, 0, -1); return;
                    }
                case "DATABASE": DoneStmt(ctx, 0, -1); return;
                case "VIEW":
                    {
                        int asI = t.FindIndex(x => x.Is("AS"));
                        if (asI < 0 || k + 1 >= t.Count) throw new SqlError(102, "Incorrect syntax near 'VIEW'.");
                        var tr = new Translator(GetTable, ctx.Params, Catalog);
                        string sel = tr.Translate(t.GetRange(asI + 1, t.Count - asI - 1), out _);
                        RunSql("CREATE VIEW " + Tok.Quote(t[k + 1].V) + " AS " + sel, ctx, null, 0, false);
                        InvalidateSchema();
                        DoneStmt(ctx, 0, -1); return;
                    }
            }
            throw new SqlError(50000, "CREATE " + what + " is not supported by the SQL Server stand-in.");
        }

        void CreateTable(List<Tok> t, ExecCtx ctx)
        {
            var tr = new Translator(GetTable, ctx.Params, Catalog);
            var r = tr.TranslateCreateTable(t);
            InSavepoint(() =>
            {
                RunSql(r.Sql, ctx, null, 0, false);
                QueryRows("DELETE FROM __sqlsrv_identity WHERE tbl = ?", r.Table);
                if (r.IdentityColumn != null)
                {
                    var ic = r.IdentityColumn;
                    QueryRows("INSERT INTO __sqlsrv_identity(tbl, col, type) VALUES (?, ?, ?)", r.Table, ic.Name, ic.TypeText);
                    if (ic.Seed != 1) QueryRows("INSERT INTO sqlite_sequence(name, seq) VALUES (?, ?)", r.Table, ic.Seed - 1);
                }
                InvalidateSchema();
                RebuildDateTriggers(r.Table);
            });
            InvalidateSchema();
            DoneStmt(ctx, 0, -1);
        }

        void InSavepoint(Action a)
        {
            // Outside a transaction the change takes the write lock first, waiting for it like any write: a
            // deferred SAVEPOINT that reads the schema and then writes fails at once under WAL if another session writes.
            bool own = raw.sqlite3_get_autocommit(db) != 0;
            Exec(own ? "BEGIN IMMEDIATE" : "SAVEPOINT sqlsrv_ddl");
            try { a(); Exec(own ? "COMMIT" : "RELEASE sqlsrv_ddl"); }
            catch
            {
                try { if (own) Exec("ROLLBACK"); else { Exec("ROLLBACK TO sqlsrv_ddl"); Exec("RELEASE sqlsrv_ddl"); } } catch { }
                InvalidateSchema();
                throw;
            }
        }

        void DropStmt(List<Tok> t, ExecCtx ctx)
        {
            if (t.Count < 3) throw new SqlError(102, "Incorrect syntax near 'DROP'.");
            string what = t[1].Upper;
            if (what == "TABLE" || what == "VIEW")
            {
                int k = 2;
                bool ifExists = false;
                if (k + 1 < t.Count && t[k].Is("IF") && t[k + 1].Is("EXISTS")) { ifExists = true; k += 2; }
                var names = Translator.SplitTop(t, k, t.Count).Where(x => x.Count > 0).Select(x => x[x.Count - 1].V).ToList();
                InSavepoint(() =>
                {
                    foreach (var n in names)
                    {
                        if (!ifExists && GetTable(n) == null) throw new SqlError(3701, "Cannot drop the " + (what == "TABLE" ? "table" : "view") + " '" + n + "', because it does not exist or you do not have permission.");
                        RunSql("DROP " + what + " IF EXISTS " + Tok.Quote(n), ctx, null, 0, false);
                        QueryRows("DELETE FROM __sqlsrv_identity WHERE tbl = ?", n);
                        InvalidateSchema();
                    }
                });
                DoneStmt(ctx, 0, -1); return;
            }
            if (what == "INDEX")
            {
                // DROP INDEX table.ix | DROP INDEX ix ON table
                string ix = t[2].V;
                if (t.Count > 4 && t[3].K == TK.Dot) ix = t[4].V;
                RunSql("DROP INDEX IF EXISTS " + Tok.Quote(ix), ctx, null, 0, false);
                InvalidateSchema();
                DoneStmt(ctx, 0, -1); return;
            }
            if (what == "DATABASE") throw new SqlError(50000, "DROP DATABASE is not supported by the SQL Server stand-in.");
            throw new SqlError(50000, "DROP " + what + " is not supported by the SQL Server stand-in.");
        }

        void AlterTable(List<Tok> t, ExecCtx ctx)
        {
            if (t.Count < 4) throw new SqlError(102, "Incorrect syntax near 'TABLE'.");
            string table = t[2].V;
            if (GetTable(table) == null) throw new SqlError(4902, "Cannot find the object \"" + table + "\" because it does not exist or you do not have permissions.");
            var tr = new Translator(GetTable, ctx.Params, Catalog);
            string op = t[3].Upper;
            int k = 4;
            if (op == "WITH" || op == "CHECK" || op == "NOCHECK")
            {
                // ALTER TABLE t WITH CHECK ADD CONSTRAINT … (foreign keys and checks): accepted, not enforced
                DoneStmt(ctx, 0, -1); return;
            }
            if (op == "ADD")
            {
                if (k < t.Count && t[k].Is("COLUMN")) k++;
                var items = Translator.SplitTop(t, k, t.Count).Where(x => x.Count > 0).ToList();
                InSavepoint(() =>
                {
                    DropDateTriggers(table);
                    foreach (var it in items)
                    {
                        int j = 0;
                        if (it[0].Is("CONSTRAINT") && it.Count > 2) j = 2;
                        if (it[j].Is("DEFAULT"))
                        {
                            int forI = it.FindIndex(j, x => x.Is("FOR"));
                            if (forI < 0 || forI + 1 >= it.Count) throw new SqlError(102, "Incorrect syntax near 'DEFAULT'.");
                            string expr = Translator.Join(tr.Rw(it.GetRange(j + 1, forI - j - 1)));
                            EditColumn(table, it[forI + 1].V, def => SetDefaultTokens(def, expr));
                            continue;
                        }
                        if (it[j].IsAny("PRIMARY", "FOREIGN", "CHECK")) continue;
                        if (it[j].Is("UNIQUE"))
                        {
                            int lp = it.FindIndex(j, x => x.K == TK.LP);
                            if (lp < 0) continue;
                            int rp = Translator.Match(it, lp);
                            var cols = Translator.SplitTop(it, lp + 1, rp).Where(c => c.Count > 0).Select(c => Tok.Quote(c[0].V));
                            string ixName = j == 2 ? it[1].V : "UQ_" + table + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
                            Exec("CREATE UNIQUE INDEX " + Tok.Quote(ixName) + " ON " + Tok.Quote(table) + " (" + string.Join(", ", cols) + ")");
                            continue;
                        }
                        var c = tr.ParseColumnDef(it[j].V, it, j + 1);
                        if (c.Identity) throw new SqlError(50000, "Adding an IDENTITY column is not supported by the SQL Server stand-in.");
                        if (c.PrimaryKey) { c.PrimaryKey = false; c.Unique = true; }
                        string dflt = c.Default;
                        bool volatileDefault = dflt != null && (dflt.Contains("'now'") || dflt.Contains("random"));
                        if (c.NotNull && dflt == null) c.NotNull = false;
                        if (volatileDefault) { c.Default = null; c.NotNull = false; }
                        Exec("ALTER TABLE " + Tok.Quote(table) + " ADD COLUMN " + Translator.ColumnSql(c, false));
                        if (volatileDefault)
                        {
                            Exec("UPDATE " + Tok.Quote(table) + " SET " + Tok.Quote(c.Name) + " = (" + dflt + ")");
                            EditColumn(table, c.Name, def => SetDefaultTokens(def, dflt));
                        }
                        InvalidateSchema();
                    }
                    RebuildDateTriggers(table);
                });
                InvalidateSchema();
                DoneStmt(ctx, 0, -1); return;
            }
            if (op == "DROP")
            {
                if (k < t.Count && t[k].Is("CONSTRAINT"))
                {
                    // Defaults are reported as DF_table_column (syscolumns.cdefault, OBJECT_NAME); dropping one
                    // removes the column default. Other named constraints are not kept, so dropping them does nothing.
                    string cname = k + 1 < t.Count ? t[k + 1].V : "";
                    var col = GetTable(table)?.Columns.FirstOrDefault(c => c.Default != null && string.Equals("DF_" + GetTable(table).Name + "_" + c.Name, cname, StringComparison.OrdinalIgnoreCase));
                    if (col != null)
                        InSavepoint(() => EditColumn(table, col.Name, def => SetDefaultTokens(def, null)));
                    DoneStmt(ctx, 0, -1); return;
                }
                if (k < t.Count && t[k].Is("COLUMN")) k++;
                bool ifExists = false;
                if (k + 1 < t.Count && t[k].Is("IF") && t[k + 1].Is("EXISTS")) { ifExists = true; k += 2; }
                var cols = Translator.SplitTop(t, k, t.Count).Where(x => x.Count > 0).Select(x => x[x.Count - 1].V).ToList();
                InSavepoint(() =>
                {
                    DropDateTriggers(table);
                    foreach (var c in cols)
                    {
                        InvalidateSchema();
                        if (GetTable(table)?.Find(c) == null)
                        {
                            if (ifExists) continue;
                            throw new SqlError(4924, "ALTER TABLE DROP COLUMN failed because column '" + c + "' does not exist in table '" + table + "'.");
                        }
                        Exec("ALTER TABLE " + Tok.Quote(table) + " DROP COLUMN " + Tok.Quote(c));
                    }
                    RebuildDateTriggers(table);
                });
                InvalidateSchema();
                DoneStmt(ctx, 0, -1); return;
            }
            if (op == "ALTER" && k < t.Count && t[k].Is("COLUMN"))
            {
                k++;
                string col = t[k].V;
                var c = tr.ParseColumnDef(col, t, k + 1);
                InSavepoint(() =>
                {
                    DropDateTriggers(table);
                    EditColumn(table, col, def =>
                    {
                        // def: "name" type … : replace the type, set or clear NOT NULL
                        var o = new List<Tok> { def[0] };
                        int i = 1;
                        if (i < def.Count && def[i].IsName && !def[i].IsAny("NOT", "NULL", "PRIMARY", "UNIQUE", "DEFAULT", "COLLATE", "CHECK"))
                        {
                            i++;
                            if (i < def.Count && def[i].K == TK.LP) i = Translator.Match(def, i) + 1;
                        }
                        if (def.Count > 1 && def[1].Is("INTEGER") && i < def.Count && def[i].Is("PRIMARY")) return def; // identity column keeps its type
                        o.Add(Tok.Raw(c.TypeText));
                        for (; i < def.Count; i++)
                        {
                            if (def[i].Is("NOT") && i + 1 < def.Count && def[i + 1].Is("NULL")) { i++; continue; }
                            if (def[i].Is("COLLATE") && i + 1 < def.Count) { i++; continue; }
                            o.Add(def[i]);
                        }
                        if (c.NotNull) { o.Add(Tok.Raw("NOT")); o.Add(Tok.Raw("NULL")); }
                        if (Translator.IsTextType(c.Type)) { o.Add(Tok.Raw("COLLATE")); o.Add(Tok.Raw("NOCASE")); }
                        return o;
                    });
                    RebuildDateTriggers(table);
                });
                InvalidateSchema();
                DoneStmt(ctx, 0, -1); return;
            }
            throw new SqlError(50000, "ALTER TABLE … " + op + " is not supported by the SQL Server stand-in.");
        }

        static List<Tok> SetDefaultTokens(List<Tok> def, string expr)
        {
            var o = new List<Tok>();
            for (int i = 0; i < def.Count; i++)
            {
                if (def[i].Is("DEFAULT"))
                {
                    i++;
                    if (i < def.Count && def[i].K == TK.LP) i = Translator.Match(def, i);
                    else if (i < def.Count && def[i].IsOp("-")) i++;
                    continue;
                }
                o.Add(def[i]);
            }
            if (expr != null) o.Add(Tok.Raw("DEFAULT (" + expr + ")"));
            return o;
        }

        /// <summary>Changes one column definition in the stored CREATE TABLE text (the documented writable_schema
        /// procedure for changes that leave the stored rows as they are: defaults, declared types, NOT NULL).</summary>
        void EditColumn(string table, string col, Func<List<Tok>, List<Tok>> edit)
        {
            var row = QueryRows("SELECT name, sql FROM sqlite_master WHERE type='table' AND name = ? COLLATE NOCASE", table);
            if (row.Count == 0) throw new SqlError(4902, "Cannot find the object \"" + table + "\".");
            string name = (string)row[0][0], sql = (string)row[0][1];
            var toks = Lexer.Tokenize(sql);
            int lp = toks.FindIndex(x => x.K == TK.LP);
            int rp = Translator.Match(toks, lp);
            var defs = Translator.SplitTop(toks, lp + 1, rp);
            bool found = false;
            for (int i = 0; i < defs.Count; i++)
            {
                if (defs[i].Count > 0 && defs[i][0].IsName && string.Equals(defs[i][0].V, col, StringComparison.OrdinalIgnoreCase))
                {
                    defs[i] = edit(defs[i]); found = true; break;
                }
            }
            if (!found) throw new SqlError(4924, "Column '" + col + "' does not exist in table '" + table + "'.");
            // SQLite text back out as it was read: plain words stay plain (no quoting of SQLite keywords)
            string J(IEnumerable<Tok> ts) => string.Join(" ", ts.Select(x => x.K == TK.Ident ? x.V : x.Sql));
            string newSql = J(toks.Take(lp)) + " (" + string.Join(", ", defs.Select(J)) + ")";
            int v = Convert.ToInt32(Scalar("PRAGMA schema_version"));
            Exec("PRAGMA writable_schema=ON");
            try
            {
                QueryRows("UPDATE sqlite_master SET sql = ? WHERE type='table' AND name = ?", newSql, name);
                Exec("PRAGMA schema_version=" + (v + 1));
            }
            finally { Exec("PRAGMA writable_schema=OFF"); }
            InvalidateSchema();
        }

        // ---------------------------------------------------------------- EXEC and BACKUP
        string ArgValue(List<Tok> a, ExecCtx ctx)
        {
            if (a.Count >= 3 && a[0].K == TK.Var && a[1].IsOp("=")) a = a.Skip(2).ToList();
            if (a.Count == 0) return null;
            var x = a[0];
            if (x.K == TK.Str || x.IsName || x.K == TK.Num) return x.V;
            if (x.K == TK.Var)
            {
                if (!ctx.Params.TryGetValue(x.V.ToLowerInvariant(), out var p)) throw new SqlError(137, "Must declare the scalar variable \"" + x.V + "\".");
                return p.Value == null ? null : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
            }
            return x.V;
        }

        static List<string> SplitObjectName(string s)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            bool br = false;
            foreach (char c in s ?? "")
            {
                if (c == '[' && !br) { br = true; continue; }
                if (c == ']' && br) { br = false; continue; }
                if (c == '.' && !br) { parts.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(c);
            }
            parts.Add(sb.ToString());
            if (parts.Count > 1 && parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(0);
            return parts;
        }

        void ExecProc(List<Tok> t, ExecCtx ctx)
        {
            if (t.Count < 2) throw new SqlError(102, "Incorrect syntax near 'EXEC'.");
            if (t[1].K == TK.LP)
            {
                // EXEC ('…' + '…'): run the string as a batch
                int rp = Translator.Match(t, 1);
                var sb = new StringBuilder();
                foreach (var x in t.GetRange(2, rp - 2)) if (x.K == TK.Str) sb.Append(x.V); else if (x.K == TK.Var) sb.Append(ArgValue(new List<Tok> { x }, ctx));
                foreach (var st in StmtParser.ParseBatch(Lexer.Tokenize(sb.ToString()))) Exec(st, ctx);
                return;
            }
            int k = 1;
            if (t[k].K == TK.Var && k + 1 < t.Count && t[k + 1].IsOp("=")) k += 2; // EXEC @rc = proc
            string proc = t[k].V;
            var args = k + 1 < t.Count ? Translator.SplitTop(t, k + 1, t.Count) : new List<List<Tok>>();
            if (proc.Equals("sp_rename", StringComparison.OrdinalIgnoreCase))
            {
                if (args.Count < 2) throw new SqlError(201, "Procedure or function 'sp_rename' expects parameter '@newname', which was not supplied.");
                string obj = ArgValue(args[0], ctx), nn = ArgValue(args[1], ctx);
                string type = args.Count > 2 ? ArgValue(args[2], ctx) : null;
                var parts = SplitObjectName(obj);
                InSavepoint(() =>
                {
                    if ((type != null && type.Equals("COLUMN", StringComparison.OrdinalIgnoreCase)) || (type == null && parts.Count >= 2))
                    {
                        if (parts.Count < 2) throw new SqlError(15248, "Either the parameter @objname is ambiguous or the claimed @objtype (COLUMN) is wrong.");
                        string table = parts[parts.Count - 2], col = parts[parts.Count - 1];
                        var ti = GetTable(table);
                        if (ti == null || ti.Find(col) == null) throw new SqlError(15248, "Either the parameter @objname is ambiguous or the claimed @objtype (COLUMN) is wrong.");
                        DropDateTriggers(table);
                        Exec("ALTER TABLE " + Tok.Quote(table) + " RENAME COLUMN " + Tok.Quote(col) + " TO " + Tok.Quote(nn));
                        Exec("UPDATE __sqlsrv_identity SET col = " + Quote(nn) + " WHERE tbl = " + Quote(table) + " AND col = " + Quote(col) + " COLLATE NOCASE");
                        RebuildDateTriggers(table);
                    }
                    else
                    {
                        string table = parts[parts.Count - 1];
                        if (GetTable(table) == null) throw new SqlError(15225, "No item by the name of '" + obj + "' could be found in the current database.");
                        DropDateTriggers(table);
                        Exec("ALTER TABLE " + Tok.Quote(table) + " RENAME TO " + Tok.Quote(nn));
                        Exec("UPDATE __sqlsrv_identity SET tbl = " + Quote(nn) + " WHERE tbl = " + Quote(table));
                        RebuildDateTriggers(nn);
                    }
                });
                InvalidateSchema();
                ctx.W.Message(false, 15477, 1, 10, "Caution: Changing any part of an object name could break scripts and stored procedures.");
                DoneStmt(ctx, 0, -1);
                return;
            }
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && args.Count == 1)
            {
                foreach (var st in StmtParser.ParseBatch(Lexer.Tokenize(ArgValue(args[0], ctx) ?? ""))) Exec(st, ctx);
                return;
            }
            throw new SqlError(2812, "Could not find stored procedure '" + proc + "'.");
        }

        static string Quote(string s) => "'" + (s ?? "").Replace("'", "''") + "'";

        void Backup(List<Tok> t, ExecCtx ctx)
        {
            // BACKUP DATABASE name TO DISK = 'path' [WITH …]
            if (t.Count < 2 || !t[1].Is("DATABASE")) { DoneStmt(ctx, 0, -1); return; }
            string dbName = t.Count > 2 ? (t[2].K == TK.Var ? ArgValue(new List<Tok> { t[2] }, ctx) : t[2].V) : Catalog;
            int disk = t.FindIndex(x => x.Is("DISK"));
            if (disk < 0 || disk + 2 >= t.Count || !t[disk + 1].IsOp("=")) throw new SqlError(102, "Incorrect syntax near 'BACKUP'.");
            string path = ArgValue(new List<Tok> { t[disk + 2] }, ctx);
            if (string.IsNullOrWhiteSpace(path)) throw new SqlError(3201, "Cannot open backup device ''.");
            path = path.Replace('\\', '/'); // a Windows-style path as the web code may build it
            if (InTransaction) throw new SqlError(3021, "Cannot perform a backup or restore operation within a transaction.");
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                if (File.Exists(path)) File.Delete(path);
            }
            catch (Exception e) { throw new SqlError(3201, "Cannot open backup device '" + path + "'. Operating system error: " + e.Message); }
            if (string.Equals(dbName, Catalog, StringComparison.OrdinalIgnoreCase)) Exec("VACUUM INTO " + Quote(path));
            else
            {
                string other = FileFor(dataDir, dbName);
                if (!File.Exists(other)) throw new SqlError(911, "Database '" + dbName + "' does not exist. Make sure that the name is entered correctly.");
                using (var c = new SqliteConnection("Data Source=" + other + ";Pooling=False"))
                {
                    c.Open();
                    var cmd = c.CreateCommand(); cmd.CommandText = "VACUUM INTO $p"; cmd.Parameters.AddWithValue("$p", path); cmd.ExecuteNonQuery();
                }
            }
            ctx.W.Message(false, 3014, 1, 0, "BACKUP DATABASE successfully processed.");
            DoneStmt(ctx, 0, -1);
        }
    }
}
