/*
 * Stores and reads review records in the cg_check table, one row per waybill id (iouid), review
 * type, checker and rank, with a decision text (checkdecided), a note and a time. Each method
 * builds its own SqlConnection from the string returned by configstringDAO.DecryptLsString(), runs
 * one parameterized statement and disposes the connection when the using block ends. Write methods
 * report through the shared trinfo field, which they replace at the start of each call. Read
 * methods return a string, a DataTable or a count. Any exception is logged through exlog with a
 * method tag and turned into a fallback value instead of being rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class CGCheckDAO
    {
        private readonly GARTATRO.Model.CultureHelper mg = new GARTATRO.Model.CultureHelper();
        /// <summary>
        /// Holds the result object of the latest write call; InsertCheck, UpdateCheck, Del and both
        /// DelNotCheck overloads assign a new instance first and return that same instance.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Receives the method tag and exception message whenever a statement fails; no method here
        /// rethrows after logging.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Every method asks this object for the decrypted connection string, so one change there
        /// affects all queries in this class.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        
        /// <summary>
        /// 运单审核
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo InsertCheck(string Type,string Iouid, string Checker, string CheckerName, string RoleRank, string CheckDecided, string CheckNote)
        {
            // A new TransitInfo per call keeps SuccessRows and StrException from an earlier call
            // out of this result.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Inserts exactly one review row; rank is written from the RoleRank string as
                // given, and later queries order and compare on this column.
                cmd.CommandText = "INSERT INTO cg_check (type,iouid,checker,checkername,rank,checkdecided,checknote,checktime) VALUES (@type,@iouid,@checker,@checkername,@rank,@checkdecided,@checknote,@checktime)";
                cmd.Parameters.AddWithValue("@type", Type);
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@checker", Checker);
                cmd.Parameters.AddWithValue("@checkername", CheckerName);
                cmd.Parameters.AddWithValue("@rank", RoleRank);
                cmd.Parameters.AddWithValue("@checkdecided", CheckDecided);
                cmd.Parameters.AddWithValue("@checknote", CheckNote);
                // The time comes from the application's local clock at the moment the command is
                // built, not from the database server.
                cmd.Parameters.AddWithValue("@checktime", DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    // ExecuteNonQuery returns the number of inserted rows, so a successful call
                    // yields 1 here.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception tr)
                {
                    // On failure SuccessRows keeps whatever a fresh TransitInfo holds and
                    // StrException gets a fixed message, so callers should check StrException
                    // rather than rely on the row count alone.
                    exlog.InsException("CGCheckDAO.cs Ins", tr.Message);
                    trinfo.StrException = "插入审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 运单审核
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo UpdateCheck(string Iouid, string Checker,  string CheckDecided, string CheckNote,string State,string Type)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The checkdecided=@state condition lets the update go through only when the row
                // still holds the expected decision; for example, State '待审核' with CheckDecided
                // set to another value changes only rows still pending, and SuccessRows 0 tells
                // the caller nothing matched.
                cmd.CommandText = "UPDATE cg_check SET checkdecided=@checkdecided,checknote=@checknote,checktime=@checktime where iouid=@iouid AND checker=@checker AND checkdecided=@state AND type=@type";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@checker", Checker);
                cmd.Parameters.AddWithValue("@checkdecided", CheckDecided);
                cmd.Parameters.AddWithValue("@checknote", CheckNote);
                cmd.Parameters.AddWithValue("@state", State);
                // checktime is overwritten with the local time of this update, replacing the
                // insertion time.
                cmd.Parameters.AddWithValue("@checktime", DateTime.Now);
                cmd.Parameters.AddWithValue("@type", Type);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch(Exception tr)
                {
                    exlog.InsException("CGCheckDAO.cs Up", tr.Message);
                    // Like the other writers, the error is reported through StrException while the
                    // exception itself goes only to the log.
                    trinfo.StrException = "提交审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Del(string Iouid)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes every review row for the waybill, across all types, ranks and decisions.
                cmd.CommandText = "DELETE cg_check where iouid=@iouid";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch(Exception tr)
                {
                    exlog.InsException("CGCheckDAO.cs Del", tr.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除 未审核 
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo DelNotCheck(string Iouid,string Type)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only rows of the given type whose decision is still the literal '待审核' are
                // removed; decided rows stay in place.
                cmd.CommandText = "DELETE cg_check where iouid=@iouid AND checkdecided='待审核' AND type=@type";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@type", Type);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch(Exception tr)
                {
                    exlog.InsException("CGCheckDAO.cs DelNotCheck", tr.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除 未审核 
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo DelNotCheck(string Iouid,int Rank, string Type)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Besides pending rows, rows with an empty decision also match, and only ranks
                // above the argument go; with Rank 2, pending or blank rows at rank 3 and 4 are
                // deleted, while rows at rank 1 and 2 and every decided row remain.
                cmd.CommandText = "DELETE cg_check where type=@type AND  iouid=@iouid AND ( checkdecided='待审核' OR checkdecided='') AND rank>@rank";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                // Rank is bound as an int here, while InsertCheck binds rank as a string.
                cmd.Parameters.AddWithValue("@rank", Rank);
                cmd.Parameters.AddWithValue("@type", Type);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception tr)
                {
                    exlog.InsException("CGCheckDAO.cs DelNotCheck", tr.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询负责人
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public string GetChecker(string Iouid,string Role)
        {
            string Checker = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // ExecuteScalar reads only the first column of the first row, so with ORDER BY
                // rank this returns the checker with the lowest rank for the waybill and type.
                cmd.CommandText = "select checker from [cg_check] where iouid=@iouid AND type=@type ORDER BY rank";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                // The Role argument is matched against the type column.
                cmd.Parameters.AddWithValue("@type", Role);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    // ExecuteScalar returns null when no row matches, which leaves Checker empty;
                    // a NULL column value comes back as DBNull, whose ToString() is also an empty
                    // string.
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        Checker = obj.ToString();
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGCheckDAO.cs GetChecker", ex.Message);
                    // On error the method returns the empty string, which callers cannot tell
                    // apart from a waybill that has no matching row.
                    return Checker;
                }
            }
            return Checker;
        }

        /// <summary>
        /// 查询负责人
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
        public string GetChecker(string Iouid, string Role,string CheckState)
        {
            string Checker = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The descending order makes this overload return the highest-ranked checker among
                // rows holding the given decision, which is the opposite end from the two-argument
                // overload.
                cmd.CommandText = "select checker from [cg_check] where iouid=@iouid AND type=@type AND checkdecided=@checkdecided ORDER BY rank desc";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@type", Role);
                cmd.Parameters.AddWithValue("@checkdecided", CheckState);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        Checker = obj.ToString();
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGCheckDAO.cs GetChecker", ex.Message);
                    return Checker;
                }
            }
            return Checker;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Iouid">运单号</param>
        /// <returns>DT</returns>
        public DataTable SelectCheck(string Iouid,string Role)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // CONVERT style 20 turns checktime into text of the form yyyy-mm-dd hh:mi:ss, so
                // the returned column is a string, not a DateTime.
                cmd.CommandText = @"select [id]
                      ,[type]
                      ,[iouid]
                      ,[checker]
                      ,[checkername]
                      ,[rank]
                      ,[checkdecided]
                      ,[checknote]
                      ,CONVERT(varchar(100),[checktime],20) AS checktime 
                from [cg_check] where iouid=@iouid AND type=@type ORDER BY id";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@type", Role);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens and closes the connection on its own, which is why this method
                    // has no explicit Open call.
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // When Fill fails, dt is still the empty DataTable created at the start, with
                    // no columns, so callers get no rows instead of an exception.
                    exlog.InsException("CGCheckDAO.cs SelectCheck", ex.Message);
                }
            }
            return dt;

        }

        /// <summary>
        /// 查询运单审核结果
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="ChecdId"></param>
        /// <returns></returns>
        public string GetCheckDcided(string Iouid, string Role, string ChecdId)
        {
            string Checker = string.Empty;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Looks up the decision text a given checker recorded for the waybill and type,
                // matching on the checker column with the ChecdId argument.
                cmd.CommandText = "select checkdecided from [cg_check] where iouid=@iouid AND type=@type AND checker=@checker";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@type", Role);
                cmd.Parameters.AddWithValue("@checker", ChecdId);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // Despite the variable name, this holds the checkdecided value; an empty
                        // result means no matching row, a NULL decision or a logged failure.
                        Checker = obj.ToString();
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGCheckDAO.cs GetCheckDcided", ex.Message);
                }
            }
            return Checker;
        }
        
        /// <summary>
        /// 查询对应岗位是否需要审核
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="Manager"></param>
        /// <param name="Role"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public int Rows(string Iouid, string Manager, string Role, string State)
        {
            // -1 marks a failed query, since a successful count(*) is never negative.
            int Rw = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts the rows for one waybill, checker, type and decision; a result above 0
                // shows that this checker has a row in the given state.
                cmd.CommandText = "select count(*) from [cg_check] where iouid=@iouid AND checker=@checker AND checkdecided=@state  AND type=@type ";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@checker", Manager);
                cmd.Parameters.AddWithValue("@type", Role);
                cmd.Parameters.AddWithValue("@state", State);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    // count(*) always returns one row, so ExecuteScalar yields a number whenever
                    // the query runs, and Convert.ToInt32 turns it into an int.
                    Rw = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("CGCheckDAO.cs Rows",ex.Message);
                }
            }
            return Rw;
        }

        /// <summary>
        /// 查询对应岗位是否需要审核
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="Type"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public int Rows2(string Iouid, string Type, string State)
        {
            int Rw = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same count as Rows but without the checker condition, so it covers every checker
                // of the given type; for example, it returns 0 once no row of that type still
                // holds the given state.
                cmd.CommandText = "select count(*) from [cg_check] where iouid=@iouid AND checkdecided=@state AND type=@type ";
                cmd.Parameters.AddWithValue("@iouid", Iouid);
                cmd.Parameters.AddWithValue("@type", Type);
                cmd.Parameters.AddWithValue("@state", State);
                try
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    Rw = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    // On error Rw stays -1, so callers comparing the result with 0 should treat -1
                    // separately.
                    exlog.InsException("CGCheckDAO.cs Rows2", ex.Message);
                }
            }
            return Rw;
        }
    }
}
