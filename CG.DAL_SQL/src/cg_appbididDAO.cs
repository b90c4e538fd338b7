/*
 * Reads and writes rows of the cg_appbidid table, where each row pairs two string codes in the
 * columns appbidid and appbididid under an integer id. Every method builds its own connection from
 * the "lsstring" setting, which is first passed through Decryplssting. Each method then runs one
 * parameterised statement and returns a new transitinfo holding a row count or a datasetinfo
 * holding a DataSet. Errors raised while opening or executing are caught, logged through exlog and
 * replaced by a fixed strException text. The selectconn overloads count rows sharing either code,
 * so they can gate insAppbidid and updateAppbidid, and they report a clash through that same
 * strException field.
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
    /// 关联编码
    /// </summary>
    public class cg_appbididDAO
    {
        #region 预设
        /// <summary>
        /// Each public method replaces trinfo or dsinfo with a new object at its start and returns
        /// that object, so the field holds only the latest call's result and earlier values never
        /// leak into a new one.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// exlog records caught exception messages, and configstringDAO turns the stored "lsstring"
        /// connection string into the one handed to SqlConnection; every method uses both.
        /// </summary>
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();
        #endregion

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="strAppid"></param>
        /// <param name="strBidid"></param>
        /// <returns></returns>
        public transitinfo insAppbidid( string strAppid, string strBidid)
        {
            // With a fresh transitinfo, success leaves strException at its default and sets only
            // rowscount, while failure leaves rowscount at its default and fills strException.
            trinfo = new transitinfo();

            // The connection is disposed when the using block ends, including on the early return
            // inside the catch block.
            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_appbidid (appbidid,appbididid) VALUES (@appid,@bidid)";

                // Values travel as parameters rather than being spliced into the SQL text;
                // strAppid lands in column appbidid and strBidid in appbididid.
                cmd.Parameters.AddWithValue("@appid", strAppid);
                cmd.Parameters.AddWithValue("@bidid", strBidid);
                try
                {
                    // A newly built SqlConnection starts Closed, so this check always leads to
                    // Open here.
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();

                    // ExecuteNonQuery returns the number of inserted rows, 1 for this single-row
                    // insert.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, tagged with file and method name; the caller gets
                    // a fixed text instead of the exception.
                    exlog.insexception("cg_appbididDAO.cs insAppbidid", ex.Message);
                    trinfo.strException = "插入记录异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <param name="nId"></param>
        /// <param name="strAppbidid"></param>
        /// <param name="strAppbididid"></param>
        /// <returns></returns>
        public transitinfo updateAppbidid(int nId, string strAppbidid, string strAppbididid)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The column names here (appbidid, appbididid) are the same as those written by
                // insAppbidid.
                cmd.CommandText = "UPDATE cg_appbidid SET appbidid=@appbidid,appbididid =@appbididid where id=@id";
                cmd.Parameters.AddWithValue("@appbidid", strAppbidid);
                cmd.Parameters.AddWithValue("@appbididid", strAppbididid);
                // Rows are matched on id alone; an id with no row gives rowscount 0 and no
                // strException, so callers must check the count to tell a missing row from an
                // update.
                cmd.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_appbididDAO.cs updateAppbidid", ex.Message);
                    trinfo.strException = "修改类别异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <param name="nId"></param>
        /// <returns></returns>
        public transitinfo delAppbidid(int nId)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without FROM; an unknown id deletes nothing and returns 0
                // rather than an error.
                cmd.CommandText = "DELETE cg_appbidid where id=@id";
                cmd.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_appbididDAO.cs delAppbidid", ex.Message);
                    trinfo.strException = "删除类别异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 查询导入表的名称是否重复
        /// </summary>
        /// <param name="strAppbidid"></param>
        /// <param name="strAppbididid"></param>
        /// <returns></returns>
        public transitinfo selectconn(string strAppbidid, string strAppbididid)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                // Either code matching counts as a clash: with a stored row (A, B), checking (A,
                // X) or (Y, B) gives a count of 1.
                cmd.CommandText = "select count(*) from cg_appbidid where appbidid=@strAppbidid OR appbididid=@appbididid";
                cmd.Parameters.AddWithValue("@strAppbidid", strAppbidid);
                cmd.Parameters.AddWithValue("@appbididid", strAppbididid);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    // count(*) always returns one value, so ExecuteScalar yields a number here.
                    // Any count above 0 puts the duplicate text in strException, the same field
                    // used for failures, so callers tell the two apart only by message.
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0) trinfo.strException = "类别名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_appbididDAO.cs selectconn", ex.Message);
                    trinfo.strException = "类别查询异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 查询修改的名称是否重复
        /// </summary>
        /// <param name="strAppbidid"></param>
        /// <param name="strAppbididid"></param>
        /// <param name="nId"></param>
        /// <returns></returns>
        public transitinfo selectconn(string strAppbidid, string strAppbididid, int nId)
        {
            trinfo = new transitinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                // Excluding the row's own id lets an edit keep its current codes: resubmitting (A,
                // B) for id 5 whose row is (A, B) counts 0, while another row holding A makes it
                // 1.
                cmd.CommandText = "select count(*) from cg_appbidid where (appbidid=@strAppbidid OR appbididid=@appbididid) AND id!=@id";
                cmd.Parameters.AddWithValue("@strAppbidid", strAppbidid);
                cmd.Parameters.AddWithValue("@appbididid", strAppbididid);
                cmd.Parameters.AddWithValue("@id", nId);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (sqlConn.State == ConnectionState.Closed) sqlConn.Open();
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0) trinfo.strException = "类别名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_appbididDAO.cs selectconn", ex.Message);
                    trinfo.strException = "类别查询异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 查询综合查询导入的名称
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectAppbidid()
        {
            dsinfo = new datasetinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Every row is returned, ordered by appbididid, with no filter.
                string strSql = "select * from [cg_appbidid]  Order by appbididid";
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(strSql, sqlConn);
                DataSet myDataSet = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it afterwards, so this
                    // path needs no explicit Open.
                    myDataAdapter.Fill(myDataSet);

                    dsinfo.ds = myDataSet;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_appbididDAO.cs selectAppbidid", ex.Message);
                    dsinfo.strException = "查询类别名称异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// 查询编码
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectAppbidid(string strAppbidid)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection sqlConn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = sqlConn.CreateCommand();
                // Only the appbidid column is matched; no match leaves an empty table in the
                // DataSet rather than an error.
                cmd.CommandText = "select * from [cg_appbidid] where appbidid=@appbidid";
                cmd.Parameters.AddWithValue("appbidid", strAppbidid);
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
                    exlog.insexception("cg_appbididDAO.cs selectAppbidid 2", ex.Message);
                    dsinfo.strException = "查询类别名称异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

    }
}
