/*
 * Reads and edits table kh_project_b. Its rows carry a [字段名称] label, a [列名] code, a [序号] key and
 * an [排序] order, plus one int column per department; those columns are added and dropped at run
 * time. Department names are spliced into SQL only through QuoteName, and row values are passed as
 * parameters. Select, SelectListView and SelectDs count a row as belonging to a department when
 * that department's column is above zero, and UpId and UpdataFieldAndDepartment write those
 * values. Database errors are logged through LSExceptionDAO and reported in StrException on the
 * returned object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace KH.DAL_SQL
{
    public class KHProjectBDAO
    {
        private readonly CultureProvider cultureProvider = new CultureProvider();
        private readonly LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();
        /// <summary>
        /// Each query method replaces this with a fresh DataSetInfo before using it, so a returned
        /// object holds only that call's outcome; a later call reassigns the field but leaves
        /// earlier returned references alone.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Reassigned at the start of each write method, or set from the publicclassDAO result in
        /// InsDepartment and Del; it is never reused across calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 列名加方括号并转义
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        private static string QuoteName(string strName)
        {
            // Wraps the name in brackets and doubles any closing bracket, so "a]b" becomes
            // "[a]]b]" and stays one identifier; null becomes "[]".
            return "[" + (strName ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 查询部门字段
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public DataSetInfo Select(string strDepartment)
        {
            // Reset first so a failed query returns an object whose Ds is unset and whose
            // StrException is filled.
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // When ExistProject returns false for this name, the department filter is skipped
                // and every row is returned through SelectAll, with only the two common columns.
                // The connection built above is then disposed without being opened.
                if (publicclassDAO.ExistProject("kh_project_b", strDepartment) == false)
                {
                    dsinfo = SelectAll();
                    return dsinfo;
                }

                SqlCommand myCommand = myConnection.CreateCommand();
                // Returns the label, the code and this department's own column, keeping only rows
                // where that column is above zero.
                myCommand.CommandText = "select [字段名称],[列名]," + QuoteName(strDepartment) + " from kh_project_b where  " + QuoteName(strDepartment) + ">0 ";

                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                DataSet myDataSet = new DataSet();
                myDataAdapter.SelectCommand = myCommand;
                try
                {
                    // Fill opens and closes the unopened connection itself, which is why no Open
                    // call appears in the read methods.
                    myDataAdapter.Fill(myDataSet);
                }
                catch (Exception e)
                {
                    // The tag passed to the log names the operation so entries can be told apart;
                    // the caller sees only the fixed message below.
                    exlog.InsException("kh_projectB_DAO.cs selectField", e.Message);
                    dsinfo.StrException = "查询字段异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myDataSet;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询经济指标特别项目列
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataSetInfo SelectDs(DataSet ds)
        {
            dsinfo = new DataSetInfo();
            StringBuilder stringBuilder = new StringBuilder();

            // Builds a WHERE condition that matches rows where any of the given columns is above
            // zero. The names come from the first column of each row in ds.Tables[0]. A null ds,
            // or one with no tables, throws here, outside the try block.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Stops one short of the last row so that " OR " appears only between terms. For
                // rows "X" and "Y" the condition becomes "[X]>0 OR [Y]>0".
                for (int i = 0; i < ds.Tables[0].Rows.Count - 1; i++)
                {
                    stringBuilder.Append(QuoteName(ds.Tables[0].Rows[i][0].ToString()) + ">0 OR ");
                }
                stringBuilder.Append(QuoteName(ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1][0].ToString()) + ">0");
            }
            else
            {
                // With no rows the condition is "0=1". This keeps the WHERE clause valid SQL and
                // makes the query return an empty table rather than all rows.
                stringBuilder.Append("0=1");
            }

            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select [字段名称],[列名] from kh_project_b where "
                    + stringBuilder
                    + " ORDER BY [序号]";

                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                DataSet myDataSet = new DataSet();
                myDataAdapter.SelectCommand = myCommand;
                try
                {
                    myDataAdapter.Fill(myDataSet);
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs selectField_ds", e.Message);
                    dsinfo.StrException = "查询字段异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myDataSet;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询所有字段
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectAll()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Used directly and also as the fallback in Select when ExistProject returns
                // false.
                myCommand.CommandText = "select [字段名称],[列名] from kh_project_b   ORDER BY [序号]";

                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                DataSet myDataSet = new DataSet();
                myDataAdapter.SelectCommand = myCommand;
                try
                {
                    myDataAdapter.Fill(myDataSet);
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs selectField_All", e.Message);
                    dsinfo.StrException = "查询字段异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myDataSet;
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加部门
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public TransitInfo InsDepartment(string strDepartment)
        {
            // Builds the column definition, for example "[Sales] int ", and hands it to InsField,
            // which adds the column to the table; the result object comes back unchanged.
            string strNewField = QuoteName(strDepartment) + " int ";
            trinfo = publicclassDAO.InsField("[kh_project_b]", strNewField);
            return trinfo;
        }

        #region 管理字段

        /// <summary>
        /// 查询所有部门项目
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectList()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Returns every column, department columns included, so the shape of the table
                // depends on which departments exist at the time.
                myCommand.CommandText = "select * from kh_project_b ORDER BY [序号]";

                SqlDataAdapter myDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = myCommand
                };
                DataSet myDataSet = new DataSet();
                try
                {
                    myDataAdapter.Fill(myDataSet);
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs selectFieldList", e.Message);
                    dsinfo.StrException = "查询字段异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myDataSet;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询ID
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectId()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Finds rows whose [列名] still holds the placeholder "A" that Ins writes, which
                // gives the [序号] of newly inserted rows.
                myCommand.CommandText = "select [序号] from kh_project_b " +
                                        "where [列名]='A'";

                SqlDataAdapter myDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = myCommand
                };
                DataSet myDataSet = new DataSet();
                try
                {
                    myDataAdapter.Fill(myDataSet);
                    // Ds is set inside the try, so it stays unset when Fill fails.
                    dsinfo.Ds = myDataSet;
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs selectFieldid", e.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加新内容
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // A new row starts with [列名] set to the placeholder "A" and [排序] set to 100.
                // SelectId finds such rows, and Up(string) replaces the placeholder with "A" plus
                // the row's [序号]. The department columns are not written here.
                myCommand.CommandText = "INSERT INTO kh_project_b ([字段名称],[列名],[排序]) VALUES (@strField,@strTableField,@strLevel)";
                myCommand.Parameters.AddWithValue("@strField", strField);
                myCommand.Parameters.AddWithValue("@strTableField", "A");
                myCommand.Parameters.AddWithValue("@strLevel", 100);

                try
                {
                    // The connection is new and therefore closed; the state check only guards
                    // against opening it twice.
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // SuccessRows holds the count from ExecuteNonQuery, normally 1 for this
                    // insert.
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs insField", e.Message);
                    trinfo.StrException = "添加字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询返回行数。
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo SelectRows(string strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Counts rows that carry exactly this label, for example 0 when the label is
                // unused and 1 when it already exists.
                myCommand.CommandText = "select count(*) from kh_project_b where [字段名称]=@strField";
                myCommand.Parameters.AddWithValue("@strField", strField);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // ExecuteScalar returns the single count value, which is converted with the
                    // culture from CultureProvider.Cu().
                    trinfo.RowsCount = Convert.ToInt32(myCommand.ExecuteScalar(), cultureProvider.Cu());
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs selectFieldrows", e.Message);
                    trinfo.StrException = "查询字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改字段
        /// </summary>
        /// <param name="nFieldid"></param>
        /// <param name="nFieldid_Depart"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public TransitInfo UpId(int nFieldid, int nFieldid_Depart, string strDepartment)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Writes nFieldid_Depart into the department's column on one row. A value of 0 or
                // below takes the row out of that department's results in Select, SelectListView
                // and SelectDs, and a positive value sets its position in SelectListView's
                // ordering.
                myCommand.CommandText = "UPDATE kh_project_b SET " + QuoteName(strDepartment) + "=@nFieldid_Depart " +
                                        "WHERE [序号]= @nFieldid ";
                myCommand.Parameters.AddWithValue("@nFieldid", nFieldid);
                myCommand.Parameters.AddWithValue("@nFieldid_Depart", nFieldid_Depart);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs updateFieldId", e.Message);
                    trinfo.StrException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改字段
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strNewField"></param>
        /// <param name="strLevel"></param>
        /// <returns></returns>
        public TransitInfo Up(string strId, string strNewField, string strLevel)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Renames the row's label and sets its [排序]; strId and strLevel are passed as
                // strings and converted by SQL Server to the column types.
                myCommand.CommandText = "UPDATE kh_project_b SET [字段名称]=@strNewField ,[排序]=@strLevel " +
                                        "WHERE [序号]= @nid ";
                myCommand.Parameters.AddWithValue("@nid", strId);
                myCommand.Parameters.AddWithValue("@strNewField", strNewField);
                myCommand.Parameters.AddWithValue("@strLevel", strLevel);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs updateField", e.Message);
                    trinfo.StrException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新字段
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo Up(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Sets [列名] to "A" followed by the id, so row 17 gets "A17". This replaces the "A"
                // placeholder that Ins writes, and SelectId no longer returns the row.
                myCommand.CommandText = "UPDATE kh_project_b SET [列名]=@strTableFieldName " +
                                        "WHERE [序号]= @nid ";
                myCommand.Parameters.AddWithValue("@nid", strId);
                myCommand.Parameters.AddWithValue("@strTableFieldName", "A" + strId);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs updateField", e.Message);
                    trinfo.StrException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public TransitInfo Del(string strDepartment)
        {
            // Only the bracketed name is passed, without a type; DelField removes that column, and
            // its result object is returned as is.
            string strNewField = QuoteName(strDepartment);
            trinfo = publicclassDAO.DelField("[kh_project_b]", strNewField);
            return trinfo;
        }

        /// <summary>
        /// 删除字段
        /// </summary>
        /// <param name="strFielid"></param>
        /// <returns></returns>
        public TransitInfo DelId(string strFielid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Removes one row by [序号]. SuccessRows is 0 when no row has that id.
                myCommand.CommandText = "DELETE  kh_project_b  WHERE [序号]= @strFielid";
                myCommand.Parameters.AddWithValue("@strFielid", strFielid);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs delFieldid", e.Message);
                    trinfo.StrException = "删除字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 经济指标设置
        /// <summary>
        /// 更新指定字段的部门列的值
        /// </summary>
        /// <param name="strField"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strMarker"></param>
        /// <returns></returns>
        public TransitInfo UpdataFieldAndDepartment(string strField, string strDepartment, string strMarker)
        {
            trinfo = new TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Matches rows by label rather than by [序号], so every row that carries the label
                // gets the marker in the department column.
                myCommand.CommandText = "UPDATE kh_project_b SET " + QuoteName(strDepartment) + " =@strMarker WHERE  [字段名称] = @strField ";
                myCommand.Parameters.AddWithValue("@strField", strField);
                myCommand.Parameters.AddWithValue("@strMarker", strMarker);

                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // The affected-row count is discarded, so a returned object without
                    // StrException does not show whether any row matched.
                    myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs updataFieldAndDepartment", e.Message);
                    trinfo.StrException = "更新字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        /// <summary>
        /// 查询所有经济指标
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectView()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Lists all rows by [排序] alone and leaves out the department columns.
                myCommand.CommandText = "select [序号],[字段名称],[排序] from kh_project_b    ORDER BY [排序]";

                SqlDataAdapter myDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = myCommand
                };
                DataSet myDataSet = new DataSet();
                try
                {
                    myDataAdapter.Fill(myDataSet);
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs selectFieldList_view", e.Message);
                    dsinfo.StrException = "查询字段异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myDataSet;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询部门所有经济指标
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public DataSetInfo SelectListView(string strDepartment)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                // Lists only rows where the department's column is above zero, ordered first by
                // that column's value and then by [排序] within equal values.
                myCommand.CommandText = "select [序号],[字段名称]," + QuoteName(strDepartment) + ",[排序] from kh_project_b where "
                                        + QuoteName(strDepartment) + ">0 ORDER BY " + QuoteName(strDepartment) + ",[排序]";

                SqlDataAdapter myDataAdapter = new SqlDataAdapter
                {
                    SelectCommand = myCommand
                };
                DataSet myDataSet = new DataSet();
                try
                {
                    myDataAdapter.Fill(myDataSet);
                }
                catch (Exception e)
                {
                    exlog.InsException("kh_projectB_DAO.cs selectFieldList_view", e.Message);
                    dsinfo.StrException = "查询字段异常。";
                    return dsinfo;
                }
                dsinfo.Ds = myDataSet;
            }
            return dsinfo;
        }
    }
}
