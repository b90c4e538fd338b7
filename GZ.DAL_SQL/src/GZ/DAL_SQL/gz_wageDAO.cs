/*
 * Reads and writes wage rows in SQL Server tables that have five fixed columns (证件号, 姓名, 部门, 日期,
 * 摘要) plus per-project columns. The database name (列名) and display name (字段名称) of each project
 * column come from gz_projectB_DAO. Queries add those 列名 to the SELECT list, then rename the
 * trailing result columns to 字段名称 by position. Uploads map incoming names back to 列名, pass
 * non-fixed values through EncryDatasting, and fill the columns returned by
 * NotselectFieldAndDepartment with a transformed "0". Each method opens its own connection, logs
 * failures through exlog, and reports them as nException 1 (otherwise -1) on the shared trinfo or
 * dsinfo field.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;

using System.Security.Cryptography;
namespace GZ.DAL_SQL
{
    /// <summary>
    /// 工资的数据访问类:gz_wageDAO
    /// </summary>
    public class gz_wageDAO
    {
        /// <summary>
        /// Turns a project name into its wage table name through selectTableName; upload and the
        /// selectwage overloads call it before building any SQL.
        /// </summary>
        private gz_projectDAO projectDAO = new gz_projectDAO();
        /// <summary>
        /// Supplies the field tables, whose rows carry a 列名 (database column) and a 字段名称 (display
        /// name); all column lists and renaming here are built from those rows.
        /// </summary>
        private gz_projectB_DAO projectB_DAO = new gz_projectB_DAO();

        /// <summary>
        /// dsinfo and trinfo are single instances reused by every call. Each method resets some
        /// members and returns the same object, so a caller holding an earlier result sees it
        /// change on the next call, and members a method does not reset keep older values.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        private GARTATRO.DAL_SQL.ls_departmentDAO departmentDAO = new GARTATRO.DAL_SQL.ls_departmentDAO();
        /// <summary>
        /// Every catch block in this class passes a label and the exception message to
        /// insexception, then sets nException to 1.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Provides Decryplssting for the connection string, Decryppassting for the key bytes, and
        /// EncryDatasting for stored values; upload and editAdddefault use all three.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        /// <summary>
        /// 检查表中是否存在该工资项(如果没有返回0)
        /// </summary>
        /// <param name="strTableName">工资表名称</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectconn(string strTableName, string strproject)
        {
            // -1 marks success for every method here, and columnscount stays 0 unless the lookup
            // finds the column.
            trinfo.nException = -1;
            trinfo.columnscount = 0;
            // The "lsstring" connection string goes through Decryplssting before use, and the
            // using block disposes the connection on every return path, including the early return
            // inside catch.
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = mycon.CreateCommand();
                // Matches syscolumns rows whose id is the table's object id and whose name equals
                // strproject. OBJECT_ID gives NULL for an unknown table, so no row matches and the
                // result stays 0.
                mycmd.CommandText = "SELECT name FROM syscolumns WHERE (id = OBJECT_ID(@tablename)) AND (name=@project)";
                mycmd.Parameters.AddWithValue("@tablename", strTableName ?? "");
                mycmd.Parameters.AddWithValue("@project", strproject ?? "");
                mycmd.CommandType = CommandType.Text;
                try
                {
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    // ExecuteScalar returns null when the query yields no row, which is how an
                    // absent column is detected; finding the column sets columnscount to 1.
                    if (mycmd.ExecuteScalar() != null)
                    {
                        trinfo.columnscount = 1;
                    }
                    mycon.Close();
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs selectconn", ex.Message); trinfo.nException = 1; return trinfo; }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询数据库工资明细表
        /// </summary>
        /// <param name="strStaff">登陆人(不允许为空)</param>
        /// <param name="strDepartment">部门(部门可以为所有 不允许为空)</param>
        /// <param name="nDateStar">起始日期(不允许为空)</param>
        /// <param name="nDateEnd">截止日期(不允许为空)</param>
        /// <param name="strTableName">工资表名称(不允许为空)</param>
        /// <returns>读取表的记录数量</returns>
        public GARTATRO.Model.transitinfo selectconn(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName)
        {
            // Only nException is reset. rowscount is written only on success, so after a failure
            // it still holds the previous call's count.
            trinfo.nException = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = mycon.CreateCommand();
                string strWhere = "";
                // The literal 所有 drops the [部门] condition, and any other value adds
                // [部门]=@department. In both cases @staff matches 证件号 exactly or any substring of
                // 姓名, so a null or empty strStaff becomes LIKE '%%' and matches every row with a
                // non-null name. The integer dates are inlined as quoted text, and both bounds are
                // inclusive.
                if (strDepartment == "所有")
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%')) AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }
                else
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%'))AND [部门]=@department AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }
                // strTableName is placed in the SQL text as given, while staff and department are
                // sent as parameters. count(*) returns the number of rows that pass the same
                // filter the selectwage overloads use.
                mycmd.CommandText = "select count(*) from " + strTableName + " where " + strWhere + "  ";
                mycmd.Parameters.AddWithValue("@staff", strStaff ?? "");
                mycmd.Parameters.AddWithValue("@department", strDepartment ?? "");
                mycmd.CommandType = CommandType.Text;
                try
                {
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    trinfo.rowscount = Convert.ToInt32(mycmd.ExecuteScalar());
                }
                catch (Exception ex)
                { exlog.insexception("ls_staffDAO.cs selectconn", ex.Message); trinfo.nException = 1; return trinfo; }
            }
            return trinfo;
        }

        /// <summary>
        /// 项目经理增加项目
        /// </summary>
        /// <param name="strTableName">工资表名称</param>
        /// <param name="strproject">项目</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insproject(string strTableName, string strproject)
        {
            trinfo.nException = -1; 
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = mycon.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // Adds a varchar(50) column named strproject; a ] in the name is doubled so the
                // bracketed identifier stays intact, e.g. a]b becomes [a]]b]. Existing rows hold
                // NULL in the new column until editAdddefault overwrites them.
                mycmd.CommandText = "alter table " + strTableName + " add [" + (strproject ?? "").Replace("]", "]]") + "] varchar(50)";
                try
                {
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs insproject", ex.Message); trinfo.nException = 1; return trinfo; }
            }
            return trinfo;
        }
        

        /// <summary>
        /// 查询数据库的工资信息(按部门查询)
        /// </summary>
        /// <param name="strProjectA">项目主表(不允许为空)</param>
        /// <param name="strStaff">信息所属人职工号(不允许为空)</param>
        /// <returns>返回dataset:项目编号,项目编号,部门,项目具体名称,月份</returns>
        public GARTATRO.Model.datasetinfo selectwage(string strProjectA, string strStaff)
        {
            // ds is cleared so that a staff member with no rows comes back with ds null and
            // nException -1; callers must check ds as well as nException.
            dsinfo.nException = -1;
            dsinfo.ds = null;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.transitinfo inobj = projectDAO.selectTableName(strProjectA);
                // The failure code from selectTableName is passed through unchanged.
                if (inobj.nException > 0) { dsinfo.nException = inobj.nException; return dsinfo; }
                string strTableName = inobj.strTable;
                // TOP 1 without ORDER BY takes the department from any one of the staff's rows, so
                // a staff member with rows in several departments may get any of them.
                SqlDataAdapter mydap = new SqlDataAdapter("select TOP 1 [部门] from " + strTableName + " where  [证件号]=@staff", mycon);
                mydap.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                DataSet myds = new DataSet();
                try
                {
                    mydap.Fill(myds);
                    if (myds.Tables[0].Rows.Count > 0)
                    {
                        string strDepartment = myds.Tables[0].Rows[0][0].ToString();
                        dsinfo.ds = null;
                        // The dsinfo field now points to the object returned by selectField. Later
                        // calls on this class reset and return that object.
                        dsinfo = projectB_DAO.selectField(strProjectA, strDepartment);
                        if (dsinfo.nException > 0) { return dsinfo; }
                        DataTable myselectProject = dsinfo.ds.Tables[0];
                        StringBuilder mystrBuilder = new StringBuilder();
                        for (int j = 0; j < myselectProject.Rows.Count; j++)
                        { mystrBuilder.Append("," + myselectProject.Rows[j]["列名"].ToString()); }
                        // Result layout: the six fixed columns (序号 included) at positions 0–5,
                        // then the project columns in field-table order. TOP 1 with ORDER BY [序号]
                        // desc keeps the row with the highest 序号.
                        string strWagesql = "select TOP 1 [序号],[证件号],[姓名],[部门],[日期],[摘要] " + mystrBuilder.ToString() + " from " + strTableName + " where  [证件号]=@staff  order by [序号] desc";
                        SqlDataAdapter WageDdapter = new SqlDataAdapter(strWagesql, mycon);
                        WageDdapter.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                        DataSet Wageds = new DataSet();
                        WageDdapter.Fill(Wageds);
                        // Renaming depends on that layout: field row i maps to result column i+6.
                        // For example, with two field rows, columns 6 and 7 take their 字段名称.
                        for (int i = 0; i < myselectProject.Rows.Count; i++)
                        { Wageds.Tables[0].Columns[i + 6].ColumnName = myselectProject.Rows[i]["字段名称"].ToString(); }
                        dsinfo.ds = Wageds;
                    }
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs selectwage", ex.Message); dsinfo.nException = 1; return dsinfo; }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据库的工资信息(查询该人员所有信息)
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <param name="strProjectA">项目主表(不允许为空)</param>
        /// <returns>返回dataset:项目编号,项目编号,部门,项目具体名称,月份</returns>
        public GARTATRO.Model.datasetinfo selectwage(string strStaff, int nDateStar, int nDateEnd, string strProjectA)
        {
            // Clears the previous result so that an empty date range returns ds null with
            // nException -1.
            dsinfo.nException = -1;
            dsinfo.ds = null;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.transitinfo inobj = projectDAO.selectTableName(strProjectA);
                // Unlike the overload above, any lookup failure is reported as 1.
                if (inobj.nException > 0) { dsinfo.nException = 1; return dsinfo; }
                string strTableName = inobj.strTable;
                // The same filter drives both queries, so the department list and the wage rows
                // cover the same staff and date range. Here @staff matches 证件号 only, with no name
                // search, and both date bounds are inclusive.
                string strwhere = "([证件号]=@staff AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')";
                // Collects every distinct department the staff appears in within the range. The
                // whole DataSet goes to selectField_ds, so the field list can span several
                // departments.
                SqlDataAdapter mydap = new SqlDataAdapter("select distinct  [部门] from " + strTableName + " where " + strwhere, mycon);
                mydap.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                DataSet myds = new DataSet();
                try
                {
                    mydap.Fill(myds);
                    if (myds.Tables[0].Rows.Count > 0)
                    {
                        GARTATRO.Model.datasetinfo myinDS = projectB_DAO.selectField_ds(strProjectA, myds);
                        if (myinDS.nException > 0) { return myinDS; }
                        DataTable myselectProject = myinDS.ds.Tables[0];
                        StringBuilder mystrBuilder = new StringBuilder();
                        for (int j = 0; j < myselectProject.Rows.Count; j++)
                        { mystrBuilder.Append("," + myselectProject.Rows[j]["列名"].ToString()); }

                        // There are five fixed columns here, without 序号, so the project columns
                        // start at index 5. Rows come newest 序号 first.
                        string strWagesql = "select [证件号],[姓名],[部门],[日期],[摘要] " + mystrBuilder.ToString() + " from " + strTableName + " where " + strwhere + " order by [序号] desc";
                        SqlDataAdapter WageDdapter = new SqlDataAdapter(strWagesql, mycon);
                        WageDdapter.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                        DataSet Wageds = new DataSet();
                        WageDdapter.Fill(Wageds);

                        // Field row i maps to result column i+5, e.g. the first field renames
                        // column 5.
                        for (int i = 0; i < myselectProject.Rows.Count; i++)
                        { Wageds.Tables[0].Columns[i + 5].ColumnName = myselectProject.Rows[i]["字段名称"].ToString(); }
                        dsinfo.ds = Wageds;
                    }
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs selectwage", ex.Message); dsinfo.nException = 1; return dsinfo; }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询数据库的工资信息(按部门查询)
        /// </summary>
        /// <param name="strStaff">登陆人(不允许为空)</param>
        /// <param name="strDepartment">部门(部门可以为所有 不允许为空)</param>
        /// <param name="nDateStar">起始日期(不允许为空)</param>
        /// <param name="nDateEnd">截止日期(不允许为空)</param>
        /// <param name="strTableName">工资表名称(不允许为空)</param>
        /// <param name="strProjectA">项目主表(不允许为空)</param>
        /// <returns>返回dataset:项目编号,项目编号,部门,项目具体名称,月份,备注</returns>
        
        public GARTATRO.Model.datasetinfo selectwage(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
        {
            // Only nException is reset. When a gz_projectB_DAO call fails, its own object is
            // returned instead of dsinfo.
            dsinfo.nException = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.datasetinfo myinDS = new GARTATRO.Model.datasetinfo();                
                // 所有 selects the fields of every department, and any other value selects the
                // fields of that department. The same test later chooses the WHERE clause, so the
                // column list and the row filter refer to the same scope.
                if (strDepartment == "所有")
                {  myinDS = projectB_DAO.selectField_All(strProjectA); }
                else
                { myinDS = projectB_DAO.selectField(strProjectA, strDepartment); }
                if (myinDS.nException > 0) { return myinDS; }
                StringBuilder mystrBuilder = new StringBuilder();
                // The field lookup and SQL building run outside the try block, so only Fill and
                // the renaming are covered by the catch and its logging.
                for (int j = 0; j < myinDS.ds.Tables[0].Rows.Count; j++)
                { mystrBuilder.Append("," + myinDS.ds.Tables[0].Rows[j]["列名"].ToString()); }
                DataTable myselectProject = myinDS.ds.Tables[0];
                string strWhere = "";
                if (strDepartment == "所有")
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%')) AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }
                else
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%'))AND [部门]=@department AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }

                // The five fixed columns are followed by the project columns from index 5. Rows
                // are ordered by 日期, then 序号, both ascending.
                string strWagesql = "select [证件号],[姓名],[部门],[日期],[摘要] " + mystrBuilder.ToString() + " from " + strTableName + " where " + strWhere + " order by [日期],[序号] ";
                SqlDataAdapter WageDdapter = new SqlDataAdapter(strWagesql, mycon);
                WageDdapter.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                WageDdapter.SelectCommand.Parameters.AddWithValue("@department", strDepartment ?? "");
                DataSet Wageds = new DataSet();
                try
                {
                    WageDdapter.Fill(Wageds);
                    // Renames by position as in the other overloads; a column is renamed only if
                    // the field table and the SELECT list have the same order.
                    for (int i = 0; i < myselectProject.Rows.Count; i++)
                    { Wageds.Tables[0].Columns[i + 5].ColumnName = myselectProject.Rows[i]["字段名称"].ToString(); }
                    dsinfo.ds = Wageds;
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs selectwage", ex.Message); dsinfo.nException = 1; return dsinfo; }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询证件号,员工
        /// </summary>
        /// <param name="strStaff">登陆人(不允许为空)</param>
        /// <param name="strDepartment">部门(部门可以为所有 不允许为空)</param>
        /// <param name="nDateStar">起始日期(不允许为空)</param>
        /// <param name="nDateEnd">截止日期(不允许为空)</param>
        /// <param name="strTableName">工资表名称(不允许为空)</param>
        /// <param name="strProjectA">项目主表(不允许为空)</param>
        /// <returns>返回dataset:项目编号,项目编号,部门,项目具体名称,月份,备注</returns>
        public GARTATRO.Model.datasetinfo selectwage_staff(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
        {
            // Only nException is reset, so on failure ds keeps whatever the previous call on this
            // instance left there.
            dsinfo.nException = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string strWhere = "";
                if (strDepartment == "所有")
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%')) AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }
                else
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%'))AND [部门]=@department AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }

                // Returns one row per distinct 证件号/姓名 pair that passes the staff, department and
                // date filter, ordered by 证件号. No project columns are selected, so nothing is
                // renamed.
                string strWagesql = "select distinct [证件号],[姓名] from " + strTableName + " where " + strWhere + " order by [证件号] ";
                SqlDataAdapter WageDdapter = new SqlDataAdapter(strWagesql, mycon);
                WageDdapter.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                WageDdapter.SelectCommand.Parameters.AddWithValue("@department", strDepartment ?? "");
                DataSet Wageds = new DataSet();
                try
                {
                    WageDdapter.Fill(Wageds);
                    dsinfo.ds = Wageds;
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs selectwage_staff", ex.Message); dsinfo.nException = 1; return dsinfo; }
            }
            return dsinfo;
        }


        /// <summary>
        /// 分页查询DataSet
        /// </summary>
        /// <param name="nStar">开始记录页数</param>
        /// <param name="Record_Per_Page">返回记录页数</param>
        /// <param name="strStaff">登陆人(不允许为空)</param>
        /// <param name="strDepartment">部门(部门可以为所有 不允许为空)</param>
        /// <param name="nDateStar">起始日期(不允许为空)</param>
        /// <param name="nDateEnd">截止日期(不允许为空)</param>
        /// <param name="strTableName">工资表名称(不允许为空)</param>
        /// <param name="strProjectA">项目主表(不允许为空)</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectwage(int nStar, int Record_Per_Page, string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA)
        {
            dsinfo.nException = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Unlike the non-paged overload, the field lookup is inside the try block, so its
                // exceptions are logged as well.
                try
                {
                    GARTATRO.Model.datasetinfo myinDS = new GARTATRO.Model.datasetinfo();
                    if (strDepartment == "所有")
                    { myinDS = projectB_DAO.selectField_All(strProjectA); }
                    else
                    { myinDS = projectB_DAO.selectField(strProjectA, strDepartment); }
                    if (myinDS.nException > 0) { return myinDS; }

                    StringBuilder mystrBuilder = new StringBuilder();
                    for (int j = 0; j < myinDS.ds.Tables[0].Rows.Count; j++)
                    { mystrBuilder.Append("," + myinDS.ds.Tables[0].Rows[j]["列名"].ToString()); }
                    DataTable myselectProject = myinDS.ds.Tables[0];

                    string strWhere = "";
                    if (strDepartment == "所有")
                    { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%')) AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }
                    else
                    { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%'))AND [部门]=@department AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }

                    // Paging: the subquery picks the first nStar 序号 values in descending order,
                    // and the outer TOP Record_Per_Page takes the rows after them. nStar is
                    // therefore a count of rows to skip, not a page number. For example, nStar 20
                    // with Record_Per_Page 10 returns the 21st to 30th rows, and nStar 0 returns
                    // the first page. Both queries repeat strWhere, and the named parameters are
                    // bound once.
                    string strWagesql = "select TOP " + Record_Per_Page + " [序号],[证件号],[姓名],[部门],[日期],[摘要] " + mystrBuilder.ToString()
                           + " from " + strTableName + " where " + strWhere + "  AND ( [序号] not in (select TOP " + nStar + " [序号] from " + strTableName + " where " + strWhere + " Order by [序号] desc)) order by [序号] desc";

                    SqlDataAdapter WageDdapter = new SqlDataAdapter(strWagesql, mycon);
                    WageDdapter.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                    WageDdapter.SelectCommand.Parameters.AddWithValue("@department", strDepartment ?? "");
                    DataSet Wageds = new DataSet();
                    WageDdapter.Fill(Wageds);
                    // 序号 is part of the SELECT list here, so project columns start at index 6 and
                    // field row i renames column i+6.
                    for (int i = 0; i < myselectProject.Rows.Count; i++)
                    { Wageds.Tables[0].Columns[i + 6].ColumnName = myselectProject.Rows[i]["字段名称"].ToString(); }

                    dsinfo.ds = Wageds;
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs selectwage", ex.Message); dsinfo.nException = 1; return dsinfo; }
            }
            return dsinfo;
        }

        /// <summary>
        /// The five fixed column names. upload stores cells of these columns as given and passes
        /// all other cells through EncryDatasting.
        /// </summary>
        string[] arrColumns = new string[] { "证件号", "姓名", "部门", "日期", "摘要"};

        /// <summary>
        /// 保存数据库
        /// </summary>
        /// <param name="ds">前端的DataSet</param>
        /// <param name="strDepartment">部门(不允许为空)</param>
        /// <param name="strProjectA">项目主表(不允许为空)</param>
        /// <returns>返回插入记录数量</returns>
        public GARTATRO.Model.datasetinfo upload(DataSet ds, string strDepartment, string strProjectA)
        {
            dsinfo.nException = -1;
            // dsrowscount stays -1 on any failure before the insert loop and holds the insert
            // count afterwards.
            dsinfo.dsrowscount = -1;
            int nNumm = 0; //记录插入行数
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.transitinfo inobj = projectDAO.selectTableName(strProjectA);
                if (inobj.nException > 0) { dsinfo.nException = 1; return dsinfo; }
                string myTable = inobj.strTable;
                inobj = null;

                // This field list is used twice: to check the incoming column count and to
                // translate display names to 列名.
                GARTATRO.Model.datasetinfo myselectProject = projectB_DAO.selectField(strProjectA, strDepartment);                
                if (myselectProject.nException > 0) { return myselectProject; }
                // The DataSet must have exactly one column per department field plus the five
                // fixed columns. With 3 fields it needs 8 columns; any other count returns
                // nException 1 before anything is inserted.
                if (ds.Tables[0].Columns.Count != myselectProject.ds.Tables[0].Rows.Count + 5)
                { dsinfo.nException = 1; return dsinfo; }
                StringBuilder column = new StringBuilder();
                // The INSERT column list follows the incoming column order, so parameter @vi later
                // lines up with incoming column i.
                for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                {
                    switch (ds.Tables[0].Columns[i].ColumnName)
                    {
                        case "证件号":
                            column.Append(",[证件号]");
                            break;
                        case "姓名":
                            column.Append(",[姓名]");
                            break;
                        case "部门":
                            column.Append(",[部门]");
                            break;
                        case "日期":
                            column.Append(",[日期]");
                            break;
                        case "摘要":
                            column.Append(",[摘要]");
                            break;
                        // Any other name must equal some field's 字段名称 and is written to that
                        // field's 列名. An unknown name ends the whole upload with nException 1
                        // before any row is inserted.
                        default:
                            bool massageflag = false;
                            for (int j = 0; j < myselectProject.ds.Tables[0].Rows.Count; j++)
                            {
                                if (ds.Tables[0].Columns[i].ColumnName == myselectProject.ds.Tables[0].Rows[j]["字段名称"].ToString())
                                { column.Append(",[" + myselectProject.ds.Tables[0].Rows[j]["列名"].ToString() + "]"); massageflag = true; break; }
                            }
                            if (!massageflag)
                            { dsinfo.nException = 1; return dsinfo; }
                            break;
                    }
                }

                // Each 列名 returned here is added after the incoming columns and is given the
                // shared @money value, so every inserted row also has a value in those columns.
                GARTATRO.Model.datasetinfo otherDS = projectB_DAO.NotselectFieldAndDepartment(strProjectA, strDepartment);
                if (otherDS.nException > 0) { dsinfo.nException = 1; return dsinfo; }
                int ncolumn = otherDS.ds.Tables[0].Rows.Count;
                if (ncolumn > 0)
                {
                    for (int i = 0; i < ncolumn; i++) { column.Append(",[" + otherDS.ds.Tables[0].Rows[i]["列名"].ToString() + "]"); } 
                }
                otherDS = null;

                // The key bytes are fetched once and reused for every row. strmoney is "0" passed
                // through EncryDatasting with that key and serves as the filler for the extra
                // columns.
                byte[] s = configstringDAO.Decryppassting(); //解密密钥
                string strmoney = configstringDAO.EncryDatasting("0", s);

                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    SqlCommand mycmd = mycon.CreateCommand();
                    StringBuilder values = new StringBuilder();
                    // Cells of the fixed columns go in as strings, where DBNull.ToString() gives
                    // "". Other cells go through EncryDatasting, and a null result is replaced by
                    // "".
                    for (int i = 0; i < ds.Tables[0].Columns.Count; i++)
                    {
                        values.Append(",@v" + i);
                        if (arrColumns.Contains(ds.Tables[0].Columns[i].ColumnName))
                        { mycmd.Parameters.AddWithValue("@v" + i, ds.Tables[0].Rows[j][i].ToString()); }
                        else
                        { mycmd.Parameters.AddWithValue("@v" + i, configstringDAO.EncryDatasting(ds.Tables[0].Rows[j][i].ToString(), s) ?? ""); } ////加密数据                    
                    }
                    // @money is added once but referenced ncolumn times in VALUES, e.g. two extra
                    // columns give ",@money,@money".
                    if (ncolumn > 0)
                    {
                        mycmd.Parameters.AddWithValue("@money", strmoney ?? "");
                        for (int i = 0; i < ncolumn; i++)
                        { values.Append(",@money"); }
                    }
                    // TrimStart removes the leading comma that the append loops leave on both
                    // lists.
                    mycmd.CommandText = "insert into " + myTable + " ( " + column.ToString().TrimStart(new char[] { ',' }) + ") values(" + values.ToString().TrimStart(new char[] { ',' }) + ")";
                    // The connection is opened for the first row and stays open for the rest. The
                    // open call sits outside the try, so a failure to connect propagates to the
                    // caller.
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    // A failing row is only logged and stays in the table, and the loop continues
                    // with the next row. There is no transaction, so rows already inserted remain.
                    try
                    {
                        mycmd.ExecuteNonQuery();
                        nNumm = nNumm + 1;
                        // A successful row is removed from the table, and j steps back so the row
                        // that shifts into index j is processed next. Example: rows A, B, C where
                        // B fails. A is inserted and removed (j back to 0), B fails and stays (j
                        // to 1), C is inserted and removed, and the loop ends with only B left.
                        ds.Tables[0].Rows[j].Delete();
                        ds.Tables[0].Rows[j].AcceptChanges();
                        j = j - 1;
                    }
                    catch (Exception ex)
                    { exlog.insexception("gz_wageDAO.cs upload", ex.Message); }
                }
                // The returned DataSet holds only the rows that failed to insert, and dsrowscount
                // is the number inserted.
                dsinfo.ds = ds;
                dsinfo.dsrowscount = nNumm;
            }
            return dsinfo;
        }


        /// <summary>
        /// 将增加的项目在数据库设置为默认值
        /// </summary>
        /// <param name="strTableName">工资表名称</param>
        /// <param name="strproject">项目</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo editAdddefault(string strTableName, string strproject)
        {
            trinfo.nException = -1;
            // The key and the transformed "0" are computed before connecting, the same way upload
            // builds its filler.
            byte[] s = configstringDAO.Decryppassting(); //解密密钥
            string strmoney = configstringDAO.EncryDatasting("0", s);
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = mycon.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // With no WHERE clause, every row of the table gets the filler value in that
                // column, e.g. the NULLs left by insproject. The same ] doubling keeps the
                // identifier bracketed.
                mycmd.CommandText = "UPDATE " + strTableName + " SET [" + (strproject ?? "").Replace("]", "]]") + "] =@money";
                mycmd.Parameters.AddWithValue("@money", strmoney ?? "");
                try
                {
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs editAdddefault", ex.Message); trinfo.nException = 1; return trinfo; }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除数据库的工资明细表（按照时间）
        /// </summary>
        /// <param name="strTable">工资明细表名称</param>
        /// <param name="nDate">时间</param>
        /// <returns>返回删除数据的行数</returns>
        public GARTATRO.Model.transitinfo delData(string strTable, int nDate)
        {
            trinfo.nException = -1;
            trinfo.rowsnum = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = mycon.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // Deletes every row whose 日期 is at or before nDate. rowsnum receives the affected
                // count, or stays -1 if the command fails.
                mycmd.CommandText = "DELETE " + strTable + "  where [日期]<=@nDate ";
                mycmd.Parameters.AddWithValue("@nDate", nDate);
                try
                {
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs delData", ex.Message); trinfo.nException = 1; return trinfo; }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除数据库的工资明细表（按照序列号）
        /// </summary>
        /// <param name="strTable">工资明细表名称</param>
        /// <param name="strId">序列号</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delDataId(string strTable, string strId)
        {
            trinfo.nException = -1;
            trinfo.rowsnum = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = mycon.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // Deletes rows whose 序号 equals strId. rowsnum becomes 0 when no row matches and
                // stays -1 on failure.
                mycmd.CommandText = "DELETE " + strTable + "  where [序号]=@id ";
                mycmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs delDataId", ex.Message); trinfo.nException = 1; return trinfo; }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除项目中的项目类别
        /// </summary>
        /// <param name="strTableName">工资表名称</param>
        /// <param name="strproject">项目</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delproject(string strTableName, string strProject)
        {
            trinfo.nException = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = mycon.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // Drops the named column with the same ] doubling. A missing column makes the
                // command fail, which is logged and reported as nException 1.
                mycmd.CommandText = "alter table " + strTableName + " drop column [" + (strProject ?? "").Replace("]", "]]") + "] ";
                try
                {
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs delproject", ex.Message); trinfo.nException = 1; return trinfo; }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询DataSet
        /// </summary>
        /// <param name="strStaff">登陆人(不允许为空)</param>
        /// <param name="strDepartment">部门(部门可以为所有 不允许为空)</param>
        /// <param name="nDateStar">起始日期(不允许为空)</param>
        /// <param name="nDateEnd">截止日期(不允许为空)</param>
        /// <param name="strTableName">工资表名称(不允许为空)</param>
        /// <param name="strProjectA">项目主表(不允许为空)</param>
        /// <param name="strXiangmu">查询项目编号(不允许为空)</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectwage(string strStaff, string strDepartment, int nDateStar, int nDateEnd, string strTableName, string strProjectA, string strXiangmu)
        {
            dsinfo.nException = -1;
            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.datasetinfo myinDS = new GARTATRO.Model.datasetinfo();
                // Looks up the single field identified by strXiangmu, and only the first returned
                // row is used.
                myinDS = projectB_DAO.selectField_Xiangme(strProjectA, strXiangmu);
                if (myinDS.nException > 0) { return myinDS; }
                // This access is outside the try block, so an empty field table raises an
                // exception to the caller instead of being logged.
                string strWages = myinDS.ds.Tables[0].Rows[0]["列名"].ToString();
                string strWhere = "";

                if (strDepartment == "所有")
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%')) AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }
                else
                { strWhere = "((([证件号]=@staff) OR ([姓名] LIKE '%' + @staff + '%'))AND [部门]=@department AND [日期]>='" + nDateStar + "' AND [日期]<='" + nDateEnd + "')"; }

                // The result has 证件号, 姓名 and 摘要, then the selected field at index 3, ordered by 日期
                // and then 序号.
                string strWagesql = "select [证件号],[姓名],[摘要]," + strWages + " from " + strTableName + " where " + strWhere + " order by [日期],[序号] ";
                SqlDataAdapter WageDdapter = new SqlDataAdapter(strWagesql, mycon);
                WageDdapter.SelectCommand.Parameters.AddWithValue("@staff", strStaff ?? "");
                WageDdapter.SelectCommand.Parameters.AddWithValue("@department", strDepartment ?? "");
                DataSet Wageds = new DataSet();

                try
                {
                    WageDdapter.Fill(Wageds);
                    // Index 3 is renamed to strXiangmu itself, not to a 字段名称 as in the other
                    // overloads.
                    Wageds.Tables[0].Columns[3].ColumnName = strXiangmu;
                    dsinfo.ds = Wageds;
                }
                catch (Exception ex)
                { exlog.insexception("gz_wageDAO.cs selectwage", ex.Message); dsinfo.nException = 1; return dsinfo; }
            }
            return dsinfo;
        }

        /// <summary>
        /// 上传EXECL文件
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <param name="strDepartment">查询部门(部门可以为所有 不允许为空)</param>
        /// <param name="strProjectA">项目主表部门(不允许为空)</param>
        /// <param name="strEXCEL">EXECL中的项目名称(用都好分割不允许为空)</param>
        /// <param name="strSQL">DataSet中的项目名称(用都好分割不允许为空 且与参数EXECL中的项目名称必须对应)</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo upload(DataSet ds, string strDepartment, string strProjectA, string strEXCEL, string strSQL)
        {
            dsinfo.nException = -1;
            dsinfo.dsrowscount = -1;
            int nNumm = 0; //记录插入行数
            // strSQL holds target names and strEXCEL the matching source column names in ds, in
            // the same order: the i-th strEXCEL column is read and stored under the i-th strSQL
            // name. A null for either argument throws here, before any logging.
            string[] mySQL = strSQL.Split(new char[] { ',' });
            string[] mystrEXCEL = strEXCEL.Split(new char[] { ',' });

            using (SqlConnection mycon = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.transitinfo inobj = projectDAO.selectTableName(strProjectA);
                if (inobj.nException > 0) { dsinfo.nException = 1; return dsinfo; }
                string myTable = inobj.strTable;
                inobj = null;

                GARTATRO.Model.datasetinfo myselectProject = projectB_DAO.selectField(strProjectA, strDepartment);

                if (myselectProject.nException > 0) { return myselectProject; }
                // The count check applies to strSQL, not to the DataSet, so ds may carry extra
                // columns that are never read.
                if (mySQL.Length != myselectProject.ds.Tables[0].Rows.Count + 5)
                { dsinfo.nException = 1; return dsinfo; }
                StringBuilder column = new StringBuilder();
                // Builds the column list from the strSQL names, using the same mapping as the
                // other upload overload.
                for (int i = 0; i < mySQL.Length; i++)
                {
                    switch (mySQL[i])
                    {
                        case "证件号":
                            column.Append(",[证件号]");
                            break;
                        case "姓名":
                            column.Append(",[姓名]");
                            break;
                        case "部门":
                            column.Append(",[部门]");
                            break;
                        case "日期":
                            column.Append(",[日期]");
                            break;
                        case "摘要":
                            column.Append(",[摘要]");
                            break;
                        default:
                            bool massageflag = false;
                            for (int j = 0; j < myselectProject.ds.Tables[0].Rows.Count; j++)
                            {
                                if (mySQL[i] == myselectProject.ds.Tables[0].Rows[j]["字段名称"].ToString())
                                { column.Append(",[" + myselectProject.ds.Tables[0].Rows[j]["列名"].ToString() + "]"); massageflag = true; break; }
                            }
                            if (!massageflag)
                            { dsinfo.nException = 1; return dsinfo; }
                            break;
                    }
                }

                GARTATRO.Model.datasetinfo otherDS = projectB_DAO.NotselectFieldAndDepartment(strProjectA, strDepartment);
                if (otherDS.nException > 0) { dsinfo.nException = 1; return dsinfo; }
                int ncolumn = otherDS.ds.Tables[0].Rows.Count;
                if (ncolumn > 0)
                {
                    for (int i = 0; i < ncolumn; i++) { column.Append(",[" + otherDS.ds.Tables[0].Rows[i]["列名"].ToString() + "]"); }
                }
                otherDS = null;

                byte[] s = configstringDAO.Decryppassting(); //解密密钥
                string strmoney = configstringDAO.EncryDatasting("0", s);

                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    SqlCommand mycmd = mycon.CreateCommand();
                    StringBuilder values = new StringBuilder();
                    // Parameters are counted by strEXCEL but classified by mySQL[i]. A longer
                    // strEXCEL makes mySQL[i] throw, and a name missing from ds throws from the
                    // row indexer. Both happen outside the try.
                    for (int i = 0; i < mystrEXCEL.Length; i++)
                    {
                        values.Append(",@v" + i);
                        if (arrColumns.Contains(mySQL[i]))
                        { mycmd.Parameters.AddWithValue("@v" + i, ds.Tables[0].Rows[j][mystrEXCEL[i]].ToString()); }
                        else
                        { mycmd.Parameters.AddWithValue("@v" + i, configstringDAO.EncryDatasting(ds.Tables[0].Rows[j][mystrEXCEL[i]].ToString(), s) ?? ""); } ////加密数据                    
                    }
                    if (ncolumn > 0)
                    {
                        mycmd.Parameters.AddWithValue("@money", strmoney ?? "");
                        for (int i = 0; i < ncolumn; i++)
                        { values.Append(",@money"); }
                    }
                    mycmd.CommandText = "insert into " + myTable + " ( " + column.ToString().TrimStart(new char[] { ',' }) + ") values(" + values.ToString().TrimStart(new char[] { ',' }) + ")";
                    if (mycon.State == System.Data.ConnectionState.Closed) { mycon.Open(); }
                    // As in the other overload, a failed insert leaves its row in ds and is only
                    // logged. Each successful row is removed and j steps back so the shifted row
                    // is processed next.
                    try
                    {
                        mycmd.ExecuteNonQuery();
                        nNumm = nNumm + 1;
                        ds.Tables[0].Rows[j].Delete();
                        ds.Tables[0].Rows[j].AcceptChanges();
                        j = j - 1;
                    }
                    catch (Exception ex)
                    { exlog.insexception("gz_wageDAO.cs upload", ex.Message); }
                }
                // Returns the rows that failed to insert, with dsrowscount set to the number
                // inserted.
                dsinfo.ds = ds;
                dsinfo.dsrowscount = nNumm;
            }
            return dsinfo;
        }
    }
}
