/*
 * Reads and reshapes payroll tables in SQL Server through the "lsstring" connection string. It
 * adds, drops, renames and zero-fills per-item float columns, counts and pages matching rows,
 * builds per-person or grand totals and averages, bulk-inserts uploaded rows, and deletes rows by
 * sequence range or by date. Most queries first ask projectDAO for the current table name and
 * projectB_DAO for the list of item columns, then splice those names into SQL text after the fixed
 * [序号],[证件号],[姓名],[部门],[日期],[摘要] columns. Each public method opens its own connection and sends
 * caught errors to exlog. Status goes back in the shared trinfo or dsinfo field: nException is
 * reset to -1 on entry, and most catch blocks set it to 1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
   /// <summary>
   /// One instance holds two result objects, trinfo and dsinfo, that the methods overwrite and
   /// return. A result kept from one call therefore changes when the next call on the same instance
   /// runs, and concurrent callers sharing an instance would overwrite each other's results.
   /// </summary>
   public class gz_wageDAO
   {
       /// <summary>
       /// Resolves a project key to the wage table name through selectTableName, which the methods
       /// taking only strProjectA use before querying.
       /// </summary>
       gz_projectDAO projectDAO = new gz_projectDAO();
       /// <summary>
       /// Supplies the item-column lists; this class reads each item name from column 0 of the rows
       /// in the first table of the returned DataSet.
       /// </summary>
       gz_projectB_DAO projectB_DAO = new gz_projectB_DAO();
       /// <summary>
       /// Shared result for the DataSet-returning methods; its nException, ds and dsrowscount are
       /// written in place and returned by reference.
       /// </summary>
       datasetinfo dsinfo = new datasetinfo();
       /// <summary>
       /// Shared result for the status-returning methods; any field a call does not write keeps the
       /// value left by an earlier call.
       /// </summary>
       transitinfo trinfo = new transitinfo();
       ls_departmentDAO departmentDAO = new ls_departmentDAO();
       /// <summary>
       /// Every catch block passes a tag string and the exception message to insexception before
       /// returning or continuing.
       /// </summary>
       ls_exception exlog = new ls_exception();

       //表名按标识符加方括号
       private static string QuoteTable(string strTableName)
       {
           // Splits a possibly schema-qualified name on dots and brackets each part separately, so
           // "dbo.gz_wage" gives "[dbo].[gz_wage]". A null name is treated as "" and yields "[]".
           string[] parts = (strTableName ?? "").Split('.');
           for (int i = 0; i < parts.Length; i++)
           {
               // Doubling "]" keeps a closing bracket inside a part from ending the identifier
               // early, so "a]b" becomes "[a]]b]".
               parts[i] = "[" + parts[i].Replace("]", "]]") + "]";
           }
           return string.Join(".", parts);
       }

       //判断列名是否存在
       public transitinfo selectconn(string strTableName, string strproject)
       {
           // Both result fields are reset first, so columnscount is 1 only when this call finds
           // the column, and 0 otherwise.
           trinfo.nException = -1;
           trinfo.columnscount = 0;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {
               SqlCommand cmd = conn.CreateCommand();
               // OBJECT_ID yields NULL for an unknown table, which matches no syscolumns row, so a
               // missing table reads the same as a missing column.
               cmd.CommandText = "SELECT name FROM syscolumns WHERE (id = OBJECT_ID(@TableName)) AND (name=@Project)";
               cmd.Parameters.AddWithValue("@TableName", strTableName ?? "");
               cmd.Parameters.AddWithValue("@Project", strproject ?? "");
               cmd.CommandType = CommandType.Text;

               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }
                   // ExecuteScalar returns null when the query yields no row, so any returned row
                   // counts as the column being present.
                   if (cmd.ExecuteScalar() != null)
                   {
                       trinfo.columnscount = 1;
                   }
                   conn.Close();
               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectconn", e.Message);
                   // On failure columnscount keeps its reset value 0, so callers must test
                   // nException before trusting it.
                   trinfo.nException = 1;
                   return trinfo;
               }
           }
           return trinfo;
       }

       //判断统计的人员
       public transitinfo selectconn(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName)
       {
           // Counts rows matching a staff filter, an optional department and an inclusive date
           // range. rowscount is not reset here, so after a failure it still holds the previous
           // count.
           trinfo.nException = -1;

           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {
               SqlCommand cmd = conn.CreateCommand();

               string strWhere = "";
               // The value "所有" drops the department condition. Any other value must equal [部门]
               // exactly, and null is sent as an empty string.
               if (strDepartment == "所有")
               {
                   // The staff text matches either an exact [证件号] or any [姓名] containing it, so an
                   // empty strStaff matches every row with a non-null name. The dates are inlined
                   // as quoted literals: for example, 1 and 31 give [日期]>='1' AND [日期]<='31'.
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";
               }
               else
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";
               }

               // Only the bracketed table name and the integer dates are spliced into the text;
               // staff and department travel as parameters.
               cmd.CommandText = @"select count(*) from " + QuoteTable(strTableName) + " where " + strWhere + @"  ";
               cmd.Parameters.AddWithValue("@Staff", strStaff ?? "");
               cmd.Parameters.AddWithValue("@Department", strDepartment ?? "");
               cmd.CommandType = CommandType.Text;
               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }
                   // Convert.ToInt32 turns the COUNT(*) scalar into rowscount.
                   trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());
               }
               catch (Exception e)
               {
                   exlog.insexception("ls_staffDAO.cs selectconn", e.Message);
                   trinfo.nException = 1;
                   return trinfo;
               }
           }

           return trinfo;

       }



       //增加一栏工资表项目
       public transitinfo insproject(string strTableName, string strproject)
       {
           // Adds a float column named strproject. Existing rows get NULL in it, which
           // editAdddefault can later overwrite with 0.
           trinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               SqlCommand cmd = conn.CreateCommand();

               cmd.CommandType = CommandType.Text;

               // The column name gets the same bracket escaping as QuoteTable but is not split on
               // dots, so a name containing a dot stays one column.
               cmd.CommandText = "alter table " + QuoteTable(strTableName) + " add [" + (strproject ?? "").Replace("]", "]]") + "] float";
               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }

                   cmd.ExecuteNonQuery();

               }
               catch (Exception ee)
               {
                   exlog.insexception("gz_wageDAO.cs insproject", ee.Message);
                   trinfo.nException = 1;
                   return trinfo;
               }
           }

           return trinfo;
       }

       //删掉一栏工资表项目
       public transitinfo delproject(string strTableName, string strProject)
       {
           // Drops the named column. An unknown column or table raises a SQL error, which is
           // logged and returned as nException 1.
           trinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               SqlCommand cmd = conn.CreateCommand();

               cmd.CommandType = CommandType.Text;

               cmd.CommandText = "alter table " + QuoteTable(strTableName) + " drop column [" + (strProject ?? "").Replace("]", "]]") + "] ";
               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }

                   cmd.ExecuteNonQuery();

               }
               catch (Exception ee)
               {
                   exlog.insexception("gz_wageDAO.cs delproject", ee.Message);
                   trinfo.nException = 1;
                   return trinfo;
               }
           }

           return trinfo;
       }

       //改掉一栏工资表项目
       public transitinfo updateproject(string oldstrProject, string newstrProject, string strTableName)
       {
           // rowsnum is set to -1 here, and this method does not write it again.
           trinfo.rowsnum = -1;
           trinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               // sp_rename expects the column as 'table.column' in its first argument and only the
               // bare new name in the second. For example, "gz_wage.A" with "B" renames column A
               // of gz_wage to B.
               string strwagename = strTableName + "." + oldstrProject;

               SqlCommand cmd = conn.CreateCommand();

               cmd.CommandType = CommandType.Text;

               // Both names go in as parameters, so sp_rename does the name parsing. The 'COLUMN'
               // literal selects a column rename rather than an object rename.
               cmd.CommandText = "EXEC sp_rename  @OldName,@NewName,'COLUMN'";
               cmd.Parameters.AddWithValue("@OldName", strwagename);
               cmd.Parameters.AddWithValue("@NewName", newstrProject ?? "");
               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }

                   cmd.ExecuteNonQuery();

               }
               catch (Exception ee)
               {
                   exlog.insexception("gz_wageDAO.cs updateproject", ee.Message);
                   trinfo.nException = 1;
                   return trinfo;
               }
           }

           return trinfo;
       }

       //查询个人工资表
       public datasetinfo selectwage(string strProjectA, string strStaff)
       {
           // Fetches the newest row for one person in three steps: find the person's department,
           // get that department's item columns, then select the highest-[序号] row with those
           // columns.
           dsinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               // A positive nException from selectTableName is copied through, so the caller sees
               // the lookup's own code.
               transitinfo traninfo = projectDAO.selectTableName(strProjectA);
               if (traninfo.nException > 0)
               {
                   dsinfo.nException = traninfo.nException;
                   return dsinfo;
               }


               //找出部门
               string strTable = traninfo.strTable;
               // TOP 1 without ORDER BY returns whichever matching row SQL Server reads first. A
               // person recorded under several departments can therefore get any one of them.
               string strSql = "select TOP 1 [部门] from " + QuoteTable(strTable) + " where  [证件号]=@Staff";
               SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
               da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
               DataSet ds = new DataSet();
               try
               {
                   da.Fill(ds);
                   // The department result is stored first, so when the person has no rows the
                   // caller gets this empty table rather than a null ds.
                   dsinfo.ds = ds;
                   if (ds.Tables[0].Rows.Count > 0)
                   {
                       // The department name in row 0, column 0 decides which item columns apply.
                       datasetinfo dsinfo1 = projectB_DAO.selectField(strProjectA, ds.Tables[0].Rows[0][0].ToString());
                       if (dsinfo.nException > 0)
                       {
                           return dsinfo1;
                       }

                       //出自定工资项目
                       StringBuilder strPrj = new StringBuilder();
                       for (int i = 0; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
                       {
                           // Each item name is appended bare after a comma, so every name must
                           // already be a valid column expression. For items A and B the list
                           // becomes ",A,B".
                           strPrj.Append("," + dsinfo1.ds.Tables[0].Rows[i][0].ToString());
                       }

                       //出汇总后表
                       strSql = "select TOP 1 [序号],[证件号],[姓名],[部门],[日期],[摘要] " + strPrj.ToString() + " from " + QuoteTable(strTable) + " where  [证件号]=@Staff  order by [序号] desc";
                       SqlDataAdapter da1 = new SqlDataAdapter(strSql, conn);
                       da1.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
                       DataSet ds1 = new DataSet();
                       da1.Fill(ds1);
                       // The final table replaces the department table in dsinfo.ds.
                       dsinfo.ds = ds1;
                   }

               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwage", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }
           return dsinfo;

       }

       //查询个人工资表
       public datasetinfo selectwage(string strStaff, int  nDateStar, int nDateEnd, string strProjectA)
       {
           // Follows the same lookup chain as the one-person overload, but over a date range. All
           // distinct departments found in the range go to selectField_ds, and every matching row
           // comes back newest [序号] first.
           dsinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               transitinfo traninfo = projectDAO.selectTableName(strProjectA);
               if (traninfo.nException > 0)
               {
                   dsinfo.nException = traninfo.nException;
                   return dsinfo;
               }
               string strTable = traninfo.strTable;

               // This filter matches [证件号] exactly and has no [姓名] or department condition, unlike
               // the batch queries below.
               string strWhere = "([证件号]=@Staff AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               //找出部门
               string strSql = "select distinct  [部门] from " + QuoteTable(strTable) + " where " + strWhere;

               SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
               da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
               DataSet ds = new DataSet();

               try
               {
                   da.Fill(ds);
                   dsinfo.ds = ds;
                   if (ds.Tables[0].Rows.Count > 0)
                   {
                       // The whole department DataSet is handed to selectField_ds, so the item
                       // list is built from all departments found for the person in the range.
                       datasetinfo dsinfo1 = projectB_DAO.selectField_ds(strProjectA, ds);
                       if (dsinfo.nException > 0)
                       {
                           return dsinfo1;
                       }

                       //出自定工资项目
                       StringBuilder strPrj = new StringBuilder();

                       for (int i = 0; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
                       {
                           strPrj.Append("," + dsinfo1.ds.Tables[0].Rows[i][0].ToString());
                       }

                       //出汇总后表
                       strSql = "select [序号],[证件号],[姓名],[部门],[日期],[摘要] " + strPrj.ToString() + " from " + QuoteTable(strTable) + " where " + strWhere + " order by [序号] desc";

                       SqlDataAdapter da1 = new SqlDataAdapter(strSql, conn);
                       da1.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
                       DataSet ds1 = new DataSet();
                       da1.Fill(ds1);
                       dsinfo.ds = ds1;
                   }
               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwage", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }

           }

           return dsinfo;
       }

       //查询批量工资表
       public datasetinfo selectwage(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
       {
           // Lists batch rows without paging. Item columns come from selectField_All when
           // strDepartment is "所有", and otherwise from selectField for that one department.
           dsinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {
               datasetinfo dsinfo1 = new datasetinfo();
               if (strDepartment == "所有")
               {
                   dsinfo1 = projectB_DAO.selectField_All(strProjectA);
               }
               else
               {
                   dsinfo1 = projectB_DAO.selectField(strProjectA, strDepartment);
               }

               // A failed field lookup returns projectB_DAO's own datasetinfo object, not the
               // shared dsinfo.
               if (dsinfo1.nException > 0)
               {
                   return dsinfo1;
               }

               //出自定义flsx
               StringBuilder strPrj = new StringBuilder();
               for (int i = 0; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
               {
                   strPrj.Append("," + dsinfo1.ds.Tables[0].Rows[i][0].ToString());
               }

               //出条件
               string strWhere = "";
               if (strDepartment == "所有")
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }
               else
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }

               //出汇总后表
               string strSql =@"select [序号],[证件号],[姓名],[部门],[日期],[摘要] " + strPrj.ToString() + " from " +
               QuoteTable(strTableName) + " where " + strWhere + " order by [序号] desc";

               // @Department is added even when the "所有" filter does not reference it; SQL Server
               // accepts unused parameters.
               SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
               da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
               da.SelectCommand.Parameters.AddWithValue("@Department", strDepartment ?? "");
               DataSet ds = new DataSet();

               try
               {
                   da.Fill(ds);
                   // Rows come back ordered by [序号] descending.
                   dsinfo.ds = ds;

               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwage", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }

           return dsinfo;

       }

       //查询批量工资表分页
       public datasetinfo selectwage(int nStar, int Record_Per_Page, string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
       {
           // Returns one page of batch rows. nStar is the number of rows to skip and
           // Record_Per_Page is the page size, both counted in [序号] descending order.
           dsinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {
               try
               {
                   datasetinfo dsinfo1 = new datasetinfo();
                   if (strDepartment == "所有")
                   {
                       dsinfo1 = projectB_DAO.selectField_All(strProjectA);
                   }
                   else
                   {
                       dsinfo1 = projectB_DAO.selectField(strProjectA, strDepartment);
                   }

                   if (dsinfo.nException > 0)
                   {
                       return dsinfo1;
                   }

                   //出自定义flsx
                   StringBuilder strPrj = new StringBuilder();
                   for (int i = 0; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
                   {
                       strPrj.Append("," + dsinfo1.ds.Tables[0].Rows[i][0].ToString());
                   }


                   //出条件
                   string strWhere = "";
                   if (strDepartment == "所有")
                   {
                       strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

                   }
                   else
                   {
                       strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

                   }


                   //出汇总后表
                   string strSql = "select TOP " + Record_Per_Page + " [序号],[证件号],[姓名],[部门],[日期],[摘要] " +
                   strPrj + " from " + QuoteTable(strTableName) + " where " +
                   strWhere + "  AND ( [序号] not in (select TOP " + nStar + @" [序号] from " + QuoteTable(strTableName) + " where " + strWhere +
                   @" Order by [序号] desc)) order by [序号] desc";


                   // The page is the TOP Record_Per_Page rows whose [序号] is not among the first
                   // nStar rows under the same filter. For example, nStar 20 with Record_Per_Page
                   // 10 gives the 21st to 30th newest rows, and nStar 0 makes the subquery empty
                   // so the first page is returned. strWhere appears twice, and both copies share
                   // the @Staff and @Department values.
                   SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
                   da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
                   da.SelectCommand.Parameters.AddWithValue("@Department", strDepartment ?? "");
                   DataSet ds = new DataSet();

                   da.Fill(ds);
                   dsinfo.ds = ds;

               }
               catch (Exception ex)
               {
                   exlog.insexception("gz_wageDAO.cs selectwage", ex.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }

           return dsinfo;

       }


       //查询批量工资汇总列
       public datasetinfo selectwage_sum(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
       {
           #region
           // Builds per-person totals. Matching rows are grouped by [证件号] and [姓名], and each item
           // column becomes SUM(item) aliased back to the item name.
           dsinfo.nException = -1;
           // The table name is bracketed once here and then used as-is in the SQL below.
           strTableName = QuoteTable(strTableName);
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {
               try
               {
                   datasetinfo dsinfo1 = new datasetinfo();
                   // The item list always comes from selectField_All, even when one department is
                   // filtered, so every project item is summed.
                   dsinfo1 = projectB_DAO.selectField_All(strProjectA);
                   if (dsinfo.nException > 0)
                   {
                       return dsinfo1;
                   }

                   //出自定义flsx
                   StringBuilder strPrj = new StringBuilder();

                   for (int i = 0; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
                   {

                       // For item A the fragment is ",SUM(A) as 'A' ", so the result column keeps
                       // the item's name. A person whose rows all hold NULL for A gets NULL in
                       // that column.
                       strPrj.Append(@",SUM(" + dsinfo1.ds.Tables[0].Rows[i][0].ToString() + ") as '" +
                       dsinfo1.ds.Tables[0].Rows[i][0].ToString() + "' ");
                   }



                   //出条件
                   string strWhere = "";
                   if (strDepartment == "所有")
                   {
                       strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"' )";

                   }
                   else
                   {
                       strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

                   }

                   //出汇总后表

                   string strSql = "select  [证件号],[姓名] " + strPrj.ToString() + " from " + strTableName + " where " + strWhere + "  GROUP BY [证件号],[姓名]  order by [证件号]";


                   // Grouping by both [证件号] and [姓名] yields two rows for one ID stored under two
                   // different names. The output is ordered by [证件号].
                   SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
                   da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
                   da.SelectCommand.Parameters.AddWithValue("@Department", strDepartment ?? "");
                   DataSet ds = new DataSet();

                   da.Fill(ds);
                   dsinfo.ds = ds;

               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwage_sum", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           } 
               #endregion
           return dsinfo;

       }


       //查询批量工资平均列
       public datasetinfo selectwage_ave(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA,int nMonth)
       {
           // Builds per-person averages. It works like selectwage_sum, but each total is divided
           // by nMonth and rounded to 2 decimal places.
           dsinfo.nException = -1;
           strTableName = QuoteTable(strTableName);
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {
               try
               {
                   datasetinfo dsinfo1 = new datasetinfo();
                   dsinfo1 = projectB_DAO.selectField_All(strProjectA);
                   if (dsinfo.nException > 0)
                   {
                       return dsinfo1;
                   }

                   //出自定义flsx
                   StringBuilder strPrj = new StringBuilder();

                   for (int i = 0; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
                   {

                       // The divisor is nMonth, not the number of rows the person has: a person
                       // with 2 rows totalling 1000 and nMonth 3 gets round(1000/3,2) = 333.33.
                       // nMonth 0 makes SQL Server raise a divide-by-zero error, which the catch
                       // logs and returns as nException 1.
                       strPrj.Append(@",round( SUM(" + dsinfo1.ds.Tables[0].Rows[i][0].ToString() + ")/" + nMonth + @",2)  as '" +
                       dsinfo1.ds.Tables[0].Rows[i][0].ToString() + "' ");

                   }


                   //出条件
                   string strWhere = "";

                   if (strDepartment == "所有")
                   {
                       strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"' )";

                   }
                   else
                   {
                       strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

                   }

                   //出汇总后表

                   string strSql = "select  [证件号],[姓名] " + strPrj.ToString() + " from " + strTableName + " where " + strWhere + "  GROUP BY [证件号],[姓名]  order by [证件号]";


                   SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
                   da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
                   da.SelectCommand.Parameters.AddWithValue("@Department", strDepartment ?? "");
                   DataSet ds = new DataSet();

                   da.Fill(ds);
                   dsinfo.ds = ds;

               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwage_sum", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }
           return dsinfo;

       }



       //查询批量工资表求和（只有求和行）
       public datasetinfo selectwagesum(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
       {
           // Returns grand totals as a single row whose columns are SUM of each item over all rows
           // matching the filter, with no grouping.
           dsinfo.nException = -1;
           strTableName = QuoteTable(strTableName);
           
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               datasetinfo dsinfo1 = new datasetinfo();
               if (strDepartment == "所有")
               {
                   dsinfo1 = projectB_DAO.selectField_All(strProjectA);
               }
               else
               {
                   dsinfo1 = projectB_DAO.selectField(strProjectA, strDepartment);
               }

               if (dsinfo1.nException > 0)
               {
                   return dsinfo1;
               }
               // An empty item list would leave "select  from", so it becomes nException 1 before
               // any SQL is built.
               if (dsinfo1.ds.Tables[0].Rows.Count == 0)
               {
                   dsinfo.nException = 1;
                   return dsinfo;
               }
               

               //出自定义flsx
               StringBuilder strPrj = new StringBuilder();
               // The first SUM has no leading comma and the loop starts at 1, giving
               // "SUM(A),SUM(B)" for items A and B. The sums carry no alias, so callers must read
               // the columns by position.
               strPrj.Append("SUM(" + dsinfo1.ds.Tables[0].Rows[0][0].ToString() + ")");
               for (int i = 1; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
               {
                   strPrj.Append(",SUM(" + dsinfo1.ds.Tables[0].Rows[i][0].ToString() + ")");
               }



               //出条件
               string strWhere = "";
               if (strDepartment == "所有")
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }
               else
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }

               //出汇总后表
               string strSql =
               @"select " + strPrj.ToString() + " from " + strTableName + " where " + strWhere + " ";

               SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
               da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
               da.SelectCommand.Parameters.AddWithValue("@Department", strDepartment ?? "");
               DataSet ds = new DataSet();

               try
               {
                   // When no rows match, the aggregate still returns one row, with NULL in every
                   // column.
                   da.Fill(ds);
                   dsinfo.ds = ds;

               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwagecount", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }

           return dsinfo;

       }


       //查询批量工资表求和按每个人求和（只有求和行）
       public datasetinfo selectwagesum_sum(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
       {
           // Returns grand totals over the selectField_All items, whatever the department filter.
           // A failed item lookup and an empty one both become nException 1 in dsinfo.
           dsinfo.nException = -1;
           strTableName = QuoteTable(strTableName);
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               datasetinfo dsinfo1 = new datasetinfo();
               dsinfo1 = projectB_DAO.selectField_All(strProjectA);
               // The || short-circuits, so the row count is read only when the lookup did not
               // report a failure.
               if (dsinfo1.nException > 0 || dsinfo1.ds.Tables[0].Rows.Count == 0)
               {
                   dsinfo.nException = 1;
                   return dsinfo;
               }

               //出自定义flsx
               StringBuilder strPrj = new StringBuilder();
               strPrj.Append("SUM(" + dsinfo1.ds.Tables[0].Rows[0][0].ToString() + ")");
               for (int i = 1; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
               {
                   strPrj.Append(",SUM(" + dsinfo1.ds.Tables[0].Rows[i][0].ToString() + ")");
               }



               //出条件
               string strWhere = "";
               if (strDepartment == "所有")
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }
               else
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }

               //出汇总后表
               string strSql =
               @"select " + strPrj.ToString() + " from " + strTableName + " where " + strWhere + " ";

               SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
               da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
               da.SelectCommand.Parameters.AddWithValue("@Department", strDepartment ?? "");
               DataSet ds = new DataSet();

               try
               {
                   da.Fill(ds);
                   dsinfo.ds = ds;

               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwagecount", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }

           return dsinfo;

       }


       //查询批量工资表求各个人均值（只有求和行）
       public datasetinfo selectwagesum_sum(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA, int nWagerows)
       {
           // Works like the overload above, but divides each total by nWagerows: totals of 900
           // with nWagerows 3 give 300. nWagerows 0 triggers a SQL divide-by-zero error, which is
           // logged and returned as nException 1.
           dsinfo.nException = -1;
           strTableName = QuoteTable(strTableName);
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               datasetinfo dsinfo1 = new datasetinfo();
               dsinfo1 = projectB_DAO.selectField_All(strProjectA);
               if (dsinfo1.nException > 0 || dsinfo1.ds.Tables[0].Rows.Count == 0)
               {
                   dsinfo.nException = 1;
                   return dsinfo;
               }

               //出自定义flsx
               StringBuilder strPrj = new StringBuilder();
               strPrj.Append("SUM(" + dsinfo1.ds.Tables[0].Rows[0][0].ToString() + ")/" + nWagerows);
               for (int i = 1; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
               {
                   strPrj.Append(",round( SUM(" + dsinfo1.ds.Tables[0].Rows[i][0].ToString() + ")/" + nWagerows + ",2) ");
               }



               //出条件
               string strWhere = "";
               if (strDepartment == "所有")
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }
               else
               {
                   strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               }

               //出汇总后表
               string strSql =
               @"select " + strPrj.ToString() + " from " + strTableName + " where " + strWhere + " ";

               SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
               da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
               da.SelectCommand.Parameters.AddWithValue("@Department", strDepartment ?? "");
               DataSet ds = new DataSet();

               try
               {
                   da.Fill(ds);
                   dsinfo.ds = ds;

               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwagecount", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }

           return dsinfo;

       }

       //个人工资项目求和
       public datasetinfo selectwagesum(string strStaff, int nDateStar, int nDateEnd, string strProjectA)
       {
           // Totals one person's items over a date range. It finds the person's departments in the
           // range, gets their item columns through selectField_ds, and sums each item over the
           // person's matching rows.
           dsinfo.nException = -1;
           
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               transitinfo traninfo = projectDAO.selectTableName(strProjectA);
               if (traninfo.nException > 0)
               {
                   dsinfo.nException = traninfo.nException;
                   return dsinfo;
               }
               string strTable = traninfo.strTable;

               string strWhere = "([证件号]=@Staff AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

               //找出部门
               string strSql = "select distinct  [部门] from " + QuoteTable(strTable) + " where " + strWhere;

               SqlDataAdapter da = new SqlDataAdapter(strSql, conn);
               da.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
               DataSet ds = new DataSet();

               try
               {
                   da.Fill(ds);
                   // When the person has no rows in the range, dsinfo.ds is not written and still
                   // holds whatever an earlier call stored.
                   if (ds.Tables[0].Rows.Count > 0)
                   {
                       datasetinfo dsinfo1 = projectB_DAO.selectField_ds(strProjectA, ds);
                       if (dsinfo.nException > 0)
                       {
                           return dsinfo1;
                       }

                       //出自定义flsx
                       StringBuilder strPrj = new StringBuilder();
                       // Indexing row 0 requires at least one item column. An empty list throws
                       // here inside the try, which is logged and reported as nException 1.
                       strPrj.Append("SUM(" + dsinfo1.ds.Tables[0].Rows[0][0].ToString() + ")");
                       for (int i = 1; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
                       {
                           strPrj.Append(",SUM(" + dsinfo1.ds.Tables[0].Rows[i][0].ToString() + ")");
                       }

                       //出汇总后表
                       strSql = "select  " + strPrj.ToString() + " from " + QuoteTable(strTable) + " where " + strWhere + " ";
                       SqlDataAdapter da1 = new SqlDataAdapter(strSql, conn);
                       da1.SelectCommand.Parameters.AddWithValue("@Staff", strStaff ?? "");
                       DataSet ds1 = new DataSet();
                       da1.Fill(ds1);
                       dsinfo.ds = ds1;
                   }
               }
               catch (Exception e)
               {
                   exlog.insexception("gz_wageDAO.cs selectwage", e.Message);
                   dsinfo.nException = 1;
                   return dsinfo;
               }
           }
       
           return dsinfo;
       }


       //上传批量工资表并非重复条
       /*
        ・检索出gz_project表的近期表表名strTable
        ・查自定义工资项目并填充gz_wage表，这样实现自动建立部门表
        ・将上传数据和部门不为所有的类型匹配
        ・将与部门不为所有的类型匹配相反的数据保留在查询到的gz_wage表作为自定义工资项目。　　　
        */
       public datasetinfo upload(DataSet ds, string strDepartment, string strProjectA)
       {
           // Bulk insert. Rows that insert are removed from ds and rows that fail stay, so the
           // returned ds holds only the rejects and dsrowscount counts the successes.
           dsinfo.nException = -1;
           dsinfo.dsrowscount = -1;
           int nrows = 0;
           
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {
               //・检索出gz_project表的近期表表名strTable
               #region
               transitinfo traninfo = projectDAO.selectTableName(strProjectA);
               // Any positive code from the table lookup is reduced to 1 here.
               if (traninfo.nException > 0)
               {
                   dsinfo.nException = 1;
                   return dsinfo;

               }
               string strTable = traninfo.strTable;
               traninfo = null;

               //查自定义工资项目并填充gz_wage表，这样实现自动建立部门表
               datasetinfo dsinfo1 = projectB_DAO.selectFieldAndDepartment(strProjectA, strDepartment);
               if (dsinfo1.nException > 0)
               {
                   return dsinfo1;
               }

               //组合自定工资项目
               StringBuilder strPrj = new StringBuilder();
               // Item columns for this department are listed first, bracketed, in the order
               // selectFieldAndDepartment returns them. The uploaded data must carry their values
               // in that order, right after the five fixed columns.
               for (int i = 0; i < dsinfo1.ds.Tables[0].Rows.Count; i++)
               {
                   strPrj.Append(",[" + dsinfo1.ds.Tables[0].Rows[i][0].ToString() + "]");
               }
               dsinfo1 = null;


               //将上传数据和部门不为所有的类型匹配
               datasetinfo dsinfo2 = projectB_DAO.NotselectFieldAndDepartment(strProjectA, strDepartment);
               if (dsinfo2.nException > 0)
               {
                   dsinfo.nException = 1;
                   return dsinfo;
               }
               // nrows1 counts the items that do not match the department. Their columns are
               // appended after the matching ones and receive '0' on every insert.
               int nrows1 = dsinfo2.ds.Tables[0].Rows.Count;
               if (nrows1 > 0)
               {
                   for (int i = 0; i < nrows1; i++)
                   {
                       strPrj.Append(",[" + dsinfo2.ds.Tables[0].Rows[i][0].ToString() + "]");
                   }
               }
              
               dsinfo2 = null;


               #endregion
               // ds.Tables[0].Rows.Count is re-read on each pass because successful rows are
               // removed during the loop.
               for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
               {
                   SqlCommand cmd = conn.CreateCommand();
                   #region 组合插入sql语句
                   StringBuilder strTmp = new StringBuilder();
                   // Each column of the uploaded row becomes @p0, @p1, ... in order and is sent as
                   // its ToString() text. For example, 7 uploaded columns plus 2 unmatched items
                   // give values(@p0,...,@p6,'0','0').
                   for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                   {

                       strTmp.Append(",@p" + j);
                       cmd.Parameters.AddWithValue("@p" + j, ds.Tables[0].Rows[i][j].ToString());
                   }
                   if (nrows1 > 0)
                   {
                       for (int j = 0; j < nrows1; j++)
                       {
                           strTmp.Append(",'0'");
                       }
                   }

                   #endregion 

                   // TrimStart drops the comma before @p0. The insert succeeds only when the
                   // uploaded column count equals 5 plus the number of matched items; otherwise
                   // SQL Server rejects the row and it stays in ds.
                   cmd.CommandText = "insert into " + QuoteTable(strTable) + " ([证件号],[姓名],[部门],[日期],[摘要] " + strPrj.ToString() + ") values(" + strTmp.ToString().TrimStart(',') + ")";

                   // The connection opens on the first row and is reused for every later insert
                   // within the same using block.
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }
                   try
                   {
                       cmd.ExecuteNonQuery();
                       nrows++;//datatbale计数
                       //datatable删除行
                       ds.Tables[0].Rows[i].Delete();
                       ds.Tables[0].Rows[i].AcceptChanges();
                       i--;

                   }
                   catch (Exception e)
                   {
                       // A failed insert is only logged: nException stays -1, the row keeps its
                       // place, and the loop moves on.
                       exlog.insexception("gz_wageDAO.cs upload", e.Message);

                   }

               }
               //留下retable数据集
               dsinfo.ds = ds;
               // dsrowscount is the number of successful inserts: 10 uploaded rows with 2 rejects
               // give 8 here, and the returned table holds the 2 rejects.
               dsinfo.dsrowscount = nrows;//操作次数
           }



           return dsinfo;
       }

       //删除工资表数据

       public transitinfo delData(int nIdStar, int nIdEnd, string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName)
       {
           // Deletes rows whose [序号] lies in the inclusive range nIdStar..nIdEnd and that also
           // match the staff, department and date filter. rowsnum receives the affected-row count.
           trinfo.nException = -1;
           trinfo.rowsnum = -1;
           string strWhere = "";
           if (strDepartment == "所有")
           {
               strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%')) AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

           }
           else
           {
               strWhere = "((([证件号]=@Staff) OR ([姓名] LIKE '%'+@Staff+'%'))AND [部门]=@Department AND [日期]>='" + nDateStar + @"' AND [日期]<='" + nDateEnd + @"')";

           }
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               SqlCommand cmd = conn.CreateCommand();

               cmd.CommandType = CommandType.Text;

               // All conditions are ANDed, so a range of 100..120 removes only the rows in that
               // range that also fall inside the date window and staff match.
               cmd.CommandText = "DELETE " + QuoteTable(strTableName) + "  where [序号]>=@nIdStar AND [序号]<=@nIdEnd AND " + strWhere;
               // The sequence bounds are typed int parameters, while the date bounds are inlined
               // in strWhere as quoted text.
               cmd.Parameters.AddWithValue("@nIdStar", nIdStar);
               cmd.Parameters.AddWithValue("@nIdEnd", nIdEnd);
               cmd.Parameters.AddWithValue("@Staff", strStaff ?? "");
               cmd.Parameters.AddWithValue("@Department", strDepartment ?? "");

               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }

                   // rowsnum stays -1 when the command fails.
                   trinfo.rowsnum = cmd.ExecuteNonQuery();

               }
               catch (Exception ee)
               {
                   exlog.insexception("gz_wageDAO.cs delData", ee.Message);
                   trinfo.nException = 1;
                   return trinfo;
               }
           }

           return trinfo;
       }

       //增加一栏工资表项目缺省值
       public transitinfo editAdddefault(string strTableName, string strproject)
       {
           // Writes 0 into the named column on every row of the table. There is no WHERE clause,
           // so existing values are overwritten along with the NULLs.
           trinfo.nException = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               SqlCommand cmd = conn.CreateCommand();

               cmd.CommandType = CommandType.Text;

               // '0' is a string literal that SQL Server converts to the column's type, such as
               // the float column added by insproject.
               cmd.CommandText = "UPDATE " + QuoteTable(strTableName) + " SET [" + (strproject ?? "").Replace("]", "]]") + "] ='0'";
               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }

                   cmd.ExecuteNonQuery();

               }
               catch (Exception ee)
               {
                   exlog.insexception("gz_wageDAO.cs editAdddefault", ee.Message);
                   trinfo.nException = 1;
                   return trinfo;
               }
           }

           return trinfo;
       }

       //同删除工资表数据
       public transitinfo delData(string strTable, int nDate)
       {
           // Removes every row whose [日期] is at or before nDate, whatever the staff or department.
           // rowsnum receives the number of rows deleted, or stays -1 on failure.
           trinfo.nException = -1;
           trinfo.rowsnum = -1;
           using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
           {

               SqlCommand cmd = conn.CreateCommand();

               cmd.CommandType = CommandType.Text;

               // nDate is passed as an int parameter, unlike the date bounds elsewhere in this
               // class, which are inlined as quoted text.
               cmd.CommandText = "DELETE " + QuoteTable(strTable) + "  where [日期]<=@nDate ";
               cmd.Parameters.AddWithValue("@nDate", nDate);

               try
               {
                   if (conn.State == ConnectionState.Closed)
                   {
                       conn.Open();
                   }

                   trinfo.rowsnum = cmd.ExecuteNonQuery();

               }
               catch (Exception ee)
               {
                   exlog.insexception("gz_wageDAO.cs delData", ee.Message);
                   trinfo.nException = 1;
                   return trinfo;
               }
           }

           return trinfo;
       }

   }
}
