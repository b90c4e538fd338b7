/*
 * Records approved lab-booking changes in sy_labplanchange and reads them back. Ins is the one
 * multi-statement operation: on a single connection and transaction it deletes the plan's
 * sy_labplan rows, writes the change record stamped with the current time, and marks the sy_plan
 * row approved, committing only if all three succeed. Four archive queries share one SQL shape
 * that joins sy_plan for the semester and sy_course for the course name, and differ only in
 * whether grade and class are filtered; a date-range pair lists or deletes records by labdate.
 * Each method uses its own connection; errors are logged via exlog and reported in StrException
 * rather than thrown, except a failure to open the connection in Ins.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    public class SYLabPlanChangeDAO
    {
        #region 变量申明区
        /// <summary>
        /// Replaced with a new object at the start of each write method, so the returned result
        /// never carries a message from an earlier call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Replaced at the start of each query method for the same reason as trinfo.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        #endregion 变量申明区

        #region 增
        /// <summary>
        /// 插入实验室日志数据表。
        /// </summary>
        public TransitInfo Ins(string strLabname, string strLabdate,int nClassid, string strCategories,string strcoursecode, string strGrade, string strClassname, string strTeacher, string strPlanid, string strTitle, string strChecked, string strChecknote, string strManagerid, string strManagername)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Fifteen columns; classid is bound as an int and every other caller value as a
                // string, while checkdate is filled here rather than by the caller.
                cmd.CommandText = "INSERT INTO sy_labplanchange ([labname],[labdate],[classid],[categories],[coursecode],[grade],[classname],[teacher],[planid],[title],[checked],[checknote],[managerid],[managername],[checkdate]) VALUES (@labname,@labdate,@classid,@categories,@coursecode,@grade,@classname,@teacher,@planid,@title,@checked,@checknote,@managerid,@managername,@checkdate)";
                cmd.Parameters.AddWithValue("@labname", strLabname);
                cmd.Parameters.AddWithValue("@labdate", strLabdate);
                cmd.Parameters.AddWithValue("@classid", nClassid);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClassname);
                cmd.Parameters.AddWithValue("@teacher", strTeacher);
                cmd.Parameters.AddWithValue("@planid", strPlanid);
                cmd.Parameters.AddWithValue("@title", strTitle);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                cmd.Parameters.AddWithValue("@managerid", strManagerid);
                cmd.Parameters.AddWithValue("@managername", strManagername);
                // DateTime.Now is the local clock of the machine running this code, not the
                // database server's; the archive queries sort by this value.
                cmd.Parameters.AddWithValue("@checkdate", DateTime.Now);

                SqlCommand cmd1 = conn.CreateCommand();
                cmd1.CommandType = CommandType.Text;
                // Removes the sy_labplan rows of this plan; together with the insert below, the
                // log row replaces them.
                cmd1.CommandText = "DELETE sy_labplan where planid=@planid";
                cmd1.Parameters.AddWithValue("@planid", strPlanid);

                SqlCommand cmd2 = conn.CreateCommand();
                cmd2.CommandType = CommandType.Text;
                // The same strPlanid feeds planid in the other two commands and id here, tying all
                // three statements to one plan.
                cmd2.CommandText = "UPDATE sy_plan SET state=@state where id=@id";
                cmd2.Parameters.AddWithValue("@id", strPlanid);
                // Fixed approval status written into sy_plan.state.
                cmd2.Parameters.AddWithValue("@state", "审核通过");
                // BeginTransaction needs an open connection, so Open comes first; because it sits
                // outside the try, a failure to open propagates to the caller as an exception, is
                // not logged and sets no StrException.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                SqlTransaction sqlTran = conn.BeginTransaction();
                try
                {
                    // ADO.NET throws if a command on a connection with a pending local transaction
                    // has no Transaction set, so all three must be enlisted before any runs.
                    cmd1.Transaction = sqlTran;
                    cmd.Transaction = sqlTran;
                    cmd2.Transaction = sqlTran;                    
                    // Runs delete, insert, update in that order. A plan with no sy_labplan rows or
                    // no sy_plan row affects 0 rows without an error, so the transaction still
                    // commits.
                    cmd1.ExecuteNonQuery();
                    cmd.ExecuteNonQuery();
                    cmd2.ExecuteNonQuery();
                    // SuccessRows is never set by this method; success means StrException is
                    // unset.
                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    // Undoes whichever statements already ran: if the insert fails after the
                    // delete, the deleted sy_labplan rows come back and the plan state is
                    // unchanged.
                    sqlTran.Rollback();
                    exlog.InsException("sy_labplanchangeDAO.cs insLabplanchange", ex.Message);
                    trinfo.StrException = "插入异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 查
        /// <summary>
        /// 查询实验室借用存档信息。
        /// </summary>
        public DataSetInfo Select(string strlab, string strSemester, string strGrade, string strClass)
        {
            // The narrowest of the four archive queries: lab, semester, grade and class must all
            // match.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The semester filter on sy_plan in the WHERE clause drops rows with no matching
                // plan, so the first left join behaves as an inner join. The pages that log a
                // change store the course name in coursecode, so the course join matches it
                // against coursename.
                cmd.CommandText = "select sy_labplanchange.*,sy_course.coursename from [sy_labplanchange] left join sy_plan on sy_labplanchange.planid= sy_plan.id left join sy_course on sy_labplanchange.coursecode= sy_course.coursename where sy_labplanchange.labname=@labname AND sy_plan.semestername=@semestername AND sy_labplanchange.grade=@grade AND sy_labplanchange.classname=@classname order by sy_labplanchange.checkdate";
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    // If several sy_course rows share a coursename, each log record appears once
                    // per match; with no match coursename is null.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // All four archive queries log under the same tag, so the log does not say
                    // which overload failed.
                    exlog.InsException("sy_labplanchangeDAO.cs selectlab_Labplanchange", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询实验室借用存档信息。
        /// </summary>
        public DataSetInfo SelectC(string strlab, string strSemester, string strClass)
        {
            // Like the four-argument Select but without the grade filter.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_labplanchange.*,sy_course.coursename from [sy_labplanchange] left join sy_plan on sy_labplanchange.planid= sy_plan.id left join sy_course on sy_labplanchange.coursecode= sy_course.coursename where sy_labplanchange.labname=@labname AND sy_plan.semestername=@semestername AND  sy_labplanchange.classname=@classname order by sy_labplanchange.checkdate";
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@classname", strClass);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanchangeDAO.cs selectlab_Labplanchange", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询实验室借用存档信息。
        /// </summary>
        public DataSetInfo SelectG(string strlab, string strSemester, string strGrade)
        {
            // Like the four-argument Select but without the class filter.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_labplanchange.*,sy_course.coursename from [sy_labplanchange] left join sy_plan on sy_labplanchange.planid= sy_plan.id left join sy_course on sy_labplanchange.coursecode= sy_course.coursename where sy_labplanchange.labname=@labname AND sy_plan.semestername=@semestername AND sy_labplanchange.grade=@grade order by sy_labplanchange.checkdate";
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanchangeDAO.cs selectlab_Labplanchange", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询实验室借用存档信息。
        /// </summary>
        public DataSetInfo Select(string strlab, string strSemester)
        {
            // Only lab and semester filter the records, so every grade and class in that lab and
            // semester is returned.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_labplanchange.*,sy_course.coursename from [sy_labplanchange] left join sy_plan on sy_labplanchange.planid= sy_plan.id left join sy_course on sy_labplanchange.coursecode= sy_course.coursename where sy_labplanchange.labname=@labname AND sy_plan.semestername=@semestername order by sy_labplanchange.checkdate";
                cmd.Parameters.AddWithValue("@labname", strlab);
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanchangeDAO.cs selectlab_Labplanchange", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion

        #region 删
        /// <summary>
        /// 删除实验记录。
        /// </summary>
        public TransitInfo Del(DateTime dt1, DateTime dt2)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Both bounds are inclusive, so a record whose labdate equals dt2 is deleted too;
                // with dt1 later than dt2 nothing matches and SuccessRows is 0.
                cmd.CommandText = "DELETE sy_labplanchange where labdate>= @dt1 AND labdate<= @dt2";
                cmd.Parameters.AddWithValue("@dt1", dt1);
                cmd.Parameters.AddWithValue("@dt2", dt2);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is the number of log records removed.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanchangeDAO.cs delDataDate", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 查找
        /// <summary>
        /// 查询指定日期的数据信息。
        /// </summary>
        /// <param name="dt1"> 起始日期 </param>
        /// <param name="dt2"> 结束日期 </param>
        public DataSetInfo SelectData(DateTime dt1, DateTime dt2)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Uses the same inclusive bounds as Del, so calling this then Del with the same
                // pair lists exactly the rows that are then deleted, unless the table changes in
                // between. No ORDER BY is given, so row order is not guaranteed, and no course
                // name is joined in.
                cmd.CommandText = "select * from [sy_labplanchange]  where labdate>=@dt1 AND labdate<=@dt2";
                cmd.Parameters.AddWithValue("@dt1", dt1);
                cmd.Parameters.AddWithValue("@dt2", dt2);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labplanchangeDAO.cs selectdata", ex.Message);
                    dsinfo.StrException = "查询实验记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion 查找
    }
}
