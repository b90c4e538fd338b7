/*
 * Reads and edits gz_project_b, which holds one row per field of a module: its display name, a
 * generated column name, a statistics flag and a 序号 that the methods use both as the row key and
 * as the default order, plus columns named by Department values. In those columns a positive value
 * picks a field and sets its order. Each data method builds its own SqlConnection, runs one
 * statement, logs any exception through exlog and reports failure as an empty result or a set
 * StrException instead of throwing, except where a method's comment says otherwise. Adding a field
 * spans three calls: InsField stores the placeholder column name "A", SelectFieldid lists rows
 * still holding "A" with their 序号, and UpdateField(Id) rewrites that name to "A" plus the 序号.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace GZ.DAL_SQL
{
    /// <summary>
    /// The dsinfo and trinfo fields are replaced with a new instance at the start of each method
    /// that returns them, so an object handed back earlier is not changed by later calls.
    /// </summary>
    public class GzProjectBDAO
    {
        //配置文件对象
        private readonly Mg mg = new Mg();
        //连接字符串对象
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        //共用类对象
        private readonly LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();
        //数据集信息变量
        private DataSetInfo dsinfo = new DataSetInfo();
        //事物信息变量
        private TransitInfo trinfo = new TransitInfo();
        //异常对象
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 将列名包装为SQL标识符
        /// </summary>
        /// <param name="name">列名</param>
        /// <returns>返回带方括号的列名</returns>
        private static string QuoteName(string name)
        {
            // A closing bracket is doubled so the whole value stays one bracketed identifier; for
            // example "a]b" becomes "[a]]b]", and null becomes "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 查指定模块按统计值筛选的字段列表
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <param name="Department">机构</param>
        /// <returns>返回数据表</returns>
        public DataTable GetField(string ProjectA, string Department, string Tongji)
        {
            // Stays an empty table when the query fails, because the error is only logged.
            DataTable dt = new DataTable();
            string strTongji = string.Empty;
            // "所有" means no filter on the statistics flag; any other value adds an equality test
            // on [统计].
            if (!string.Equals(Tongji, "所有"))
            {
                strTongji = " AND [统计]=@tongji ";
            }

            string order;
            // When ExistProject accepts Department for gz_project_b, only rows with a positive
            // value in that column are kept, sorted by that value; otherwise every field of the
            // module is returned in 序号 order. Department is appended here without QuoteName, so it
            // must already be usable as a bare column name.
            if (publicclassDAO.ExistProject("gz_project_b", Department))
            {
                order = " AND " + Department + ">0 ORDER BY " + Department;
            }
            else
            {
                order = " ORDER BY [序号] ";
            }

            // The connection string comes from configstringDAO.DecryptLsString(), and the
            // connection is disposed at the end of the using block, so nothing is held open
            // between calls.
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Example: with Tongji "允许" and an accepted Department D the text becomes "...
                // where [所属模块]=@strProjectA AND [统计]=@tongji AND D>0 ORDER BY D".
                cmd.CommandText = "select [字段名称],[列名],[统计] from gz_project_b where [所属模块]=@strProjectA " + strTongji + order;
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                // @tongji is added even when the text has no filter that uses it; SQL Server
                // accepts a supplied parameter that the statement does not reference.
                cmd.Parameters.AddWithValue("@tongji", Tongji);
                SqlDataAdapter ad = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so adapter queries need no
                    // explicit Open.
                    ad.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs SelectField", ex.Message);
                }
            }

            // An empty table covers both no matching rows and a logged failure; the caller cannot
            // tell them apart.
            return dt;
        }

        /// <summary>
        /// 查指定模块按统计值筛选并增加人员机构的字段列表
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <param name="ArrDep">机构列表</param>
        /// <returns>返回数据表</returns>
        public DataTable GetField(string ProjectA, string[] ArrDep, string Tongji)
        {
            DataTable dt = new DataTable();
            string strTongji = string.Empty;
            // Same "所有" rule as the single-Department overload.
            if (!string.Equals(Tongji, "所有"))
            {
                strTongji = " AND [统计]=@tongji ";
            }

            bool bHDep = true;
            // Every entry must pass ExistProject; the first rejected entry stops the scan and
            // sends the call to the fallback below.
            for (int i = 0; i < ArrDep.Length; i++)
            {
                if (!publicclassDAO.ExistProject("gz_project_b", ArrDep[i]))
                {
                    bHDep = false;
                    break;
                }
            }

            if (bHDep)
            {
                StringBuilder strB = new StringBuilder();
                // Joins the entries with OR, so a row is kept when any listed column is positive;
                // {"D1","D2","D3"} yields "D1>0 OR D2>0 OR D3>0". The last entry is appended
                // outside the loop so no trailing OR is left, which means ArrDep needs at least
                // one entry: an empty array reaches index -1 and throws to the caller.
                for (int i = 0; i < ArrDep.Length - 1; i++)
                {
                    strB.Append(ArrDep[i] + ">0 OR ");
                }
                strB.Append(ArrDep[ArrDep.Length - 1] + ">0");
                using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = sqlCon.CreateCommand();
                    // Unlike the single-Department overload, rows here are sorted by 序号 and not by
                    // any Department column, and the entries are inserted without QuoteName.
                    cmd.CommandText = "select [字段名称],[列名],[统计] from gz_project_b where [所属模块]=@strProjectA " + strTongji + " AND (" + strB + ") ORDER BY [序号]";
                    cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                    cmd.Parameters.AddWithValue("@tongji", Tongji);
                    SqlDataAdapter ad = new SqlDataAdapter
                    {
                        SelectCommand = cmd
                    };
                    DataSet ds = new DataSet();
                    try
                    {
                        ad.Fill(ds);
                        dt = ds.Tables[0];
                    }
                    catch (Exception ex)
                    {
                        exlog.InsException("GzProjectBDAO.cs SelectFieldDs", ex.Message);
                    }
                }
            }
            else
            {
                // The fallback ignores both Tongji and the Department list and returns every field
                // of the module in 序号 order.
                dt = SelectFieldAll(ProjectA).Ds.Tables[0];
            }

            return dt;
        }

        /// <summary>
        /// 根据模块查询字段表
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <returns>返回数据集信息变量</returns>
        public DataSetInfo SelectFieldAll(string ProjectA)
        {
            // A fresh instance keeps a previous call's Ds or StrException from carrying over into
            // this result.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandText = "select [字段名称],[列名],[统计] from gz_project_b where [所属模块]=@strProjectA  ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                SqlDataAdapter ad = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs SelectFieldAll", ex.Message);
                    // On failure the caller receives StrException set and Ds left as the new
                    // instance had it.
                    dsinfo.StrException = "按模块查询字段异常。";
                    return dsinfo;
                }

                // Ds is assigned only after a successful fill.
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 取出工资模块列表
        /// </summary>
        /// <returns>返回工资模块数组</returns>
        public string[] GetProject()
        {
            string[] listStr = null;
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // DISTINCT returns each module name once, in whatever order the server produces.
                cmd.CommandText = "select distinct [所属模块] from gz_project_b ";
                SqlDataAdapter ad = new SqlDataAdapter
                {
                    SelectCommand = cmd
                };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                    // Field<string> maps a database NULL to null, so the array can contain a null
                    // entry.
                    listStr = ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("所属模块")).ToArray();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs GetProject", ex.Message);
                }
            }
            // A failed query leaves listStr null; swapping in an empty array means callers always
            // receive an array.
            if (listStr == null)
            {
                listStr = new string[0];
            }
            return listStr;
        }

        /// <summary>
        /// 取出指定模块的字段列表
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <returns>返回字段数组</returns>
        public string[] SelectFieldList(string ProjectA)
        {
            string[] listStr = null;
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Uses the same filter and 序号 order as GetField(string), so the two arrays line up
                // index by index when nothing changes between the calls.
                cmd.CommandText = "select [列名] from gz_project_b where [所属模块]=@strProjectA ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                SqlDataAdapter ad = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                    listStr = ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("列名")).ToArray();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs SelectFieldList", ex.Message);
                }
            }
            if (listStr == null)
            {
                listStr = new string[0];
            }
            return listStr;
        }

        /// <summary>
        /// 按指定模块查询字段列表
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <returns>返回字段数组</returns>
        public string[] GetField(string ProjectA)
        {
            string[] listStr = null;
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandText = "select 字段名称 from gz_project_b where [所属模块]=@strProjectA ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                SqlDataAdapter ad = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                    listStr = ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("字段名称")).ToArray();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs GetField", ex.Message);
                }
            }
            if (listStr == null)
            {
                listStr = new string[0];
            }
            return listStr;
        }

        /// <summary>
        /// 根据模块名称统计模块中字段数
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <param name="Field">字段名称</param>
        /// <returns>返回整数</returns>
        public int Rows(string ProjectA, string Field)
        {
            // A result above 0 means the field name already exists in that module; n stays 0 when
            // the query fails.
            int n = 0;
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // count(*) always yields exactly one row, so ExecuteScalar returns a number here,
                // zero when nothing matches.
                cmd.CommandText = "select count(*) from gz_project_b where [所属模块]=@strProjectA AND [字段名称]=@strField";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                cmd.Parameters.AddWithValue("@strField", Field);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    // The statement is executed twice, once for the null check and once for the
                    // value that is converted.
                    if (cmd.ExecuteScalar() != null)
                    {
                        n = Convert.ToInt16(cmd.ExecuteScalar(), mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs Rows", ex.Message);
                }
            }
            return n;
        }

        /// <summary>
        /// 修改gz_project_b表列名为新序号
        /// </summary>
        /// <param name="Id">序号</param>
        /// <returns>返回成功行数</returns>
        public TransitInfo UpdateField(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandText = "UPDATE gz_project_b SET [列名]=@strTableFieldName WHERE [序号]= @nid ";
                cmd.Parameters.AddWithValue("@nid", Id);
                // The new column name is "A" followed by Id, so Id "42" gives 列名 "A42"; this
                // replaces the placeholder that InsField writes and SelectFieldid finds.
                cmd.Parameters.AddWithValue("@strTableFieldName", "A" + Id);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    // SuccessRows is 0 when no row has that 序号.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs UpdateField", ex.Message);
                    trinfo.StrException = "修改列名异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除指定模块的所有数据
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <returns>返回事务信息变量</returns>
        public TransitInfo DelProjectA(string ProjectA)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Removes every field row of the module; gz_project_a is not touched here.
                cmd.CommandText = "DELETE  gz_project_b  WHERE [所属模块]= @strProjectA ";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs DelProjectA", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改指定模块名称下的指定字段的机构列
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <param name="Field">字段名称</param>
        /// <param name="Department">机构</param>
        /// <param name="Marker">值</param>
        public void UpdataFieldAndDepartment(string ProjectA, string Field, string Department, string Marker)
        {
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // The column is chosen by name through QuoteName while the value is a parameter;
                // only rows matching both module and field name change. Errors are only logged and
                // nothing is returned, so the caller cannot detect a failed update.
                cmd.CommandText = "UPDATE gz_project_b SET " + QuoteName(Department) + " =@strMarker WHERE [所属模块]= @strProjectA AND [字段名称] = @strField ";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                cmd.Parameters.AddWithValue("@strField", Field);
                cmd.Parameters.AddWithValue("@strMarker", Marker);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs UpdataFieldAndDepartment", ex.Message);
                }
            }
        }

        /// <summary>
        /// 取出指定模块编辑界的字段表
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <param name="Department">机构名称</param>
        /// <returns>返回数据集信息变量</returns>
        public DataSetInfo SelectFieldListView(string ProjectA, string Department)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // The Department column is both selected and used as the filter and sort key, so a
                // value of zero or less hides a field for that Department and positive values set
                // its display position.
                cmd.CommandText = "select [序号],[所属模块],[字段名称]," + QuoteName(Department) + " from gz_project_b where [所属模块]=@strProjectA AND " + QuoteName(Department) + ">0 ORDER BY " + QuoteName(Department);
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                SqlDataAdapter ad = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs SelectFieldListView", ex.Message);
                    dsinfo.StrException = "查询指定模块的字段列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改指定序号的字段数据
        /// </summary>
        /// <param name="Id">序号</param>
        /// <param name="NewField">字段值</param>
        /// <param name="Tongji">统计</param>
        /// <returns>返回事务信息变量</returns>
        public TransitInfo UpdateField(string Id, string NewField, string Tongji)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Changes the display name and statistics flag together; 列名 is left unchanged.
                cmd.CommandText = "UPDATE gz_project_b SET [字段名称]=@strNewField,[统计]=@strTongji WHERE [序号]= @nid ";
                cmd.Parameters.AddWithValue("@nid", Id);
                cmd.Parameters.AddWithValue("@strNewField", NewField);
                cmd.Parameters.AddWithValue("@strTongji", Tongji);
                // The connection is opened before the try block, so a connection failure is thrown
                // to the caller instead of being logged and returned in StrException.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                }
                try
                {
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs UpdateField", ex.Message);
                    trinfo.StrException = "修改指定的字段名称异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询列名为A的序号与所属模块
        /// </summary>
        /// <returns>返回数据集信息变量</returns>
        public DataSetInfo SelectFieldid()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // 'A' is the placeholder column name that InsField stores for a new field, so this
                // lists fields whose 序号 has not yet been folded into their 列名.
                cmd.CommandText = "select [序号],[所属模块] from gz_project_b where [列名]='A'";
                SqlDataAdapter ad = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs SelectFieldid", ex.Message);
                    dsinfo.StrException = "查询字段列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询指定模块的模块编辑界面的字段列表
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <returns>返回数据集信息变量</returns>
        public DataSetInfo SelectFieldListView(string ProjectA)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Unlike the two-argument overload, this returns every field of the module with
                // its statistics flag, sorted by 序号 and without any Department filter.
                cmd.CommandText = "select [序号],[所属模块],[字段名称],[统计] from gz_project_b where [所属模块]=@strProjectA ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                SqlDataAdapter ad = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs SelectFieldListView", ex.Message);
                    dsinfo.StrException = "查询字段列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 删除指定的序号的字段
        /// </summary>
        /// <param name="Fielid">序号</param>
        /// <returns>返回事物信息变量</returns>
        public TransitInfo DelFieldId(string Fielid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Deletes a single field row by 序号; SuccessRows 0 means no such row existed.
                cmd.CommandText = "DELETE  gz_project_b  WHERE [序号]= @strFielid";
                cmd.Parameters.AddWithValue("@strFielid", Fielid);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs DelFieldId", ex.Message);
                    trinfo.StrException = "删除字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改指定序号的字段机构的值
        /// </summary>
        /// <param name="Fieldid">序号</param>
        /// <param name="FieldidDepart">机构值</param>
        /// <param name="Department">机构名称</param>
        /// <returns>返回事物信息变量</returns>
        public TransitInfo UpdateFieldId(int Fieldid, int FieldidDepart, string Department)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Department selects the column by name, and the value is an int, so a positive
                // FieldidDepart makes the field appear at that position in the Department-filtered
                // queries of this class.
                cmd.CommandText = "UPDATE gz_project_b SET " + QuoteName(Department) + "=@nFieldid_Depart WHERE [序号]= @nFieldid ";
                cmd.Parameters.AddWithValue("@nFieldid", Fieldid);
                cmd.Parameters.AddWithValue("@nFieldid_Depart", FieldidDepart);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs UpdateFieldId", ex.Message);
                    trinfo.StrException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改指定模块名称下的字段的机构列
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <param name="Department">机构</param>
        /// <param name="Marker">值</param>
        public void UpdataFieldAndDepartment(string ProjectA, string Department, string Marker)
        {
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Unlike the four-argument overload, this writes the same Marker into the named
                // column for every field of the module at once; errors are only logged.
                cmd.CommandText = "UPDATE gz_project_b SET " + QuoteName(Department) + " =@strMarker WHERE [所属模块]= @strProjectA ";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                cmd.Parameters.AddWithValue("@strMarker", Marker);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs UpdataFieldAndDepartment", ex.Message);
                }
            }
        }

        /// <summary>
        /// 增加指定模块的字段
        /// </summary>
        /// <param name="ProjectA">模块名称</param>
        /// <param name="Field">字段名称</param>
        /// <returns>返回事物信息变量</returns>
        public TransitInfo InsField(string ProjectA, string Field)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Every new field starts with 统计 "允许" and the placeholder 列名 "A"; 序号 is not
                // supplied, so its value comes from the table definition.
                cmd.CommandText = "INSERT INTO gz_project_b ([所属模块],[字段名称],[列名],[统计]) VALUES (@strProjectA,@strField,@strTableField,@strTongji)";
                cmd.Parameters.AddWithValue("@strProjectA", ProjectA);
                cmd.Parameters.AddWithValue("@strField", Field);
                cmd.Parameters.AddWithValue("@strTableField", "A");//此处加了“A”,是为了后面用获取的序号作为列名
                cmd.Parameters.AddWithValue("@strTongji", "允许");
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs InsField", ex.Message);
                    trinfo.StrException = "添加字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改指定模块的模块名称
        /// </summary>
        /// <param name="OldProjectA">老模块名称</param>
        /// <param name="NewProjectA">新模块名称</param>
        /// <returns>返回事物信息变量</returns>
        public TransitInfo UpdateProjectA(string OldProjectA, string NewProjectA)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Renames the module for all its rows in gz_project_b only; gz_project_a's project
                // column is changed separately by GzProjectDAO.EditProject.
                cmd.CommandText = "UPDATE gz_project_b SET [所属模块]=@NewProjectA WHERE [所属模块]= @OldProjectA ";
                cmd.Parameters.AddWithValue("@OldProjectA", OldProjectA);
                cmd.Parameters.AddWithValue("@NewProjectA", NewProjectA);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectBDAO.cs UpdateProjectA", ex.Message);
                    trinfo.StrException = "修改模块名称异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
