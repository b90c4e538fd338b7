// Stand-in for SQL Server (a small TDS listener that runs the project's T-SQL on SQLite), not SQL Server.
// This file: one client connection: PRELOGIN, LOGIN7, SQL batches, RPC sp_executesql, transaction
// manager requests and attention, as System.Data.SqlClient sends them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    sealed class Session
    {
        readonly TcpClient client;
        readonly string dataDir;
        TdsStream tds;
        Engine engine;

        public Session(TcpClient client, string dataDir) { this.client = client; this.dataDir = dataDir; }

        public void Run()
        {
            try
            {
                client.NoDelay = true;
                tds = new TdsStream(client.GetStream());
                while (true)
                {
                    var msg = tds.Read();
                    if (msg == null) break;
                    switch (msg.Type)
                    {
                        case PacketType.PreLogin: PreLogin(); break;
                        case PacketType.Login7: if (!Login(msg)) return; break;
                        case PacketType.SqlBatch: Batch(msg); break;
                        case PacketType.Rpc: Rpc(msg); break;
                        case PacketType.TransMgr: TransMgr(msg); break;
                        case PacketType.Attention:
                            {
                                var w = new TokenWriter();
                                w.Done(TokenWriter.TokDone, TokenWriter.DoneAttn, 0, 0);
                                tds.Write(PacketType.Reply, w.ToArray());
                                break;
                            }
                        default:
                            Console.Error.WriteLine("[sqlserver-standin] unsupported packet type " + msg.Type + "; closing the connection");
                            return;
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("[sqlserver-standin] session error: " + e); }
            finally
            {
                try { engine?.Dispose(); } catch { }
                try { client.Close(); } catch { }
            }
        }

        void PreLogin()
        {
            // VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS (off)
            var opts = new (byte token, byte[] data)[]
            {
                (0, new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }),
                (1, new byte[] { 2 }),
                (2, new byte[] { 0 }),
                (3, new byte[] { 0, 0, 0, 0 }),
                (4, new byte[] { 0 }),
            };
            var ms = new MemoryStream();
            int off = opts.Length * 5 + 1;
            foreach (var o in opts)
            {
                ms.WriteByte(o.token);
                ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off);
                ms.WriteByte((byte)(o.data.Length >> 8)); ms.WriteByte((byte)o.data.Length);
                off += o.data.Length;
            }
            ms.WriteByte(0xFF);
            foreach (var o in opts) ms.Write(o.data, 0, o.data.Length);
            tds.Write(PacketType.Reply, ms.ToArray());
        }

        bool Login(TdsMessage msg)
        {
            var b = msg.Data;
            int packetSize = BitConverter.ToInt32(b, 8);
            string Str(int at)
            {
                int ib = BitConverter.ToUInt16(b, at), cch = BitConverter.ToUInt16(b, at + 2);
                if (cch == 0 || ib + cch * 2 > b.Length) return "";
                return Encoding.Unicode.GetString(b, ib, cch * 2);
            }
            string database = Str(68);
            var w = new TokenWriter();
            try
            {
                engine = new Engine(dataDir, database);
            }
            catch (Exception e)
            {
                w.Message(true, 4060, 1, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed. (" + e.Message + ")");
                w.Done(TokenWriter.TokDone, TokenWriter.DoneError, 0, 0);
                tds.Write(PacketType.Reply, w.ToArray());
                return false;
            }
            w.EnvChangeString(1, engine.Catalog, "master");
            w.Message(false, 5701, 2, 0, "Changed database context to '" + engine.Catalog + "'.");
            w.EnvChangeBytes(7, TokenWriter.Collation, new byte[0]);
            w.EnvChangeString(2, "us_english", "");
            w.Message(false, 5703, 1, 0, "Changed language setting to us_english.");
            w.LoginAck();
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
            w.EnvChangeString(4, packetSize.ToString(), "4096");
            w.Done(TokenWriter.TokDone, 0, 0, 0);
            tds.Write(PacketType.Reply, w.ToArray());
            tds.PacketSize = packetSize;
            return true;
        }

        void ResetIfAsked(TdsMessage msg)
        {
            if ((msg.Status & 0x08) != 0) engine.Reset();
            else if ((msg.Status & 0x10) != 0) engine.NoCount = false;
        }

        void Batch(TdsMessage msg)
        {
            ResetIfAsked(msg);
            var r = new TdsReader(msg.Data);
            r.SkipAllHeaders();
            string sql = Encoding.Unicode.GetString(msg.Data, r.Pos, msg.Data.Length - r.Pos);
            var w = new TokenWriter();
            engine.ExecuteBatch(sql, null, w, false);
            tds.Write(PacketType.Reply, w.ToArray());
        }

        void Rpc(TdsMessage msg)
        {
            ResetIfAsked(msg);
            var w = new TokenWriter();
            string proc = null;
            var ps = new List<ParamValue>();
            try
            {
                var r = new TdsReader(msg.Data);
                r.SkipAllHeaders();
                int nameLen = r.U16();
                if (nameLen == 0xFFFF)
                {
                    int id = r.U16();
                    proc = id == 10 ? "sp_executesql" : id == 13 ? "sp_prepexec" : id == 12 ? "sp_execute" : id == 11 ? "sp_prepare" : id == 15 ? "sp_unprepare" : "proc#" + id;
                }
                else proc = r.Ucs2(nameLen);
                r.U16(); // option flags
                while (!r.Eof)
                {
                    byte nb = r.B[r.Pos];
                    if (nb == 0x80 || nb == 0xFF || nb == 0xFE) break; // next RPC in a batch: not used by the program
                    ps.Add(TdsTypeReader.ReadParam(r));
                }
            }
            catch (Exception e)
            {
                w.Message(true, 8003, 1, 16, "The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect: " + e.Message);
                w.ReturnStatus(0);
                w.Done(TokenWriter.TokDoneProc, TokenWriter.DoneError, 0, 0);
                tds.Write(PacketType.Reply, w.ToArray());
                return;
            }
            string p = proc.ToLowerInvariant();
            if (p.StartsWith("dbo.")) p = p.Substring(4);
            if (p == "sp_executesql" || p == "sp_executesql]" || p == "[sp_executesql]")
            {
                string sql = ps.Count > 0 ? ps[0].Value as string ?? "" : "";
                engine.ExecuteBatch(sql, ps.Count > 2 ? ps.GetRange(2, ps.Count - 2) : new List<ParamValue>(), w, true);
            }
            else
            {
                w.Message(true, 2812, 62, 16, "Could not find stored procedure '" + proc + "'.");
                w.ReturnStatus(0);
                w.Done(TokenWriter.TokDoneProc, TokenWriter.DoneError, 0, 0);
            }
            tds.Write(PacketType.Reply, w.ToArray());
        }

        void TransMgr(TdsMessage msg)
        {
            ResetIfAsked(msg);
            var w = new TokenWriter();
            try
            {
                var r = new TdsReader(msg.Data);
                r.SkipAllHeaders();
                int type = r.U16();
                switch (type)
                {
                    case 5: // begin
                        {
                            long d = engine.BeginTransaction();
                            w.EnvChangeBytes(8, BitConverter.GetBytes(d), new byte[0]);
                            break;
                        }
                    case 7: // commit
                        {
                            long d = engine.CurrentDescriptor;
                            if (engine.InTransaction) engine.Commit();
                            w.EnvChangeBytes(9, new byte[0], BitConverter.GetBytes(d));
                            break;
                        }
                    case 8: // rollback
                        {
                            long d = engine.CurrentDescriptor;
                            if (engine.InTransaction) engine.Rollback();
                            w.EnvChangeBytes(10, new byte[0], BitConverter.GetBytes(d));
                            break;
                        }
                    case 9: // save point
                        break;
                    default:
                        throw new SqlError(50000, "Distributed transactions are not supported by the SQL Server stand-in.");
                }
                w.Done(TokenWriter.TokDone, 0, 0, 0);
            }
            catch (Exception e)
            {
                var err = e as SqlError ?? Engine.MapError(e.Message);
                w.Message(true, err.Number, 1, 16, err.Message);
                w.Done(TokenWriter.TokDone, TokenWriter.DoneError, 0, 0);
            }
            tds.Write(PacketType.Reply, w.ToArray());
        }
    }
}
