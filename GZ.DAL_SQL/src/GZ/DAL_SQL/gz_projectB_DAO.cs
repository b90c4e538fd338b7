/*
 * Reads and edits rows of the SQL Server table gz_project_b. Each row links a [所属模块] value to a
 * [字段名称] and a [列名], and extra int columns, one per strDepartment, hold numbers that pick and
 * order rows. Most methods open their own SqlConnection from the "lsstring" connection string
 * after passing it through configstringDAO.Decryplssting, and dispose it before returning. Most
 * results come back in the shared dsinfo or trinfo fields: nException is set to -1 at the start
 * and to 1 once a caught database error has been logged through exlog. Caller-supplied column
 * names are spliced into SQL through QuoteName, while values are sent as parameters.
 */
using System;
using System.Linq;
using System.Text;
using GARTATRO.Model;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

using GARTATRO.DAL_SQL;

namespace GZ.DAL_SQL
{
    /// <summary>
    /// Data-access class for gz_project_b. dsinfo and trinfo are reused by the calls on one
    /// instance, and each method resets only the members it writes. So when a Fill fails, dsinfo.ds
    /// still holds the DataSet from an earlier call, and callers must check nException before
    /// reading it.
    /// </summary>
    public class gz_projectB_DAO
    {
        #region 成员变量
        private ls_configstring configstringDAO = new ls_configstring();
        private ls_publicclass publicclassDAO = new ls_publicclass();
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Caught failures are logged through exlog.insexception with a label and the exception
        /// message, and are not rethrown; the caller learns of them only through nException.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        #endregion

        /// <summary>
        /// Puts a column name in square brackets for SQL Server and doubles every closing bracket
        /// inside it, so "a]b" becomes "[a]]b]" and the name cannot close the identifier early. A
        /// null name is treated as empty and gives "[]".
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        public datasetinfo selectField()
        {
            // The helper's result replaces the shared dsinfo, including its nException.
            dsinfo = publicclassDAO.selectIsnullfield("gz_project_b");
            return dsinfo;
        }

        /// <summary>
        /// Checks whether gz_project_b has a column named strDepartment by looking the name up in
        /// syscolumns under the table's OBJECT_ID. columnscount ends as 1 when the column exists
        /// and 0 when it does not. nException is 1 only when opening or querying failed.
        /// </summary>
        public transitinfo selectconn(String strDepartment)
        {
            // Both members are reset first because trinfo is shared, so a stale columnscount from
            // an earlier call cannot leak into this result.
            trinfo.nException = -1;
            trinfo.columnscount = 0;
            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT name FROM syscolumns WHERE (id = OBJECT_ID('gz_project_b')) AND (name=@strDepartment)";
                // A null name is sent as DBNull; under SQL Server's usual NULL comparison "name =
                // NULL" matches nothing, so columnscount stays 0.
                cmd.Parameters.AddWithValue("@strDepartment", (object)strDepartment ?? DBNull.Value);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar returns null when the query yields no row, so any non-null
                    // value means the name matched a column of the table.
                    if (cmd.ExecuteScalar() != null)
                    {
                        trinfo.columnscount = 1;
                    }
                    // The finally block still disposes the connection, including after the early
                    // return from the catch.
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_wageDAO.cs selectconn", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }


        /// <summary>
        /// Lists [字段名称] and [列名] for module strProjectA, keeping rows whose strDepartment column is
        /// above zero and ordering them by that column. publicclassDAO.selectproject is asked
        /// first. When it reports a columnscount of 0, the method returns
        /// selectField_All(strProjectA) instead, so an unknown department yields every row of the
        /// module in [序号] order.
        /// </summary>
        public datasetinfo selectField(String strProjectA, String strDepartment)
        {
            dsinfo.nException = -1;
            

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                trinfo = publicclassDAO.selectproject("gz_project_b", strDepartment);
                // A positive nException from the helper ends the method with nException 1 and no
                // new DataSet.
                if(trinfo.nException>0)
                {
                    dsinfo.nException = 1;
                    return dsinfo;
                }
                if (trinfo.columnscount > 0)
                {
                    SqlCommand cmd = conn.CreateCommand();
                    // A column name cannot be a parameter, so the department goes in through
                    // QuoteName and is used both to filter and to sort. For column values 3, 1, 0
                    // and NULL, only the rows with 1 and 3 come back, in that order: 0 fails ">0"
                    // and NULL matches no comparison.
                    cmd.CommandText = "select [字段名称],[列名] from gz_project_b where [所属模块]=@strProjectA AND " + QuoteName(strDepartment) + ">0 ORDER BY " + QuoteName(strDepartment);
                    cmd.Parameters.AddWithValue("@strProjectA", strProjectA);

                    SqlDataAdapter ad = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    ad.SelectCommand = cmd;
                    try
                    {
                        // Fill opens the closed connection itself and closes it again afterwards,
                        // which is why this method never calls Open.
                        ad.Fill(ds);
                    }
                    catch (Exception ex)
                    {
                        exlog.insexception("gz_projectB_DAO.cs selectField", ex.Message);
                        dsinfo.nException = 1;
                        return dsinfo;
                    }
                    dsinfo.ds = ds;
                }
                else
                {
                    // The fallback's datasetinfo replaces dsinfo, so its nException and ds are
                    // what the caller sees.
                    dsinfo = selectField_All(strProjectA);
                    return dsinfo;
                }
               
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
      
            return dsinfo;
        }
        /// <summary>
        /// Returns [字段名称] and [列名] for module strProjectA where any of several department columns
        /// is above zero, ordered by [序号]. The column names are read from the first column of each
        /// row of ds.Tables[0]. ds must hold at least one row, because the last row is read at
        /// index Rows.Count - 1.
        /// </summary>
        public datasetinfo selectField_ds(String strProjectA, DataSet ds)
        {
            dsinfo.nException = -1;
            StringBuilder sbphone = new StringBuilder();
            // The loop stops one row short so the last name can be added without a trailing " OR
            // "; rows "D1" and "D2" build "[D1]>0 OR [D2]>0".
            for (int i = 0; i < ds.Tables[0].Rows.Count - 1; i++)
            {
                sbphone.Append(QuoteName(ds.Tables[0].Rows[i][0].ToString()) + ">0 OR ");
            }
            sbphone.Append(QuoteName(ds.Tables[0].Rows[ds.Tables[0].Rows.Count-1][0].ToString()) + ">0");

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                // The OR list is wrapped in parentheses so the module test applies to every
                // alternative. Without them, AND would bind only to the first column test, and
                // rows of other modules could match the later ones.
                cmd.CommandText = "select [字段名称],[列名] from gz_project_b where [所属模块]=@strProjectA AND ("+sbphone+") ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);

                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet dsnew = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(dsnew);
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectField", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
                dsinfo.ds = dsnew;
              
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }

            return dsinfo;
        }
        /// <summary>
        /// Lists [字段名称] and [列名] for every row of module strProjectA in [序号] order, with no
        /// department filter. The two department lookups fall back to it when their column is not
        /// found.
        /// </summary>
        public datasetinfo selectField_All(String strProjectA)
        {
            dsinfo.nException = -1;
            // The using block disposes the connection even when the catch returns from inside it.
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [字段名称],[列名] from gz_project_b where [所属模块]=@strProjectA  ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);

                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectField_All", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns each distinct [所属模块] value once. No ORDER BY is given, so the order of the rows
        /// is not fixed.
        /// </summary>
        public datasetinfo selectProjectA()
        {
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct [所属模块] from gz_project_b ";
               
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try 
	            {	        
		            ad.Fill(ds);
	            }
	            catch (Exception ex)
	            {
		            exlog.insexception("gz_projectB_DAO.cs selectProjectA",ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
	            }
                dsinfo.ds = ds;
            }
            return dsinfo; 
        }
        public transitinfo insDepartment(String strDepartment)
        {
            // The text is the column name followed by its type: "Sales" gives "[Sales]  int". That
            // is why the department queries can compare these columns with 0 and sort by them.
            string strfield = QuoteName(strDepartment) + "  int";
            // The table name is passed already bracketed, and the helper's transitinfo replaces
            // trinfo.
            trinfo = publicclassDAO.insField("[gz_project_b]",strfield);
            return trinfo;
        }


        /// <summary>
        /// Returns every column of module strProjectA's rows in [序号] order. Fill has no catch here,
        /// so a database error reaches the caller and dsinfo.nException stays -1.
        /// </summary>
        public datasetinfo selectFieldList(String strProjectA)
        {
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from gz_project_b where [所属模块]=@strProjectA ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter ad = new SqlDataAdapter();
                ad.SelectCommand = cmd;
                DataSet ds = new DataSet();
                ad.Fill(ds);
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 匹配配置表的法项目，对应相应法典的那一列，非空的才返回
        /// </summary>
        ///	<param name="strProjectA">对应配置表所属模块列</param>
        /// <param name="strDepartment">对应的法典列名</param>
        /// <returns></returns>
        public datasetinfo selectFieldAndDepartment(String strProjectA, String strDepartment)
        {
            // Same steps and fallback as selectField(strProjectA, strDepartment). Rows whose
            // department column is above zero come back ordered by it, and an unknown column
            // returns the whole module through selectField_All.
            dsinfo.nException = -1;

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                trinfo = publicclassDAO.selectproject("gz_project_b", strDepartment);
                if (trinfo.nException > 0)
                {
                    dsinfo.nException = 1;
                    return dsinfo;
                }
                if (trinfo.columnscount > 0)
                {
                    SqlCommand cmd = conn.CreateCommand();
                    // The department column is both the filter and the sort key, so its positive
                    // values set the order in which the fields are listed.
                    cmd.CommandText = "select [字段名称],[列名] from gz_project_b where [所属模块]=@strProjectA AND " + QuoteName(strDepartment) + ">0 ORDER BY " + QuoteName(strDepartment);
                    cmd.Parameters.AddWithValue("@strProjectA", strProjectA);

                    SqlDataAdapter ad = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    ad.SelectCommand = cmd;
                    try
                    {
                        ad.Fill(ds);
                    }
                    catch (Exception ex)
                    {
                        exlog.insexception("gz_projectB_DAO.cs selectField", ex.Message);
                        dsinfo.nException = 1;
                        return dsinfo;
                    }
                    dsinfo.ds = ds;
                }
                else
                {
                    dsinfo = selectField_All(strProjectA);
                    return dsinfo;
                }
               
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
      
            return dsinfo;
        }
        public datasetinfo NotselectFieldAndDepartment(String strProjectA, String strDepartment)
        {
            // Returns only [列名] for module strProjectA rows whose strDepartment column equals 0,
            // in [序号] order; these are the rows the ">0" queries leave out. Rows holding NULL
            // match neither test and appear in neither list.
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // No column check is made first, so an unknown department makes SQL Server reject
                // the query. The error is caught, logged and reported as nException 1.
                String strSQL = "select [列名] from gz_project_b where [所属模块]=@strProjectA AND " + QuoteName(strDepartment) + "=0 ORDER BY [序号]";

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = strSQL;
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);

                SqlDataAdapter ad = new SqlDataAdapter();
                ad.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs NotselectFieldAndDepartment", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }

            }
            return dsinfo;
        }
        public transitinfo selectFieldrows(String strProjectA, String strField)
        {
            // A fresh transitinfo is used, so this count never disturbs the shared trinfo.
            transitinfo allinfo = new transitinfo();
            allinfo.nException = -1;
            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts rows of module strProjectA whose [字段名称] equals strField; 0 means the pair
                // is absent.
                cmd.CommandText = "select count(*) from gz_project_b where [所属模块]=@strProjectA AND [字段名称]=@strField";
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                cmd.Parameters.AddWithValue("@strField", strField);
 
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // COUNT(*) always returns one value, so Convert.ToInt32 gets a number even
                    // when nothing matches.
                    allinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectFieldrows", ex.Message);
                    allinfo.nException = 1;
                    return allinfo;
                }
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }

            return allinfo;
        }

        /// <summary>
        /// Sets [列名] of the row whose [序号] equals strId to "A" followed by strId, so id "12" gets
        /// "A12". This matches the other methods: insField writes a bare "A" as [列名], and
        /// selectFieldid lists the rows that still hold it.
        /// </summary>
        public transitinfo updateField(String strId)
        {
            trinfo.nException = -1;
          
            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE gz_project_b SET [列名]=@strTableFieldName WHERE [序号]= @nid ";
                cmd.Parameters.AddWithValue("@nid", strId);
				cmd.Parameters.AddWithValue("@strTableFieldName", "A"+strId);
                // Open sits outside the inner try. A connection failure is therefore not logged
                // here; it passes through the finally, which disposes the connection, and reaches
                // the caller as an exception.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                   // rowsnum is the number of rows changed, 0 when no row has that id.
                   trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs updateField", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }

        public transitinfo delField(String strDepartment)
        {
            // Only the bracketed column name is passed, together with the bracketed table name;
            // the work and the returned transitinfo come from publicclassDAO.delField.
            string strfield = QuoteName(strDepartment);
            trinfo = publicclassDAO.delField("[gz_project_b]", strfield);
            return trinfo;
        }
        /// <summary>
        /// Deletes every row of module strProjectA whose [字段名称] is strField. rowsnum reports how
        /// many rows went, 0 when none matched, and more than 1 if the pair was stored twice.
        /// </summary>
        public transitinfo delField(String strProjectA, String strField)
        {
            trinfo.nException = -1;

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE  gz_project_b  WHERE [所属模块]= @strProjectA AND [字段名称] = @strField ";
                
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                cmd.Parameters.AddWithValue("@strField", strField);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs delField", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }
        /// <summary>
        /// Deletes all rows of module strProjectA. After this, selectProjectA no longer lists the
        /// module.
        /// </summary>
        public transitinfo delProjectA(String strProjectA)
        {
            trinfo.nException = -1;

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE  gz_project_b  WHERE [所属模块]= @strProjectA ";

                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs delProjectA", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }

        
        /// <summary>
        /// 修改法典、C类账表的对应字段列名，以及对应的法典列的字段
        /// </summary>
        /// <param name="strProjectA">对应当前项目列</param>
        /// <param name="strField">对应的字段列名</param>
        /// <param name="strDepartment">对应的列名</param>
        /// <param name="strMarker">修改测试的值</param>
        /// <returns></returns>
        public transitinfo updataFieldAndDepartment(String strProjectA, String strField, String strDepartment, String strMarker)
        {
            // Writes strMarker into the strDepartment column of module strProjectA's rows whose
            // [字段名称] is strField. ExecuteNonQuery's row count is not stored, so trinfo.rowsnum
            // keeps its earlier value. strMarker is a string that SQL Server converts to the
            // column's type: for an int column added by insDepartment, "3" is stored as 3, while
            // "x" fails and comes back as nException 1.
            trinfo.nException = -1;
            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE gz_project_b SET " + QuoteName(strDepartment) + " =@strMarker WHERE [所属模块]= @strProjectA AND [字段名称] = @strField ";

                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                cmd.Parameters.AddWithValue("@strField", strField);
                cmd.Parameters.AddWithValue("@strMarker", strMarker);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs updataFieldAndDepartment", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }
        /// <summary>
        /// 获取配置表所有信息
        /// </summary>
        /// <param name="strProjectA">所属项目</param>
        /// <param name="strDepartment">法典</param>
        /// <returns></returns>
        public datasetinfo selectFieldList_view(String strProjectA,String strDepartment)
        {
            // Returns [序号], [所属模块], [字段名称] and the strDepartment column for module strProjectA's
            // rows whose value there is above zero, ordered by that value. Nothing is caught, so
            // an unknown column name raises an exception to the caller and nException stays -1.
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [序号],[所属模块],[字段名称]," + QuoteName(strDepartment) + " from gz_project_b where [所属模块]=@strProjectA AND " + QuoteName(strDepartment) + ">0 ORDER BY " + QuoteName(strDepartment);
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter ad = new SqlDataAdapter();
                ad.SelectCommand = cmd;
                DataSet ds = new DataSet();
                ad.Fill(ds);
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        public transitinfo updateField(String strId, String strNewField)
        {
            // This overload changes [字段名称] of the row with [序号] strId to strNewField and leaves
            // [列名] as it is, unlike updateField(strId).
            trinfo.nException = -1;

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE gz_project_b SET [字段名称]=@strNewField WHERE [序号]= @nid ";
                cmd.Parameters.AddWithValue("@nid", strId);
                cmd.Parameters.AddWithValue("@strNewField", strNewField);

                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs updateField", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }

        public datasetinfo selectFieldid()
        {
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Lists [序号] and [所属模块] of rows whose [列名] is exactly 'A', the value insField
                // writes. Once updateField(strId) turns it into "A" plus the id, the row drops out
                // of this list.
                cmd.CommandText = "select [序号],[所属模块] from gz_project_b where [列名]='A'";
                SqlDataAdapter ad = new SqlDataAdapter();
                ad.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectFieldid", ex.Message);
                    dsinfo.nException=1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        public datasetinfo selectFieldList_view(String strProjectA)
        {
            // Like the two-argument overload but with no department column and no filter, in [序号]
            // order. Errors from Fill are not caught and reach the caller.
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [序号],[所属模块],[字段名称] from gz_project_b where [所属模块]=@strProjectA ORDER BY [序号]";
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter ad = new SqlDataAdapter();
                ad.SelectCommand = cmd;
                DataSet ds = new DataSet();
                ad.Fill(ds);
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        public transitinfo delFieldid(String strFielid)
        {
            // Deletes the single row whose [序号] equals strFielid; rowsnum is 0 when no such row
            // exists.
            trinfo.nException = -1;

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE  gz_project_b  WHERE [序号]= @strFielid";
                cmd.Parameters.AddWithValue("@strFielid", strFielid);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs delField", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }

        public transitinfo updateFieldId(int nFieldid,int nFieldid_Depart, String strDepartment)
        {
            // Stores nFieldid_Depart in the strDepartment column of the row whose [序号] is
            // nFieldid. The department queries keep rows above zero and sort by this column, so
            // storing 2 places the row after one holding 1. Storing 0 moves it to the
            // NotselectFieldAndDepartment list.
            trinfo.nException = -1;

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE gz_project_b SET " + QuoteName(strDepartment) + "=@nFieldid_Depart WHERE [序号]= @nFieldid ";
                cmd.Parameters.AddWithValue("@nFieldid", nFieldid);
                // Both values are sent as int parameters, so no string conversion happens; only
                // the column name is spliced into the SQL.
                cmd.Parameters.AddWithValue("@nFieldid_Depart", nFieldid_Depart);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs updateFieldId", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }
        public transitinfo updataFieldAndDepartment(String strProjectA, String strDepartment, String strMarker)
        {
            // Writes strMarker into the strDepartment column of every row of module strProjectA.
            // It uses the same string-to-column conversion as the four-argument overload and also
            // leaves rowsnum unchanged. With "0", the whole module moves into the
            // NotselectFieldAndDepartment list.
            trinfo.nException = -1;
            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE gz_project_b SET " + QuoteName(strDepartment) + " =@strMarker WHERE [所属模块]= @strProjectA ";

                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                cmd.Parameters.AddWithValue("@strMarker", strMarker);
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs updataFieldAndDepartment", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
            return trinfo;
        }

        public transitinfo insField(String strProjectA, String strField)
        {
            // Adds a row for module strProjectA and field strField with [列名] "A"; columns not
            // named, including the department columns, take their defaults or NULL. Nothing here
            // checks for an existing pair; selectFieldrows gives that count.
            trinfo.nException = -1;

            System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "INSERT INTO gz_project_b ([所属模块],[字段名称],[列名]) VALUES (@strProjectA,@strField,@strTableField)";
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                cmd.Parameters.AddWithValue("@strField", strField);
                cmd.Parameters.AddWithValue("@strTableField", "A");
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                try
                {
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectB_DAO.cs insField", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                // The return is inside the try, and the finally still disposes the connection
                // after it.
                return trinfo;
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }

        internal datasetinfo selectField_Xiangme(string strProjectA, string strXiangmu)
        {
            // Internal to this assembly. Returns all columns of the rows matching both the module
            // and [字段名称] strXiangmu; Fill errors are not caught and reach the caller.
            dsinfo.nException = -1;
            using (System.Data.SqlClient.SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from gz_project_b where [所属模块]=@strProjectA AND  [字段名称]=@strXiangmu ";
                cmd.Parameters.AddWithValue("@strProjectA", strProjectA);
                cmd.Parameters.AddWithValue("@strXiangmu", strXiangmu);
                SqlDataAdapter ad = new SqlDataAdapter();
                ad.SelectCommand = cmd;
                DataSet ds = new DataSet();
                ad.Fill(ds);
                dsinfo.ds = ds;
            }
            return dsinfo;

        }
    }
}
