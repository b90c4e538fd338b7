/*
 * Reads and writes rows of the sy_planbbs table on SQL Server, one plan record per row, keyed by
 * id and ordered within a semester, course and grade by paixu. Every method builds a fresh
 * SqlConnection from the string returned by configstringDAO.DecryptLsString(), runs one
 * parameterized statement, and disposes the connection on exit. Writes return a TransitInfo
 * holding the affected row count, and reads return a DataSetInfo holding a filled DataSet. No
 * exception escapes: each failure is logged through exlog with a method tag and the exception
 * message, and a fixed message is put on StrException instead.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;

namespace SY.DAL_SQL
{
    /// <summary>
    /// Methods need no call order, because each opens and closes its own connection; the only state
    /// kept between calls is the last result object in trinfo or dsinfo.
    /// </summary>
    public class SYPlanBbsDAO
    {
        /// <summary>
        /// Result holder for the write methods; each write assigns a new TransitInfo here before
        /// running, so an object already returned to a caller is not changed by a later call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Same role as trinfo for the read methods, replaced with a new DataSetInfo at the start
        /// of each read.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Logs caught exceptions; each method passes its own tag string with the message so a log
        /// entry points back to the query that failed.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string; DecryptLsString() is called once per method, so each
        /// call builds its connection from the value returned at that moment.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Adds one plan row for a semester, course and grade; paixu is taken as given and not
        /// checked against existing rows, and id is not in the column list, so its value is left to
        /// the table.
        /// </summary>
        public TransitInfo Ins(int nPaixu, string strSemestername, string strcoursecode, string strGrade,string strStaffid,string strStaffname, string strPlanname)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // The column list and the VALUES list are matched by position, so a new column
                // must be added to both at the same place.
                comm.CommandText = "INSERT INTO sy_planbbs (paixu,semestername,coursecode,grade,mainteacherid,mainteachername,planname,state) VALUES (@paixu,@semestername,@coursecode,@grade,@mainteacherid,@mainteachername,@planname,@state)";
                comm.Parameters.AddWithValue("@paixu", nPaixu);
                // A null string argument leaves the parameter with no value rather than DBNull, so
                // SQL Server rejects the command and the failure ends in the catch block below.
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                comm.Parameters.AddWithValue("@coursecode", strcoursecode);
                comm.Parameters.AddWithValue("@grade", strGrade);
                comm.Parameters.AddWithValue("@mainteacherid", strStaffid);
                comm.Parameters.AddWithValue("@mainteachername", strStaffname);
                comm.Parameters.AddWithValue("@planname", strPlanname);
                // Every new plan starts with this fixed state value; within this class only Update
                // changes state afterwards, storing whatever string its caller passes.
                comm.Parameters.AddWithValue("@state", "编辑");
                try
                {
                    // A freshly created SqlConnection is closed, so this opens it on each call;
                    // the using block closes and disposes it after the return.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // ExecuteNonQuery returns the number of rows the statement affected; if it
                    // throws, SuccessRows keeps whatever the new TransitInfo started with.
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    // The raw exception message goes only to the log; callers see the fixed text
                    // on StrException, so they must test StrException to detect a failure.
                    exlog.InsException("sy_planbbsDAO.cs insPlanbbs", er.Message);
                    trinfo.StrException = "插入集体备课计划异常。";
                }
                // Returning inside the using block still disposes the connection as the method
                // exits.
                return trinfo;
            }
        }


        /// <summary>
        /// Deletes the plan whose id matches strId; SuccessRows is 0 when no row has that id, and
        /// that case is not reported as an error.
        /// </summary>
        public TransitInfo Del(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without FROM, so this runs the same as DELETE FROM
                // sy_planbbs.
                comm.CommandText = "DELETE sy_planbbs where id=@id";
                comm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs delPlan", er.Message);
                    trinfo.StrException = "删除异常。";
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Returns the plans of one semester, course and grade with the course name joined in; all
        /// three filters must match exactly.
        /// </summary>
        public DataSetInfo Select(string strSemester, string strCourse,string strGrade)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // The left join keeps a plan even when its coursecode has no sy_course row, with
                // coursename then null. Rows sort by coursecode, grade, then paixu; for example
                // paixu 3, 1, 2 within one course and grade come back as 1, 2, 3.
                comm.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername AND sy_planbbs.coursecode=@coursecode AND sy_planbbs.grade=@grade ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                comm.Parameters.AddWithValue("@semestername", strSemester);
                comm.Parameters.AddWithValue("@coursecode", strCourse);
                comm.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    // Fill opens the closed connection itself and closes it again, which is why
                    // the read methods never call Open; the single result set lands in
                    // ds.Tables[0].
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception er)
                {
                    // Both Select overloads, SelectC and SelectG write this same log tag, so the
                    // log does not tell those four queries apart.
                    exlog.InsException("sy_planbbsDAO.cs selectPlanbbs", er.Message);
                    dsinfo.StrException = "查询集体备课计划异常。";
                }
                return dsinfo;
            }

        }

        /// <summary>
        /// Same query as the three-filter Select but filtered on semester only, so one call lists
        /// every course and grade of that semester, grouped by the sort order.
        /// </summary>
        public DataSetInfo Select(string strSemester)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                comm.Parameters.AddWithValue("@semestername", strSemester);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs selectPlanbbs", er.Message);
                    dsinfo.StrException = "查询集体备课计划异常。";
                }
                return dsinfo;
            }

        }

        /// <summary>
        /// Filters on semester and course; rows of different grades come back grouped by grade,
        /// then ordered by paixu.
        /// </summary>
        public DataSetInfo SelectC(string strSemester, string strCourse)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername AND sy_planbbs.coursecode=@coursecode ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                comm.Parameters.AddWithValue("@semestername", strSemester);
                comm.Parameters.AddWithValue("@coursecode", strCourse);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs selectPlanbbs", er.Message);
                    dsinfo.StrException = "查询集体备课计划异常。";
                }
                return dsinfo;
            }

        }
        /// <summary>
        /// Filters on semester and grade; rows of different courses come back grouped by
        /// coursecode, then ordered by paixu.
        /// </summary>
        public DataSetInfo SelectG(string strSemester, string strGrade)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername AND sy_planbbs.grade=@grade ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                comm.Parameters.AddWithValue("@semestername", strSemester);
                comm.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs selectPlanbbs", er.Message);
                    dsinfo.StrException = "查询集体备课计划异常。";
                }
                return dsinfo;
            }

        }

        /// <summary>
        /// Reads the same rows as the three-filter Select but without the join, so the table has no
        /// coursename column.
        /// </summary>
        public DataSetInfo SelectPlanList(string strSemester,string strCourse,string strGrade)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                // Ordering by paixu alone is enough here because every returned row shares the
                // same semester, course and grade.
                comm.CommandText = "select * from [sy_planbbs] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade ORDER BY paixu";
                comm.Parameters.AddWithValue("@semestername", strSemester);
                // SqlClient binds parameters by name, so adding grade before coursecode does not
                // change which value each placeholder gets.
                comm.Parameters.AddWithValue("@grade", strGrade);
                comm.Parameters.AddWithValue("@coursecode", strCourse);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs selectPlan_list", er.Message);
                    dsinfo.StrException = "查询集体备课列表异常。";
                }
                return dsinfo;
            }

        }
        /// <summary>
        /// Fetches a single plan by id with its course name; an unknown id gives an empty table
        /// rather than an error.
        /// </summary>
        public DataSetInfo SelectPlanBbs(string strId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.id=@id";
                comm.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs selectplanbbs", er.Message);
                    dsinfo.StrException = "查询异常。";
                }
                return dsinfo;
            }
        }

        /// <summary>
        /// Changes only paixu and planname of one plan; state, content, attachment and planstar
        /// stay as they are.
        /// </summary>
        public TransitInfo UpdateState(string strid, int nPaixu, string strPlanname)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE sy_planbbs SET paixu=@paixu,planname=@planname where id=@id";
                comm.Parameters.AddWithValue("@paixu", nPaixu);
                comm.Parameters.AddWithValue("@planname", strPlanname);
                comm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs updatestate", er.Message);
                    trinfo.StrException = "修改状态异常。";
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Saves the content, preparation text, attachment and state of one plan together, and
        /// stamps planstar with the current time on every save.
        /// </summary>
        public TransitInfo Update(string strid, string strSycontents, string strSyzhunbei, string strSyattachment,string strState)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE sy_planbbs SET sycontents=@sycontents,syzhunbei=@syzhunbei,syattachment=@syattachment,state=@state , planstar=@planstar where id=@id";
                comm.Parameters.AddWithValue("@sycontents", strSycontents);
                comm.Parameters.AddWithValue("@syzhunbei", strSyzhunbei);
                comm.Parameters.AddWithValue("@syattachment", strSyattachment);
                comm.Parameters.AddWithValue("@state", strState);
                comm.Parameters.AddWithValue("@id", strid);
                // DateTime.Now is the local clock of the machine running this code, not the clock
                // of the database server.
                comm.Parameters.AddWithValue("@planstar", DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs updatesData", er.Message);
                    trinfo.StrException = "修改数据异常。";
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Replaces only the attachment value, leaving content, state and planstar untouched,
        /// whereas Update rewrites all of them.
        /// </summary>
        public TransitInfo UpdateStateSyAtt(string strid, string strSyattachment)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE sy_planbbs SET syattachment=@syattachment where id=@id";
                comm.Parameters.AddWithValue("@syattachment", strSyattachment);
                comm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs updatestate_syatt", er.Message);
                    trinfo.StrException = "修改附件异常。";
                }
                return trinfo;
            }
        }

        /// <summary>
        /// Reads back only the attachment column for one id; the table is empty when no row has
        /// that id.
        /// </summary>
        public DataSetInfo SelectSyAtt(string strId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select syattachment from [sy_planbbs] where id=@id";
                comm.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception er)
                {
                    exlog.InsException("sy_planbbsDAO.cs selectSyatt", er.Message);
                    dsinfo.StrException = "查询附件异常。";
                }
                return dsinfo;
            }
        }
    }
}
