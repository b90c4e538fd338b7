/*
 * Stores and reads repair reports in the wx_repair table of SQL Server. One method inserts a
 * report, several update its evaluation, pictures, state, handler or repairman, one deletes a row,
 * and the rest select rows or count them by staff, state, repairman, department and a reportdate
 * range. Every method creates its own connection from the decrypted connection string, runs one
 * command and catches any exception, logging it through exlog and returning a TransitInfo, a
 * DataSetInfo or an int. The code itself sets "已申请" on insert and "已评价" on a manual evaluation,
 * and its queries look for "完成" and "已评价"; any other state text comes from callers through
 * UpdateRepairState.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace WX.DAL_SQL
{
    /// <summary>
    /// sql数据库
    /// </summary>
    public class WxRepairDAO
    {
        /// <summary>
        /// The fields are shared by every method; trinfo and dsinfo are replaced at the start of
        /// each call, so one instance must not serve concurrent calls.
        /// </summary>
        readonly Mg mg = new Mg();
        /// <summary>
        /// Each call assigns a new TransitInfo here before filling it, so a result already handed
        /// back to one caller is not changed by a later call on the same instance. Only calls that
        /// overlap in time can clash over this field.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Works like trinfo but for the query methods. A DataSetInfo that has already been
        /// returned keeps its own Ds and StrException, because the next query builds a new object
        /// rather than clearing this one.
        /// </summary>
        private  DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Every catch block in the class sends a method label and e.Message here. Only the message
        /// is passed, so the stack trace and the inner exception are not part of the log entry.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// DecryptLsString is called at the start of every method, once per call, rather than
        /// cached in a field.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        #region INSERT表


        /// <summary>
        /// 添加报修
        /// </summary>
        public TransitInfo InsTouble(string strTrouble, string strStaffid, string strStaff,string strDepartment, string strFolder, string strAttachment)
        {
            // Replacing trinfo first means this call returns only what it sets itself: RowId on
            // success, or StrException on failure. Nothing left over from an earlier call can
            // appear in the result.
            trinfo = new TransitInfo();
            // The connection string is decrypted on every call and the connection is disposed at
            // the end of the using block, including on the early return from the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // CreateCommand binds the command to conn, so no Connection assignment is needed
                // before it runs. The command is only valid while the using block keeps the
                // connection alive.
                SqlCommand comm = conn.CreateCommand();
                // Text is already the default CommandType. The SQL below is a batch of two
                // statements sent in one round trip, so the SELECT runs in the same scope as the
                // INSERT.
                comm.CommandType = CommandType.Text;
                // SCOPE_IDENTITY in the same batch returns the id created by this INSERT only, not
                // ids made by triggers or other sessions, and it becomes RowId. Every new report
                // starts in state "已申请".
                comm.CommandText = "INSERT INTO wx_repair (trouble,staffid,staff,department,reportdate,repairstate,folder,attachment) VALUES (@trouble,@staffid,@staff,@department,@reportdate,@repairstate,@folder,@attachment); SELECT SCOPE_IDENTITY()";
                // AddWithValue infers the SQL type from the .NET value, so each string goes as an
                // nvarchar parameter. A null argument gives a parameter whose Value is null, which
                // SqlClient treats as not supplied. The insert then fails and ends in the catch
                // rather than storing NULL.
                comm.Parameters.AddWithValue("@trouble", strTrouble);                
                // Parameters are bound by name, so the order of these Add calls does not have to
                // follow the column order in the INSERT text.
                comm.Parameters.AddWithValue("@attachment", strAttachment);                
                comm.Parameters.AddWithValue("@staffid", strStaffid);
                comm.Parameters.AddWithValue("@staff", strStaff);
                comm.Parameters.AddWithValue("@folder", strFolder);
                comm.Parameters.AddWithValue("@department", strDepartment);
                // The report date is sent as text formatted with the culture from mg.Cu(), so the
                // column's conversion from this pattern decides what date is stored; the
                // date-range queries compare reportdate against DateTime parameters.
                comm.Parameters.AddWithValue("@reportdate", DateTime.Now.ToString("yyyy-M-d H:mm:ss", mg.Cu()));
                comm.Parameters.AddWithValue("@repairstate", "已申请");
                try
                {
                    // The connection was created closed just above, so this check always opens it
                    // on this path. The same guard appears in every method that executes directly
                    // rather than through an adapter.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The INSERT produces no result set, so ExecuteScalar reads the single value
                    // of the SELECT. SCOPE_IDENTITY is numeric, so the value comes back as a
                    // decimal whose ToString is plain digits: an identity of 57 yields "57". If
                    // the SELECT gives NULL, ExecuteScalar returns DBNull.Value, whose ToString is
                    // empty, and the check below turns that into no RowId.
                    Object newId = comm.ExecuteScalar();
                    // RowId stays unset when the scalar is null or blank, so callers must check
                    // RowId as well as StrException to know the insert gave an id.
                    if (newId != null && !string.IsNullOrWhiteSpace(newId.ToString()))
                    {
                        // RowId is stored as text, so callers that need a number must parse it
                        // themselves.
                        trinfo.RowId = newId.ToString();
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are not rethrown: the message is logged and the caller gets a
                    // TransitInfo carrying StrException, so callers have to check that field.
                    exlog.InsException("WxRepairDAO.cs insTouble", e.Message);
                    trinfo.StrException = "添加报修异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region UPDATE表
        /// <summary>
        /// 评价
        /// </summary>
        /// <param name="strId">ID</param>
        /// <param name="strEvaluate">评价内容</param>
        public TransitInfo UpdateRepair(string strId, string strEvaluate)
        {
            // As in InsTouble, a fresh result object means the caller sees only SuccessRows or
            // StrException from this call.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // A manual evaluation also moves the state to "已评价", which takes the report out of
                // SelectRepair(strStaffid) and counts it in StaffConn.
                comm.CommandText = "UPDATE wx_repair SET evaluate=@evaluate,repairstate=@repairstate where id=@id";
                // The text is written as given, even when it is empty. The row still moves to
                // "已评价", and because both automatic overloads require repairstate='完成', they never
                // touch a row evaluated here, even one with an empty evaluation.
                comm.Parameters.AddWithValue("@evaluate", strEvaluate);
                comm.Parameters.AddWithValue("@repairstate", "已评价");
                comm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 0 when no row has this id; no exception is raised for that.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // All three UpdateRepair overloads log under this same label, so the log alone
                    // does not show which overload failed.
                    exlog.InsException("WxRepairDAO.cs updateRepair", e.Message);
                    trinfo.StrException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="strId">ID</param>
        /// <param name="newfield">字段名</param>
        /// <param name="oldfield_c">字段值</param>
        public TransitInfo UpdateRepairField(string strId, string newfield,string oldfield_c)
        {
            // This method can rewrite any column of one row by name, with the value in oldfield_c.
            // Unlike UpdateRepairState, it does not stamp repairdateend when the column it changes
            // is repairstate.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // The column name cannot be a parameter, so it is bracket-quoted and any "]"
                // doubled so the name stays one identifier. A null name becomes "[]", which SQL
                // Server rejects, and the catch then records the error. The new value stays a
                // parameter.
                comm.CommandText = "UPDATE wx_repair SET [" + (newfield ?? string.Empty).Replace("]", "]]") + "]=@oldfield_c where id=@id";
                // oldfield_c is the value written into the named column. It goes as an nvarchar
                // parameter, so the server converts it to that column's type, and a value that
                // cannot convert raises an error that ends in the catch.
                comm.Parameters.AddWithValue("@oldfield_c", oldfield_c);
                comm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 0 when strId matches no row, and at most the rows with that
                    // id are changed.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs updateRepair_field", e.Message);
                    trinfo.StrException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 根据职工编号评价
        /// </summary>
        /// <param name="strStaffid">职工编号</param>
        /// <param name="nDays">天数</param>
        /// <param name="strEvaluate">评价内容</param>
        public TransitInfo UpdateRepair(string strStaffid, int nDays, string strEvaluate)
        {
            // This overload is the per-staff version of the automatic evaluation. It fills in the
            // evaluation text only and leaves repairstate alone, so SelectRepair(strStaffid) still
            // lists these rows afterwards.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // Only completed jobs with no evaluation whose end time is more than nDays ago are
                // filled in, and only for this staff member. Example: nDays=7 at noon on the 10th
                // covers jobs ended before noon on the 3rd. The state is left as "完成", so these
                // rows still count as finished rather than "已评价".
                comm.CommandText = "UPDATE wx_repair SET evaluate=@evaluate  where (evaluate  is null OR evaluate='') AND repairstate='完成' AND repairdateend<@repairdateend  AND [staffid]=@staffid";
                comm.Parameters.AddWithValue("@evaluate", strEvaluate);
                comm.Parameters.AddWithValue("@staffid", strStaffid);
                // nDays is negated so the cutoff lies in the past; a negative nDays would move the
                // cutoff into the future and match every unevaluated finished job.
                comm.Parameters.AddWithValue("@repairdateend", DateTime.Now.AddDays(nDays * -1));
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is the number of rows filled in. A result of 0 means nothing was
                    // due for this staff member, which is not treated as an error.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs updateRepair", e.Message);
                    trinfo.StrException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 系统自动评价
        /// </summary>
        /// <param name="nDays">天数</param>
        /// <param name="strEvaluate">评价内容</param>
        public TransitInfo UpdateRepair(int  nDays, string strEvaluate)
        {
            // This overload runs the same rule as the per-staff one over the whole table. Rows it
            // fills in keep state "完成", so they stay in StaffConn and the paged query but are not
            // moved to "已评价".
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // Same rule as the per-staff overload but across all staff: finished jobs left
                // unrated for nDays get the given evaluation, and the state stays "完成".
                comm.CommandText = "UPDATE wx_repair SET evaluate=@evaluate  where (evaluate  is null OR evaluate='') AND repairstate='完成' AND repairdateend<@repairdateend";
                comm.Parameters.AddWithValue("@evaluate", strEvaluate);     
                // Example: nDays=30 run at 08:00 on the 31st of a month gives a cutoff of 08:00 on
                // the 1st. A job stamped at 07:59 on the 1st gets the evaluation, while one
                // stamped at 08:01 waits. With nDays=0 the cutoff is now, so every finished job
                // without an evaluation is filled.
                comm.Parameters.AddWithValue("@repairdateend", DateTime.Now.AddDays(nDays*-1));
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A second run finds the filled rows no longer empty and skips them, so
                    // repeating the call right away returns 0. Running it again is harmless.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs updateRepair", e.Message);
                    trinfo.StrException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 更新报修图片
        /// </summary>
        public TransitInfo UpdateRepairPic(string strId, string strFolder, string strAttachment)
        {
            // The folder and the attachment are replaced together by one UPDATE.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // Both columns are overwritten, so a caller that changes only one of them must
                // pass the current value of the other to keep it.
                comm.CommandText = "UPDATE wx_repair SET folder=@folder,attachment=@attachment where id=@id";
                comm.Parameters.AddWithValue("@folder", strFolder);
                comm.Parameters.AddWithValue("@id", strId);
                comm.Parameters.AddWithValue("@attachment", strAttachment);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 0 for an unknown id. No row is inserted in that case.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs UpdateRepairPic", e.Message);
                    trinfo.StrException = "修改报修图片异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改报修状态
        /// </summary>
        public TransitInfo UpdateRepairState(string strId, string strState)
        {
            // This is the only method that stamps repairdateend. The automatic evaluation
            // overloads measure their day count from that column, so a report whose state was
            // never changed here has no end time to compare.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // repairdateend is stamped with the current time on every state change, not only
                // on completion, so it holds the time of the latest change; the automatic
                // evaluation measures its day count from this value.
                comm.CommandText = "UPDATE wx_repair SET repairstate=@repairstate,repairdateend=@repairdateend where id=@id";
                // The state text is stored as given, with no check against a list of values. Any
                // value other than "完成" or "已评价" counts as still open for SelectRepairTop1 and
                // SelectConnId.
                comm.Parameters.AddWithValue("@repairstate", strState);                
                comm.Parameters.AddWithValue("@id", strId);
                // The time comes from this process's local clock, the same clock the automatic
                // evaluation uses for its cutoff, so both sides of that comparison share one time
                // base.
                comm.Parameters.AddWithValue("@repairdateend", DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs updateRepair_state", e.Message);
                    trinfo.StrException = "更新报修状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改业务办理人
        /// </summary>
        public TransitInfo UpdateRepairManage(string strId, string strRepairmanagerid, string strRepairmanagername)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // The filters in this class never use managerid or managername, so the two values
                // only come back to callers in the select * results.
                comm.CommandText = "UPDATE wx_repair SET managerid=@managerid,managername=@managername where id=@id";
                comm.Parameters.AddWithValue("@managerid", strRepairmanagerid);
                comm.Parameters.AddWithValue("@managername", strRepairmanagername);
                comm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs updateRepair_manage", e.Message);
                    trinfo.StrException = "修改业务办理人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改维修人
        /// </summary>
        public TransitInfo UpdateRepairMan(string strId,string strRepairmanid,string strRepairman)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // repairmanid is the column that SelectRepairRepairMan, SelectRepairList and
                // RowsCount filter on. Changing it moves the report from one repairman's lists and
                // counts to another's.
                comm.CommandText = "UPDATE wx_repair SET repairmanid=@repairmanid,repairman=@repairman where id=@id";
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                comm.Parameters.AddWithValue("@repairman", strRepairman);
                comm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs updateRepairman", e.Message);
                    trinfo.StrException = "修改维修人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region DELETE表
        /// <summary>
        /// 删除记录
        /// </summary>
        public TransitInfo DelId(string strid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // Deletes at most the one row with this id; SuccessRows reports 0 if it was not
                // found.
                comm.CommandText = "DELETE wx_repair where id=@id";               
                comm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // Only the row is removed, and its folder and attachment values go with it.
                    // SuccessRows is 1 when the row existed.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs delid", e.Message);
                    trinfo.StrException = "删除报修异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        #region  SELECT表  SelectRepair

        /// <summary>
        /// The list holds open reports as well as "完成" reports still waiting for a manual
        /// evaluation. A finished job stays visible to the staff member until UpdateRepair(strId,
        /// strEvaluate) sets "已评价", and the automatic overloads do not hide it because they keep
        /// "完成".
        /// </summary>
        public DataSetInfo SelectRepair(string strStaffid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // No CommandType is set here, so the default Text is used. The same holds in all
                // the query methods below that use an adapter.
                SqlCommand comm = conn.CreateCommand();

                // Lists a staff member's reports that are not yet evaluated, newest first.
                comm.CommandText = "select * from [wx_repair] where staffid=@staffid AND repairstate!='已评价' Order by id desc";
                comm.Parameters.AddWithValue("@staffid", strStaffid);
                // The adapter runs comm, and therefore conn, when Fill is called. If the
                // connection is closed before Fill, the adapter opens it and closes it again
                // afterwards.
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                // Fill puts the rows into one table inside the DataSet. Because the query uses
                // select *, the columns follow the current schema of wx_repair, and callers read
                // them by name.
                DataSet dt = new DataSet();
                try
                {
                    // The adapter opens and closes the connection itself, so no explicit Open is
                    // needed before Fill.
                    da.Fill(dt);
                    // This line is skipped when Fill throws, because the catch returns first. A
                    // failed query therefore leaves Ds null and only StrException set.
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 职工未处理理
        /// </summary>

        public DataSetInfo SelectRepairTop1(string strStaffid)
        {
            // This call is meant to pick the staff member's first unfinished report by id.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();

                // Returns this staff member's oldest report still open (neither "完成" nor "已评价").
                comm.CommandText = "select TOP 1 * from [wx_repair] where staffid=@staffid AND repairstate NOT IN ('完成','已评价') Order by id ";
                comm.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    // Example: reports 5 and 9 in state "已申请" and report 8 in "完成" give row 5. If
                    // no report is open, the table has no rows, so callers must check the row
                    // count before reading the first row.
                    da.Fill(dt);
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair_Top1", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 按状态查询
        /// </summary>
        public DataSetInfo SelectRepairState(string strState)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // The state is matched exactly, oldest id first. A state text that was never
                // stored returns an empty table rather than an error.
                comm.CommandText = "select * from [wx_repair] where repairstate=@repairstate Order by id ";
                comm.Parameters.AddWithValue("@repairstate", strState);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair_state", e.Message);
                    dsinfo.StrException = "按状态查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按ID查询
        /// </summary>
        public DataSetInfo SelectRepairId(string strId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // An id that matches nothing returns a table with no rows, so callers must test
                // Rows.Count before reading row 0.
                comm.CommandText = "select * from [wx_repair] where id=@id ";
                comm.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                    dsinfo.Ds= dt;                  
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair_id", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 统计该ID之前未完成报修的数量
        /// </summary>
        public int SelectConnId(string strId)
        {
            // count stays 0 only on the error path. On success it is replaced by the value of
            // count(*).
            int count = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Counts unfinished reports (neither "完成" nor "已评价") with a smaller id, read as
                // the queue ahead of this report. Errors return 0, so a failure looks the same as an
                // empty queue.
                comm.CommandText = "select count(*) from wx_repair where id<@id AND repairstate NOT IN ('完成','已评价') ";
                comm.CommandType = CommandType.Text;
                comm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) always yields exactly one value, so ExecuteScalar does not return
                    // null here. Example: open reports 3, 5 and 7, report 4 in "完成" and strId "7"
                    // give 2, for ids 3 and 5.
                    count = Convert.ToInt32(comm.ExecuteScalar(), mg.Cu());
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectconn_id", e.Message);
                    return 0;
                }
            }
            return count;
        }


        /// <summary>
        /// 按维修人员查询
        /// </summary>
        public DataSetInfo SelectRepairRepairMan(string strRepairmanid, string strState)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Both filters are exact, so "所有" is not a wildcard here: it matches only a
                // repairman id or a state literally stored as "所有".
                comm.CommandText = "select * from [wx_repair] where repairmanid=@repairmanid AND repairstate=@repairstate Order by id ";
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                comm.Parameters.AddWithValue("@repairstate", strState);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                    dsinfo.Ds = dt;
            }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair_repairman", e.Message);
                    dsinfo.StrException = "按维修人员查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 返回所有记录
        /// </summary>
        public DataSetInfo SelectRepair()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Returns the whole table unfiltered and unordered.
                comm.CommandText = "select * from [wx_repair]";
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    // The whole table is loaded into memory in one DataSet, so the size of the
                    // result grows with every report ever inserted.
                    da.Fill(dt);
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepair(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Every filter is compared for equality here, so "所有" is matched literally, unlike
                // SelectRepairA.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [repairmanid]=@repairmanid AND [department]=@department Order by id";
                // strstaff is used twice, as an exact staffid and as a substring of staff. An
                // empty string gives the pattern "%%", which matches every non-null staff, and any
                // % or _ typed by a user acts as a LIKE wildcard rather than a literal character.
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                comm.Parameters.AddWithValue("@department", strDepartment);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepairD(string strDepartment, string strstaff, string strRepairstate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // This overload applies the same staff, state and department filters as the
                // four-argument SelectRepair without the repairman filter, and each value is
                // compared exactly.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [department]=@department Order by id";
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);              
                comm.Parameters.AddWithValue("@department", strDepartment);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepairR(string strstaff, string strRepairstate, string strRepairmanid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // This overload works like SelectRepairD but filters on repairmanid instead of
                // department. All three values are required, and "所有" is taken literally.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [repairmanid]=@repairmanid Order by id";
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepair(string strstaff, string strRepairstate)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // This overload filters on staff and state only, with no date limit, so its result
                // grows as reports accumulate.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate Order by id";
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                    dsinfo.Ds = dt;
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        
        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepairA(string strDepartment,string strstaff, string strRepairstate, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            string strRepairstate_where = string.Empty;
            // "所有" acts as a wildcard: that filter is then left out of the WHERE clause instead of
            // comparing against the literal string.
            if (strRepairstate != "所有")
            {
                // Example: state "完成", repairman "所有" and department "所有" give a WHERE clause with
                // the staff test, the state clause and the date range only. The test is an exact
                // string comparison, so a value such as "所有 " with a trailing space is used as a
                // real filter.
                strRepairstate_where = " AND [repairstate]=@repairstate " ;
            }
            string strDepartment_where = string.Empty;
            if (strDepartment != "所有")
            {
                strDepartment_where = " AND [department]=@department ";
            }
            string strRepairmanid_where = string.Empty;
            if (strRepairmanid != "所有")
            {
                strRepairmanid_where = " AND [repairmanid]=@repairmanid ";
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Each optional filter is appended only when its argument is not "所有", yet all
                // three parameters are always added; SQL Server ignores parameters the text does
                // not use, so the unused ones do no harm. The staff filter matches either the
                // exact staffid or any staff name containing the text.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) "+ strRepairstate_where + strRepairmanid_where+ strDepartment_where + " AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                comm.Parameters.AddWithValue("@department", strDepartment);
                // The start is included and the end excluded. Passing midnight of one day and
                // midnight of the next day selects that single day's reports.
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    // Ds is set only after a successful Fill; on failure callers get a null Ds
                    // with StrException set.
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepairAD(string strDepartment, string strstaff, string strRepairstate, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // No wildcard handling: all of state, department and both dates must be given.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [department]=@department AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                // Every argument, including an empty staff string, becomes part of the filter.
                // There is no wildcard path in this overload.
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);
                comm.Parameters.AddWithValue("@department", strDepartment);
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepairAR(string strstaff, string strRepairstate,string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            string strRepairmanid_where = string.Empty;
            // "所有" leaves out the repairman filter; state, staff and the date range are always
            // applied.
            if (strRepairmanid != "所有")
            {
                strRepairmanid_where = " AND [repairmanid]=@repairmanid" ;
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // The optional clause is spliced in between the state test and the date range. Its
                // leading " AND" keeps the SQL valid whether the clause is present or absent.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate  " + strRepairmanid_where + " AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询所有
        /// </summary>
        public DataSetInfo SelectRepairA(string strstaff, string strRepairstate, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // This is the four-argument SelectRepairA. Staff, state and the date range are all
                // required, and it has none of the "所有" handling of the six-argument overload.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairstate", strRepairstate);
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }
        /// <summary>
        /// 按时间查询
        /// </summary>
        public DataSetInfo SelectRepair(string strstaff, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Unlike the six-argument SelectRepairA, strRepairmanid is compared exactly here.
                // "所有" therefore matches only a repairman id literally stored as that text.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairmanid]=@repairmanid AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }
        /// <summary>
        /// 按时间查询
        /// </summary>
        public DataSetInfo SelectRepair(string strstaff, DateTime dtDateStar, DateTime dtDateEnd)
        {            
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // The date range is half-open, start included and end excluded; pass the day after
                // the last wanted day as the end.
                comm.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                // As in the other staff queries, the same strstaff feeds both the exact staffid
                // match and the substring pattern.
                comm.Parameters.AddWithValue("@staffid", strstaff);
                comm.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询报修记录异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }
        /// <summary>
        /// 统计满足客服查询时报修的数量
        /// </summary>
        public int StaffConn(string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            int count = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Both "完成" and "已评价" count as finished. Errors are logged and 0 is returned,
                // which also reads as no rows; this count is meant to size the pages of the paged
                // query.
                comm.CommandText = "select count(*) from wx_repair where (repairstate='完成' OR repairstate='已评价') AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [staffid]=@staffid";
                // The dates and staffid here must match what is passed to the paged SelectRepair
                // overload, which repeats this same WHERE clause, for the page totals to agree
                // with the pages.
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                comm.Parameters.AddWithValue("@staffid", strStaff);
                comm.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Example: 45 matching rows at 10 per page need 5 pages, and the last page
                    // holds 5 rows. A count of 0 from a failed query would show as no pages.
                    count = Convert.ToInt32(comm.ExecuteScalar(), mg.Cu());
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectconn", e.Message);
                    return 0;
                }
            }
            return count;
        }

        /// <summary>
        /// 按时间查询
        /// </summary>
        public DataSetInfo SelectRepair(int nStar,int Record_Per_Page, string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Offset paging: the inner TOP nStar ids (newest first) are excluded and the next
                // Record_Per_Page rows are taken, so nStar is the number of rows to skip. Example:
                // nStar=20, Record_Per_Page=10 returns rows 21 to 30 in id-descending order. Both
                // counts are concatenated as integers, so they cannot carry text; the inner and
                // outer filters must stay identical or pages will overlap or skip rows.
                comm.CommandText = "select TOP " + Record_Per_Page.ToString() + " * from wx_repair where (repairstate='完成' OR repairstate='已评价') AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [staffid]=@staffid AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from wx_repair where (repairstate='完成' OR repairstate='已评价') AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [staffid]=@staffid Order by [id] desc)) order by [id] desc";
                // The same three named parameters serve both the inner and the outer query,
                // because one parameter may appear several times in a single command.
                comm.Parameters.AddWithValue("@staffid", strStaff);
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    // With nStar=0, TOP 0 excludes nothing and the first page is returned. When
                    // nStar is at or past the total, the inner set holds every matching id and the
                    // result is an empty table. A negative count makes SQL Server reject TOP,
                    // which ends in the catch.
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepair", e.Message);
                    dsinfo.StrException = "查询明细异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }
        /// <summary>
        /// 按维修人员和时间查询明细
        /// </summary>
        public DataSetInfo SelectRepairList(string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // The date range is half-open on reportdate and limited to one repairman, oldest
                // id first.
                comm.CommandText = "select * from wx_repair where [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [repairmanid]=@repairmanid order by [id] ";
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                comm.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = comm };
                DataSet dt = new DataSet();
                try
                {
                    // This query returns every state within the range, unlike StaffConn and the
                    // paged query, which count only finished reports.
                    da.Fill(dt);
                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs selectRepairList", e.Message);
                    dsinfo.StrException = "查询明细异常。";
                    return dsinfo;
                }
                dsinfo.Ds = dt;
            }
            return dsinfo;
        }

        #region 统计记录数

        /// <summary>
        /// 统计记录数目
        /// </summary>
        public int RowsCount(string strEvaluate,string strRepairman, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // count is read only after ExecuteScalar has assigned it, because the catch returns.
            // That is why the declaration needs no initial value.
            int count;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();                
                // Errors return 0, so a failed count cannot be told apart from no matches.
                comm.CommandText =  "select count(*) from wx_repair WHERE evaluate =@evaluate AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND  repairmanid =@repairmanid" ;
                comm.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                comm.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                // evaluate is matched exactly, so the result is the number of one repairman's
                // reports in the range that carry this exact evaluation text. Rows whose evaluate
                // is NULL never equal the parameter and are not counted.
                comm.Parameters.AddWithValue("@evaluate", strEvaluate);
                comm.Parameters.AddWithValue("@repairmanid", strRepairman);
                comm.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) yields one integer even when no rows match, so a result of 0 here
                    // means that no rows matched.
                    count = Convert.ToInt32(comm.ExecuteScalar(), mg.Cu());

                }
                catch (Exception e)
                {
                    exlog.InsException("WxRepairDAO.cs RowsCount", e.Message);
                    return 0;
                }
            }
            return count;
        }
        #endregion
        #endregion



    }
}
