/*
 * Reads and writes rows of the cg_check table, which holds, for each iouid and type, the checkers,
 * their rank, decision, note and time. Every method builds its own SqlConnection from the
 * configured "lsstring" entry after passing it through Decryplssting, runs one parameterised
 * statement, and disposes the connection before returning. Write methods return a transitinfo with
 * the affected row count, queries return a datasetinfo with a filled DataSet, and the count
 * methods return an int. On an exception the message is logged through exlog and a text is put in
 * strException, or -1 is returned for counts, instead of throwing.
 */
using System;
using System.Linq;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace CG.DAL_SQL
{
    public class cg_checkDAO
    {
        /// <summary>
        /// Used only to supply the format provider from cu() when the count methods convert the
        /// scalar result.
        /// </summary>
        mg mg = new mg();
        /// <summary>
        /// Replaced by a new transitinfo at the start of each write method, so every call returns
        /// its own object even though it is stored in this shared field.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Replaced by a new datasetinfo at the start of each query method, for the same reason as
        /// trinfo.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Every catch block passes the method name and exception message here; the exception
        /// itself is not rethrown.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// Turns the raw "lsstring" connection string from the config file into the one actually
        /// handed to SqlConnection.
        /// </summary>
        private ls_configstring configstringDAO = new ls_configstring();

        //插入办理记录
        public transitinfo insCheck(string strType, string strIouid, string strChecker, string strCheckername,
            string strRolerank, string strCheckdecided, string strChecknote)
        {
            // A fresh result object means rowscount and strException start at their defaults, so a
            // failed call does not carry values from an earlier call.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // checktime is not in the column list, so this statement does not set it; the
                // row's time is left to the table definition until updateCheck fills it.
                cmd.CommandText = "INSERT INTO cg_check (type,iouid,checker,checkername,rank,checkdecided,checknote) VALUES (@type,@iouid,@checker,@checkername,@rank,@checkdecided,@checknote)";
                cmd.Parameters.AddWithValue("@type", strType);
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@checker", strChecker);
                cmd.Parameters.AddWithValue("@checkername", strCheckername);
                cmd.Parameters.AddWithValue("@rank", strRolerank);
                cmd.Parameters.AddWithValue("@checkdecided", strCheckdecided);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                try
                {
                    // The connection was just constructed, so it is closed here and is opened
                    // every time.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowscount is the number of rows ExecuteNonQuery reports, normally 1 for this
                    // single-row insert.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs insCheck", e.Message);
                    // rowscount stays at its default on failure, so callers should check
                    // strException rather than rely on the count alone.
                    trinfo.strException = "插入审核异常。";
                    // Returning inside the using block still disposes the connection.
                    return trinfo;
                }
            }
            return trinfo;
        }

        //插入已审记录
        public transitinfo insChecked(string strType, string strIouid, string strChecker, string strCheckername,
            string strRolerank, string strCheckdecided, string strChecknote)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Same insert as insCheck but with checktime, for a record that is already decided
                // when it is written.
                cmd.CommandText = "INSERT INTO cg_check (type,iouid,checker,checkername,rank,checkdecided,checknote,checktime) VALUES (@type,@iouid,@checker,@checkername,@rank,@checkdecided,@checknote,@checktime)";
                cmd.Parameters.AddWithValue("@type", strType);
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@checker", strChecker);
                cmd.Parameters.AddWithValue("@checkername", strCheckername);
                cmd.Parameters.AddWithValue("@rank", strRolerank);
                cmd.Parameters.AddWithValue("@checkdecided", strCheckdecided);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                // The time comes from the application server's local clock, not from the database.
                cmd.Parameters.AddWithValue("@checktime", System.DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs insCheck", e.Message);
                    trinfo.strException = "插入审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //提交办理结果，
        public transitinfo updateCheck(string strIouid, string strChecker, string strCheckdecided, string strChecknote, string state,string type)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Matching on checkdecided=@state makes the update conditional: only a row that is
                // still in the given state changes. If the row was already decided, or the
                // checker, type or state do not match, rowscount is 0 and strException stays
                // empty, so callers must test the count to know whether anything happened.
                cmd.CommandText = "UPDATE cg_check SET checkdecided=@checkdecided,checknote=@checknote,checktime=@checktime where iouid=@iouid AND checker=@checker AND checkdecided=@state AND type=@type";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@checker", strChecker);
                cmd.Parameters.AddWithValue("@checkdecided", strCheckdecided);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                cmd.Parameters.AddWithValue("@state", state);
                // As in insChecked, the decision time is the application's local DateTime.Now.
                cmd.Parameters.AddWithValue("@checktime", System.DateTime.Now);
                cmd.Parameters.AddWithValue("@type", type);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs updateCheck", e.Message);
                    trinfo.strException = "提交审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //撤回办理，删除当前办理列表
        public transitinfo delCheck(string strIouid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes every row for the iouid regardless of type, rank or decision.
                cmd.CommandText = "DELETE cg_check where iouid=@iouid";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The affected count is stored in rowsnum here, not in rowscount as in the
                    // insert and update methods, so callers of the delete methods must read that
                    // field.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs delCheck", e.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //删除合同签约，拒绝合同签约进入的办理
        public transitinfo delCheck_notcheck(string strIouid,string type)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only rows of this type still holding the literal '待审核' are deleted; rows with
                // any other decision for the same iouid are kept.
                cmd.CommandText = "DELETE cg_check where iouid=@iouid AND checkdecided='待审核' AND type=@type";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@type", type);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is 0 when no pending row of that type exists; this is not reported
                    // as an error.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs delCheck_notcheck", e.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //修改后删除审核人信息
        public transitinfo delCheck_notcheck(string strIouid, int nRank, string type)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Deletes the undecided rows (decision '待审核' or empty) ranked above nRank for this
                // iouid and type. Example: with nRank 2 and rows of rank 1 to 4 where rank 3 is
                // '待审核' and rank 4 is empty, both 3 and 4 are removed, while rank 2 and any
                // decided row above it stay.
                cmd.CommandText = "DELETE cg_check where type=@type AND  iouid=@iouid AND ( checkdecided='待审核' OR checkdecided='') AND rank>@rank";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                // rank is compared numerically against an int parameter, so nRank must be in the
                // same scale as the stored rank values.
                cmd.Parameters.AddWithValue("@rank", nRank);
                cmd.Parameters.AddWithValue("@type", type);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs delCheck_notcheck", e.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //按申请号查询审核走过的路径--签约流程使用
        public datasetinfo selectCheck_iouid(string strIouid,string strRole)
        {
            // The caller's strRole value is bound to @type below, so it filters on the type
            // column.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Ordering by rank returns the rows in checker-rank order for this iouid and type.
                cmd.CommandText = "select * from [cg_check] where iouid=@iouid AND type=@type ORDER BY rank";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@type", strRole);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed in the query methods.
                    da.Fill(ds);
                    // ds is only assigned on success; after a failure dsinfo.ds keeps its default
                    // and strException is set.
                    dsinfo.ds = ds;
                }

                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs selectCheck_iouid", e.Message);
                    dsinfo.strException = "按查按申请号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //按申请号查询审核走过的路径--签约流程使用
        public datasetinfo selectCheck_iouid(string strIouid, string strRole, string strCheckState)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Descending rank puts the highest-ranked row with the given decision first, so
                // the first row of the first table is the latest rank reached in that state.
                cmd.CommandText = "select * from [cg_check] where iouid=@iouid AND type=@type AND checkdecided=@checkdecided ORDER BY rank desc";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@type", strRole);
                cmd.Parameters.AddWithValue("@checkdecided",strCheckState);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }

                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs selectCheck_iouid", e.Message);
                    dsinfo.strException = "按查按申请号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //获取签约流程列表
        public datasetinfo selectCheck(string strIouid, string strRole)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Lists fixed columns in insertion order (by id) rather than by rank, and converts
                // checktime with style 20, giving text in the form yyyy-mm-dd hh:mi:ss instead of
                // a datetime value.
                cmd.CommandText = "select [id]\r\n      ,[type]\r\n      ,[iouid]\r\n      ,[checker]\r\n      ,[checkername]\r\n      ,[rank]\r\n      ,[checkdecided]\r\n      ,[checknote]\r\n      ,CONVERT(varchar(100),[checktime],20) AS checktime \r\nfrom [cg_check] where iouid=@iouid AND type=@type ORDER BY id";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@type", strRole);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }

                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs selectCheck", e.Message);
                    dsinfo.strException = "查询审核列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //获取签约流程列表
        public datasetinfo selectCheck(string strIouid, string strRole,string strChecdid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Filters to one checker's rows for this iouid and type; with no ORDER BY the row
                // order is whatever the database returns.
                cmd.CommandText = "select * from [cg_check] where iouid=@iouid AND type=@type AND checker=@checker";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@type", strRole);
                cmd.Parameters.AddWithValue("@checker", strChecdid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }

                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs selectCheck", e.Message);
                    dsinfo.strException = "查询审核列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //获取已办列表中记录数量
        public int selectCheck_checked_count(string strAppiouid,string manager,string strRole,string State)
        {
            // -1 marks a failed query; a successful query with no matching rows yields 0, so the
            // two cases can be told apart.
            int nRtn = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts the rows where this checker has the given decision for the iouid and
                // type; the caller's manager value is bound to @checker.
                cmd.CommandText = "select count(*) from [cg_check] where iouid=@iouid AND checker=@checker AND checkdecided=@state  AND type=@type ";
                cmd.Parameters.AddWithValue("@iouid", strAppiouid);
                cmd.Parameters.AddWithValue("@checker", manager);
                cmd.Parameters.AddWithValue("@type", strRole);
                cmd.Parameters.AddWithValue("@state", State);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) comes back as a boxed int, which Convert.ToInt32 turns into the
                    // return value.
                    nRtn = Convert.ToInt32(cmd.ExecuteScalar(), (IFormatProvider)mg.cu());
                }

                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs selectCheck_checked_count", e.Message);
                    // On failure nRtn is still -1 when returned.
                    return nRtn;
                }
            }
            return nRtn;

        }

        //签合同办理--获取已办列表中记录数量
        public int selectCheck_checked_count(string strAppiouid, string type,string State)
        {
            int nRtn = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Unlike the four-argument overload, this count ignores the checker and counts
                // every row of the iouid and type with the given decision. Example: three
                // checkers, two of them holding the given state, gives 2.
                cmd.CommandText = "select count(*) from [cg_check] where iouid=@iouid AND checkdecided=@state AND type=@type ";
                cmd.Parameters.AddWithValue("@iouid", strAppiouid);
                cmd.Parameters.AddWithValue("@type", type);
                cmd.Parameters.AddWithValue("@state", State);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    nRtn = Convert.ToInt32(cmd.ExecuteScalar(), (IFormatProvider)mg.cu());
                }

                catch (Exception e)
                {
                    exlog.insexception("cg_checkDAO.cs selectCheck_checked_count", e.Message);
                    // As in the other count, a failure returns -1 rather than 0.
                    return nRtn;
                }
            }
            return nRtn;

        }
    }
}
