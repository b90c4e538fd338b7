/*
 * Maintains zb_functionalcategory, a dictionary of code/name pairs, with parameterised ADO.NET
 * commands. Each method opens its own SqlConnection from configstringDAO.DecryptLsString() inside
 * a using block, so calls are independent and can come in any order. Errors are caught in every
 * method, logged through exlog.InsException with a method label, and turned into a fallback value:
 * StrException text, false, 0 or an empty array. Exist checks whether a code or a name is already
 * taken, which Ins does not check. RowsNOCode checks whether another code holds a name, which
 * Update does not check.
 */
using GARTATRO.DAL_SQL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ZB.DAL_SQL
{
    /// <summary>
    /// 全局预算功能分类字典 DAO
    /// </summary>
    public class ZBFunctionalCategoryDAO
    {
        /// <summary>
        /// Replaced with a new TransitInfo at the start of Ins, Del and Update, so the field always
        /// holds only the most recent of those results.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Replaced with a new DataSetInfo at the start of each Select call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 插入单一功能分类
        /// </summary>
        /// <param name="Code">分类代码</param>
        /// <param name="Name">分类名称</param>
        /// <returns>操作影响行数</returns>
        public GARTATRO.Model.TransitInfo Ins(string Code, string Name)
        {
            trinfo = new GARTATRO.Model.TransitInfo();

            // Disposal by using closes the connection whether the method returns from the try or
            // from the catch.
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Code and Name go in as parameters, so their contents are never parsed as SQL.
                cmd.CommandText = "INSERT INTO zb_functionalcategory (code,name) VALUES (@code,@name)";
                cmd.Parameters.AddWithValue("@code", Code);
                cmd.Parameters.AddWithValue("@name", Name);
                try
                {
                    // Opening inside the try means a failure to connect is logged and returned as
                    // StrException, like any command failure.
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }

                    // SuccessRows receives the row count from ExecuteNonQuery, which is 1 for this
                    // single-row insert.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    // SuccessRows is left as a fresh TransitInfo has it, so StrException is the
                    // signal of failure.
                    exlog.InsException("ZBFunctionalCategoryDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入功能分类异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 判断分类是否存在
        /// </summary>
        /// <param name="Code">分类编号</param>
        /// <param name="Name">分类名称</param>
        /// <returns>存在为true</returns>
        public bool Exist(string Code, string Name)
        {
            bool rsbool = false;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // True if either field matches, so a true result does not say which one. With a
                // row (01, Wages), Exist("01", "Goods") and Exist("05", "Wages") are both true,
                // while Exist("05", "Goods") is false.
                cmd.CommandText = "select count(*) from zb_functionalcategory where code=@code OR name=@name";
                cmd.Parameters.AddWithValue("@code", Code);
                cmd.Parameters.AddWithValue("@name", Name);
                cmd.CommandType = CommandType.Text;

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }

                    object result = cmd.ExecuteScalar();
                    // Any positive count gives true. A count above 32767 makes Convert.ToInt16
                    // throw, and the catch then returns false.
                    if (result != null && Convert.ToInt16(result) > 0)
                    {
                        rsbool = true;
                    }
                    return rsbool;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBFunctionalCategoryDAO.cs Exist", ex.Message);
                    // False after an error looks the same as "neither the code nor the name is
                    // present".
                    return rsbool;
                }
            }
        }

        /// <summary>
        /// 判断除指定分类标识符分类编号外的分类名称是否存在
        /// </summary>
        /// <param name="Code">分类编号</param>
        /// <param name="Name">分类名称</param>
        /// <returns>存在数</returns>
        public int RowsNOCode(string Code, string Name)
        {
            int rows = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                // Counts rows that have this name under some other code. With (01, Wages) and (02,
                // Goods), RowsNOCode("02", "Wages") is 1, while RowsNOCode("01", "Wages") is 0
                // because a code's own row is excluded.
                cmd.CommandText = "select count(*) from zb_functionalcategory where code!=@code AND name=@name";
                cmd.Parameters.AddWithValue("@code", Code);
                cmd.Parameters.AddWithValue("@name", Name);
                cmd.CommandType = CommandType.Text;

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }

                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        // Convert.ToInt16 throws for a count above 32767, which sends control to
                        // the catch and returns 0.
                        rows = Convert.ToInt16(result);
                    }
                    return rows;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBFunctionalCategoryDAO.cs RowsNOCode", ex.Message);
                    // 0 after an error cannot be told apart from "name not used by another code".
                    return rows;
                }
            }
        }

        /// <summary>
        /// 根据指定功能分类编号 删除功能分类记录
        /// </summary>
        /// <param name="Code">功能分类编号</param>
        /// <returns>影响行数的集合之和</returns>
        public GARTATRO.Model.TransitInfo Del(string Code)
        {
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;

                // Removes all rows with this code. A code that is not present gives SuccessRows 0
                // and no StrException.
                cmd.CommandText = "DELETE zb_functionalcategory where code=@code";
                cmd.Parameters.AddWithValue("@code", Code);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBFunctionalCategoryDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除功能分类异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 更新功能分类名称
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.TransitInfo Update(string Code, string Name)
        {
            trinfo = new GARTATRO.Model.TransitInfo();

            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;

                // Rewrites only the name for the given code. If no row has that code, SuccessRows
                // is 0 and StrException stays unset.
                cmd.CommandText = "UPDATE zb_functionalcategory SET name=@name where code=@code";
                cmd.Parameters.AddWithValue("@name", Name);
                cmd.Parameters.AddWithValue("@code", Code);

                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBFunctionalCategoryDAO.cs Update", ex.Message);
                    trinfo.StrException = "修改功能分类名称异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 查询所有功能分类 返回DataTable
        /// </summary>
        /// <returns>table</returns>
        public GARTATRO.Model.DataSetInfo Select()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();

            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Fill opens and closes the connection on its own, so no Open call appears here.
                // All columns are returned, sorted by code.
                SqlDataAdapter da = new SqlDataAdapter("select * from [zb_functionalcategory]  Order by code", cn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    // Ds stays unassigned on the fresh DataSetInfo, so callers should check
                    // StrException before using Ds.
                    exlog.InsException("ZBFunctionalCategoryDAO.cs Select", ex.Message);
                    dsinfo.StrException = "查询所有功能分类异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// 指定条件 返回code集合
        /// </summary>
        /// <returns>集合</returns>
        public string[] GetCode()
        {
            string[] result = null;

            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = cn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Uses the same ordering as Select, so the codes line up with Select's rows.
                cmd.CommandText = "select code from [zb_functionalcategory] Order by code";

                SqlDataAdapter da = new SqlDataAdapter() { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // Field<string> needs a string column. NULL codes become null entries, and a
                    // non-string column throws into the catch.
                    result = ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("code")).ToArray();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBFunctionalCategoryDAO.cs GetCode", ex.Message);
                }
            }
            // A table with no rows gives the same empty array, so emptiness alone does not mean
            // the query failed.
            if (result == null) { result = new string[0]; }//异常情况下返回空集合

            return result;
        }
    }
}
