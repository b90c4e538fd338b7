/*
 * Reads and writes rows of the sy_plan table, one SQL Server round trip per public method. Each
 * method opens its own SqlConnection with the string from configstringDAO.DecryptLsString() and
 * runs one parameterized statement. Inserts, updates and deletes report the affected row count in
 * a TransitInfo, the count queries report a number in TransitInfo.RowsCount, and the select
 * queries return a filled DataSet inside a DataSetInfo. No method lets an exception escape: each
 * catch block logs through exlog and puts a fixed message in StrException, so callers must check
 * that property rather than catch anything. Methods do not depend on each other's results and may
 * be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SY.DAL_SQL {
    /// <summary>
    /// Holds two helpers shared by every method, one for logging and one for the connection string,
    /// plus two result fields that each method overwrites with a new object before filling and
    /// returning it.
    /// </summary>
    public class SYPlanDAO {
        /// <summary>
        /// Used only to supply the second argument of Convert.ToInt32 in the two SelectConn
        /// overloads.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Result holder for writes and count queries. Each such method assigns a fresh instance
        /// first, so an object handed back earlier is not changed by a later call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result holder for the select methods, replaced with a fresh instance at the start of
        /// each one in the same way as trinfo.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Every catch block passes it a tag plus ex.Message. Several overloads share one tag, for
        /// example "selectPlan" from four methods, so the tag alone does not tell which overload
        /// failed.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();//日志类
        /// <summary>
        /// DecryptLsString() is called anew in every method to build that method's connection; this
        /// class keeps no connection string of its own.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        //插入计划
        public TransitInfo Ins (int nPaixu, string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState) {
            // Inserts one plan row with nine columns. The columns left out of the statement, such
            // as sycontents, att, classdate and classid, take the table's default or NULL.
            trinfo = new TransitInfo();
            // The using block disposes the connection on every path, including the early return
            // from the catch block, so it is closed whether the insert succeeds or fails.
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // Values travel only as parameters, so a plan name containing quotes is stored as
                // data and does not alter the statement.
                sqlcmd.CommandText =
                    "INSERT INTO sy_plan (paixu,semestername,coursecode,grade,classname,teacherid,teachername,planname,state) VALUES (@paixu,@semestername,@coursecode,@grade,@classname,@teacherid,@teachername,@planname,@state)";

                // AddWithValue infers the SQL type from the .NET value, int for nPaixu and
                // nvarchar for the strings. A null string argument is not turned into DBNull, so
                // the command fails and the catch below reports it.
                sqlcmd.Parameters.AddWithValue ("@paixu", nPaixu);
                sqlcmd.Parameters.AddWithValue ("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue ("@coursecode", strcoursecode);
                sqlcmd.Parameters.AddWithValue ("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue ("@classname", strClass);
                sqlcmd.Parameters.AddWithValue ("@teacherid", strStaffid);
                sqlcmd.Parameters.AddWithValue ("@teachername", strStaffname);
                sqlcmd.Parameters.AddWithValue ("@planname", strPlanname);
                sqlcmd.Parameters.AddWithValue ("@state", strState);

                try {
                    // The connection was just created, so this test passes and Open runs.
                    // ExecuteNonQuery needs an open connection, unlike SqlDataAdapter.Fill in the
                    // select methods.
                    if (sqlconn.State == ConnectionState.Closed) {
                        sqlconn.Open ();
                    }
                    // ExecuteNonQuery returns the number of affected rows, normally 1 for this
                    // single-row insert.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery ();

                } catch (Exception ex) {
                    // On failure SuccessRows is never assigned here, so callers should test
                    // StrException rather than read the row count.
                    exlog.InsException ("sy_planDAO.cs insPlan", ex.Message); //实验日志
                    trinfo.StrException = "插入计划异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //插入计划
        public TransitInfo Ins(int nPaixu, string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState,string strContents,string strZhunbei,string strAttachment)
        {
            // Same insert as the nine-argument overload, but it also writes sycontents, syzhunbei
            // and syattachment, the columns that UpdateStateSyAtt otherwise sets separately, in
            // one statement.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "INSERT INTO sy_plan (paixu,semestername,coursecode,grade,classname,teacherid,teachername,planname,state,sycontents,syzhunbei,syattachment) VALUES (@paixu,@semestername,@coursecode,@grade,@classname,@teacherid,@teachername,@planname,@state,@sycontents,@syzhunbei,@syattachment)";

                sqlcmd.Parameters.AddWithValue("@paixu", nPaixu);
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@classname", strClass);
                sqlcmd.Parameters.AddWithValue("@teacherid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@teachername", strStaffname);
                sqlcmd.Parameters.AddWithValue("@planname", strPlanname);
                sqlcmd.Parameters.AddWithValue("@state", strState);
                sqlcmd.Parameters.AddWithValue("@sycontents", strContents);
                sqlcmd.Parameters.AddWithValue("@syzhunbei", strZhunbei);
                sqlcmd.Parameters.AddWithValue("@syattachment", strAttachment);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // Normally 1 on success. Any failure, including a null argument or a value too
                    // long for its column, leaves this unset and goes to the catch.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    // Uses the same log tag as the nine-argument overload.
                    exlog.InsException("sy_planDAO.cs insPlan", ex.Message); //实验日志
                    trinfo.StrException = "插入计划异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //删除数据
        public TransitInfo Del (string strId) {
            // Deletes by id. strId is sent as a string parameter, and SQL Server converts it to
            // the id column's type for the comparison. An id that matches no row gives SuccessRows
            // 0 and no error.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without the FROM keyword, so this is the same as DELETE
                // FROM sy_plan.
                sqlcmd.CommandText =
                    "DELETE sy_plan where id=@id";

                sqlcmd.Parameters.AddWithValue ("@id", strId);

                try {
                    if (sqlconn.State == ConnectionState.Closed) {
                        sqlconn.Open ();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery ();

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs delPlan", ex.Message); //实验日志
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //删除学期
        public TransitInfo DelSemesterName (string strSemestername) {
            // Removes every plan row of one semester across all courses, grades and classes. For
            // example, a semester holding 40 rows yields SuccessRows 40. The single statement
            // either deletes all of those rows or, on error, none.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "DELETE sy_plan where semestername=@semestername";

                sqlcmd.Parameters.AddWithValue ("@semestername", strSemestername);

                try {
                    if (sqlconn.State == ConnectionState.Closed) {
                        sqlconn.Open ();
                    }
                    // Zero is a normal result when the semester has no plans and does not raise an
                    // exception.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery ();

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs delSemestername", ex.Message); //实验日志
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        public DataSetInfo SelectSemesterAll (string strSemester) {
            // Returns every column of every row in the semester. There is no ORDER BY, so row
            // order is whatever the server produces and should not be relied on.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand selectCommand = conn.CreateCommand ();
                // select * makes the returned column set follow the table's current definition, so
                // adding a column to sy_plan changes the DataTable's shape.
                selectCommand.CommandText = "select * from [sy_plan] where semestername=@semestername";

                selectCommand.Parameters.AddWithValue ("@semestername", strSemester);

                SqlDataAdapter ada = new SqlDataAdapter ();
                DataSet ds = new DataSet ();

                ada.SelectCommand = selectCommand;

                try {
                    // Fill opens and closes the connection itself when it is closed, which is why
                    // the select methods never call Open. It adds one table named "Table" to ds,
                    // and no matching rows give an empty table rather than an error.
                    ada.Fill (ds);
                    // Ds is assigned only after Fill succeeds, so on failure the returned object
                    // carries StrException and no DataSet.
                    dsinfo.Ds = ds;

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs selectsemester_all", ex.Message); //实验日志
                    dsinfo.StrException = "查询授课记录异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        
        public DataSetInfo SelectPlan(string strSemester,string strCourse,string strGrade,string strClass)
        {
            // Returns one class's plans for a course in a semester, with coursename added from
            // sy_course. Because grade and classname are fixed by the WHERE clause, the ORDER BY
            // effectively sorts by paixu alone.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                // The left join keeps plans with no matching course: such a row comes back with
                // coursename NULL. If sy_course held two rows with the same coursecode, each
                // matching plan would appear twice.
                selectCommand.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.grade=@grade AND sy_plan.classname=@classname ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";

                // Every filter is plain equality, so passing an empty string matches only rows
                // whose value is empty, not all rows. For a wider search use the overloads with
                // fewer filters.
                selectCommand.Parameters.AddWithValue("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue("@grade", strGrade);
                selectCommand.Parameters.AddWithValue("@classname", strClass);

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs selectPlan", ex.Message); //实验日志
                    dsinfo.StrException = "查询计划异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询计划
        public DataSetInfo SelectPlan (string strSemester, string strCourse) {
            // Covers every grade and class of a course in a semester. The three-key ORDER BY
            // groups rows by grade, then by class, then by paixu. For example, rows (grade 2,
            // class 1, paixu 2), (1, 2, 1) and (1, 1, 3) come back as (1, 1, 3), (1, 2, 1), (2, 1,
            // 2).
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand selectCommand = conn.CreateCommand ();
                selectCommand.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";

                selectCommand.Parameters.AddWithValue ("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue ("@coursecode", strCourse);

                SqlDataAdapter ada = new SqlDataAdapter ();
                DataSet ds = new DataSet ();

                ada.SelectCommand = selectCommand;

                try {
                    // Same result shape as the four-argument overload, so callers can bind either
                    // overload's table the same way.
                    ada.Fill (ds);
                    dsinfo.Ds = ds;

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs selectPlan", ex.Message); //实验日志
                    dsinfo.StrException = "查询计划异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询计划年级
        public DataSetInfo SelectPlanG (string strSemester, string strCourse, string strGrade) {
            // Filters on course and grade only, so every class of that grade is returned, grouped
            // by class and ordered by paixu within each. Together with SelectPlanC and both
            // SelectPlan overloads, there is one method for each combination of the optional grade
            // and class filters.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand selectCommand = conn.CreateCommand ();
                selectCommand.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.grade=@grade ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";

                selectCommand.Parameters.AddWithValue ("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue ("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue ("@grade", strGrade);

                SqlDataAdapter ada = new SqlDataAdapter ();
                DataSet ds = new DataSet ();

                ada.SelectCommand = selectCommand;

                try {
                    ada.Fill (ds);
                    dsinfo.Ds = ds;

                } catch (Exception ex) {
                    // Shares the "selectPlan" log tag and the error message with both SelectPlan
                    // overloads and SelectPlanC.
                    exlog.InsException ("sy_planDAO.cs selectPlan", ex.Message); //实验日志
                    dsinfo.StrException = "查询计划异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询计划班级
        public DataSetInfo SelectPlanC (string strSemester, string strCourse, string strClass) {
            // Filters on course and class without a grade. A class name that exists in several
            // grades therefore returns rows from all of them, with grade as the first sort key
            // keeping each grade's rows together.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand selectCommand = conn.CreateCommand ();
                selectCommand.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.classname=@classname ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";

                selectCommand.Parameters.AddWithValue ("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue ("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue ("@classname", strClass);

                SqlDataAdapter ada = new SqlDataAdapter ();
                DataSet ds = new DataSet ();

                ada.SelectCommand = selectCommand;

                try {
                    ada.Fill (ds);
                    dsinfo.Ds = ds;

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs selectPlan", ex.Message); //实验日志
                    dsinfo.StrException = "查询计划异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        
        //查询考勤年级班级课程
        public DataSetInfo SelectPlanAtt(string strSemester, string strCourse, string strGrade, string strClass)
        {
            // Returns the attendance-related columns, including classdate, classid and att, for
            // one class. Only rows whose att is not empty qualify. Because a comparison with NULL
            // is never true, rows with NULL att are excluded as well, so a row appears only after
            // an update has written a non-empty att.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                // ORDER BY may use paixu even though it is not in the select list, since the query
                // has no DISTINCT.
                selectCommand.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname AND att!='' ORDER BY grade,classname,paixu";

                // The parameters are added in a different order from the placeholders in the SQL
                // text. SqlClient binds them by name, so the order does not matter.
                selectCommand.Parameters.AddWithValue("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue("@classname", strClass);
                selectCommand.Parameters.AddWithValue("@grade", strGrade);

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs selectPlan_att", ex.Message); //实验日志
                    dsinfo.StrException = "查询考勤异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询考勤课程
        public DataSetInfo SelectPlanAtt(string strSemester,string strCourse)
        {
            // Same attendance query widened to every grade and class of the course in the
            // semester, with the same rule that att must be non-empty.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                selectCommand.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND att!='' ORDER BY grade,classname,paixu";

                selectCommand.Parameters.AddWithValue("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue("@coursecode", strCourse);
                
                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    // All four attendance queries log under "selectPlan_att", so the log entry
                    // does not tell which filter combination failed.
                    exlog.InsException("sy_planDAO.cs selectPlan_att", ex.Message); //实验日志
                    dsinfo.StrException = "查询考勤异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询考勤课程年级
        public DataSetInfo SelectPlanAttG(string strSemester, string strCourse,string strGrade)
        {
            // Attendance rows for one grade of a course, covering every class in that grade,
            // ordered by class and then by paixu.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                selectCommand.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND att!='' ORDER BY grade,classname,paixu";

                selectCommand.Parameters.AddWithValue("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue("@grade", strGrade);

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs selectPlan_att", ex.Message); //实验日志
                    dsinfo.StrException = "查询考勤异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询考勤课程班级
        public DataSetInfo SelectPlanAttC(string strSemester, string strCourse,string strClass)
        {
            // Attendance rows for one class name of a course, across every grade that has a class
            // with that name.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                selectCommand.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND classname=@classname AND att!='' ORDER BY grade,classname,paixu";

                selectCommand.Parameters.AddWithValue("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue("@classname", strClass);
                

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs selectPlan_att", ex.Message); //实验日志
                    dsinfo.StrException = "查询考勤异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //查询计划列表
        public DataSetInfo SelectPlanList (string strSemester, string strCourse, string strGrade,string strClass) {
            // Builds a short list for one class: the id plus three columns renamed with display
            // headers, sorted by paixu only. Rows that share a paixu value come back in no
            // guaranteed order relative to each other.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand selectCommand = conn.CreateCommand ();
                // The aliases become the DataTable column names, so code that reads columns by
                // name must use those headers. id keeps its own name so a chosen row can be passed
                // to Del or UpdateState.
                selectCommand.CommandText = "select id, paixu as [序号],planname as [课题],state as [状态] from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname ORDER BY paixu";

                selectCommand.Parameters.AddWithValue ("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue ("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue ("@classname", strClass);
                selectCommand.Parameters.AddWithValue ("@grade", strGrade);

                SqlDataAdapter ada = new SqlDataAdapter ();
                DataSet ds = new DataSet ();

                ada.SelectCommand = selectCommand;

                try {
                    ada.Fill (ds);
                    dsinfo.Ds = ds;

                } catch (Exception ex) {
                    // An empty table, not an error, is the result when the class has no plans yet.
                    exlog.InsException ("sy_planDAO.cs selectPlan_list", ex.Message); //实验日志
                    dsinfo.StrException = "查询计划列表异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询附件
        public DataSetInfo SelectSyAtt (string strId) {
            // Returns the two attachment columns for the given id, so an unknown id yields an
            // empty table. syattachment is written by the twelve-argument Ins and
            // UpdateStateSyAtt(id, attachment), and syattachment_bbs by UpdateStateSyAttBbs.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand selectCommand = conn.CreateCommand ();
                selectCommand.CommandText = "select syattachment,syattachment_bbs from [sy_plan] where id=@id";

                selectCommand.Parameters.AddWithValue ("@id", strId);

                SqlDataAdapter ada = new SqlDataAdapter ();
                DataSet ds = new DataSet ();

                ada.SelectCommand = selectCommand;

                try {
                    ada.Fill (ds);
                    dsinfo.Ds = ds;

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs selectSyatt", ex.Message); //实验日志
                    dsinfo.StrException = "查询附件异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //按ID查询计划
        public DataSetInfo SelectSemester(string strId)
        {
            // Looks up a single plan by id, not by semester, returning every sy_plan column plus
            // coursename through the same left join used by SelectPlan.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                // sy_plan.* puts all table columns first and coursename last. A plan whose course
                // is missing from sy_course still returns one row, with coursename NULL.
                selectCommand.CommandText = "select sy_plan.*,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_plan.id=@id";

                selectCommand.Parameters.AddWithValue("@id", strId);

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs selectSemester", ex.Message); //实验日志
                    dsinfo.StrException = "查询所有学期异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        //删除课程链接查询计划
        public DataSetInfo SelectPlanCourse(string strCourse)
        {
            // Returns every plan in any semester that uses the course code. A non-empty table
            // means the code is still referenced by sy_plan rows.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                // No semester filter and no ORDER BY, so the result can span all semesters in any
                // order.
                selectCommand.CommandText = "select * from [sy_plan] where coursecode=@coursecode";
                
                selectCommand.Parameters.AddWithValue("@coursecode", strCourse);

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs selectPlan_course", ex.Message); //实验日志
                    dsinfo.StrException = "查询计划异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //数据更新
        public TransitInfo UpdateState (string strid, string strState,string strAtt) {
            // Writes state and att together for one id. A non-empty att makes the row visible to
            // the SelectPlanAtt family, while writing an empty att hides it from them again. An id
            // that matches nothing gives SuccessRows 0.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand sqlcmd = sqlconn.CreateCommand ();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET state=@state,att=@att where id=@id";
                sqlcmd.Parameters.AddWithValue ("@state", strState);
                sqlcmd.Parameters.AddWithValue ("@att", strAtt);
                sqlcmd.Parameters.AddWithValue ("@id", strid);

                try {
                    if (sqlconn.State == ConnectionState.Closed) {
                        sqlconn.Open ();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery ();

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs updatestate", ex.Message); //实验日志
                    trinfo.StrException = "修改状态异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //数据更新
        public TransitInfo UpdateStateClassId (string strid, string strState,string strDate,string strClassid,string strAtt) {
            // Like the three-argument UpdateState, but it also writes classdate and classid in the
            // same statement. strDate is sent as text, so if the column has a date type SQL Server
            // converts it, and text it cannot parse fails the statement, which the catch reports.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand sqlcmd = sqlconn.CreateCommand ();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET state=@state,classdate=@classdate,classid=@classid,att=@att where id=@id";
                sqlcmd.Parameters.AddWithValue ("@state", strState);
                sqlcmd.Parameters.AddWithValue ("@classdate", strDate);
                sqlcmd.Parameters.AddWithValue ("@classid", strClassid);
                sqlcmd.Parameters.AddWithValue ("@att", strAtt);
                sqlcmd.Parameters.AddWithValue ("@id", strid);

                try {
                    if (sqlconn.State == ConnectionState.Closed) {
                        sqlconn.Open ();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery ();

                } catch (Exception ex) {
                    // Logs under the same "updatestate" tag as three other update methods.
                    exlog.InsException ("sy_planDAO.cs updatestate", ex.Message); //实验日志
                    trinfo.StrException = "修改状态异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //数据更新
        public TransitInfo UpdateState (string strid, int nPaixu,string strPlanname) {
            // Overload that changes only paixu and planname. Other rows are not renumbered, so two
            // rows of a class can end up sharing a paixu, which leaves their relative order in the
            // paixu-sorted queries undefined.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand sqlcmd = sqlconn.CreateCommand ();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET paixu=@paixu,planname=@planname where id=@id";
                sqlcmd.Parameters.AddWithValue ("@paixu", nPaixu);
                sqlcmd.Parameters.AddWithValue("@planname", strPlanname);
                sqlcmd.Parameters.AddWithValue ("@id", strid);

                try {
                    if (sqlconn.State == ConnectionState.Closed) {
                        sqlconn.Open ();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery ();

                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs updatestate", ex.Message); //实验日志
                    trinfo.StrException = "修改状态异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //数据更新
        public TransitInfo UpdateStateZy(string strid, string strSycontents)
        {
            // Updates only sycontents for one id, leaving state, syzhunbei and the attachments
            // untouched.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET sycontents=@sycontents where id=@id";
                sqlcmd.Parameters.AddWithValue("@sycontents", strSycontents);
                sqlcmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs updatestate_zy", ex.Message); //实验日志
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //数据更新
        public TransitInfo UpdateStateSyAtt(string strid, string strSycontents, string strSyzhunbei)
        {
            // Writes sycontents and syzhunbei without touching state. The four-argument
            // UpdateState writes the same two columns and state as well.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET sycontents=@sycontents,syzhunbei=@syzhunbei where id=@id";
                sqlcmd.Parameters.AddWithValue("@sycontents", strSycontents);
                sqlcmd.Parameters.AddWithValue("@syzhunbei", strSyzhunbei);
                sqlcmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs updatestate_syatt", ex.Message); //实验日志
                    trinfo.StrException = "修改状态异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //数据更新
        public TransitInfo UpdateStateSyAtt(string strid, string strSyattachment)
        {
            // Same method name as the three-argument overload, but this one writes only
            // syattachment. Passing an empty string stores an empty value rather than NULL.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET syattachment=@syattachment where id=@id";
                sqlcmd.Parameters.AddWithValue("@syattachment", strSyattachment);
                sqlcmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs updatestate_syatt", ex.Message); //实验日志
                    trinfo.StrException = "修改附件异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //数据更新
        public TransitInfo UpdateStateSyAttBbs(string strid, string strSyattachment)
        {
            // Counterpart of the two-argument UpdateStateSyAtt for the separate syattachment_bbs
            // column, which SelectSyAtt reads alongside syattachment.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET syattachment_bbs=@syattachment_bbs where id=@id";
                sqlcmd.Parameters.AddWithValue("@syattachment_bbs", strSyattachment);
                sqlcmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs updatestate_syatt_bbs", ex.Message); //实验日志
                    trinfo.StrException = "修改附件异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //数据更新
        public TransitInfo UpdateState(string strid, string strSycontents, string strSyzhunbei,string strState)
        {
            // Writes sycontents, syzhunbei and state in one statement, so the three change
            // together or, on error, not at all.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText =
                    "UPDATE sy_plan SET sycontents=@sycontents,syzhunbei=@syzhunbei,state=@state where id=@id";
                sqlcmd.Parameters.AddWithValue("@sycontents", strSycontents);
                sqlcmd.Parameters.AddWithValue("@syzhunbei", strSyzhunbei);
                sqlcmd.Parameters.AddWithValue("@state", strState);
                sqlcmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs updatestate", ex.Message); //实验日志
                    trinfo.StrException = "修改状态异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //查询是否存在
        public TransitInfo SelectConn (string strSemester, string strCourse, string strGrade, string strClass) {
            // Counts the rows for one semester, course, grade and class. For example, five plans
            // for the class give RowsCount 5, and none gives 0.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection (configstringDAO.DecryptLsString ())) {
                SqlCommand sqlcmd = sqlconn.CreateCommand ();
                sqlcmd.CommandText = "select count(*) from sy_plan where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname";

                sqlcmd.Parameters.AddWithValue ("@semestername", strSemester);
                sqlcmd.Parameters.AddWithValue ("@coursecode", strCourse);
                sqlcmd.Parameters.AddWithValue ("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue ("@classname", strClass);

                // CommandType is set after the parameters. Any point before execution works, and
                // Text is already the default.
                sqlcmd.CommandType = CommandType.Text;

                try {
                    if (sqlconn.State == ConnectionState.Closed) {
                        sqlconn.Open ();
                    }

                    // count(*) always yields exactly one row, so ExecuteScalar does not return
                    // null here and the conversion sees the integer count.
                    trinfo.RowsCount = Convert.ToInt32 (sqlcmd.ExecuteScalar (), mg.Cu ());
                } catch (Exception ex) {
                    exlog.InsException ("sy_planDAO.cs selectconn", ex.Message); //日志类实验
                    trinfo.StrException = "查询异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        //查询是否存在
        public TransitInfo SelectConn(string strSemester, string strCourse, string strGrade, string strClass,string strState)
        {
            // Same count as the four-argument overload, restricted to one state. Comparing the two
            // results, for example 5 in total and 3 with the given state, gives 2 rows whose state
            // differs or is NULL, since NULL never equals @state.
            trinfo = new TransitInfo();
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select count(*) from sy_plan where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname AND state=@state";

                sqlcmd.Parameters.AddWithValue("@semestername", strSemester);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCourse);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@classname", strClass);
                sqlcmd.Parameters.AddWithValue("@state", strState);

                sqlcmd.CommandType = CommandType.Text;

                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }

                    // A failure here leaves RowsCount unset and only StrException filled, so a
                    // missing count must not be read as zero.
                    trinfo.RowsCount = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs selectconn", ex.Message); //日志类实验
                    trinfo.StrException = "查询异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        //查询授课记录
        public DataSetInfo SelectPlanTeacher(string strSemester, string strCourse, string strTeacherid,string strState)
        {
            // Returns the full plan rows plus coursename for one teacher, course and state in a
            // semester. Since coursecode is fixed by the filter, the ordering effectively runs
            // grade, class, then paixu.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                // The teacher is matched on teacherid, not teachername. Rows whose state differs
                // from strState are left out.
                selectCommand.CommandText = "select sy_plan.*,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode= sy_course.coursecode where  sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.teacherid=@teacherid AND sy_plan.state=@state ORDER BY  sy_plan.coursecode, sy_plan.grade, sy_plan.classname, sy_plan. paixu";
                
                selectCommand.Parameters.AddWithValue("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue("@coursecode", strCourse);
                selectCommand.Parameters.AddWithValue("@teacherid", strTeacherid);
                selectCommand.Parameters.AddWithValue("@state", strState);

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_planDAO.cs select_Plan_teacher", ex.Message); //实验日志
                    dsinfo.StrException = "查询教案异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        //查询授课记录2
        public DataSetInfo SelectPlanTeacher(string strSemester,string strTeacherid,string strState)
        {
            // Drops the course filter, so all of the teacher's plans with the given state in the
            // semester come back. Here the leading coursecode sort key groups them by course.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand selectCommand = conn.CreateCommand();
                selectCommand.CommandText = "select sy_plan.*,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode= sy_course.coursecode where  sy_plan.semestername=@semestername AND sy_plan.teacherid=@teacherid AND sy_plan.state=@state ORDER BY sy_plan.coursecode, sy_plan.grade, sy_plan.classname, sy_plan. paixu";

                selectCommand.Parameters.AddWithValue("@semestername", strSemester);
                selectCommand.Parameters.AddWithValue("@teacherid", strTeacherid);
                selectCommand.Parameters.AddWithValue("@state", strState);

                SqlDataAdapter ada = new SqlDataAdapter();
                DataSet ds = new DataSet();

                ada.SelectCommand = selectCommand;

                try
                {
                    ada.Fill(ds);
                    dsinfo.Ds = ds;

                }
                catch (Exception ex)
                {
                    // Shares its log tag and error message with the four-argument overload.
                    exlog.InsException("sy_planDAO.cs select_Plan_teacher", ex.Message); //实验日志
                    dsinfo.StrException = "查询教案异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
    }
}
