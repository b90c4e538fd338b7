/*
 * Reads and writes the sy_semester table. Each public method makes one SQL Server round trip on
 * its own connection, built from the "lsstring" config entry after it passes through
 * configstringDAO.Decryplssting. Write methods return a transitinfo holding an affected-row count,
 * and queries return a datasetinfo holding a filled DataSet. On a database error inside the try,
 * the message is logged through exlog and a fixed text is put in strException instead of the
 * exception being thrown. The state column marks the current semester with '是': updatestate_all_y
 * clears every such mark and updatestate sets one by id, so calling them in that order leaves only
 * that id marked.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using GARTATRO.Model;
namespace SY.DAL_SQL
{
    /// <summary>
    /// 读取：[sy_semester]  导学计划学期
    /// </summary>
    public class sy_semesterDAO
    {
        /// <summary>
        /// Result holders shared by the methods. Each public method replaces the one it returns
        /// with a fresh instance before any work, so a result never carries values from an earlier
        /// call.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives a file-and-method tag plus the exception message for each failure caught below.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Converts the stored "lsstring" connection string before any SqlConnection is built.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        /// <summary>
        ///插入一条记录
        /// </summary>
        public transitinfo insSemester(string strSemestername, int nClassnum, string strState)
        {
            // The connection is built outside the try. A missing "lsstring" entry, or a failure in
            // Decryplssting, therefore reaches the caller as an exception rather than through
            // strException.
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                cmd.CommandText = "INSERT INTO sy_semester (semestername," +
                    "classnum,state) VALUES " +
                    "(@semestername,@classnum,@state)";
                // Values travel as named parameters. A null argument leaves its parameter without
                // a value, so the execute fails and the call ends in the catch with strException
                // set.
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@classnum", nClassnum);
                cmd.Parameters.AddWithValue("@state", strState);
                try
                {
                    // A connection that was just constructed is Closed, so this always opens it.
                    // The using block closes it on every exit path, including the early return in
                    // the catch.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The count of inserted rows, normally 1, goes into rowscount. The delete and
                    // update methods below write rowsnum instead.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Callers should test strException on this path, because no row count was
                    // assigned.
                    exlog.insexception("sy_semesterDAO.cs insSemester", ex.Message);
                    trinfo.strException = "插入学期异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        ///删除一条记录
        /// <param name="strId">要删除的ID</param>
        /// </summary>
        public transitinfo delSemester(string strId)
        {
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                // Deletes by id. An id that matches nothing is not an error and returns rowsnum 0.
                cmd.CommandText = "DELETE sy_semester where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semesterDAO.cs delSemester", ex.Message);
                    trinfo.strException = "删除学期异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        ///按学期名称删除记录
        /// <param name="strSemestername">要删除的学期名称</param>
        /// </summary>
        public transitinfo delSemestername(string strSemestername)
        {
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                // Removes every row with this name, so duplicates go together. Plans in
                // sy_semester_plan remain; sy_semester_planDAO.delSemestername removes those by
                // the same name.
                cmd.CommandText = "DELETE sy_semester where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semesterDAO.cs delSemestername", ex.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 语句查询所有数据
        /// </summary>
        public datasetinfo selectSemester()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // 构造 DataAdapter 对象
                SqlDataAdapter ad = new SqlDataAdapter("select * from [sy_semester] order by id desc", conn);
                // 创建一个空的数据集对象
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the connection itself and closes it afterwards, which is why the
                    // query methods make no Open call. An empty result still gives the DataSet a
                    // table with zero rows.
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semesterDAO.cs selectSemester", ex.Message);
                    dsinfo.strException = "查询所有学期异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// 语句查询所属状态
        /// </summary>
        public datasetinfo selectSemester(string strState)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Exact match on state. For example, '是' returns the marked semester, and ''
                // returns rows cleared by updatestate_all_y.
                cmd.CommandText = "select * from [sy_semester] where state=@state";
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    // Uses the same log tag and message as the parameterless overload, so the log
                    // cannot tell the two apart.
                    exlog.insexception("sy_semesterDAO.cs selectSemester", ex.Message);
                    dsinfo.strException = "查询所有学期异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// 查询学期名称的重复性
        /// </summary>
        public transitinfo selectconn(string strsemestername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts the rows already using the name. If two rows hold it, the count is 2, 2 >
                // 0, and the duplicate message is set. A count of 0 leaves strException as
                // transitinfo created it.
                cmd.CommandText = "select count(*) from sy_semester where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strsemestername);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    {
                        // Callers can tell three outcomes apart by strException: this duplicate
                        // message, the lookup-failure message, or neither when the name is free.
                        trinfo.strException = "学期名称有重复。";
                    }
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semesterDAO.cs selectconn", ex.Message);
                    trinfo.strException = "学期名称查询异常。";
                    return trinfo;
                }
            }
            // This return sits after the using block, so the connection is already disposed when
            // the result leaves.
            return trinfo;
        }
        /// <summary>
        ///将所有状态为是的记录修改为空
        /// </summary>
        public transitinfo updatestate_all_y()
        {
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                // Clears the mark on every '是' row in one statement. rowsnum counts how many rows
                // were cleared, and is 0 when none was marked.
                cmd.CommandText = "UPDATE sy_semester SET state='' where state='是'";
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semesterDAO.cs updatestate_all_y", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        ///根据ID修改状态为是
        /// </summary>
        public transitinfo updatestate(string strId)
        {
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                // Marks one id without clearing any other row. Call updatestate_all_y first to
                // keep a single marked semester; the two calls use separate connections and share
                // no transaction.
                cmd.CommandText = "UPDATE sy_semester SET state='是' where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semesterDAO.cs updatestate", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
