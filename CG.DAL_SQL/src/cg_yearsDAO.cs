/*
 * Adds, deletes, counts and lists years in the cg_years table on SQL Server. Each method opens its
 * own connection from the decrypted "lsstring" setting and runs one statement, with parameters
 * where it takes a year. It returns a result object (transitinfo or datasetinfo) instead of
 * throwing. On failure the exception message goes to exlog with a label naming the method, and the
 * caller gets a fixed message in strException. The result fields are shared and replaced at the
 * start of each call, so the instance holds only the latest result.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    /// <summary>
    /// cg_years的摘要说明
    /// </summary>
    public class cg_yearsDAO
    {
        mg mg = new mg();
        /// <summary>
        /// Reused by insYears, delYears and selectconn. Each of them assigns a new object first, so
        /// values from an earlier call never carry over.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// 根据传入参数插入cg_years表
        /// </summary>
        /// <param name="strYears">插入的年度</param>
        public transitinfo insYears(string strYears)
        {
            trinfo = new transitinfo();
            // The stored connection string passes through Decryplssting before use. The using
            // block disposes the connection on every exit, including the early return from the
            // catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_years (years) VALUES (@years)";
                cmd.Parameters.AddWithValue("@years", strYears);
                try
                {
                    // The connection was just created, so it is closed here and this branch always
                    // opens it.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum receives the affected row count, for example 1 after a successful
                    // insert.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On failure rowsnum keeps its default, so callers should check strException
                    // rather than rely on the count.
                    exlog.insexception("cg_yearsDAO.cs insYears", ex.Message);
                    trinfo.strException = "添加年度异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 根据传入参数删除指定年度
        /// </summary>
        /// <param name="strYears">删除年度</param>
        public transitinfo delYears(string strYears)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_years where years=@strYears";
                cmd.Parameters.AddWithValue("@strYears", strYears);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // When no row matches the year, the count is 0 and no exception is raised, so
                    // deleting an absent year is not treated as an error.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_yearsDAO.cs delYears", ex.Message);
                    trinfo.strException = "删除年度异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 根据传入参数查询cg_years表
        /// </summary>
        /// <param name="strYears">查询年度</param>
        public transitinfo selectconn(string strYears)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from cg_years where years=@strYears";
                cmd.Parameters.AddWithValue("@strYears", strYears);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A year stored once gives rowscount 1 and an absent year gives 0, which lets
                    // callers test whether a year exists before inserting it. The scalar is
                    // converted using mg.cu() as the format provider.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_yearsDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询年度异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询cg_years表
        /// </summary>
        public datasetinfo selectYears()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // There is no explicit Open because Fill opens the closed connection itself and
                // closes it again afterwards.
                SqlDataAdapter adapter = new SqlDataAdapter("select years from [cg_years]  Order by years desc", conn);
                DataSet ds = new DataSet();
                try
                {
                    adapter.Fill(ds);
                    // ds is set only when Fill succeeds. On failure dsinfo carries just the
                    // strException text.
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_yearsDAO.cs selectYears", ex.Message);
                    dsinfo.strException = "查询年度异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
