/*
 * Reads, deletes and adds rows of the kh_level table, using one short-lived SQL Server connection
 * per call. Each method builds its connection from configstringDAO.DecryptLsString() and runs one
 * statement. On any exception it logs a method tag and the message through exlog, then returns a
 * result object carrying only StrException. Callers therefore check StrException before reading Ds
 * or SuccessRows.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;




namespace KH.DAL_SQL
{
    /*
     * ---------------------本页面涉及到的数据表-------------------
     *考核等第表
     */

    /*
     * ----------------本文件夹下被调用次数最多的两个变量------------------
     * @dsinfo ：数据集信息。
     * @trinfo ：数据集信息。
     * @exilog：异常写入日志库。
     * 
     */
    public class KHLevelDAO
    {
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// dsinfo and trinfo are replaced with a new object at the start of each method and then
        /// returned, so every call hands back its own result object rather than one filled by an
        /// earlier call.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /*
         * 基本资料--查询考核等第表
         */
        public DataSetInfo SelectLevel()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // No Open call is needed, because Fill opens the closed connection itself and
                // closes it again. Rows come back highest levelnum first, for example 90, 80, 60.
                SqlDataAdapter da = new SqlDataAdapter("select * from kh_level order by [levelnum] DESC", conn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_levelDAO.cs selectlevel", ex.Message);
                    dsinfo.StrException = "查询考核等第列表异常。";
                    return dsinfo;
                }
                // Reached only when Fill succeeded; on the catch path Ds is never assigned.
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        /*
       * 基本资料--删除考核等第
       */
        public TransitInfo DelEvel(string strLevelname)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                // levelname is the primary key of kh_level as KhInstallDAO.InsLevel creates it.
                // SuccessRows is therefore 1 when the name existed and 0 when it did not, and a
                // missing name is not treated as an error.
                command.CommandText = "DELETE kh_level where levelname=@levelname";
                command.Parameters.AddWithValue("@levelname", strLevelname);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.SuccessRows = command.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_levelDAO.cs delevel", ex.Message);
                    trinfo.StrException = "删除考考核等第异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /*
       * 基本资料--添加考核等第
       */
        public TransitInfo InsLevel(string strLevelname,string strLevelnum)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                command.CommandText = "INSERT INTO kh_level (levelname,levelnum) VALUES (@levelname,@levelnum)";
                command.Parameters.AddWithValue("@levelname", strLevelname);
                // The level number arrives as a string and is sent as nvarchar, and SQL Server
                // converts it into the int column. "85" stores 85, while a non-numeric value fails
                // and takes the catch path.
                command.Parameters.AddWithValue("@levelnum", strLevelnum);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // A levelname that is already present violates the primary key, so a duplicate
                    // also ends in the catch path instead of adding a second row.
                    trinfo.SuccessRows = command.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("kh_levelDAO.cs inslevel", ex.Message);
                    trinfo.StrException = "添加考核等第异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
