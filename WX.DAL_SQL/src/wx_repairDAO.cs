/*
 * Reads and writes rows of the wx_repair table in SQL Server, covering a repair request from
 * filing through assignment, state changes, rating and deletion, plus filtered lists, paging and
 * counts for reports. Every method builds its own SqlConnection from the value Decryplssting
 * returns for the configured "lsstring" entry, runs one parameterized command, and disposes the
 * connection when its using block ends. Write methods return the shared trinfo field with rowsnum
 * set, list methods return the shared dsinfo field with ds filled, and count methods return a
 * plain int. Failures do not propagate: each is logged through exlog.insexception and reported as
 * fixed strException text, or as 0 for counts. The rating and overdue methods see only rows whose
 * repairstate is '完成' and whose repairdateend is before a cutoff, which updateRepair_state
 * produces when given that literal because it also stamps repairdateend.
 */
using GARTATRO.Model;
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace WX.DAL_SQL
{
    //维修
    public class wx_repairDAO
    {
        /// <summary>
        /// Used only for its cu() result, which is passed as the format provider when insTouble
        /// formats reportdate and when the count methods convert ExecuteScalar output.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Result holder for the write methods: each one replaces it with a new transitinfo at
        /// entry and returns that same object, so after the next write call on this instance the
        /// field no longer refers to an object handed out earlier.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for the list methods, replaced with a new datasetinfo at the start of each
        /// of them and returned, in the same way as trinfo.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Every catch block passes a short source tag and the exception message to insexception
        /// before returning.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Its Decryplssting is applied to the raw "lsstring" connection string at the start of
        /// every method, and the SqlConnection is built from what it returns.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        //插入报修
        public GARTATRO.Model.transitinfo insTouble(string strTrouble, string strStaffid, string strStaff, string strDepartment, string strFolder, string strAttachment)
        {
            // Reset at entry so rowsnum and strException from an earlier call on this instance
            // cannot carry over into this result.
            trinfo = new transitinfo();
            // The connection is disposed when the using block ends on every path, including the
            // early return inside catch.
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                // Only these eight columns are written; any other column of the new row, such as
                // repairdateend, evaluate, managerid or repairmanid, is left to whatever the table
                // supplies for an insert that omits it.
                OleCmd.CommandText = "INSERT INTO wx_repair (trouble,staffid,staff,department,reportdate,repairstate,folder,attachment) VALUES (@trouble,@staffid,@staff,@department,@reportdate,@repairstate,@folder,@attachment)";
                // SqlClient binds parameters by name, so adding them in an order different from
                // the column list is harmless.
                OleCmd.Parameters.AddWithValue("@trouble", strTrouble);
                OleCmd.Parameters.AddWithValue("@attachment", strAttachment);
                OleCmd.Parameters.AddWithValue("@staffid", strStaffid);
                OleCmd.Parameters.AddWithValue("@staff", strStaff);
                OleCmd.Parameters.AddWithValue("@folder", strFolder);
                OleCmd.Parameters.AddWithValue("@department", strDepartment);
                // reportdate is sent as text in the pattern yyyy-M-d H:mm:ss: four-digit year,
                // unpadded month, day and hour, and a 24-hour clock. It is formatted with mg.cu()
                // as the provider, while the date-range searches below compare this column with
                // DateTime parameters.
                OleCmd.Parameters.AddWithValue("@reportdate", DateTime.Now.ToString("yyyy-M-d H:mm:ss", mg.cu()));
                // Every new request starts in state '已申请'. Because that differs from '完成', the new
                // row at once appears in selectRepair(staffid) and selectRepair_Top1, and it
                // counts in the queue of selectconn_id.
                OleCmd.Parameters.AddWithValue("@repairstate", "已申请");
                try
                {
                    // A freshly built SqlConnection is Closed, so this check opens it here;
                    // ExecuteNonQuery needs an open connection, unlike SqlDataAdapter.Fill.
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    // rowsnum is the number of rows the INSERT reports, normally 1 on success.
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The caller sees only the fixed strException text, and rowsnum keeps the
                    // value the new transitinfo started with; the exception message goes only to
                    // the log.
                    exlog.insexception("wx_repairDAO.cs insTouble", ex.Message);
                    trinfo.strException = "添加报修异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //修改报修评价
        public GARTATRO.Model.transitinfo updateRepair(string strId, string strEvaluate)
        {
            // Rates a single request by id, overwriting any earlier evaluate value without looking
            // at repairstate.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                // No row with this id means rowsnum comes back 0 and no exception is raised, so
                // callers must check rowsnum to notice a missing request.
                OleCmd.CommandText = "UPDATE wx_repair SET evaluate=@evaluate where id=@id";
                OleCmd.Parameters.AddWithValue("@evaluate", strEvaluate);
                OleCmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs updateRepair", ex.Message);
                    trinfo.strException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //修改报修指定字段odlfield_c值,主要是修改oldfield原忆写过字段的值
        public GARTATRO.Model.transitinfo updateRepair_field(string strId, string newfield, string oldfield_c)
        {
            // Writes one value into a column chosen at run time by name. The value is a parameter,
            // but the column name is spliced into the SQL text because identifiers cannot be
            // passed as parameters.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                // Bracketing the name and doubling any ] keeps it one quoted identifier: a
                // newfield of ab]c becomes [ab]]c]. A null newfield turns into an empty name
                // instead of throwing in C#; a name that matches no column fails in SQL and ends
                // up in the catch.
                OleCmd.CommandText = "UPDATE wx_repair SET [" + (newfield ?? "").Replace("]", "]]") + "]=@oldfield_c where id=@id";
                // Despite its name, oldfield_c is the value stored into the chosen column of the
                // row whose id is strId.
                OleCmd.Parameters.AddWithValue("@oldfield_c", oldfield_c);
                OleCmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs updateRepair_field", ex.Message);
                    // The log tag identifies this method, but strException carries the same text
                    // as the rating overloads.
                    trinfo.strException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //修改报修评价
        public GARTATRO.Model.transitinfo updateRepair(string strStaffid, int nDays, string strEvaluate)
        {
            // Rates one reporter's finished, still unrated requests whose repairdateend is older
            // than nDays, writing strEvaluate into each of them.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                // Here "unrated" means evaluate is null or an empty string; a row that holds any
                // other text is left alone, even when that text is not one of the ratings the
                // overdue queries look for.
                OleCmd.CommandText = "UPDATE wx_repair SET evaluate=@evaluate  where (evaluate  is null OR evaluate='') AND repairstate='完成' AND repairdateend<@repairdateend  AND [staffid]=@staffid";
                OleCmd.Parameters.AddWithValue("@evaluate", strEvaluate);
                OleCmd.Parameters.AddWithValue("@staffid", strStaffid);
                // The cutoff is the current time minus nDays. With nDays = 7, a job finished eight
                // days ago is rated and one finished six days ago is not. With nDays = 0 the
                // cutoff is this moment, and a negative nDays moves it into the future, so even
                // jobs finished moments ago qualify.
                OleCmd.Parameters.AddWithValue("@repairdateend", DateTime.Now.AddDays(nDays * -1));
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    // rowsnum can be any count from 0 upward, one for each request that received
                    // the automatic rating.
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs updateRepair", ex.Message);
                    trinfo.strException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //修改报修评价
        public GARTATRO.Model.transitinfo updateRepair(int nDays, string strEvaluate)
        {
            // Same rule as the per-reporter overload, but over every reporter at once, so one call
            // may rate many rows across all staff.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                OleCmd.CommandText = "UPDATE wx_repair SET evaluate=@evaluate  where (evaluate  is null OR evaluate='') AND repairstate='完成' AND repairdateend<@repairdateend";
                OleCmd.Parameters.AddWithValue("@evaluate", strEvaluate);
                // DateTime.Now is the local clock of the machine running this code, not the
                // database server's, so the cutoff follows that machine's time zone and clock.
                OleCmd.Parameters.AddWithValue("@repairdateend", DateTime.Now.AddDays(nDays * -1));
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs updateRepair", ex.Message);
                    trinfo.strException = "评价异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //更改报修状态
        public GARTATRO.Model.transitinfo updateRepair_state(string strId, string strState)
        {
            // Sets any new state and stamps repairdateend with the current time whatever the state
            // is. The rating and overdue methods measure age from this stamp, so the latest state
            // change starts their clock, not the first completion.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                OleCmd.CommandText = "UPDATE wx_repair SET repairstate=@repairstate,repairdateend=@repairdateend where id=@id";
                // strState is stored exactly as given. Only the exact literal '完成' makes a row
                // count as finished for the other queries here; any other text keeps it in the
                // unfinished lists and in the selectconn_id queue.
                OleCmd.Parameters.AddWithValue("@repairstate", strState);
                OleCmd.Parameters.AddWithValue("@id", strId);
                // Passed as a DateTime, unlike reportdate in insTouble, which is written as
                // formatted text.
                OleCmd.Parameters.AddWithValue("@repairdateend", DateTime.Now);
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    // When no row has this id, rowsnum is 0 and nothing is changed.
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs updateRepair_state", ex.Message);
                    trinfo.strException = "更新报修状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        //更改业务办理人
        public GARTATRO.Model.transitinfo updateRepair_manage(string strId, string strRepairmanagerid, string strRepairmanagername)
        {
            // Replaces the handling manager's id and name together. The pair is written as given,
            // and nothing here checks that the two belong to the same person.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                OleCmd.CommandText = "UPDATE wx_repair SET managerid=@managerid,managername=@managername where id=@id";
                OleCmd.Parameters.AddWithValue("@managerid", strRepairmanagerid);
                OleCmd.Parameters.AddWithValue("@managername", strRepairmanagername);
                OleCmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs updateRepair_manage", ex.Message);
                    trinfo.strException = "修改业务办理人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //更改维修人
        public GARTATRO.Model.transitinfo updateRepairman(string strId, string strRepairmanid, string strRepairman)
        {
            // Assigns the repair person. The repairmanid set here is the key that
            // selectRepair_repairman, selectRepairList, rowscount and the repairmanid filters of
            // the search methods match on.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                OleCmd.CommandText = "UPDATE wx_repair SET repairmanid=@repairmanid,repairman=@repairman where id=@id";
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                OleCmd.Parameters.AddWithValue("@repairman", strRepairman);
                OleCmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs updateRepairman", ex.Message);
                    trinfo.strException = "修改维修人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //删除报修
        public transitinfo delid(string strid)
        {
            // Removes the row for good, by id. rowsnum is 0 when no such row exists, and no
            // exception signals that case.
            trinfo = new transitinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandType = CommandType.Text;
                // DELETE without FROM is valid T-SQL and removes the row whose id matches.
                OleCmd.CommandText = "DELETE wx_repair where id=@id";
                OleCmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    trinfo.rowsnum = OleCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs delid", ex.Message);
                    trinfo.strException = "删除报修异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //根据报修人查询未完成的报修
        public GARTATRO.Model.datasetinfo selectRepair(string strStaffid)
        {
            // Lists one reporter's open requests, newest first by id.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                // repairstate!='完成' is not true for a NULL repairstate, so a row with no state at
                // all is left out along with the finished ones.
                OleCmd.CommandText = "select * from [wx_repair] where staffid=@staffid AND repairstate!='完成' Order by id desc";
                OleCmd.Parameters.AddWithValue("@staffid", strStaffid);
                // No Open call is needed here: SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again afterwards.
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    // On success, ds holds one table, which is empty when nothing matches. On
                    // failure, ds keeps whatever a new datasetinfo starts with and only
                    // strException is set.
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, so the stack trace and any inner exception are
                    // not recorded.
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //根据报修人查询未完成的报修(最前面1条)
        public GARTATRO.Model.datasetinfo selectRepair_Top1(string strStaffid)
        {
            // Returns this reporter's open request with the lowest id, that is the oldest, because
            // this ORDER BY is ascending, the reverse of selectRepair(staffid).
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select TOP 1 * from [wx_repair] where staffid=@staffid AND repairstate !='完成' Order by id ";
                OleCmd.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair_Top1", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //根据状态查询报修
        public GARTATRO.Model.datasetinfo selectRepair_state(string strState)
        {
            // Exact match on the state text, oldest first. Passing '已申请', for example, lists rows
            // still in the state insTouble gave them, unless updateRepair_state later wrote that
            // same text back.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] where repairstate=@repairstate Order by id ";
                OleCmd.Parameters.AddWithValue("@repairstate", strState);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair_state", ex.Message);
                    dsinfo.strException = "按状态查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //查询超期未评价的报修单子
        public GARTATRO.Model.datasetinfo selectRepair_notevaluate(int nDays)
        {
            // Finds finished requests past the nDays cutoff whose rating is missing or is not one
            // of the three listed literals.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                // Rows never rated (null) are returned, as are empty or any other text; this
                // differs from the update overloads, which test null or empty.
                OleCmd.CommandText = "select * from [wx_repair] where (evaluate is null OR (evaluate !='好评' AND  evaluate !='中评' AND evaluate !='差评')) AND repairstate='完成' AND repairdateend<@repairdateend Order by id";
                // With nDays = 3, a request finished three days and one hour ago is returned; one
                // finished two days ago is not.
                OleCmd.Parameters.AddWithValue("@repairdateend", DateTime.Now.AddDays(nDays * -1));
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair_notevaluate", ex.Message);
                    dsinfo.strException = "查询超期未评价的记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //根据id查询报修
        public GARTATRO.Model.datasetinfo selectRepair_id(string strId)
        {
            // Returns the row for one id in a single table, which is empty when the id does not
            // exist.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] where id=@id ";
                OleCmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair_id", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //报修id前面的条数
        public int selectconn_id(string strId)
        {
            // Queue position: counts the unfinished requests of all reporters whose id is lower
            // than strId. With open ids 3, 5 and 9, passing 9 yields 2, meaning two requests are
            // ahead.
            int conns = 0;
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                // The strict < leaves the request itself out of the count, and staffid is not
                // used, so the count covers the whole queue rather than one reporter's requests.
                OleCmd.CommandText = "select count(*) from wx_repair where id<@id AND repairstate !='完成' ";
                OleCmd.CommandType = CommandType.Text;
                OleCmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    // count(*) comes back through ExecuteScalar as a boxed number, which
                    // Convert.ToInt32 turns into the result.
                    conns = Convert.ToInt32(OleCmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectconn_id", ex.Message);
                    // A failure returns 0, the same value as an empty queue, so the value alone
                    // cannot tell the two apart.
                    return 0;
                }
            }
            return conns;
        }

        //根据维修人查询报修
        public GARTATRO.Model.datasetinfo selectRepair_repairman(string strRepairmanid, string strState)
        {
            // Lists one repair person's requests that are in one given state, oldest first.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] where repairmanid=@repairmanid AND repairstate=@repairstate Order by id ";
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                OleCmd.Parameters.AddWithValue("@repairstate", strState);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair_repairman", ex.Message);
                    dsinfo.strException = "按维修人员查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //查询超期未评价的报修单子
        public GARTATRO.Model.datasetinfo selectRepair_notevaluate(string strStaffid, int nDays)
        {
            // Per-reporter form of selectRepair_notevaluate(int): same rating and cutoff rule,
            // limited to one staffid.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] where (evaluate is null OR (evaluate !='好评' AND  evaluate !='中评' AND evaluate !='差评')) AND repairstate='完成' AND repairdateend<@repairdateend  AND [staffid]=@staffid Order by id";
                OleCmd.Parameters.AddWithValue("@repairdateend", DateTime.Now.AddDays(nDays * -1));
                OleCmd.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair_notevaluate", ex.Message);
                    dsinfo.strException = "查询超期未评价的记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //查询维修汇总表
        public GARTATRO.Model.datasetinfo selectRepair()
        {
            // Returns the whole table with no filter. Without an ORDER BY, the row order is
            // whatever SQL Server returns.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair]";
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        //按照报修人查询
        public GARTATRO.Model.datasetinfo selectRepair(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid)
        {
            // All filters must hold together: staff, exact state, exact repairmanid and exact
            // department. An empty department or repairmanid matches only rows whose column is the
            // empty string, not every row.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                // The staff condition accepts either an exact staffid or a name that contains the
                // text. With strstaff = 12, a row whose staffid is 12 matches, and so does any row
                // whose staff name contains 12.
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [repairmanid]=@repairmanid AND [department]=@department Order by id";

                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                // The text is wrapped in % for a containment search. Any % or _ inside strstaff
                // also act as LIKE wildcards, and an empty strstaff gives the pattern %%, which
                // matches every non-null staff name.
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                OleCmd.Parameters.AddWithValue("@department", strDepartment);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按照报修人和报修部门和报修状态查询
        public GARTATRO.Model.datasetinfo selectRepairD(string strDepartment, string strstaff, string strRepairstate)
        {
            // Same search as the four-filter selectRepair without the repairmanid condition, so
            // requests not yet assigned to anyone are included.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [department]=@department Order by id";

                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                OleCmd.Parameters.AddWithValue("@department", strDepartment);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        //按照报修人和报修状态和维修人查询
        public GARTATRO.Model.datasetinfo selectRepairR(string strstaff, string strRepairstate, string strRepairmanid)
        {
            // Variant without the department condition: staff, state and repair person.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [repairmanid]=@repairmanid Order by id";

                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按照报修人和报修状态查询
        public GARTATRO.Model.datasetinfo selectRepair(string strstaff, string strRepairstate)
        {
            // Narrowest of these searches: staff and state only, in any department and for any
            // repair person.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate Order by id";

                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //按照报修人和状态和报修部门和时间查询
        public GARTATRO.Model.datasetinfo selectRepairA(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Adds a reportdate range to the four-filter search. The range includes its start and
            // excludes its end, so passing midnight of the first day and midnight of the day after
            // the last covers whole days, and back-to-back ranges never count a row twice.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate  AND [repairmanid]=@repairmanid  AND [department]=@department  AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                OleCmd.Parameters.AddWithValue("@department", strDepartment);
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按照报修人和部门状态和时间查询
        public GARTATRO.Model.datasetinfo selectRepairAD(string strDepartment, string strstaff, string strRepairstate, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Department, staff and state within a reportdate range, ignoring repairmanid.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [department]=@department AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";
                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                OleCmd.Parameters.AddWithValue("@department", strDepartment);
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        //按照报修人和状态和维修人和时间查询
        public GARTATRO.Model.datasetinfo selectRepairAR(string strstaff, string strRepairstate, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Staff, state and repair person within a reportdate range, ignoring department.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate  AND [repairmanid]=@repairmanid AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";


                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按照报修人和状态和时间查询
        public GARTATRO.Model.datasetinfo selectRepairA(string strstaff, string strRepairstate, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Overload of selectRepairA without department and repair person: staff and state
            // within a reportdate range.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairstate]=@repairstate AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";


                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairstate", strRepairstate);
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //查询报修明细
        public GARTATRO.Model.datasetinfo selectRepair(string strstaff, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Staff and repair person within a reportdate range, in any state.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [repairmanid]=@repairmanid AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";


                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //按照报修人和时间查询
        public GARTATRO.Model.datasetinfo selectRepair(string strstaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Staff within a reportdate range only, in any state.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from [wx_repair] WHERE ([staffid]=@staffid OR [staff] LIKE @staff) AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd Order by id";


                OleCmd.Parameters.AddWithValue("@staffid", strstaff);
                OleCmd.Parameters.AddWithValue("@staff", "%" + strstaff + "%");
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询报修记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //维修人员详细
        public int StaffConn(string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Counts the finished requests one reporter filed within the range. Its WHERE clause
            // is the same as the paging query in selectRepair(int, int, ...), so the result is
            // that query's total row count, which callers can use to work out the number of pages.
            int conns = 0;
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                // strStaff is matched against staffid here, never against the staff name.
                OleCmd.CommandText = "select count(*) from wx_repair where repairstate='完成' AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [staffid]=@staffid";
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                OleCmd.Parameters.AddWithValue("@staffid", strStaff);
                OleCmd.CommandType = CommandType.Text;
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    conns = Convert.ToInt32(OleCmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectconn", ex.Message);
                    // Returns 0 on failure, which looks the same as a reporter with no finished
                    // requests.
                    return 0;
                }
            }
            return conns;
        }

        //维修人员详细(2.0版本)
        public GARTATRO.Model.datasetinfo selectRepair(int nStar, int Record_Per_Page, string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Returns one page of a reporter's finished requests within a reportdate range, newest
            // id first.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                // Paging by exclusion: the subquery takes the nStar highest ids under the same
                // filter, and the outer query returns the next Record_Per_Page rows. With nStar =
                // 20 and Record_Per_Page = 10, rows 21 to 30 in descending id order come back.
                // nStar = 0 gives the first page, since TOP 0 excludes nothing. Both counts are
                // ints written into the text with ToString; the filter values stay parameters.
                OleCmd.CommandText = "select TOP " + Record_Per_Page.ToString() + " * from wx_repair where repairstate='完成' AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [staffid]=@staffid AND ( [id] not in (select TOP " + nStar.ToString() + " [id] from wx_repair where repairstate='完成' AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [staffid]=@staffid Order by [id] desc)) order by [id] desc";
                // Each parameter is used in both the subquery and the outer query but is bound
                // only once.
                OleCmd.Parameters.AddWithValue("@staffid", strStaff);
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepair", ex.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //维修人员详细
        public GARTATRO.Model.datasetinfo selectRepairList(string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Lists every request assigned to one repair person with reportdate in the range
            // (start included, end excluded), in any state, oldest first.
            dsinfo = new datasetinfo();
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                OleCmd.CommandText = "select * from wx_repair where [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND [repairmanid]=@repairmanid order by [id] ";
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairmanid);
                SqlDataAdapter OleAdapter = new SqlDataAdapter();
                OleAdapter.SelectCommand = OleCmd;
                DataSet dsTemp = new DataSet();
                try
                {
                    OleAdapter.Fill(dsTemp);
                    dsinfo.ds = dsTemp;
                }
                catch (Exception ex)
                {
                    exlog.insexception("wx_repairDAO.cs selectRepairList", ex.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        //统计单子数
        public int rowscount(string strEvaluate, string strRepairman, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Counts requests in the range whose repairmanid equals strRepairman and whose
            // evaluate exactly equals strEvaluate. Calling it once for each rating literal gives a
            // per-person breakdown.
            int rows = 0;
            using (SqlConnection OleConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand OleCmd = OleConn.CreateCommand();
                // A NULL evaluate never equals the parameter, so requests with no rating are not
                // counted; passing an empty string counts only rows that hold ''.
                OleCmd.CommandText = "select count(*) from wx_repair where evaluate =@evaluate AND [reportdate]>=@dtDateStar AND [reportdate]<@dtDateEnd AND  repairmanid =@repairmanid";
                OleCmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                OleCmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd);
                OleCmd.Parameters.AddWithValue("@evaluate", strEvaluate);
                OleCmd.Parameters.AddWithValue("@repairmanid", strRepairman);
                OleCmd.CommandType = CommandType.Text;
                try
                {
                    if (OleConn.State == ConnectionState.Closed)
                    {
                        OleConn.Open();
                    }
                    rows = Convert.ToInt32(OleCmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    // Failure is logged and 0 is returned, which looks the same as a real zero
                    // count.
                    exlog.insexception("ls_publicclass.cs rowscount", ex.Message);
                    return 0;
                }
                // The return sits inside the using block; the connection is still disposed as
                // control leaves it.
                return rows;
            }
        }
    }
}
