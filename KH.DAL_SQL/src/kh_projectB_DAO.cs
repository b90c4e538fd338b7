/*
 * Manages the kh_project_b indicator table, in which each row is one indicator ([字段名称], [列名],
 * [序号], [排序]) and each department is a separate int column holding that indicator's value for the
 * department. Department columns are added and dropped through publicclassDAO, and their values
 * are set with UPDATE statements whose column name is built with QuoteName. Each other method
 * opens its own SqlConnection from the decrypted "lsstring" connection string and either fills a
 * DataSet or runs a non-query. Failures are logged through exlog and reported by setting
 * strException on the returned datasetinfo or transitinfo, instead of throwing. New indicators are
 * inserted with the placeholder [列名] 'A'. selectFieldid finds rows still carrying that
 * placeholder, and updateField(strId) replaces it with "A" plus the row's [序号].
 */
using System.Linq;
using System.Text;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace KH.DAL_SQL
{
     public class kh_projectB_DAO
     {
         /// <summary>
         /// Used only as the format provider argument to Convert.ToInt32 in selectFieldrows.
         /// </summary>
         mg mg = new mg();

         /// <summary>
         /// Handles the table-generic work this class delegates: selectIsnullfield, SelectProject,
         /// insField and delField.
         /// </summary>
         ls_publicclass publicclassDAO = new ls_publicclass();
         /// <summary>
         /// Shared result holders. Most methods assign a new instance (or the helper's result) here
         /// and then return that same object, so a returned reference is also what the field holds
         /// until the next call replaces it.
         /// </summary>
         datasetinfo dsinfo = new datasetinfo();
         transitinfo trinfo = new transitinfo();
         ls_exception exlog = new ls_exception();
         ls_configstring configstringDAO = new ls_configstring();

         /// <summary>
         /// 将列名转为带方括号的安全标识符
         /// </summary>
         /// <param name="strName"></param>
         /// <returns></returns>
         private static string QuoteName(string strName)
         {
             // Doubles any ']' so a name cannot end the bracketed identifier early, e.g. "a]b"
             // becomes "[a]]b]". A null name becomes "[]".
             return "[" + (strName ?? string.Empty).Replace("]", "]]") + "]";
         }

        /// <summary>
        /// 查询指标列表
        /// </summary>
        /// <returns></returns>
         public datasetinfo selectField()
         {

             
             // The result comes entirely from the helper for this table name; this overload opens
             // no connection of its own.
             dsinfo = publicclassDAO.selectIsnullfield ("kh_project_b");

             return dsinfo;
         }

         /// <summary>
         /// Returns [字段名称], [列名] and the department's own column for indicators whose value in that
         /// column is above zero. If SelectProject does not report a positive result for the
         /// department, it falls back to every indicator through selectField_All.
         /// </summary>
         public datasetinfo selectField(string strDepartment)
         {   
             // A fresh instance, so an strException or ds left over from an earlier call is not
             // returned again.
             dsinfo = new datasetinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 // This check runs before the connection is used. Its result alone decides between
                 // the filtered query and the full list.
                 if (publicclassDAO.SelectProject("kh_project_b", strDepartment)>0)
                 {
                     SqlCommand cmd = conn.CreateCommand();

                     // Only the department name is spliced into the SQL, as a bracketed
                     // identifier. Rows whose department value is NULL or zero or below are
                     // excluded, because NULL>0 is not true.
                     cmd.CommandText = "select [字段名称],[列名]," + QuoteName(strDepartment) + " from kh_project_b where  " + QuoteName(strDepartment) + ">0 ";

                     SqlDataAdapter sda = new SqlDataAdapter();
                     DataSet dset = new DataSet();

                     sda.SelectCommand = cmd;

                     try
                     {
                         // Fill opens the closed connection and closes it again, so no explicit
                         // Open is needed here.
                         sda.Fill(dset);
                     }
                     catch (Exception ex)
                     {
                         // On failure, ds stays unset and strException carries the message, so
                         // callers should check strException before reading ds.
                         exlog.insexception("kh_projectB_DAO.cs selectField", ex.Message);
                         dsinfo.strException = "查询字段异常。";
                         return dsinfo;
                     }

                     dsinfo.ds = dset;
                 }
                 else {

                     // selectField_All reassigns the dsinfo field. Its result (including any
                     // strException) becomes this overload's return value.
                     dsinfo = selectField_All();
                     
                 }
             }

             return dsinfo;
         }


         /// <summary>
         /// 根据ds取得字段信息
         /// </summary>
         /// <param name="ds"></param>
         /// <returns></returns>
         public datasetinfo selectField_ds(DataSet ds)
         {

             // Builds a WHERE clause that ORs "[name]>0" over the first column of every row in
             // ds.Tables[0]. Rows [D1, D2] give "[D1]>0 OR [D2]>0", which selects indicators used
             // by any of those departments. The string building runs outside the try, so a null ds
             // or one without tables throws to the caller.
             dsinfo = new datasetinfo();

             System.Text.StringBuilder strSql = new StringBuilder();

             if (ds.Tables[0].Rows.Count >0)
             {
                 // The loop stops one row short so the last term can be appended without a
                 // trailing " OR ".
                 for (int i = 0; i < ds.Tables[0].Rows.Count - 1; i++)
                 {
                     strSql.Append(QuoteName(ds.Tables[0].Rows[i][0].ToString()) + ">0 OR ");

                 }
                 strSql.Append(QuoteName(ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1][0].ToString()) + ">0");
             }
             else
             {
                 // With no department rows, an always-false condition keeps the SQL valid and
                 // yields an empty table instead of every row.
                 strSql.Append("0=1");
             }


             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 // The result is ordered by [序号], not by [排序].
                 cmd.CommandText = "select [字段名称],[列名] from kh_project_b where " + strSql + " ORDER BY [序号]";

                 SqlDataAdapter sda = new SqlDataAdapter();
                 DataSet dset = new DataSet();

                 sda.SelectCommand = cmd;

                 try
                 {
                     sda.Fill(dset);
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs selectField_ds", ex.Message);
                     dsinfo.strException = "查询字段异常。";
                     return dsinfo;
                 }

                 dsinfo.ds = dset;             
             }

             return dsinfo;
         
         }

         /// <summary>
         /// Returns [字段名称] and [列名] for every indicator, ordered by [序号], with no department
         /// filter. selectField(strDepartment) also uses it as its fallback.
         /// </summary>
         public datasetinfo selectField_All()
         {
             dsinfo = new datasetinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 cmd.CommandText = "select [字段名称],[列名] from kh_project_b   ORDER BY [序号]";

                 SqlDataAdapter sda = new SqlDataAdapter();
                 DataSet dset = new DataSet();

                 sda.SelectCommand = cmd;

                 try
                 {
                     sda.Fill(dset);
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs selectField_All", ex.Message);
                     dsinfo.strException = "查询字段异常。";
                     return dsinfo;
                 }

                 dsinfo.ds = dset;
             }

             return dsinfo;
         }


        /// <summary>
        /// 添加科室列到表中
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
         public transitinfo insDepartment(string strDepartment)
         {
             // Builds a column definition such as "[D1] int ". The bracketed table name and this
             // definition go to publicclassDAO.insField, whose transitinfo is returned as is.
             string strSql = QuoteName(strDepartment) + " int ";
             trinfo =  publicclassDAO.insField("[kh_project_b]", strSql);

             return trinfo;
         }


         /// <summary>
        /// 取得指标库列表
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectFieldList()
         {

             // Selects every column, so each department column currently present in the table
             // appears in the result.
             dsinfo = new datasetinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting (ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 cmd.CommandText = "select * from kh_project_b ORDER BY [序号]";

                 SqlDataAdapter sda = new SqlDataAdapter();
                 sda.SelectCommand = cmd;

                 DataSet dset = new DataSet();

                 try
                 {
                     sda.Fill(dset);
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs selectFieldList", ex.Message);
                     dsinfo.strException = "查询字段异常。";
                     return dsinfo;
                 }

                 dsinfo.ds = dset;
             }

             return dsinfo;
         }

         /// <summary>
         /// 取得字段id
         /// </summary>
         /// <returns></returns>
         public datasetinfo selectFieldid()
         {

             dsinfo = new datasetinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 // Matches only rows still holding the placeholder 'A' written by insField, i.e.
                 // indicators not yet renamed by updateField(strId). Several such rows give
                 // several ids.
                 cmd.CommandText = "select [序号] from kh_project_b where [列名]='A'";

                 SqlDataAdapter sda = new SqlDataAdapter();
                 sda.SelectCommand = cmd;

                 DataSet dset = new DataSet();

                 try
                 {
                     sda.Fill(dset);
                     dsinfo.ds = dset;
                     // The success path returns inside the try. The catch returns the same object
                     // with strException set and ds unset.
                     return  dsinfo;           
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs selectFieldid", ex.Message);
                     dsinfo.strException = "查询数据异常。";
                     return dsinfo;
                 }                
             }
         }

        /// <summary>
        /// 添加指标到表中,并定义指标排序
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
         public transitinfo insField(string strField)
         {

             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 // [序号] is not supplied, so its value is left to the database. The row gets no
                 // department values until updateFieldId or updataFieldAndDepartment sets them.
                 cmd.CommandText = @"INSERT INTO kh_project_b ([字段名称],[列名],[排序]) VALUES 
                            (@strField,@strTableField,@strLevel)";


                 cmd.Parameters.AddWithValue("@strField",strField);
                 // The placeholder column name that selectFieldid searches for and
                 // updateField(strId) later replaces.
                 cmd.Parameters.AddWithValue("@strTableField", "A");
                 // Every new indicator starts with sort value 100 until updateField(strId,
                 // strNewField, strLevel) changes it.
                 cmd.Parameters.AddWithValue("@strLevel",100);

                 try
                 {
                        // Unlike Fill, ExecuteNonQuery needs an open connection. The new
                        // connection starts closed, so it is opened here.
                        if (conn.State == ConnectionState.Closed)
                        {
                            conn.Open();
                        }
                     // The number of inserted rows; 1 when the insert succeeds.
                     trinfo.rowsnum = cmd.ExecuteNonQuery();                 
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs insField", ex.Message);
                     trinfo.strException = "添加字段异常。";
                     return trinfo;
                 }
                          
             }

             return trinfo; 
         }

         /// <summary>
         /// 判断字段是否存在
         /// </summary>
         /// <param name="strField"></param>
         /// <returns></returns>
         public transitinfo selectFieldrows(string strField)
         {
             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();
                 //计算表的行数
                 cmd.CommandText = "select count(*) from kh_project_b where [字段名称]=@strField";

                 // An exact match on [字段名称]. A count of 0 means no indicator uses that name yet,
                 // and a count above 1 means duplicates exist.
                 cmd.Parameters.AddWithValue("@strField", strField);

                 try
                 {
                     if (conn.State == ConnectionState.Closed)
                     {
                         conn.Open();
                     }
                     // ExecuteScalar returns the single COUNT(*) value, which is converted to int
                     // and stored in rowscount, not rowsnum.
                     trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs selectFieldrows", ex.Message);
                     trinfo.strException = "查询字段异常。";
                     return trinfo;
                 }
             }

             return trinfo;
         
         }


        /// <summary>
        /// 修改指标在科室列中的值
        /// </summary>
        /// <param name="nFieldid"></param>
        /// <param name="nFieldid_Depart"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
         public transitinfo updateFieldId(int nFieldid,int nFieldid_Depart,string strDepartment)
         {

             // Writes one department's value for one indicator. (12, 3, "D1") runs UPDATE
             // kh_project_b SET [D1]=3 WHERE [序号]=12. rowsnum is 0 when no row has that [序号].
             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 cmd.CommandText = "UPDATE kh_project_b SET " + QuoteName(strDepartment) + "=@nFieldid_Depart WHERE [序号]= @nFieldid ";

                 cmd.Parameters.AddWithValue("@nFieldid", nFieldid);
                 cmd.Parameters.AddWithValue("@nFieldid_Depart", nFieldid_Depart);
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
                     exlog.insexception("kh_projectB_DAO.cs updateFieldId", ex.Message);
                     trinfo.strException = "修改字段异常。";
                     return trinfo;
                 }
             }

             return trinfo;
         }

         /// <summary>
         /// 根据id修改指标的字段名称和排序
         /// </summary>
         /// <param name="strId"></param>
         /// <returns></returns>
         public transitinfo updateField(string strId, string strNewField,string strLevel)
         {

             // Renames an indicator and sets its [排序]. strId and strLevel are passed as string
             // parameters, and SQL Server converts them to the column types when it compares or
             // assigns them.
             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 cmd.CommandText = "UPDATE kh_project_b SET [字段名称]=@strNewField ,[排序]=@strLevel WHERE [序号]= @nid ";

                 cmd.Parameters.AddWithValue("@nid", strId);
                 cmd.Parameters.AddWithValue("@strNewField", strNewField);
                 cmd.Parameters.AddWithValue("@strLevel", strLevel);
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
                     exlog.insexception("kh_projectB_DAO.cs updateField", ex.Message);
                     trinfo.strException = "修改字段异常。";
                     return trinfo;
                 }
             }

             return trinfo;
         }


        /// <summary>
        /// 根据id修改列名   
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
         public transitinfo updateField(string strId)
         {

             // Sets [列名] from the row's own id, replacing the 'A' placeholder left by insField.
             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 cmd.CommandText = "UPDATE kh_project_b SET [列名]=@strTableFieldName WHERE [序号]= @nid ";

                 cmd.Parameters.AddWithValue("@nid", strId);
                 // For strId "12" this writes "A12", so each renamed row's [列名] differs from the
                 // placeholder selectFieldid looks for.
                 cmd.Parameters.AddWithValue("@strTableFieldName", "A" + strId);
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
                     exlog.insexception("kh_projectB_DAO.cs updateField", ex.Message);
                     trinfo.strException = "修改字段异常。";
                     return trinfo;
                 }
             }

             return trinfo;
         }

        /// <summary>
        /// 从表中删除科室（删除列）
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
         public transitinfo delField(string strDepartment)
         {
             // Only the bracketed name is built here. Dropping the column and reporting the
             // outcome are left to publicclassDAO.delField.
             string strSql = QuoteName(strDepartment);

             trinfo = publicclassDAO.delField("[kh_project_b]",strSql);

             return trinfo;
         }

         /// <summary>
        /// 根据指标编码从表中删除指标
        /// </summary>
        /// <param name="strFielid"></param>
        /// <returns></returns>
         public transitinfo delFieldid(string strFielid)
         {

             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 // T-SQL accepts DELETE without FROM. Only the row whose [序号] matches is removed,
                 // and rowsnum is 0 if none matches.
                 cmd.CommandText = "DELETE  kh_project_b  WHERE [序号]= @strFielid";

                 cmd.Parameters.AddWithValue("@strFielid", strFielid);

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
                     exlog.insexception("kh_projectB_DAO.cs delFieldid", ex.Message);
                     trinfo.strException = "删除字段异常。";
                     return trinfo;
                 }

             }

             return trinfo;

         }


         /// <summary>
         /// 修改科室字段标识
         /// </summary>
         /// <param name="strField"></param>
         /// <param name="strDepartment"></param>
         /// <param name="strMarker"></param>
         /// <returns></returns>
         public transitinfo updataFieldAndDepartment(string strField, string strDepartment, string strMarker)
         {
             // Sets the department column to strMarker for every row whose [字段名称] equals strField,
             // which can be more than one row if names repeat. The affected-row count is not
             // recorded, so a zero-row update looks the same as a success; only strException
             // signals failure.
             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 cmd.CommandText = "UPDATE kh_project_b SET " + QuoteName(strDepartment) + " =@strMarker WHERE  [字段名称] = @strField ";

                 cmd.Parameters.AddWithValue("@strField", strField);
                 cmd.Parameters.AddWithValue("@strMarker", strMarker);

                 try
                 {
                     if (conn.State == ConnectionState.Closed)
                     {
                         conn.Open();
                     }
                         cmd.ExecuteNonQuery();
                   
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs updataFieldAndDepartment", ex.Message);
                     trinfo.strException = "更新字段异常。";
                     return trinfo;
                 }
             }

             return trinfo;
         }

         public transitinfo updataFieldAndDepartment(string strDepartment, string strMarker)
         {
             trinfo = new transitinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 // There is no WHERE clause, so every indicator row gets the same marker in this
                 // department's column. A call with "0" would leave no row matching the ">0"
                 // filters used by selectField and selectFieldList_view.
                 cmd.CommandText = "UPDATE kh_project_b SET " + QuoteName(strDepartment) + " =@strMarker  ";


                 cmd.Parameters.AddWithValue("@strMarker", strMarker);

                 try
                 {
                     if (conn.State == ConnectionState.Closed)
                     {
                         conn.Open();
                     }

                     // The affected-row count is not kept here either; trinfo.rowsnum keeps its
                     // initial value.
                     cmd.ExecuteNonQuery();
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs updataFieldAndDepartment", ex.Message);
                     trinfo.strException = "更新字段异常。";
                     return trinfo;
                 }
             }

             return trinfo;
         }
               

         /// <summary>
         /// 查询指标列表
         /// </summary>
         /// <returns></returns>
         public datasetinfo selectFieldList_view()
         {

             dsinfo = new datasetinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 // Ordered by [排序] rather than [序号], so indicators appear in the order set through
                 // updateField.
                 cmd.CommandText = "select [序号],[字段名称],[排序] from kh_project_b    ORDER BY [排序]";

                 SqlDataAdapter sda = new SqlDataAdapter();
                 DataSet dset = new DataSet();

                 sda.SelectCommand = cmd;

                 try
                 {
                     sda.Fill(dset);
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs selectFieldList_view", ex.Message);
                     dsinfo.strException = "查询字段异常。";
                     return dsinfo;
                 }

                 dsinfo.ds = dset;
             }

             return dsinfo;
         }


         public datasetinfo selectFieldList_view(string strDepartment)
         {

             dsinfo = new datasetinfo();

             using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
             {
                 SqlCommand cmd = conn.CreateCommand();

                 // Lists only indicators with a positive value in this department. They are sorted
                 // first by that value and then by [排序]: values 2,1,1 with 排序 5,9,3 come out as
                 // (1,3), (1,9), (2,5).
                 cmd.CommandText = "select [序号],[字段名称]," + QuoteName(strDepartment) + ",[排序] from kh_project_b where " + QuoteName(strDepartment) + ">0 ORDER BY " + QuoteName(strDepartment) + ",[排序]";

                 SqlDataAdapter sda = new SqlDataAdapter();
                 DataSet dset = new DataSet();

                 sda.SelectCommand = cmd;

                 try
                 {
                     sda.Fill(dset);
                 }
                 catch (Exception ex)
                 {
                     exlog.insexception("kh_projectB_DAO.cs selectFieldList_view", ex.Message);
                     dsinfo.strException = "查询字段异常。";
                     return dsinfo;
                 }

                 dsinfo.ds = dset;
             }

             return dsinfo;
         }

    }
}
