/*
 * Reads and edits the rows of the SQL Server table rl_project_b, one row per extra field, with
 * each row holding a display name in [project] and an identifier in [columnname]. Every method
 * opens its own connection from the "lsstring" connection string after passing it through
 * Decryplssting. The three select methods return a datasetinfo, and the four write methods return
 * a transitinfo with the affected row count. On any exception a method hands the location and
 * message to exlog.insexception and returns the result object with only strException filled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Configuration;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace RL.DAL_SQL
{
    /// <summary>
    /// 数据类对应表 - rl_project   其他信息(新)列
    /// </summary>
    public class rl_projectB_DAO
    {
        /// <summary>
        /// Holds the result of the select methods. Each of them assigns a new instance before using
        /// it, so an object returned by an earlier call is not changed by a later one.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Holds the result of the write methods, which replace it with a new instance at the start
        /// of each call in the same way.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Supplies Decryplssting, which every method applies to the configured "lsstring" value
        /// before creating a connection.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 查询所有字段列表
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectFieldList()
        {
            dsinfo = new datasetinfo();
            // The using block disposes the connection on both the normal path and the early return
            // from the catch block.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Ordering by [id] gives callers the rows in a stable order from one call to the
                // next.
                cmd.CommandText = "select * from rl_project_b ORDER BY [id]";
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards. If
                    // the table is empty, the DataSet still holds one table with zero rows.
                    da.Fill(ds);
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_projectB_DAO.cs selectFieldList", ee.Message);
                    dsinfo.strException = "查询字段列表异常。";
                    return dsinfo;
                }
                // ds is assigned only after Fill succeeds, so callers should check strException
                // before reading ds.
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询字段列表
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public datasetinfo selectFieldList(string strField)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Exact match on the display name, sent as a parameter. A name that matches
                // nothing yields a zero-row table rather than an exception.
                cmd.CommandText = "select * from rl_project_b where  [project]=@strField";
                cmd.Parameters.AddWithValue("@strField", strField);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_projectB_DAO.cs selectFieldList", ee.Message);
                    dsinfo.strException = "查询字段列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询字段列表
        /// </summary>
        /// <param name="strFieldid">显示名称</param>
        /// <returns></returns>
        public datasetinfo selectFieldListFieldid(string strFieldid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The same lookup as above, but keyed on [columnname] instead of [project].
                cmd.CommandText = "select * from rl_project_b where  [columnname]=@columnname";
                cmd.Parameters.AddWithValue("@columnname", strFieldid);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_projectB_DAO.cs selectFieldListFieldid", ee.Message);
                    dsinfo.strException = "查询字段列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加新列
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public transitinfo insField(string strField)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only [project] is written, so every other column of the new row takes whatever
                // the table definition gives it.
                cmd.CommandText = "INSERT INTO rl_project_b ([project]) VALUES (@strField)";
                cmd.Parameters.AddWithValue("@strField", strField);
                try
                {
                    // ExecuteNonQuery, unlike Fill, needs an open connection. The new connection
                    // starts closed, so this line always opens it here.
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    // ExecuteNonQuery returns the number of rows inserted, which is 1 when the
                    // insert succeeds.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_projectB_DAO.cs insField", ee.Message);
                    trinfo.strException = "添加字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 修改字段。（英文ID）
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strColumnname"></param>
        /// <returns></returns>
        public transitinfo updateColumnname(string strId, string strColumnname)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The id value is passed as a string, and the server compares it with [id]. If no
                // row has that id, rowsnum is 0 and strException stays unset.
                cmd.CommandText = "UPDATE rl_project_b SET columnname=@columnname WHERE  id = @id ";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@columnname", strColumnname);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_projectB_DAO.cs updateColumnname", ee.Message);
                    trinfo.strException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改字段。（中文名称）
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strField"></param>
        /// <returns></returns>
        public transitinfo updateField(string strId, string strField)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Renames the display name of one row by [id], while updateColumnname changes the
                // identifier of that row. Note that selectFieldList(string) and delField find rows
                // by this [project] value.
                cmd.CommandText = "UPDATE rl_project_b SET [project]=@project WHERE [id] = @id ";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@project", strField);
                 
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    exlog.insexception("rl_projectB_DAO.cs updateField", ee.Message);
                    trinfo.strException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
         
        /// <summary>
        /// 删除字段
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public transitinfo delField(string strField)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Removes every row whose [project] equals the argument, not a single row by id.
                // For example, if two rows share the same name, both are deleted and rowsnum is 2.
                cmd.CommandText = "DELETE  rl_project_b  WHERE  project = @project ";
                cmd.Parameters.AddWithValue("@project", strField);
                try
                { 
                    if (conn.State == System.Data.ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ee)
                {
                    // A failed delete leaves rowsnum at its default, and the caller learns of the
                    // failure only through strException.
                    exlog.insexception("rl_projectB_DAO.cs delField", ee.Message);
                    trinfo.strException = "删除字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
