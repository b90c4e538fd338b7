/*
 * Reads and edits table gz_project_b. Each row ties a field name ([字段名称]) to a module ([所属模块]) and
 * an order number ([序号]), and each department is a column of its own that holds '√' marks. Every
 * method opens a new connection from the "lsstring" connection string and binds values as
 * parameters. Department names are spliced into the SQL only after bracket quoting by quoteColumn
 * or quoteColumnList. Most results come back in the shared instance fields dsinfo and trinfo, with
 * nException set to -1 before the work and to 1 after a logged failure, so a caller must read a
 * result before the next call on the same instance overwrites it.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.Model; 


namespace GARTATRO.DAL_SQL
{
    public class gz_projectB_DAO
    {
        /// <summary>
        /// Helper whose selectIsnullfield, insField and delField run the table-wide operations that
        /// selectField(), insDepartment and delField(strDepartment) hand on to it.
        /// </summary>
        ls_publicclass publicclassDAO = new ls_publicclass(); 
        /// <summary>
        /// Shared result for dataset queries; on failure ds keeps the value from an earlier call,
        /// and selectField() replaces the whole object with the helper's result.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();  
        /// <summary>
        /// Shared result for commands; rowsnum is written only after a successful command, so after
        /// a failure it still holds the count from an earlier call.
        /// </summary>
        transitinfo trinfo = new transitinfo(); 
        /// <summary>
        /// Logger that each catch block calls with a method label and the exception message before
        /// reporting nException = 1.
        /// </summary>
        ls_exception exlog = new ls_exception(); 

        /// <summary>
        /// Wraps a name in square brackets and doubles every ']' inside it, so SQL Server reads the
        /// whole string as one identifier: "a]b" becomes "[a]]b]", and null or "" becomes "[]".
        /// </summary>
        private static string quoteColumn(string strColumn)
        {
            return "[" + (strColumn ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Turns a comma-separated name list into quoted names, each preceded by a comma, ready to
        /// follow a fixed column list: " d1 , [d2] ,," gives ",[d1],[d2]", and null or an all-blank
        /// list gives "".
        /// </summary>
        private static string quoteColumnList(string strColumns)
        {
            StringBuilder strBuild = new StringBuilder();
            foreach (string strItem in (strColumns ?? "").Split(','))
            {
                string strName = strItem.Trim();
                if (strName.Length == 0)
                {
                    continue;
                }
                // A name already in brackets is unwrapped and its doubled ']]' undone first, so
                // quoteColumn doesn't quote it twice: "[x]]y]" becomes "x]y" and then "[x]]y]"
                // again.
                if (strName.Length >= 2 && strName.StartsWith("[") && strName.EndsWith("]"))
                {
                    strName = strName.Substring(1, strName.Length - 2).Replace("]]", "]");
                }
                strBuild.Append(",").Append(quoteColumn(strName));
            }
            return strBuild.ToString();
        }

        /// <summary>
        /// Replaces the shared dsinfo with the object the helper returns for gz_project_b, so a ds
        /// left by earlier calls is dropped.
        /// </summary>
        public datasetinfo selectField()
        {
            //选择数据表gz_project_b中的所有字段 
            dsinfo = publicclassDAO.selectIsnullfield("gz_project_b") ;
            return dsinfo;
        }
        /// <summary>
        /// Reports through columnscount whether gz_project_b has a column named strDepartment: 1 if
        /// syscolumns holds a match, 0 if not, and nException 1 if the lookup failed. It writes
        /// into the shared trinfo, overwriting whatever an earlier command left there.
        /// </summary>
        public transitinfo selectconn(string strDepartment)
        {
            //判断一个部门是否存在
            trinfo.nException = -1;
            // Reset before the lookup so a "found" result from an earlier call can't carry over.
            trinfo.columnscount = 0;
            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand selectcomm = selectconn.CreateCommand();
                selectcomm.CommandText = "SELECT name FROM syscolumns WHERE (id = OBJECT_ID('gz_project_b')) AND (name=@strDepartment)";
                // A null name is sent as "", which matches no column and so yields columnscount 0.
                selectcomm.Parameters.AddWithValue("@strDepartment", strDepartment ?? "");
                selectcomm.CommandType = CommandType.Text;
                try
                {
                    if (selectconn.State == ConnectionState.Closed)
                    {
                        // Open sits inside the try here, so a connection failure is logged and
                        // reported as nException 1 rather than thrown.
                        selectconn.Open();
                    }

                    // ExecuteScalar returns null when the query yields no row, so a non-null value
                    // means the column exists.
                    if (selectcomm.ExecuteScalar() != null)
                    {
                        trinfo.columnscount = 1 ;
                    }
                    
                    selectconn.Close();
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_wageDAO.cs selectconn", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                } 

            }
            return trinfo;
        }
        /// <summary>
        /// Returns the field names of module strProjectA marked '√' in the department column, in
        /// [序号] order, or every field of the module when that column doesn't exist. If there is no
        /// column "Sales", the call gives the same result as selectField_All(strProjectA).
        /// </summary>
        public datasetinfo selectField(string strProjectA, string strDepartment)
        {
            //选择数据表gz_project_b中的所有字段 
            dsinfo.nException = -1;
            using (SqlConnection selectconnection = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {                                

                // The existence check runs first because splicing a missing column into the query
                // would make it fail; it also overwrites the shared trinfo.
                trinfo = selectconn(strDepartment);
                if (trinfo.nException > 0)
                {
                    dsinfo.nException = 1;
                    return dsinfo;
                }  
                if (trinfo.columnscount > 0)
                {
                    SqlCommand selectcomm = selectconnection.CreateCommand();
                     selectcomm.CommandText = "select [字段名称] from gz_project_b where [所属模块]=@strProjectA AND " + quoteColumn(strDepartment) + "='√' ORDER BY [序号]";
                    selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                    SqlDataAdapter selectdap = new SqlDataAdapter();
                    DataSet selectds = new DataSet();

                    selectdap.SelectCommand = selectcomm;
                    try
                    {
                        // Fill opens the closed connection itself and closes it again, which is
                        // why no Open call appears here.
                        selectdap.Fill(selectds);  
                    }
                    catch (Exception e)
                    {
                        exlog.insexception("gz_projectB_DAO.cs selectField", e.Message);
                        dsinfo.nException = 1;
                        return dsinfo;
                    }

                    dsinfo.ds = selectds;
                } 
                else
                {
                    // The fallback returns the shared dsinfo after selectField_All has filled it
                    // or flagged a failure.
                    dsinfo = selectField_All(strProjectA);
                    return dsinfo;
                } 
            }
            return dsinfo;
        }


        /// <summary>
        /// Builds one query that returns the module's field names marked '√' in any of the
        /// department columns listed in the first column of ds's first table.
        /// </summary>
        public datasetinfo selectField_ds(string strProjectA, DataSet ds)
        {
            //根据选择的对象选择数据表gz_project_b中的所有字段 
            dsinfo.nException = -1;

            StringBuilder strBuild = new StringBuilder() ;
            // Joins one "[col]='√'" test per row of the first table with OR, the last one without
            // a trailing OR. Rows {d1,d2} give "[d1]='√' OR [d2]='√'". An empty table sends no
            // query and returns with nException set to 1. A null ds or a table-less ds throws,
            // outside the try.
            if (ds.Tables[0].Rows.Count == 0)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            for (int i = 0; i < ds.Tables[0].Rows.Count - 1; i++)
            {
                strBuild.Append(quoteColumn(ds.Tables[0].Rows[i][0].ToString()) + "='√' OR ");
            }
            strBuild.Append(quoteColumn(ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1][0].ToString()) + "='√'");

            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand selectcomm = selectconn.CreateCommand();
                // The OR group sits in parentheses so the [所属模块] test applies to every department
                // test, not just the first one.
                selectcomm.CommandText = "select [字段名称] from gz_project_b where [所属模块]=@strProjectA AND (" + strBuild +") ORDER BY [序号]";
                selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter selectdap = new SqlDataAdapter();
                DataSet selectds = new DataSet();

                selectdap.SelectCommand = selectcomm;
                try
                {
                    selectdap.Fill(selectds);
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectField", e.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }

                dsinfo.ds = selectds;

            }
            return dsinfo;
        } 
        /// <summary>
        /// Returns every field name of module strProjectA in [序号] order, whatever the department
        /// marks are; an unknown module gives an empty table, not an error.
        /// </summary>
        public datasetinfo selectField_All(string strProjectA)
        {
            //选择数据表gz_project_b明的所有字段 
            dsinfo.nException = -1;
            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand selectcomm = selectconn.CreateCommand();
                selectcomm.CommandText = "select [字段名称] from gz_project_b where [所属模块]=@strProjectA  ORDER BY [序号]";
                selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter selectdap = new SqlDataAdapter();
                DataSet selectds = new DataSet();

                selectdap.SelectCommand = selectcomm;
                try
                {
                    selectdap.Fill(selectds);
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectField_All", e.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }

                dsinfo.ds = selectds;

            }
            return dsinfo;
        }
        
        /// <summary>
        /// Lists each module name once, since rows with the same [所属模块] collapse through distinct;
        /// the row order isn't fixed because there is no ORDER BY.
        /// </summary>
        public datasetinfo selectProjectA()
        {
            //选择数据表gz_project_b中的所有所属模块 
            dsinfo.nException = -1;
            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand selectcomm = selectconn.CreateCommand();
                selectcomm.CommandText = "select distinct [所属模块] from gz_project_b ";
                SqlDataAdapter selectdap = new SqlDataAdapter();
                DataSet selectds = new DataSet();

                selectdap.SelectCommand = selectcomm;
                try
                {
                    selectdap.Fill(selectds);
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectProjectA", e.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }

                dsinfo.ds = selectds;

            }
            return dsinfo;
        }
         
        /// <summary>
        /// Adds a department as a new varchar(6) column named after strDepartment, quoted so
        /// brackets in the name stay part of it; the column definition goes to the helper with the
        /// bracketed table name.
        /// </summary>
        public transitinfo insDepartment(string strDepartment)
        {
            //向数据表gz_project_b增加一个部门字段
            string strh = quoteColumn(strDepartment) + "  varchar(6)";

            trinfo = publicclassDAO.insField("[gz_project_b]", strh);
            return trinfo;
        }
        /// <summary>
        /// Returns whole rows for module strProjectA, every department column included, in [序号]
        /// order.
        /// </summary>
        public datasetinfo selectFieldList(string strProjectA)
        {
            //根据所属模块选择数据表gz_project_b中对应字段列表
            dsinfo.nException = -1;

            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand selectcomm = selectconn.CreateCommand();
                selectcomm.CommandText = "select * from gz_project_b where [所属模块]=@strProjectA ORDER BY [序号]";
                selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter selectdap = new SqlDataAdapter();
                selectdap.SelectCommand = selectcomm;
                DataSet selectds = new DataSet();
                // There is no try here, so a failing Fill throws to the caller and nException
                // stays -1.
                selectdap.Fill(selectds);
                    dsinfo.ds = selectds;

            }
            return dsinfo;
        }
        /// <summary>
        /// Like the column branch of selectField(strProjectA, strDepartment), but without the
        /// existence check: a missing column makes Fill fail, which is logged and reported as
        /// nException 1.
        /// </summary>
        public datasetinfo selectFieldAndDepartment(string strProjectA, string strDepartment)
        {
            //根据所属模块选择数据表gz_Project_b中所属模块为strProjectA的的字段
            dsinfo.nException = -1;
            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {


                SqlCommand selectcomm = selectconn.CreateCommand();
                selectcomm.CommandText = "select [字段名称] from gz_project_b where [所属模块]=@strProjectA AND " + quoteColumn(strDepartment) + "='√' ORDER BY [序号]";
                selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter selectdap = new SqlDataAdapter();
                selectdap.SelectCommand = selectcomm;
                DataSet selectds = new DataSet();
                try
                {
                    selectdap.Fill(selectds);
                    dsinfo.ds = selectds;
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectFieldAndDepartment", e.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns the module's fields whose department cell holds something other than '√'. A NULL
        /// cell fails both "&lt;&gt;'√'" and "='√'", so such a row appears neither in this list nor
        /// in selectFieldAndDepartment's.
        /// </summary>
        public datasetinfo NotselectFieldAndDepartment(string strProjectA, string strDepartment)
        {
            //根据所属模块选择数据表gz_project_b中所属模块为strProjectA的的字段
            dsinfo.nException = -1;
            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {


                SqlCommand selectcomm = selectconn.CreateCommand();
                selectcomm.CommandText = "select [字段名称] from gz_project_b where [所属模块]=@strProjectA AND " + quoteColumn(strDepartment) + "<>'√' ORDER BY [序号]";
                selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter selectdap = new SqlDataAdapter();
                selectdap.SelectCommand = selectcomm;
                DataSet selectds = new DataSet();
                try
                {
                    selectdap.Fill(selectds);
                    dsinfo.ds = selectds;
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs NotselectFieldAndDepartment", e.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Adds one row for field strField in module strProjectA at position nid; rowsnum gets the
        /// affected count, 1 for the single VALUES row. No department column is set here.
        /// </summary>
        public transitinfo insField(int nid, string strProjectA, string strField)
        {
            //向数据表gz_project_b增加一个项目记录
            trinfo.nException = -1;
            using (SqlConnection insconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand inscomm = insconn.CreateCommand();
                inscomm.CommandText = "INSERT INTO gz_project_b ([序号],[所属模块],[字段名称]) VALUES (@nid,@strProjectA,@strField)";

                inscomm.Parameters.AddWithValue("@nid", nid);
                inscomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                inscomm.Parameters.AddWithValue("@strField", strField);

                // Open runs outside the try, so a connection failure throws to the caller instead
                // of setting nException.
                if (insconn.State == ConnectionState.Closed)
                {
                    insconn.Open();
                }
                try
                {
                    trinfo.rowsnum = inscomm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs insField", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                // Returning inside the using block still disposes the connection.
                return trinfo;
            }

        }
        /// <summary>
        /// Counts rows with this module and field name, so a count above 0 means the pair is
        /// already present.
        /// </summary>
        public transitinfo selectFieldrows(string strProjectA, string strField)
        {
            //选择数据表gz_project_b中记录行数
            transitinfo trinfo = new transitinfo();
            trinfo.nException = -1;
            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand selectcomm = selectconn.CreateCommand();
                selectcomm.CommandText = "select count(*) from gz_project_b where [所属模块]=@strProjectA AND [字段名称]=@strField";
                selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                selectcomm.Parameters.AddWithValue("@strField", strField);


                try
                {
                    if (selectconn.State == ConnectionState.Closed)
                    {
                        selectconn.Open();
                    }
                    // count(*) always yields one value, so rowscount is 0, not null, when nothing
                    // matches.
                    trinfo.rowscount = Convert.ToInt32(selectcomm.ExecuteScalar());

                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs selectFieldrows", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

            }
            return trinfo;
        }
        /// <summary>
        /// Sets [序号] for the matching module and field. rowsnum is 0 when no row matches, which
        /// isn't flagged as an error, and duplicate pairs all get the same number.
        /// </summary>
        public transitinfo updateFieldId(string strProjectA, string strField, int nFieldId)
        {
            //向数据表gz_project_b中修改字段对应的ID
            trinfo.nException = -1;

            using (SqlConnection updatecoon = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand updatecomm = updatecoon.CreateCommand();
                updatecomm.CommandText = "UPDATE gz_project_b SET [序号]=@nFieldId WHERE [所属模块]= @strProjectA AND [字段名称] = @strField ";

                updatecomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                updatecomm.Parameters.AddWithValue("@strField", strField);
                updatecomm.Parameters.AddWithValue("@nFieldId", nFieldId);

                if (updatecoon.State == ConnectionState.Closed)
                {
                    updatecoon.Open();
                }
                try
                {

                    trinfo.rowsnum = updatecomm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs updateFieldId", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Renames a field within one module by rewriting [字段名称]; rows of other modules with the
        /// same field name are untouched.
        /// </summary>
        public transitinfo updateField(string strProjectA, string strOldField, string strNewField)
        {
            //向数据表gz_project_b中修改字段名称
            trinfo.nException = -1;

            using (SqlConnection updatecoon = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand updatecomm = updatecoon.CreateCommand();
                updatecomm.CommandText = "UPDATE gz_project_b SET [字段名称]=@strNewField WHERE [所属模块]= @strProjectA AND [字段名称] = @strOldField ";

                updatecomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                updatecomm.Parameters.AddWithValue("@strOldField", strOldField);
                updatecomm.Parameters.AddWithValue("@strNewField", strNewField);

                if (updatecoon.State == ConnectionState.Closed)
                {
                    updatecoon.Open();
                }
                try
                {

                    trinfo.rowsnum = updatecomm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs updateField", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Passes the quoted department column name to the helper with the bracketed table name;
        /// unlike the two-argument overload, this acts on a column rather than on rows.
        /// </summary>
        public transitinfo delField(string strDepartment)
        {
            string strh = quoteColumn(strDepartment);
            trinfo = publicclassDAO.delField("[gz_project_b]", strh);
            return trinfo;
        }
        /// <summary>
        /// Deletes the rows for one field of one module; rowsnum gives how many went, 0 when none
        /// matched.
        /// </summary>
        public transitinfo delField(string strProjectA, string strField)
        {
            //向数据表gz_project_b中删除字段对应记录
            trinfo.nException = -1;
            using (SqlConnection deleconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand delecomm = deleconn.CreateCommand();
                delecomm.CommandText = "DELETE  gz_project_b  WHERE [所属模块]= @strProjectA AND [字段名称] = @strField ";
                delecomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                delecomm.Parameters.AddWithValue("@strField", strField);
                if (deleconn.State == ConnectionState.Closed)
                {
                    deleconn.Open();
                }
                try
                {
                    trinfo.rowsnum = delecomm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs delField", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes every row of the module, so rowsnum is the number of fields removed.
        /// </summary>
        public transitinfo delProjectA(string strProjectA)
        {
            //向数据表gz_project_b中删除所属模块对应记录
            trinfo.nException = -1;
            using (SqlConnection deleconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                
                 SqlCommand delecomm = deleconn.CreateCommand();

                 delecomm.CommandText = "DELETE  gz_project_b  WHERE [所属模块]= @strProjectA ";
                    delecomm.Parameters.AddWithValue("@strProjectA", strProjectA);
            
                if (deleconn.State == ConnectionState.Closed)
                {
                    deleconn.Open();
                }
                try
                {
                    trinfo.rowsnum = delecomm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs delProjectA", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Writes strMarker into the department column for one field of one module; writing "√"
        /// makes selectFieldAndDepartment return that field.
        /// </summary>
        public transitinfo updataFieldAndDepartment(string strProjectA, string strField, string strDepartment, string strMarker)
        {
            //修改select,view,load,add的某一项
            trinfo.nException = -1;

            using (SqlConnection updatecoon = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                SqlCommand updatecomm = updatecoon.CreateCommand(); 
                
                updatecomm.CommandText = "UPDATE gz_project_b SET " + quoteColumn(strDepartment) + " =@strMarker WHERE [所属模块]= @strProjectA AND [字段名称] = @strField "; 
                
                 updatecomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                updatecomm.Parameters.AddWithValue("@strField", strField);
                updatecomm.Parameters.AddWithValue("@strMarker", strMarker);
                if (updatecoon.State == ConnectionState.Closed)
                {
                    updatecoon.Open();
                }
                try
                {
                    // The affected count isn't stored, so trinfo.rowsnum keeps the value from an
                    // earlier call, and a row that doesn't match still returns nException -1.
                    updatecomm.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("gz_projectB_DAO.cs updataFieldAndDepartment", e.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Returns the module's rows with [序号], [所属模块] and [字段名称], then the department columns
        /// named in the comma-separated strDepartment. "d1,d2" gives "select [序号],[所属模块],[字段名称]
        /// ,[d1],[d2] from ...", and null or "" gives only the three fixed columns.
        /// </summary>
        public datasetinfo selectFieldList_view(string strProjectA, string strDepartment)
        {
            //根据所属模块选择数据表gz_Project_b中对应字段列表
            dsinfo.nException = -1;

            using (SqlConnection selectconn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {

                SqlCommand selectcomm = selectconn.CreateCommand();

                selectcomm.CommandText = "select [序号],[所属模块],[字段名称] " + quoteColumnList(strDepartment) + " from gz_project_b where [所属模块]=@strProjectA ORDER BY [序号]";
                selectcomm.Parameters.AddWithValue("@strProjectA", strProjectA);
                SqlDataAdapter selectdap = new SqlDataAdapter();
                selectdap.SelectCommand = selectcomm;
                DataSet selectds = new DataSet();
                // Not wrapped in a try, so an unknown column name makes Fill throw to the caller.
                selectdap.Fill(selectds);
                dsinfo.ds = selectds;

            }
            return dsinfo;
        }

    }
}
