/*
 * Reads, writes and reshapes the kq_attendancelist table, which holds one row per staff member and
 * period. Each public method opens its own SqlConnection from the "lsstring" connection string
 * passed through configstringDAO.Decryplssting, and disposes it on return. Besides the fixed
 * columns, the table holds item columns named by the 字段名称 rows of projectB_DAO.selectFieldList().
 * The select, sum, average and upload methods re-read that list on each call, while insproject,
 * delproject and updateproject change those columns. Caught errors go to exlog.insexception and
 * come back as a message in strException on the returned transitinfo or datasetinfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace KQ.DAL_SQL
{
    /// <summary>
    /// Holds no open connection between calls. Each method that returns trinfo or dsinfo first
    /// replaces the field with a new object, so a caller keeps the object it was handed, but the
    /// fields only reflect the latest call on this instance.
    /// </summary>
    public class kq_attendancelistDAO
    {
        /// <summary>
        /// Source of the item columns: each row of the first table in its DataSet carries a 字段名称
        /// value that is used as a column name of kq_attendancelist.
        /// </summary>
        private kq_projectB_DAO projectB_DAO = new kq_projectB_DAO();
        /// <summary>
        /// Result holder for the DataSet-returning methods, reset at their start; upload replaces
        /// it with the item list object itself.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Result holder for counts and non-query statements: rowscount for count queries, rowsnum
        /// for affected rows, strException on failure.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Every catch block hands it a label made of the file and method name, plus the exception
        /// message.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Converts the configured connection string before each SqlConnection is built; nothing is
        /// cached between calls.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        /// <summary>
        /// 设置人员与部门的查询参数
        /// </summary>
        /// <param name="mycmd">命令</param>
        /// <param name="strStaff">人员编号或姓名</param>
        /// <param name="strDepartment">部门</param>
        private void addWhereParameters(SqlCommand mycmd, string strStaff, string strDepartment)
        {
            // A null staff becomes an empty string because SqlClient reports a parameter whose
            // value is null as not supplied; with "" the exact match simply finds no staff number.
            mycmd.Parameters.AddWithValue("@staff", strStaff ?? "");
            // Wraps the text for a contains-match on 姓名: "李" becomes "%李%". A null or empty
            // strStaff yields "%%", which matches every non-null 姓名, so the OR in the WHERE
            // clauses then selects all staff.
            mycmd.Parameters.AddWithValue("@staffLike", "%" + strStaff + "%");
            // Always added, even when the chosen WHERE text has no @department (department "所有" or
            // the staff-only queries); an unreferenced parameter is not an error. A null
            // department becomes "", which matches only rows whose 部门 is empty.
            mycmd.Parameters.AddWithValue("@department", strDepartment ?? "");
        }

        #region 数据库--查询 考勤记录
        /// <summary>
        /// 查询记录的总数据 无限制条件
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <returns>所有相关数据的行数</returns>
        public GARTATRO.Model.transitinfo selectconn(string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd)
        {
            // A new transitinfo per call, so a count or message from an earlier call never carries
            // into this result.
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                string strWhere="";
                // Only the exact text "所有" drops the department condition; every other value, null
                // included, filters on [部门]=@department.
                if(strDepartment=="所有")
                {
                    // A row is counted only when its whole period lies inside the range: 起始日期 not
                    // before nDateStar and 终止日期 not after nDateEnd. A row crossing either bound is
                    // left out.
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='"+ nDateStar +"' AND [终止日期]<='"+ nDateEnd +"')";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                // The WHERE text matches the six-argument paged selectattendance, so this total
                // lines up with the pages that overload returns.
                mycmd.CommandText = "select count(*) from kq_attendancelist where " + strWhere + "  ";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText
                addWhereParameters(mycmd, strStaff, strDepartment);
                mycmd.CommandType = CommandType.Text;
                try
                {
                    // The connection was just created, so the state check always finds it closed
                    // and opens it.
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    // count(*) comes back as a boxed int scalar; Convert.ToInt32 turns it into the
                    // count.
                    trinfo.rowscount = Convert.ToInt32(mycmd.ExecuteScalar());
                }
                catch (Exception es)
                {
                    // On failure rowscount keeps its default, so callers must read strException
                    // before trusting the count.
                    exlog.insexception("kq_attendancelistDAO.cs selectconn", es.Message);
                    trinfo.strException = "查询数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询记录的总数据 是否审核的分类
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <returns>所有相关数据的行数</returns>
        public GARTATRO.Model.transitinfo selectconn(string strStaff,string strDepartment, Int32 nDateStar, Int32 nDateEnd,string strCheck)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                string strWhere="";
                if(strDepartment=="所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='"+ nDateStar +"' AND [终止日期]<='"+ nDateEnd +"')";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                // 摘要 doubles as review status. "已审核" keeps rows already reviewed, and "未审核" keeps
                // rows still marked '自动计算'. Any other strCheck, such as "", counts both. The
                // updateAtendancelist overloads are what set 摘要 to '已审核'.
                if(strCheck=="已审核")
                    strWhere = strWhere + " AND [摘要]='已审核'";
                else if(strCheck=="未审核")
                    strWhere = strWhere + " AND [摘要]='自动计算'";
                // The WHERE text, review filter included, matches the seven-argument paged
                // selectattendance, so the total fits its pages.
                mycmd.CommandText = "select count(*) from kq_attendancelist where " + strWhere + "  ";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText
                addWhereParameters(mycmd, strStaff, strDepartment);
                mycmd.CommandType = CommandType.Text;
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.rowscount = Convert.ToInt32(mycmd.ExecuteScalar());
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectconn", es.Message);
                    trinfo.strException = "查询数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 数据库--添加项目
        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="strproject"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insproject(string strproject)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // ALTER TABLE ... ADD needs a full column definition, so strproject must carry the
                // name and SQL type together, e.g. "[加班天数] decimal(18,2)"; it is used exactly as
                // passed. Existing rows start out NULL in a plain nullable column, and
                // editAdddefault can then set them to '0'. The select methods show the column only
                // once its name appears in the 字段名称 list.
                mycmd.CommandText = "alter table kq_attendancelist add " + strproject + " ";
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs insproject", es.Message);
                    trinfo.strException = "添加项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 数据库--删除项目
        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="strProject">项目名</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delproject(string strProject)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // The name is wrapped in brackets with each ] doubled, so "a]b" becomes [a]]b];
                // null becomes [], which SQL Server rejects and the catch logs. Dropping deletes
                // that column's data in every row, and SQL Server refuses while a constraint such
                // as a default still references the column. The matching 字段名称 entry must go too,
                // or every query built from that list names a missing column.
                mycmd.CommandText = "alter table kq_attendancelist drop column [" + (strProject ?? "").Replace("]", "]]") + "] ";
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs delproject", es.Message);
                    trinfo.strException = "删除项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 数据库--复改项目名字
        /// <summary>
        /// 复改项目名字
        /// </summary>
        /// <param name="oldstrProject"></param>
        /// <param name="newstrProject"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateproject(string oldstrProject ,string newstrProject)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // sp_rename takes the object as table.column and the new name bare; 'COLUMN' tells
                // it what kind of object is renamed. Unless the 字段名称 list is changed to the new
                // name as well, the item queries keep naming a column that no longer exists.
                mycmd.CommandText = "EXEC sp_rename @oldname,@newname,'COLUMN'";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText
                mycmd.Parameters.AddWithValue("@oldname", "kq_attendancelist." + oldstrProject);
                mycmd.Parameters.AddWithValue("@newname", newstrProject ?? "");
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs updateproject", es.Message);
                    trinfo.strException = "修改项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 数据库--查询考勤汇总记录
        /// <summary>
        /// 查询 考勤汇总 记录(样板)
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <returns>Ds</returns>
        public GARTATRO.Model.datasetinfo selectattendance(string strStaff)
        {
            // Returns at most one row: the one with the highest 序号 for the exact staff number,
            // with the fixed columns and every current item column. No name match is done even
            // though @staffLike is set, and an unknown staff number gives an empty table.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try
                {
                    string strWhere = "select TOP 1 "+strXiangmu()+" from kq_attendancelist where  [人员编号]=@staff  order by [序号] desc";
                    SqlDataAdapter myCommand = new SqlDataAdapter(strWhere, myconn);
                    // Null is passed for the department because this query references only @staff.
                    addWhereParameters(myCommand.SelectCommand, strStaff, null);
                    DataSet myDataset = new DataSet();
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendance", es.Message);
                    dsinfo.strException = "查询考勤汇总异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Builds the SELECT column list: seven fixed columns in a set order, then one bracketed
        /// column per 字段名称 row, with each ] doubled. With items 迟到次数 and 早退次数 the result is
        /// "[序号],[人员编号],[姓名],[部门],[起始日期],[终止日期],[摘要],[迟到次数],[早退次数]". The item list is queried anew
        /// on every call.
        /// </summary>
        private string strXiangmu()
        {
            string strcolumn = "";
            GARTATRO.Model.datasetinfo Referencedsinfo = projectB_DAO.selectFieldList();
            if (dsinfo.strException != null)
                return strcolumn;
            System.Text.StringBuilder myBuilder = new System.Text.StringBuilder();
            myBuilder.Append("[序号],[人员编号],[姓名],[部门],[起始日期],[终止日期],[摘要]");
            for (int i = 0; i < Referencedsinfo.ds.Tables[0].Rows.Count; i++)
            {
                myBuilder.Append(",[" + Referencedsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "]");
            }
            strcolumn = myBuilder.ToString();
            return strcolumn;
        }
        /// <summary>
        /// 查询 考勤汇总 记录
        /// </summary>
        /// <param name="strStaff">人员编号</param>
        /// <returns>Ds</returns>
        public GARTATRO.Model.datasetinfo selectattendance(string strStaff, Int32 nDateStar, Int32 nDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Exact staff number only, with no name or department filter; a period must lie
                // fully inside the range. Rows come newest first by 序号.
                string strWhere="([人员编号]=@staff AND [起始日期]>='"+ nDateStar +"' AND [终止日期]<='"+ nDateEnd +"')";
                try
                {
                    // strXiangmu runs inside the try, so a failure while building the column list
                    // is logged and reported through strException here.
                    string strselect = "select " + strXiangmu() + "  from kq_attendancelist where " + strWhere + " order by [序号] desc";
                    SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                    addWhereParameters(myCommand.SelectCommand, strStaff, null);
                    DataSet myDataset = new DataSet();
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendance", es.Message);
                    dsinfo.strException = "查询考勤汇总异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 汇总 gridview gv_biao
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendance(string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string strWhere = "";
                if (strDepartment == "所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='"+ nDateStar +"' AND [终止日期]<='"+ nDateEnd +"')";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                // Here strXiangmu and the adapter are built before the try, so an exception from
                // the item list reaches the caller instead of strException.
                string strselect = "select " + strXiangmu() + "  from kq_attendancelist where " + strWhere + " order by [序号] desc";
                SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                    // 序号 is dropped from the filled table, leaving only the fixed data and items.
                    // strXiangmu always lists 序号 first, so the column is there to remove.
                    myDataset.Tables[0].Columns.Remove("序号");
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendance", es.Message);
                    dsinfo.strException = "查询考勤汇总异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询考勤汇总 分页
        /// </summary>
        /// <param name="nStar"></param>
        /// <param name="Record_Per_Page"></param>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendance(int nStar, int Record_Per_Page, string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try
                {
                            string strWhere="";
                            if(strDepartment=="所有")
                            {
                                strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='"+ nDateStar +"' AND [终止日期]<='"+ nDateEnd +"')";
                            }
                            else
                            {
                                strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                            }
                            // Paging by exclusion: the subquery takes the first nStar 序号 values of
                            // the same filter, newest first, and the outer query takes the next
                            // Record_Per_Page. With nStar 20 and Record_Per_Page 10 it returns
                            // matches 21 to 30. With nStar 0 the subquery is TOP 0 and empty,
                            // which gives the first page. Both halves use one strWhere, so one set
                            // of parameters serves both.
                            string strSelect = "select TOP " + Record_Per_Page + " " + strXiangmu() + "  from kq_attendancelist where " + strWhere + "  AND ( [序号] not in (select TOP " + nStar + " [序号] from kq_attendancelist where " + strWhere + " Order by [序号] desc)) order by [序号] desc";

                            SqlDataAdapter myCommand = new SqlDataAdapter(strSelect, myconn);
                            addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                            DataSet myDataset = new DataSet();
                            myCommand.Fill(myDataset);
                            dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendance", es.Message);
                    dsinfo.strException = "查询考勤数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询考勤汇总 分页 加审核类别判断
        /// </summary>
        /// <param name="nStar"></param>
        /// <param name="Record_Per_Page"></param>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <param name="strCheck"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendance(int nStar, int Record_Per_Page, string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd, string strCheck)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string strWhere;
                if (strDepartment == "所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                if (strCheck == "已审核")
                    strWhere = strWhere + " AND [摘要]='已审核'";
                else if (strCheck == "未审核")
                    strWhere = strWhere + " AND [摘要]='自动计算'";
                // Same exclusion paging as the six-argument overload, with the review filter in
                // both halves. It selects *, so every table column comes back in table order, 序号
                // included, not only the listed items.
                string strSelect = "select TOP " + Record_Per_Page + " * from kq_attendancelist where " + strWhere + "  AND ( [序号] not in (select TOP " + nStar + " [序号] from kq_attendancelist where " + strWhere + " Order by [序号] desc)) order by [序号] desc";
                SqlDataAdapter myCommand = new SqlDataAdapter(strSelect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                   
                        dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendance", es.Message);
                    dsinfo.strException = "查询考勤数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询考勤汇总 汇总 根据人员编号分组,并汇总
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendance_sum(string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.datasetinfo xiangmudsinfo = projectB_DAO.selectFieldList();
                if (dsinfo.strException != null)
                    return xiangmudsinfo;
                System.Text.StringBuilder myBuilder = new System.Text.StringBuilder();
                for (int i = 0; i < xiangmudsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Each item becomes SUM([name]) AS 'name', so the summed column keeps the
                    // item's name; ] is doubled inside the brackets and ' inside the alias quotes.
                    myBuilder.Append(",SUM([" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "]) as '" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("'", "''") + "' ");
                }
                string strWhere = "";
                if (strDepartment == "所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "' )";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                // One row per 人员编号 and 姓名 pair, ordered by staff number. Two matching rows for one
                // staff with 迟到次数 2 and 3 give a single row with 迟到次数 5. The same staff number
                // under two different 姓名 values gives two rows.
                string strselect = "select  [人员编号],[姓名] " + myBuilder.ToString() + " from kq_attendancelist where " + strWhere + "  GROUP BY [人员编号],[姓名]  order by [人员编号]";

                SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendance_sum", es.Message);
                    dsinfo.strException = "查询考勤汇总数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询考勤汇总 根据人员编号
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <param name="nMonth">月数量</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendance_ave(string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd, Int32 nMonth)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.datasetinfo xiangmudsinfo = projectB_DAO.selectFieldList();
                if (dsinfo.strException != null)
                    return xiangmudsinfo;
                System.Text.StringBuilder myBuilder = new System.Text.StringBuilder();
                for (int i = 0; i < xiangmudsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Each item is summed, divided by nMonth and rounded to two places, and the
                    // division follows the column's type. A decimal total of 7 over nMonth 3 gives
                    // 2.33, while an int column divides as integers and gives 2. nMonth 0 raises a
                    // divide-by-zero error in the query, which the catch logs.
                    myBuilder.Append(",round( SUM([" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])/"+nMonth+",2)  as '" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("'", "''") + "' ");
                }
                string strWhere = "";
                if (strDepartment == "所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "' )";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                string strselect = "select  [人员编号],[姓名] " + myBuilder.ToString() + " from kq_attendancelist where " + strWhere + "  GROUP BY [人员编号],[姓名]  order by [人员编号]";

                SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendance_ave", es.Message);
                    dsinfo.strException = "查询考勤数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询考勤汇总 汇总 根据人员编号，如果有汇总的则合并(废弃使用)
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendancesum(string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.datasetinfo xiangmudsinfo = projectB_DAO.selectFieldList();
                if (dsinfo.strException != null)
                    return xiangmudsinfo;
                System.Text.StringBuilder myBuilder = new System.Text.StringBuilder();
                // Builds an unaliased list of sums, with a comma before every item after the
                // first. The item list must therefore have at least one row; without one, Rows[0]
                // throws before the try and the exception goes to the caller.
                myBuilder.Append("SUM([" + xiangmudsinfo.ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])");
                for (int i = 1; i < xiangmudsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    myBuilder.Append(",SUM([" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])");
                }
                string strWhere = "";
                if (strDepartment == "所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                // No GROUP BY: a single row of totals across all matching staff, with one unnamed
                // column per item in list order.
                string strselect = "select " + myBuilder.ToString() + " from kq_attendancelist where " + strWhere + " ";
                SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendancesum", es.Message);
                    dsinfo.strException = "查询考勤汇总数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询考勤汇总 汇总 不根据人员编号，有汇总的则合并
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendancesum(string strStaff, Int32 nDateStar, Int32 nDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Exact staff number only; a period must fall fully inside the range.
                string strWhere = "([人员编号]=@staff AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                GARTATRO.Model.datasetinfo xiangmudsinfo = projectB_DAO.selectFieldList();
                // A failure in the item list is returned as the result, carrying its own
                // strException.
                if (xiangmudsinfo.strException != null)
                    return xiangmudsinfo;
                System.Text.StringBuilder myBuilder = new System.Text.StringBuilder();
                myBuilder.Append("SUM([" + xiangmudsinfo.ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])");
                for (int i = 1; i < xiangmudsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    myBuilder.Append(",SUM([" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])");
                }

                // Returns one row of unnamed totals for this staff member, one column per item in
                // list order.
                string strselect = "select  " + myBuilder.ToString() + " from kq_attendancelist where " + strWhere + " ";
                SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, null);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendancesum", es.Message);
                    dsinfo.strException = "查询考勤汇总数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion

        #region 数据库--写入考勤汇总记录
        /// <summary>
        /// 填充新 Dataset 表
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo upload(DataSet ds)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            int ntrows = 0;
            // dsinfo becomes the item list itself. Its ds is later swapped for the input DataSet,
            // so this is the object returned.
            dsinfo = projectB_DAO.selectFieldList();
            //如果項目中有異常，跳出
            if (dsinfo.strException != null)
                return dsinfo;
            System.Text.StringBuilder TableColumns = new System.Text.StringBuilder();
            // The insert's column list holds six fixed columns (序号 is not written), then the items
            // in list order. The @value0, @value1 … parameters below follow the same order, so
            // each value lands in its column.
            TableColumns.Append("[人员编号],[姓名],[部门],[起始日期],[终止日期],[摘要]");
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                TableColumns.Append(",[" + dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "]");
            }
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // ds.Tables[0] must have columns 人员编号, 姓名, 部门, 起始日期, 终止日期 and 摘要, plus one named
                // after every item. A missing column throws outside the try and ends the whole
                // upload with an exception to the caller.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    SqlCommand mycmd = myconn.CreateCommand();
                    System.Text.StringBuilder Defaultvalues = new System.Text.StringBuilder();
                    Defaultvalues.Append("@staffid,@name,@department,@datestar,@dateend,@zhaiyao");
                    // Every value is sent as a string via ToString(), so DBNull becomes "". SQL
                    // Server converts the text to each column's type, and a value it cannot
                    // convert fails that row.
                    mycmd.Parameters.AddWithValue("@staffid", ds.Tables[0].Rows[i]["人员编号"].ToString());
                    mycmd.Parameters.AddWithValue("@name", ds.Tables[0].Rows[i]["姓名"].ToString());
                    mycmd.Parameters.AddWithValue("@department", ds.Tables[0].Rows[i]["部门"].ToString());
                    mycmd.Parameters.AddWithValue("@datestar", ds.Tables[0].Rows[i]["起始日期"].ToString());
                    mycmd.Parameters.AddWithValue("@dateend", ds.Tables[0].Rows[i]["终止日期"].ToString());
                    mycmd.Parameters.AddWithValue("@zhaiyao", ds.Tables[0].Rows[i]["摘要"].ToString());
                    for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                    {
                        Defaultvalues.Append(",@value" + j);
                        mycmd.Parameters.AddWithValue("@value" + j, ds.Tables[0].Rows[i][dsinfo.ds.Tables[0].Rows[j]["字段名称"].ToString()].ToString());
                    }
                    mycmd.CommandText = "insert into kq_attendancelist (" + TableColumns.ToString() + " ) values(" + Defaultvalues.ToString() + ")";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText

                    try
                    {
                        // The connection opens on the first insert and stays open for the rest of
                        // the loop; the state check keeps later rows from opening an already open
                        // connection, which would throw.
                        if (myconn.State == ConnectionState.Closed) myconn.Open();
                        mycmd.ExecuteNonQuery();
                        ntrows++;
                        // An inserted row is removed from the input, so only failed rows remain.
                        // Delete takes a row in the Added state out of Rows at once, which is why
                        // i steps back to re-read the same index. The loop relies on that state,
                        // since a row in any other state stays in Rows marked Deleted.
                        ds.Tables[0].Rows[i].Delete();
                        i--;
                    }
                    catch (Exception es)
                    {
                        exlog.insexception("kq_attendancelistDAO.cs upload", es.Message);
                    }

                }
                // Returns the caller's DataSet holding the failed rows, along with the number
                // inserted. Five input rows with the third failing end as ntrows 4 with one row
                // left.
                dsinfo.ds = ds;
                dsinfo.dsrowscount = ntrows;
            }
            return dsinfo;
        }

        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="strZhengjian">人员编号</param>
        /// <param name="strName">姓名</param>
        /// <param name="strDepartment">所属部门</param>
        /// <param name="nDateStar">起始日期</param>
        /// <param name="nDateEnd">终止日期</param>
        /// <param name="strZhaiyao">摘要</param>
        /// <param name="fShouldDay">应到天数</param>
        /// <param name="fRealDay">实到天数</param>
        /// <param name="fAbsenteeismDay">缺勤天数</param>
        /// <param name="nLate">迟到次数</param>
        /// <param name="nLeaveearly">早退次数</param>
        /// <returns>整数</returns>
        public GARTATRO.Model.transitinfo insAtendancelist(string strZhengjian, string strName, string strDepartment, Int32 nDateStar, Int32 nDateEnd, string strZhaiyao, float fShouldDay, float fRealDay, float fAbsenteeismDay, Int32 nLate, Int32 nLeaveearly)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Writes the fixed columns, the 应到, 实到 and 未到 day counts, and the late and early
                // counts. The six leave and absence columns start at '0', and item columns not
                // named here get the table's defaults.
                mycmd.CommandText = "insert into kq_attendancelist ([人员编号],[姓名],[部门],[起始日期],[终止日期],[摘要],[应到天数],[实到天数],[未到天数],[迟到次数],[早退次数],[事假天数],[病假天数],[公出天数],[带薪假天数],[其他假天数],[旷工天数]) values(@Zhengjian,@Name,@Department,@DateStar,@DateEnd, @Zhaiyao,@ShouldDay,@RealDay,@AbsenteeismDay,@Late,@Leaveearly,'0','0','0','0','0','0')";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText


                // A null string here gives a parameter with no value, which SqlClient reports as
                // not supplied, so the insert fails and is logged.
                mycmd.Parameters.AddWithValue("@Zhengjian", strZhengjian);
                mycmd.Parameters.AddWithValue("@Name", strName);
                mycmd.Parameters.AddWithValue("@Department", strDepartment);
                mycmd.Parameters.AddWithValue("@DateStar", nDateStar);
                mycmd.Parameters.AddWithValue("@DateEnd", nDateEnd);
                mycmd.Parameters.AddWithValue("@Zhaiyao", strZhaiyao);
                mycmd.Parameters.AddWithValue("@ShouldDay", fShouldDay);
                mycmd.Parameters.AddWithValue("@RealDay", fRealDay);
                mycmd.Parameters.AddWithValue("@AbsenteeismDay", fAbsenteeismDay);
                mycmd.Parameters.AddWithValue("@Late", nLate);
                mycmd.Parameters.AddWithValue("@Leaveearly", nLeaveearly);

                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs insAtendancelist", es.Message);
                    trinfo.strException = "写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 数据库--修改考勤汇总记录
        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="nLate"></param>
        /// <param name="nLeaveearly"></param>
        /// <param name="fthingsleave"></param>
        /// <param name="fsickleave"></param>
        /// <param name="fworkleave"></param>
        /// <param name="fstatutoryleave"></param>
        /// <param name="fotherleave"></param>
        /// <param name="fabsenteeism"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateAtendancelist(string strid, Int32 nLate, Int32 nLeaveearly, decimal fthingsleave, decimal fsickleave, decimal fworkleave, decimal fstatutoryleave, decimal fotherleave, decimal fabsenteeism)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Reviewing a row sets 摘要 to '已审核', which takes it out of the "未审核" filter. The
                // late count, early count and the six leave and absence columns are overwritten
                // with the given values.
                mycmd.CommandText = "UPDATE kq_attendancelist SET [摘要]='已审核',[迟到次数]=@nLate,[早退次数]=@nLeaveearly,[事假天数]=@fthingsleave,[病假天数]=@fsickleave,[公出天数]=@fworkleave,[带薪假天数]=@fstatutoryleave,[其他假天数]=@fotherleave,[旷工天数]=@fabsenteeism WHERE [序号]=@strid ";
                
                mycmd.Parameters.AddWithValue("@nLate", nLate);
                mycmd.Parameters.AddWithValue("@nLeaveearly", nLeaveearly);
                mycmd.Parameters.AddWithValue("@fthingsleave", fthingsleave);
                mycmd.Parameters.AddWithValue("@fsickleave", fsickleave);
                mycmd.Parameters.AddWithValue("@fworkleave", fworkleave);
                mycmd.Parameters.AddWithValue("@fstatutoryleave", fstatutoryleave);
                mycmd.Parameters.AddWithValue("@fotherleave", fotherleave);
                mycmd.Parameters.AddWithValue("@fabsenteeism", fabsenteeism);
                mycmd.Parameters.AddWithValue("@strid", strid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    // rowsnum is the number of rows with that 序号, 0 when none exists, which lets
                    // callers tell a missing id from an error.
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs updateAtendancelist", es.Message);
                    trinfo.strException = "审核数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改考勤汇总记录（审核状态改变）
        /// </summary>
        /// <param name="strid"></param>
        public GARTATRO.Model.transitinfo updateAtendancelist(string strid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Changes only the review status and leaves every figure as it was.
                mycmd.CommandText = "UPDATE kq_attendancelist SET [摘要]='已审核' WHERE [序号]=@strid ";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText
                mycmd.Parameters.AddWithValue("@strid", strid);

                // Open sits outside the try, so a connection failure reaches the caller as an
                // exception instead of strException.
                if (myconn.State == ConnectionState.Closed) myconn.Open();
                try
                {
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs updateAtendancelist", es.Message);
                    trinfo.strException = "审核数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 添加项目前，设置初值
        /// </summary>
        /// <param name="strproject">项目名</param>
        public GARTATRO.Model.transitinfo editAdddefault(string strproject)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // No WHERE clause: every row of the table gets '0' in that column. The column must
                // already exist, so this runs after insproject has added it. The name is bracketed
                // with ] doubled, as in delproject.
                mycmd.CommandText = "UPDATE kq_attendancelist SET [" + (strproject ?? "").Replace("]", "]]") + "] ='0'";
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs editAdddefault", es.Message);
                    trinfo.strException = "填充数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 数据库--删除考勤汇总记录
        /// <summary>
        /// 删除考勤汇总记录(删除早于该日期的记录)
        /// </summary>
        /// <param name="nDate"></param>
        public GARTATRO.Model.transitinfo delData(int nDate)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // The bound is inclusive: nDate 100 deletes rows whose 终止日期 is 100 or less.
                // rowsnum reports how many rows went.
                mycmd.CommandText = "DELETE kq_attendancelist  where [终止日期]<=@nDate ";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText
                mycmd.Parameters.AddWithValue("@nDate", nDate);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs delData", es.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除考勤汇总记录
        /// </summary>
        /// <param name="nid"></param>
        public GARTATRO.Model.transitinfo del_id(int nid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                mycmd.CommandType = CommandType.Text;
                // Removes the rows with that 序号; rowsnum 0 means none matched.
                mycmd.CommandText = "DELETE kq_attendancelist  where [序号]=@id ";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText
                mycmd.Parameters.AddWithValue("@id", nid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs del_id", es.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 数据库--工资共享
        /// <summary>
        /// 查询考勤汇总(人数工资共享)(废弃)
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <param name="nWagerows">人数</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendancesum_sum(string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd, Int32 nWagerows)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.datasetinfo xiangmudsinfo = projectB_DAO.selectFieldList();
                System.Text.StringBuilder myBuilder = new System.Text.StringBuilder();
                // Each item total is divided by nWagerows, so a total of 100 with nWagerows 4
                // gives 25. nWagerows 0 makes the query fail with a divide-by-zero error, which
                // the catch logs.
                myBuilder.Append("SUM([" + xiangmudsinfo.ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])/" + nWagerows + "");
                for (int i = 1; i < xiangmudsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    myBuilder.Append(",round( SUM([" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])/" + nWagerows + ",2) ");
                }
                string strWhere = "";
                if (strDepartment == "所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                string strselect = "select " + myBuilder.ToString() + " from kq_attendancelist where " + strWhere + " ";
                SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendancesum_sum", es.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询考勤汇总(工资共享)
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="nDateStar"></param>
        /// <param name="nDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectattendancesum_sum(string strStaff, string strDepartment, Int32 nDateStar, Int32 nDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                GARTATRO.Model.datasetinfo xiangmudsinfo = projectB_DAO.selectFieldList();
                System.Text.StringBuilder myBuilder = new System.Text.StringBuilder();
                // As with the other unaliased sums, the item list must hold at least one row for
                // Rows[0] to exist.
                myBuilder.Append("SUM([" + xiangmudsinfo.ds.Tables[0].Rows[0]["字段名称"].ToString().Replace("]", "]]") + "])");
                for (int i = 1; i < xiangmudsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    myBuilder.Append(",SUM([" + xiangmudsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString().Replace("]", "]]") + "])");
                }
                string strWhere = "";
                if (strDepartment == "所有")
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike)) AND [起始日期]>='"+ nDateStar +"' AND [终止日期]<='"+ nDateEnd +"')";
                }
                else
                {
                    strWhere = "((([人员编号]=@staff) OR ([姓名] LIKE @staffLike))AND [部门]=@department AND [起始日期]>='" + nDateStar + "' AND [终止日期]<='" + nDateEnd + "')";
                }
                // One row of unnamed totals over all matching staff, with items in list order.
                string strselect = "select " + myBuilder.ToString() + " from kq_attendancelist where " + strWhere + " ";
                SqlDataAdapter myCommand = new SqlDataAdapter(strselect, myconn);
                addWhereParameters(myCommand.SelectCommand, strStaff, strDepartment);
                DataSet myDataset = new DataSet();
                try
                {
                    myCommand.Fill(myDataset);
                    dsinfo.ds = myDataset;
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectattendancesum_sum", es.Message);
                    dsinfo.strException = "查询汇总异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        #endregion

        #region 数据库--新增员工根据起止期过滤考勤记录总行数
        /// <summary>
        /// 新增员工根据起止期过滤考勤记录总行数
        /// </summary>
        /// <param name="strStaffid">人员编号</param>
        /// <returns>所有相关数据的行数</returns>
        public GARTATRO.Model.transitinfo selectAttendanceList(string strStaffid, int starDate, int EndDate)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection myconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = myconn.CreateCommand();
                // Overlap test: a row counts when its period touches [starDate, EndDate] at any
                // point, bounds included. A row 10–20 against 15–30 counts (10 <= 30 and 20 >=
                // 15); a row 10–14 does not, since 14 < 15. A nonzero rowscount means the staff
                // member already has a record overlapping the new period.
                mycmd.CommandText = "select count(*) from kq_attendancelist where ([人员编号]=@staffid) AND ([起始日期]<=@EndDate) AND ([终止日期]>=@starDate)  ";   //必須使用單獨的SqlParameter，參數不能嵌入到CommandText
                mycmd.Parameters.AddWithValue("@staffid", strStaffid);
                mycmd.Parameters.AddWithValue("@starDate", starDate);
                mycmd.Parameters.AddWithValue("@EndDate", EndDate);
                mycmd.CommandType = CommandType.Text;
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.rowscount = Convert.ToInt32(mycmd.ExecuteScalar());
                }
                catch (Exception es)
                {
                    exlog.insexception("kq_attendancelistDAO.cs selectAttendanceList", es.Message);
                    trinfo.strException = "验证数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
