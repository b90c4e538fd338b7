/*
 * Manages rows of the cg_pmdetails table, each tied to a conid or iouid and carrying a rank and a
 * pmdetailsdecided field that is the empty string while undecided. Every method builds its own
 * connection from the "lsstring" setting passed through Decryplssting, runs one parameterised
 * statement and returns a new transitinfo or datasetinfo. Errors raised while opening or executing
 * are logged through exlog and replaced by a fixed strException text. The empty-decision test ties
 * the methods together. updatePmdetails and delPmdetails_notpmdetails touch only undecided rows,
 * selectPmdetails_pmdetailsed reads only decided rows below a rank, and delPmdetails removes every
 * row of an iouid regardless.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 保证金
    /// </summary>
    public class cg_warrantyDAO
    {
        #region 预设
        /// <summary>
        /// trinfo and dsinfo are replaced at the start of every method, so each returned object
        /// carries only that call's outcome.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();
        #endregion

        /// <summary>
        /// 插入项目部复核审批
        /// </summary>
        /// <param name="strConid">采购合同IOUID</param>
        /// <param name="strTitle">标题</param>
        /// <param name="strContents">内容</param>
        /// <param name="strAttachment">附件</param>
        /// <param name="strManagerid">项目复核ID</param>
        /// <param name="strManagername">项目复核姓名</param>
        /// <returns></returns>
        public transitinfo insPmdetails(string strConid,
                                        string strTitle,
                                        string strContents,string strAttachment,
                                        string strManagerid, string strManagername)
        {
            // On success only rowsnum is filled; on failure rowsnum keeps its default and
            // strException holds the message.
            trinfo = new transitinfo();

            // The connection is disposed when the using block exits, also on the early return
            // inside catch.
            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only conid, title, contents, attachment, managerid, managername and managerdate
                // are written; every other column, including iouid, rank and pmdetailsdecided,
                // gets whatever the table supplies.
                cmd.CommandText = "INSERT INTO cg_pmdetails (conid,title,contents,attachment,managerid,managername,managerdate) VALUES (@conid,@title,@contents,@attachment,@managerid,@managername,@managerdate)";
                cmd.Parameters.AddWithValue("@conid", strConid);
                cmd.Parameters.AddWithValue("@title", strTitle);
                cmd.Parameters.AddWithValue("@contents", strContents);
                cmd.Parameters.AddWithValue("@attachment", strAttachment);
                cmd.Parameters.AddWithValue("@managerid", strManagerid);
                cmd.Parameters.AddWithValue("@managername", strManagername);
                // managerdate is stamped from the web server's local clock when the command is
                // built, not from the database server's time.
                cmd.Parameters.AddWithValue("@managerdate", DateTime.Now);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    // The affected-row count goes into rowsnum here, 1 for a successful insert.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log label reads cg_pmdetailsDAO.cs, as in every method of this class, so
                    // log entries from this class are found under that name.
                    exlog.insexception("cg_pmdetailsDAO.cs insPmdetails", ex.Message);
                    trinfo.strException = "插入一行记录异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }


        /// <summary>
        /// 修改(AND PMDETAILSDECIDED='')
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strPmdetailser"></param>
        /// <param name="strPmdetailsdecided"></param>
        /// <param name="strPmdetailsnote"></param>
        /// <returns></returns>
        public transitinfo updatePmdetails(string strIouid,string strPmdetailser, string strPmdetailsdecided, string strPmdetailsnote)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The pmdetailsdecided='' condition writes only an undecided entry: once a
                // decision is stored, a second call for the same iouid and pmdetailser matches
                // nothing and returns 0.
                cmd.CommandText = "UPDATE cg_pmdetails SET pmdetailsdecided=@pmdetailsdecided,pmdetailsnote=@pmdetailsnote  where iouid=@iouid AND pmdetailser=@pmdetailser AND pmdetailsdecided=''";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@pmdetailser", strPmdetailser);
                cmd.Parameters.AddWithValue("@pmdetailsdecided", strPmdetailsdecided);
                cmd.Parameters.AddWithValue("@pmdetailsnote", strPmdetailsnote);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    // Unlike the insert and delete methods, this count goes to rowscount, so
                    // callers read that field for the number of updated rows.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message is kept in the log; the caller receives the fixed text in
                    // strException instead of the exception.
                    exlog.insexception("cg_pmdetailsDAO.cs updatePmdetails", ex.Message);
                    trinfo.strException = "修改权限异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public transitinfo delPmdetails(string strIouid)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Every row with this iouid is removed, decided or not; no match returns 0 without
                // an error.
                cmd.CommandText = "DELETE cg_pmdetails where iouid=@iouid";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmdetailsDAO.cs delPmdetails", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除  AND pmdetailsdecided=''
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public transitinfo delPmdetails_notpmdetails(string strIouid)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Decided rows survive: for an iouid with one decided and two undecided rows, this
                // removes the two and rowsnum is 2.
                cmd.CommandText = "DELETE cg_pmdetails where iouid=@iouid AND pmdetailsdecided=''";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmdetailsDAO.cs delPmdetails_notpmdetails", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strRank"></param>
        /// <returns></returns>
        public transitinfo delPmdetails_notpmdetails(string strIouid,string strRank)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only undecided rows ranked above strRank are removed, so rows at or below that
                // rank stay. SQL Server converts the string parameter to the rank column's type.
                // For example, if rank is an integer column holding 1, 2 and 3 and strRank is "1",
                // the rows of rank 2 and 3 go.
                cmd.CommandText = "DELETE cg_pmdetails where iouid=@iouid AND pmdetailsdecided='' AND rank>@rank";
                cmd.Parameters.AddWithValue("@iouid", strIouid);
                cmd.Parameters.AddWithValue("@rank", strRank);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmdetailsDAO.cs delPmdetails_notpmdetails", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 依申请单号查询项目部复核
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public datasetinfo selectPmdetails(string strIouid)
        {
            // A fresh datasetinfo leaves strException at its default on success; on failure ds
            // stays at its default.
            dsinfo = new datasetinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                // strIouid is matched against conid, the column insPmdetails fills from strConid,
                // and rows come back with the highest id first.
                cmd.CommandText = "select * from [cg_pmdetails] where conid=@conid ORDER BY id DESC";
                cmd.Parameters.AddWithValue("conid", strIouid);
                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                DataSet myDataSet = new DataSet();
                myDataAdapter.SelectCommand = cmd;

                try
                {
                    myDataAdapter.Fill(myDataSet);
                    dsinfo.ds = myDataSet;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmdetailsDAO.cs selectPmdetails", ex.Message);
                    dsinfo.strException = "按查按申请号查询异常。";
                    return dsinfo;
                }
            }

            return dsinfo;

        }

        /// <summary>
        /// 依ID号查询项目部复核
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public datasetinfo selectPmdetails_id(string strId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandText = "select * from [cg_pmdetails] where id=@id";
                // The id arrives as a string and is sent as a string parameter, leaving SQL Server
                // to compare it with the id column; no match gives an empty table.
                cmd.Parameters.AddWithValue("id", strId);
                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                DataSet myDataSet = new DataSet();
                myDataAdapter.SelectCommand = cmd;
                try
                {
                    // Fill opens and closes the connection itself, which is why no Open call
                    // appears in the select methods.
                    myDataAdapter.Fill(myDataSet);
                    dsinfo.ds = myDataSet;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmdetailsDAO.cs selectPmdetails_id", ex.Message);
                    dsinfo.strException = "按Id号查询异常。";
                    return dsinfo;
                }
            }

            return dsinfo;

        }


        /// <summary>
        /// 按申请号查已审批的数据
        /// </summary>
        /// <param name="strAppiouid"></param>
        /// <param name="strRank"></param>
        /// <returns></returns>
        public datasetinfo selectPmdetails_pmdetailsed(string strAppiouid, string strRank)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                // Reads the decided rows of an iouid ranked below strRank, lowest rank first. Rows
                // at strRank itself are excluded, and the rank-based delete skips them too because
                // it takes only ranks above.
                cmd.CommandText = "select * from [cg_pmdetails] where iouid=@iouid AND rank<@rank AND pmdetailsdecided<>'' ORDER BY rank";
                cmd.Parameters.AddWithValue("iouid", strAppiouid);
                cmd.Parameters.AddWithValue("rank", strRank);
                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                DataSet myDataSet = new DataSet();
                myDataAdapter.SelectCommand = cmd;

                try
                {
                    myDataAdapter.Fill(myDataSet);
                    dsinfo.ds = myDataSet;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmdetailsDAO.cs selectPmdetails_pmdetailsed", ex.Message);
                    dsinfo.strException = "按查按申请号查询异常。";
                    return dsinfo;
                }
            }

            return dsinfo;

        }

    }
}
