/*
 * Reads and writes the sy_plan table, joining sy_course where a course name is needed. Each public
 * method opens its own SqlConnection, runs one parameterized SQL statement and returns a result
 * holder. Inserts, deletes, updates and the count queries return a transitinfo that carries an
 * affected-row or count figure. The select methods fill a DataSet and return it inside a
 * datasetinfo. Each method replaces the shared trinfo or dsinfo field with a fresh object before
 * it runs and returns that object. SQL failures are not thrown: the message is logged through
 * exlog.insexception, a fixed text is placed in strException, and callers must check strException
 * before trusting the numbers or the DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace SY.DAL_SQL
{
   /// <summary>
   /// Keeps no open connection between calls; its only state is the helper objects below, and the
   /// two result fields are overwritten at the start of the matching methods.
   /// </summary>
   public  class sy_planDAO
    {
        /// <summary>
        /// Used only by the two selectconn overloads, where mg.cu() is passed as the
        /// format-provider argument of Convert.ToInt32 when the scalar count is converted.
        /// </summary>
        mg mg = new mg();
        /// <summary>
        /// Result holder for the insert, delete, update and count methods. Each of them assigns a
        /// new object here before working, so a reference a caller kept from an earlier call is not
        /// altered by later calls.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for the DataSet-returning queries, reassigned to a new object at the start
        /// of each of them in the same way as trinfo.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Every catch block in this class passes its method tag and the exception message here
        /// before it records its own fixed text in strException.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Every method passes the lsstring connection string from the application configuration
        /// through Decryplssting before it constructs its SqlConnection.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// Adds one plan row with the nine core columns. sycontents, syzhunbei and both attachment
        /// columns are not in the column list, so they receive whatever the table defines for them.
        /// The affected-row count goes into rowscount, which is 1 for this single VALUES row. On
        /// failure this method does not set rowscount, and strException holds a fixed message.
        /// </summary>
        public transitinfo insPlan(int nPaixu, string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState)
        {
            // A new holder per call stops rowscount or strException from a previous call from
            // showing up in this result.
            trinfo = new transitinfo();
            // The configuration lookup and Decryplssting run outside the try block, so a missing
            // lsstring entry or a failure there reaches the caller as an exception instead of
            // being logged. The using block disposes the connection on every path, including the
            // catch path.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Text is the command type used for a literal SQL statement; the statement below
                // is a single INSERT with named placeholders.
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sy_plan (paixu,semestername,coursecode,grade,classname,teacherid,teachername,planname,state) VALUES (@paixu,@semestername,@coursecode,@grade,@classname,@teacherid,@teachername,@planname,@state)";
                // The select methods sort rows of the same grade and class by paixu. For example,
                // rows stored with paixu 3, 1 and 2 come back in the order 1, 2, 3.
                cmd.Parameters.AddWithValue("@paixu", nPaixu);
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                // teacherid is the column that select_Plan_teacher later matches exactly against
                // its strTeacherid argument.
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@teachername", strStaffname);
                cmd.Parameters.AddWithValue("@planname", strPlanname);
                // state is stored as given. selectconn and select_Plan_teacher compare it by
                // equality, so later filters must pass exactly the text stored here.
                cmd.Parameters.AddWithValue("@state", strState);
                // AddWithValue infers each SQL type from the .NET value. A null string argument
                // produces a parameter with no value, which SQL Server rejects when the statement
                // runs, and that error lands in the catch below.
                try
                {
                    // The connection was just created and is closed, and ExecuteNonQuery needs it
                    // open. The adapter-based queries further down do not need this step.
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // The insert methods report through rowscount, while the delete and update
                    // methods report through rowsnum, so callers must read the field that matches
                    // the method they called.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs insPlan", ep.Message);
                    // Only the fixed text reaches the caller; the exception detail survives only
                    // in the log written on the line above.
                    trinfo.strException = "插入计划异常。";
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Same as the nine-argument insPlan, but it also writes sycontents, syzhunbei and
        /// syattachment in the same statement, so the row never exists without them. The compiler
        /// picks between the two overloads by argument count: twelve arguments here, nine above.
        /// </summary>
        public transitinfo insPlan(int nPaixu, string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState, string strContents,string strZhunbei,string strAttachment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sy_plan (paixu,semestername,coursecode,grade,classname,teacherid,teachername,planname,state,sycontents,syzhunbei,syattachment) VALUES (@paixu,@semestername,@coursecode,@grade,@classname,@teacherid,@teachername,@planname,@state,@sycontents,@syzhunbei,@syattachment)";
                cmd.Parameters.AddWithValue("@paixu", nPaixu);
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@teachername", strStaffname);
                cmd.Parameters.AddWithValue("@planname", strPlanname);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@sycontents", strContents);
                cmd.Parameters.AddWithValue("@syzhunbei", strZhunbei);
                // Here the last argument is stored in syattachment. insPlan1 stores the same
                // argument in syattachment_bbs instead.
                cmd.Parameters.AddWithValue("@syattachment", strAttachment);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs insPlan", ep.Message);
                    trinfo.strException = "插入计划异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Has the same twelve-parameter signature shape as the long insPlan overload but a
        /// different name. The only difference is that the last argument goes into
        /// syattachment_bbs, and syattachment is left to the table's default. selectSyatt returns
        /// both columns, so a reader can tell which one was filled.
        /// </summary>
        public transitinfo insPlan1(int nPaixu, string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState, string strContents, string strZhunbei, string strAttachment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sy_plan (paixu,semestername,coursecode,grade,classname,teacherid,teachername,planname,state,sycontents,syzhunbei,syattachment_bbs) VALUES (@paixu,@semestername,@coursecode,@grade,@classname,@teacherid,@teachername,@planname,@state,@sycontents,@syzhunbei,@syattachment_bbs)";
                cmd.Parameters.AddWithValue("@paixu", nPaixu);
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@teachername", strStaffname);
                cmd.Parameters.AddWithValue("@planname", strPlanname);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@sycontents", strContents);
                cmd.Parameters.AddWithValue("@syzhunbei", strZhunbei);
                cmd.Parameters.AddWithValue("@syattachment_bbs", strAttachment);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // As in insPlan, the count is written to rowscount, not rowsnum.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs insPlan", ep.Message);
                    trinfo.strException = "插入计划异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Removes the row whose id equals strId. If no row has that id, rowsnum is 0, which this
        /// method does not treat as an error, and strException stays unset.
        /// </summary>
        public transitinfo delPlan(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // DELETE without FROM is accepted T-SQL shorthand for DELETE FROM sy_plan.
                cmd.CommandText = "DELETE sy_plan where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // ExecuteNonQuery returns the number of rows the DELETE removed, normally 0 or
                    // 1 when matching on id.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs delPlan", ep.Message);
                    trinfo.strException = "删除异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes every plan row of one semester across all courses, grades and classes in a
        /// single statement. rowsnum reports how many rows went. For example, 3 courses with 2
        /// classes each and 10 plans per class gives 60.
        /// </summary>
        public transitinfo delSemestername(string strSemestername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Matching is by exact semestername equality, so a semester name that differs from
                // the stored text deletes nothing and returns rowsnum 0.
                cmd.CommandText = "DELETE sy_plan where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs delSemestername", ep.Message);
                    trinfo.strException = "删除数据异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns every column of every sy_plan row in one semester, with no course-name join and
        /// no ORDER BY, so the row order is whatever the server returns. The rows land in the first
        /// table of the DataSet.
        /// </summary>
        public datasetinfo selectsemester_all(string strSemester)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sy_plan] where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                // The adapter is given only a SelectCommand; this method never writes back through
                // it.
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again after reading,
                    // which is why the query methods never call Open.
                    dataAdapter.Fill(dataSet);
                    // ds is assigned only after Fill succeeds. On failure this method leaves ds
                    // unassigned on the fresh holder, and strException carries the fixed text.
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectsemester_all", ep.Message);
                    dsinfo.strException = "查询授课记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Lists the plans of one class of one course in one semester, adding coursename from
        /// sy_course. The LEFT JOIN keeps plan rows whose coursecode has no sy_course row; their
        /// coursename comes back as DBNull in the DataTable.
        /// </summary>
        public datasetinfo selectPlan(string strSemester, string strCourse, string strGrade,string strClass)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // All four filters are equalities, so grade and classname are fixed and the ORDER
                // BY in effect sorts only by paixu.
                cmd.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.grade=@grade AND sy_plan.classname=@classname ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan", ep.Message);
                    dsinfo.strException = "查询计划异常。";
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Takes the same columns and join as the four-argument selectPlan but covers every grade
        /// and class of the course. Rows come grouped by grade, then by class, each group in paixu
        /// order.
        /// </summary>
        public datasetinfo selectPlan(string strSemester, string strCourse)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The sort by grade and classname is what keeps each class's plans together in the
                // result; without it the classes could interleave.
                cmd.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan", ep.Message);
                    dsinfo.strException = "查询计划异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Narrows the two-argument selectPlan to one grade. Within that grade, rows are grouped by
        /// class and then ordered by paixu.
        /// </summary>
        public datasetinfo selectPlanG(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.grade=@grade ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan", ep.Message);
                    dsinfo.strException = "查询计划异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Filters by class name but not by grade. If several grades use the same classname, all of
        /// them are returned, sorted grade first. For example, class 1 of grades 7 and 8 appear as
        /// two consecutive blocks.
        /// </summary>
        public datasetinfo selectPlanC(string strSemester, string strCourse, string strClass)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_plan.id,sy_plan.semestername,sy_plan.coursecode,sy_plan.grade,sy_plan.classname,sy_plan.paixu, sy_plan.planname, sy_plan.teachername,sy_plan.state,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode=sy_course.coursecode where sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.classname=@classname ORDER BY sy_plan.grade,sy_plan.classname,sy_plan.paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@classname", strClass);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan", ep.Message);
                    dsinfo.strException = "查询计划异常。";
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Returns the scheduling and att columns (classdate, classid, att) for one class, but only
        /// for plans whose att is non-empty. The rows are sorted by paixu within the class.
        /// </summary>
        public datasetinfo selectPlanAtt(string strSemester, string strCourse, string strGrade,string strClass)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // att != '' also drops rows whose att is NULL, because a comparison with NULL is
                // not true. A row last updated through updatestate with an empty att is excluded
                // as well.
                cmd.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname AND att!='' ORDER BY grade,classname,paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                // SqlClient binds parameters by name, so adding @classname before @grade has no
                // effect on which value fills which placeholder.
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan_att", ep.Message);
                    dsinfo.strException = "查询考勤异常。";
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Course-wide form of selectPlanAtt: it returns the non-empty-att rows of every grade and
        /// class in the semester, grouped by grade, then class, then paixu.
        /// </summary>
        public datasetinfo selectPlanAtt(string strSemester, string strCourse)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND att!='' ORDER BY grade,classname,paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan_att", ep.Message);
                    dsinfo.strException = "查询考勤异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Restricts selectPlanAtt to one grade. The same att != '' rule removes rows with an empty
        /// or NULL att.
        /// </summary>
        public datasetinfo selectPlanAttG(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND att!='' ORDER BY grade,classname,paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan_att", ep.Message);
                    dsinfo.strException = "查询考勤异常。";
                }
            }
            return dsinfo;
        }



        /// <summary>
        /// Filters by class name without grade, so same-named classes from different grades are all
        /// returned, grade by grade. Only rows with a non-empty att are included.
        /// </summary>
        public datasetinfo selectPlanAttC(string strSemester, string strCourse, string strClass)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id,semestername,coursecode,grade,classname,planname,teachername,classdate,classid,att from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND classname=@classname AND att!='' ORDER BY grade,classname,paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@classname", strClass);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan_att", ep.Message);
                    dsinfo.strException = "查询考勤异常。";
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Returns id, plus paixu, planname and state under display column aliases. Code that reads
        /// this table must use the alias names, not the column names. The filters fix the grade and
        /// class, so the rows are sorted only by paixu.
        /// </summary>
        public datasetinfo selectPlan_list(string strSemester, string strCourse, string strGrade, string strClass)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only id keeps its column name, which lets a caller take the id of a chosen row
                // and pass it to the id-based methods such as delPlan or updatestate.
                cmd.CommandText = "select id, paixu as [序号],planname as [课题],state as [状态] from [sy_plan] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname ORDER BY paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan_list", ep.Message);
                    dsinfo.strException = "查询计划列表异常。";
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Fetches both attachment columns of one plan. An unknown id gives a table with zero rows
        /// rather than an error, so callers must check Rows.Count before reading row 0.
        /// </summary>
        public datasetinfo selectSyatt(string strId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Both columns are returned together because insPlan writes syattachment and
                // insPlan1 writes syattachment_bbs, and updatestate_syatt and
                // updatestate_syatt_bbs update them separately.
                cmd.CommandText = "select syattachment,syattachment_bbs from [sy_plan] where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectSyatt", ep.Message);
                    dsinfo.strException = "查询附件异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Looks up one plan by id and returns every sy_plan column plus coursename from sy_course.
        /// Like the other joins, a missing course row yields coursename DBNull rather than dropping
        /// the plan.
        /// </summary>
        public datasetinfo selectSemester(string strId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_plan.*,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode= sy_course.coursecode where sy_plan.id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectSemester", ep.Message);
                    dsinfo.strException = "查询所有学期异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns every column of every plan for a course, across all semesters, grades and
        /// classes, without ordering or a course-name join.
        /// </summary>
        public datasetinfo selectPlan_course(string strCourse)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sy_plan] where coursecode=@coursecode";
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan_course", ep.Message);
                    dsinfo.strException = "查询计划异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Overwrites state and att together on one row. Passing an empty att removes the row from
        /// the selectPlanAtt queries. This overload is chosen over updatestate(string, int, string)
        /// only when the second argument is a string.
        /// </summary>
        public transitinfo updatestate(string strid, string strState,string strAtt)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET state=@state,att=@att where id=@id";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@att", strAtt);
                // Parameters are named, so adding @id last does not matter; the WHERE id match
                // limits the update to one row, and rowsnum is 0 for an unknown id.
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate", ep.Message);
                    trinfo.strException = "修改状态异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Records state, classdate, classid and att in one statement. These are the columns the
        /// selectPlanAtt queries read back, so after this call the row appears there whenever att
        /// is non-empty.
        /// </summary>
        public transitinfo updatestate_classid(string strid, string strState,string strDate,string strClassid,string strAtt)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET state=@state,classdate=@classdate,classid=@classid,att=@att where id=@id";
                cmd.Parameters.AddWithValue("@state", strState);
                // strDate is sent as a string, so any conversion to the column's type happens on
                // the server. If that conversion fails, the error reaches the catch below.
                cmd.Parameters.AddWithValue("@classdate", strDate);
                cmd.Parameters.AddWithValue("@classid", strClassid);
                cmd.Parameters.AddWithValue("@att", strAtt);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate", ep.Message);
                    trinfo.strException = "修改状态异常。";
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Changes the paixu position and planname of one plan. Other rows are not renumbered, so
        /// two plans of a class can end up with the same paixu, and their relative order in the
        /// sorted selects is then not fixed by the ORDER BY.
        /// </summary>
        public transitinfo updatestate(string strid, int nPaixu,string strPlanname)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET paixu=@paixu,planname=@planname where id=@id";
                // nPaixu is an int, which is what makes the compiler pick this overload instead of
                // the (string, string, string) one that sets state and att.
                cmd.Parameters.AddWithValue("@paixu", nPaixu);
                cmd.Parameters.AddWithValue("@planname", strPlanname);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate", ep.Message);
                    trinfo.strException = "修改状态异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Replaces only sycontents for one id. The other columns, including state and syzhunbei,
        /// are left as they are.
        /// </summary>
        public transitinfo updatestate_zy(string strid, string strSycontents)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET sycontents=@sycontents where id=@id";
                cmd.Parameters.AddWithValue("@sycontents", strSycontents);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate_zy", ep.Message);
                    trinfo.strException = "修改异常。";
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Replaces sycontents and syzhunbei but leaves state and both attachment columns
        /// unchanged. The four-argument updatestate does the same and also sets state.
        /// </summary>
        public transitinfo updatestate_syatt(string strid, string strSycontents,string strSyzhunbei)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET sycontents=@sycontents,syzhunbei=@syzhunbei where id=@id";
                cmd.Parameters.AddWithValue("@sycontents", strSycontents);
                cmd.Parameters.AddWithValue("@syzhunbei", strSyzhunbei);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate_syatt", ep.Message);
                    trinfo.strException = "修改状态异常。";
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Replaces only syattachment. It shares its name with the three-argument overload that
        /// writes sycontents and syzhunbei, so the argument count alone decides which columns
        /// change.
        /// </summary>
        public transitinfo updatestate_syatt(string strid, string strSyattachment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET syattachment=@syattachment where id=@id";
                cmd.Parameters.AddWithValue("@syattachment", strSyattachment);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate_syatt", ep.Message);
                    trinfo.strException = "修改附件异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Replaces only syattachment_bbs, the column that insPlan1 fills. syattachment is left
        /// untouched.
        /// </summary>
        public transitinfo updatestate_syatt_bbs(string strid, string strSyattachment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET syattachment_bbs=@syattachment_bbs where id=@id";
                cmd.Parameters.AddWithValue("@syattachment_bbs", strSyattachment);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate_syatt_bbs", ep.Message);
                    trinfo.strException = "修改附件异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Writes sycontents, syzhunbei and state in one statement, so the three always change
        /// together. This is the four-string overload of updatestate; three strings would select
        /// the state-and-att overload instead.
        /// </summary>
        public transitinfo updatestate(string strid, string strSycontents, string strSyzhunbei, string strState)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_plan SET sycontents=@sycontents,syzhunbei=@syzhunbei,state=@state where id=@id";
                cmd.Parameters.AddWithValue("@sycontents", strSycontents);
                cmd.Parameters.AddWithValue("@syzhunbei", strSyzhunbei);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs updatestate", ep.Message);
                    trinfo.strException = "修改状态异常。";
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Counts the plans of one class of a course in a semester. COUNT(*) without GROUP BY
        /// always returns one row, so ExecuteScalar yields a number even when nothing matches. For
        /// example, 12 matching plans give rowscount 12, and none give 0.
        /// </summary>
        public transitinfo selectconn(string strSemester, string strCourse, string strGrade, string strClass)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sy_plan where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                // Text is already the default command type; setting it after the parameters does
                // not affect how they bind.
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // ExecuteScalar returns the single count value boxed as an object, which
                    // Convert.ToInt32 turns into the int stored in rowscount. On failure this
                    // method does not set rowscount.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(),mg.cu());
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectconn", ep.Message);
                    trinfo.strException = "查询异常。";
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Same count with an extra exact match on state. For example, if a class has 12 plans and
        /// 5 carry the given state, this returns 5, and the four-argument overload's 12 minus 5
        /// gives the 7 in other states.
        /// </summary>
        public transitinfo selectconn(string strSemester, string strCourse, string strGrade, string strClass, string strState)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sy_plan where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname AND state=@state";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs selectconn", ep.Message);
                    trinfo.strException = "查询异常。";
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Returns one teacher's plans in one course, semester and state. The rows carry every
        /// sy_plan column plus coursename, ordered by course, grade, class and paixu.
        /// </summary>
        public datasetinfo select_Plan_teacher(string strSemester, string strCourse, string strTeacherid,string strState)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // teacherid and state are matched exactly, so rows inserted with a different state
                // text or teacher id are not returned.
                cmd.CommandText = "select sy_plan.*,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode= sy_course.coursecode where  sy_plan.semestername=@semestername AND sy_plan.coursecode=@coursecode AND sy_plan.teacherid=@teacherid AND sy_plan.state=@state ORDER BY  sy_plan.coursecode, sy_plan.grade, sy_plan.classname, sy_plan. paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs select_Plan_teacher", ep.Message);
                    dsinfo.strException = "查询教案异常。";
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Same as the four-argument select_Plan_teacher but across all of the teacher's courses.
        /// Sorting on coursecode first keeps each course's plans together, then grade, class and
        /// paixu order inside it.
        /// </summary>
        public datasetinfo select_Plan_teacher(string strSemester, string strTeacherid, string strState)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_plan.*,sy_course.coursename from [sy_plan] left join sy_course on sy_plan.coursecode= sy_course.coursecode where  sy_plan.semestername=@semestername AND sy_plan.teacherid=@teacherid AND sy_plan.state=@state ORDER BY sy_plan.coursecode, sy_plan.grade, sy_plan.classname, sy_plan. paixu";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                DataSet dataSet = new DataSet();
                dataAdapter.SelectCommand = cmd;
                try
                {
                    // An empty match fills a DataSet whose table has zero rows. That is a normal
                    // result and sets no strException.
                    dataAdapter.Fill(dataSet);
                    dsinfo.ds = dataSet;
                }
                catch (Exception ep)
                {
                    exlog.insexception("sy_planDAO.cs select_Plan_teacher", ep.Message);
                    dsinfo.strException = "查询教案异常。";
                }
            }
            return dsinfo;
        }
    }





}
