/*
 * Reads and writes rows of the sy_teacherclass table, where each row ties a semester, course code,
 * grade and class to a teacher id and name; several queries also join sy_course to add coursename.
 * Every method follows one pattern: it builds a SqlConnection from the "lsstring" connection
 * string passed through configstringDAO.Decryplssting, binds its inputs as named parameters, runs
 * the command, and wraps the outcome in a new transitinfo (writes and counts) or datasetinfo
 * (queries). A caught failure is logged through exlog.insexception with a method tag and the
 * exception message. The caller then receives the same result object with strException set to a
 * fixed message, rather than an exception. Several overloads differ only in how many strings they
 * take, so the number of arguments decides which filter or which update runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SY.DAL_SQL
{
    /// <summary>
    /// 5007教师安排数据表操作
    /// </summary> 
    public class sy_teacherclassDAO
    {
        /// <summary>
        /// Used only in selectconn, as the second argument to Convert.ToInt32.
        /// </summary>
        mg mg = new mg();

        /// <summary>
        /// Result holder for the write and count methods. Each of them assigns a new transitinfo
        /// here before doing anything, so rowsnum or strException from an earlier call never shows
        /// up in a later result.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Plays the same role for the query methods. Each query replaces it first and sets ds only
        /// when Fill succeeds.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives every caught exception as a method tag plus err.Message. The exception object
        /// itself is not passed on.
        /// </summary>
        ls_exception exlog = new ls_exception();

        /// <summary>
        /// Its Decryplssting method is applied to the "lsstring" connection string each time a
        /// method builds a connection.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 添加任教班级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strTeachername"></param>
        /// <returns></returns>
        public transitinfo insteacher(string strSemestername, string strCoursecode, string strGrade, string strClass, string strTeacherid, string strTeachername)
        {
            // insteacher adds one row with all six columns taken from the arguments. Nothing here
            // checks for an existing row with the same semester, course, grade and class;
            // selectconn can count those first if duplicates must be avoided.
            trinfo = new transitinfo();

            // The configuration lookup and Decryplssting run here, before the try, so an error
            // from either reaches the caller as an exception rather than as strException. The
            // using block disposes the connection on every exit, including the early return inside
            // catch.
            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                // Text is also the default CommandType, so methods that never set it run their SQL
                // the same way.
                sqlcmd.CommandType = CommandType.Text;

                // teacherid may be inserted as an empty string. Such rows are the ones
                // selectSemester_noselect lists and the ones selectTeacher leaves out through
                // teacherid!=''.
                sqlcmd.CommandText = "INSERT INTO sy_teacherclass (semestername,coursecode,grade,class,teacherid,teachername) VALUES (@semestername,@coursecode,@grade,@class,@teacherid,@teachername)";

                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@class", strClass);
                sqlcmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                sqlcmd.Parameters.AddWithValue("@teachername", strTeachername);
                try
                {

                    // A SqlConnection created a few lines earlier is in the Closed state, so this
                    // check leads straight to Open.
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // The affected-row count goes into rowscount, while the delete and update
                    // methods use rowsnum, so callers of insteacher must read rowscount. For this
                    // single-row INSERT the count is normally 1.
                    trinfo.rowscount = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception err)
                {
                    // Only the message text is logged. rowscount keeps whatever value a new
                    // transitinfo starts with, so callers should test strException before trusting
                    // the count.
                    exlog.insexception("sy_teacherclassDAO.cs insteacher", err.Message);
                    trinfo.strException = "插入异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除单条教师数据
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo delClass(string strId)
        {
            // delClass deletes the rows whose id equals strId. When nothing matches,
            // ExecuteNonQuery returns 0 into rowsnum, and that is not reported as an error.
            trinfo = new transitinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = "DELETE sy_teacherclass where id=@id";
                // AddWithValue types the parameter from the .NET string, so if id is not a text
                // column, the comparison relies on the server converting between the two types.
                sqlcmd.Parameters.AddWithValue("@id", strId);
                try
                {

                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // rowsnum is the number of rows removed: 0 for an unknown id.
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs delClass", err.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }

        /// <summary>
        /// 删除学期
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <returns></returns>
        public transitinfo delSemestername(string strSemestername)
        {
            // delSemestername removes every assignment row of the given semester in one statement,
            // across all courses, grades and classes. rowsnum reports how many rows went, and is 0
            // for a semester with no rows.
            trinfo = new transitinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // In T-SQL the FROM keyword after DELETE is optional, so the table name can follow
                // DELETE directly.
                sqlcmd.CommandText = "DELETE sy_teacherclass where semestername=@semestername";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();
                }

                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs delSemestername", err.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 列出未选课教师的班级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public datasetinfo selectSemester_noselect(string strSemestername, string strCoursecode, string strGrade)
        {
            // selectSemester_noselect lists the rows of one semester, course and grade that have
            // no teacher yet, meaning teacherid is exactly the empty string. A NULL teacherid does
            // not satisfy teacherid='', so such rows are left out. Results are ordered by class.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND teacherid='' order by class";
                // Parameters are matched by name, so binding @grade before @coursecode does not
                // affect the query.
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                // Fill opens the closed connection itself and closes it afterwards, which is why
                // the query methods never call Open.
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    // On success ds holds one table with every column of the matching rows. An
                    // empty match still yields a DataSet whose first table has zero rows.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    // This failure is logged under the tag selectSemester, the same tag the
                    // selectSemester overloads use.
                    exlog.insexception("sy_teacherclassDAO.cs selectSemester", err.Message);
                    dsinfo.strException = "查询所有学期异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询教师任课
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strTeacherid"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_class(string strSemestername, string strCoursecode, string strTeacherid)
        {
            // This overload returns one teacher's rows for one semester and course, each with
            // coursename from sy_course, and leaves out rows whose class is '0'. Because of the
            // LEFT JOIN, a row whose coursecode has no sy_course match still appears, with
            // coursename as DBNull.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                // Rows are sorted by course code, then grade, then class, so one course's grades
                // and classes come back together.
                sqlcmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername  AND sy_teacherclass.coursecode=@coursecode AND sy_teacherclass.teacherid=@teacherid AND sy_teacherclass.class!='0' order by sy_teacherclass.coursecode,sy_teacherclass.grade,sy_teacherclass.class";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询教师任课异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询教师任课
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strTeacherid"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_class(string strSemestername, string strTeacherid)
        {
            // This overload is the three-argument one without the course filter. It covers every
            // course the teacher has in that semester, still excluding class '0'.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                // The same column list and ordering as the three-argument overload, so callers can
                // read both results with the same code.
                sqlcmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.teacherid=@teacherid AND sy_teacherclass.class!='0' order by sy_teacherclass.coursecode,sy_teacherclass.grade,sy_teacherclass.class";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询教师任课异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询不重复教师任课及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_Course_dis(string strSemestername, string strCoursecode, string strTeacherid, string strCategories)
        {
            // The raw values are copied because the parameter variables below are reused to hold
            // SQL fragments. The fragments go into the command text, and the copies become the
            // parameter values.
            string strCoursecodeValue = strCoursecode;
            string strTeacheridValue = strTeacherid;
            // An empty string means no course filter. A null is not equal to "", so null adds the
            // filter, is then bound as "" by the ?? below, and matches only rows whose coursecode
            // is empty.
            if (strCoursecode != "")
            {
                strCoursecode = " AND sy_teacherclass.coursecode=@coursecode";
            }
            if (strTeacherid != "")
            {
                strTeacherid = " AND sy_teacherclass.teacherid=@teacherid";

            }
            // strCategories maps as follows: "常规" keeps rows whose class is not '0', "社团" keeps
            // only class '0', and any other value, including "" or null, applies no class filter.
            if (strCategories == "常规")
            {
                strCategories = " AND sy_teacherclass.class!='0' ";

            }
            else if (strCategories == "社团")
            {
                strCategories = " AND sy_teacherclass.class='0' ";
            }
            else
            {
                strCategories = "";
            }

            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // The WHERE clause is assembled only from the fixed fragments above, and caller
                // values travel only as parameters. Example: ("S1","C01","","社团") gives
                // "...semestername=@semestername AND sy_teacherclass.coursecode=@coursecode AND
                // sy_teacherclass.class='0'" plus spacing. DISTINCT over coursecode, grade and
                // coursename returns one row per course and grade. There is no ORDER BY, so row
                // order is not fixed.
                var thisadapter = new SqlDataAdapter("select  distinct sy_teacherclass.coursecode,sy_teacherclass.grade,sy_course.coursename from [sy_teacherclass]  left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername " + strCoursecode + " " + strTeacherid + strCategories + " ", sqlconn);
                // All three parameters are bound even when their condition was left out, so the
                // command text alone decides which filters apply. The ?? "" turns a C# null into
                // "", because a null Value would leave the parameter without a value.
                thisadapter.SelectCommand.Parameters.AddWithValue("@semestername", strSemestername ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@coursecode", strCoursecodeValue ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@teacherid", strTeacheridValue ?? "");
                var thisds = new DataSet();
                try
                {
                    // Fill opens and closes the connection passed to the adapter constructor, as
                    // in the other query methods.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    // The tag is the same as selectTeacher_class's, as for every
                    // selectTeacher_Course_dis and selectTeacher_Course_disA overload, so the log
                    // entry alone does not name this overload.
                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询不重复教师任课及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_Course_dis(string strSemestername, string strTeacherid, string strCategories)
        {
            // This overload uses the same scheme as the four-argument one minus the course filter.
            // Its result has only coursecode and coursename, so each course appears once whatever
            // its grades.
            string strTeacheridValue = strTeacherid;
            if (strTeacherid != "")
            {
                strTeacherid = " AND sy_teacherclass.teacherid=@teacherid";
            }
            if (strCategories == "常规")
            {
                strCategories = " AND sy_teacherclass.class!='0' ";
            }
            else if (strCategories == "社团")
            {
                strCategories = " AND sy_teacherclass.class='0' ";
            }
            else
            {
                strCategories = "";
            }

            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Example: ("S1","","常规") produces "...where
                // sy_teacherclass.semestername=@semestername AND sy_teacherclass.class!='0'". That
                // is every course of the semester outside class '0', the same rows the
                // one-argument overload returns.
                var thisadapter = new SqlDataAdapter("select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername " + strTeacherid + strCategories + " ", sqlconn);
                thisadapter.SelectCommand.Parameters.AddWithValue("@semestername", strSemestername ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@teacherid", strTeacheridValue ?? "");
                var thisds = new DataSet();
                try
                {
                    // On success the single table holds the distinct course code and name pairs.
                    // An unmatched coursecode gives a DBNull coursename.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询不重复教师任课及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_Course_dis(string strSemestername)
        {
            // This overload is the fixed form of the three-argument one with an empty teacher and
            // "常规": the distinct courses of the semester that have rows with class other than '0'.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class!='0' ";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    // Ordering is not specified, so callers that show these courses in a list get
                    // them in whatever order the server returns.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询不重复教师任课及年级(给socm.asp)
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_Course_disA(string strSemestername)
        {
            // selectTeacher_Course_disA is the counterpart of the one-argument
            // selectTeacher_Course_dis: it filters on class='0' instead of class!='0'.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class='0' ";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询不重复教师任课及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strTeacherid"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_Course_dis(string strSemestername, string strTeacherid)
        {
            // This overload returns one teacher's distinct courses in the semester, for rows with
            // class other than '0'. Unlike the three-argument overload, it does not skip an empty
            // strTeacherid; "" matches rows whose teacherid is empty.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class!='0' AND sy_teacherclass.teacherid=@teacherid";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询不重复教师任课及年级(给socm.asp)
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strTeacherid"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher_Course_disA(string strSemestername, string strTeacherid)
        {
            // This overload matches the two-argument selectTeacher_Course_dis but keeps only rows
            // with class '0'.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class='0' AND sy_teacherclass.teacherid=@teacherid";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher_class", err.Message);
                    dsinfo.strException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询教师
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public datasetinfo selectTeacher(string strSemestername, string strCoursecode, string strGrade, string strClass)
        {
            // selectTeacher has three optional filters: "" drops a filter, and any other value,
            // null included, adds it. Rows with an empty teacherid are always excluded. DISTINCT
            // on id and name gives one row per pair, so an id stored with two different names
            // comes back twice.
            string strCoursecodeValue = strCoursecode;
            string strGradeValue = strGrade;
            string strClassValue = strClass;
            if (strCoursecode != "")
            {
                strCoursecode = " AND coursecode=@coursecode";
            }

            if (strGrade != "")
            {
                strGrade = " AND grade=@grade";
            }

            if (strClass != "")
            {
                strClass = " AND class=@class";
            }



            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Example: ("S1","","7","") builds "select distinct teacherid,teachername from
                // [sy_teacherclass] where semestername=@semestername AND grade=@grade AND
                // teacherid!='' order by teacherid", with extra spaces where the empty fragments
                // were. @coursecode and @class are still bound, but the text does not reference
                // them.
                var thisadapter = new SqlDataAdapter("select distinct teacherid,teachername  from [sy_teacherclass] where semestername=@semestername  " + strCoursecode + "  " + strGrade + "  " + strClass + " AND teacherid!='' order by teacherid ", sqlconn);
                thisadapter.SelectCommand.Parameters.AddWithValue("@semestername", strSemestername ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@coursecode", strCoursecodeValue ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@grade", strGradeValue ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@class", strClassValue ?? "");
                var thisds = new DataSet();
                try
                {
                    // The result has only the teacherid and teachername columns, sorted by
                    // teacherid.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {

                    exlog.insexception("sy_teacherclassDAO.cs selectTeacher", err.Message);
                    dsinfo.strException = "查询所有学期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;


        }


        /// <summary>
        /// 查询学期的所有社团列表(添加一个班级时用到)
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectSemester(string strSemestername, string strCoursecode)

        {
            // This overload returns all rows of one semester and course with coursename, with no
            // class or teacher filter. It sorts by grade only, so the order among rows of the same
            // grade is not fixed.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.coursecode=@coursecode order by sy_teacherclass.grade";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    // If strCoursecode has no sy_course entry, rows still return through the LEFT
                    // JOIN, with coursename as DBNull.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs selectSemester", err.Message);
                    dsinfo.strException = "查询所有社团学科。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询学期的所有社团列表(添加一个班级时用到)
        /// </summary>
        /// <returns></returns>
        public datasetinfo select_st(string strSemestername, string strStaffid)

        {
            // This overload returns one teacher's class '0' rows for the semester with coursename,
            // ordered by course code and then grade.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.teacherid=@teacherid AND sy_teacherclass.class='0' order by sy_teacherclass.coursecode, sy_teacherclass.grade";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                // The strStaffid argument is bound to @teacherid, so it is compared with the
                // teacherid column.
                sqlcmd.Parameters.AddWithValue("@teacherid", strStaffid);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs select_st", err.Message);
                    dsinfo.strException = "查询社团列表异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询学期的所有社团列表(添加一个班级时用到)
        /// </summary>
        /// <returns></returns>
        public datasetinfo select_st(string strSemestername)

        {
            // This overload is the two-argument select_st without the teacher filter. It returns
            // every class '0' row of the semester, including rows whose teacherid is empty.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class='0' order by sy_teacherclass.coursecode, sy_teacherclass.grade";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs select_st", err.Message);
                    dsinfo.strException = "查询社团列表异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询学期的所有班级列表(添加一个班级时用到)
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectSemester(string strSemester)
        {
            // This overload returns every row of the semester, all columns, with no join and no
            // ORDER BY, so row order is whatever the server chooses.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();


                sqlcmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemester);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    // An unknown semester yields a table with zero rows, not an error.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs selectsemester", err.Message);
                    dsinfo.strException = "询教师安排表异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询任教班级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public datasetinfo selectClass(string strSemestername, string strStaffid, string strCoursecode, string strGrade)
        {
            // All four arguments of this selectClass overload are required filters. An empty
            // string is compared literally and does not mean "any". Results are ordered by class.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND teacherid=@teacherid AND coursecode=@coursecode AND grade=@grade order by class";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                // strStaffid fills @teacherid here as well.
                sqlcmd.Parameters.AddWithValue("@teacherid", strStaffid);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                var sqladapter = new SqlDataAdapter();
                var thisds = new DataSet();
                sqladapter.SelectCommand = sqlcmd;
                try
                {
                    // The returned rows carry all table columns, including id, which delClass and
                    // the id-based updateteacherclass overloads take.
                    sqladapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs selectClass", err.Message);
                    dsinfo.strException = "查询任教班级异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询任教班级(删除班级是检查老师数据是否为空)
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public datasetinfo selectClassA(string strSemestername, string strCoursecode, string strGrade)
        {
            // selectClassA is the four-argument selectClass without the teacher filter. It returns
            // rows for that semester, course and grade whether or not a teacher is assigned.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();

                sqlcmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade order by class";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                var sqladapter = new SqlDataAdapter();
                var thisds = new DataSet();
                sqladapter.SelectCommand = sqlcmd;
                try
                {
                    sqladapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    // The failure is logged under the selectClass tag, not under selectClassA.
                    exlog.insexception("sy_teacherclassDAO.cs selectClass", err.Message);
                    dsinfo.strException = "查询任教班级异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询教师班级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public datasetinfo selectClass(string strSemestername, string strCoursecode, string strGrade)
        {
            // In this overload the wildcard is the literal "所有", not the empty string: "所有" drops
            // the filter, while "" keeps it and matches only empty values. Example:
            // ("S1","所有","7") yields "...where sy_teacherclass.semestername=@semestername AND
            // sy_teacherclass.grade=@grade order by
            // sy_teacherclass.coursecode,sy_teacherclass.grade, sy_teacherclass.class".
            string strCoursecodeValue = strCoursecode;
            string strGradeValue = strGrade;
            if (strCoursecode == "所有")
            {
                strCoursecode = "";
            }
            else
            {
                // The fragment must start with a space because it is appended directly after
                // "@semestername" with no separator in between.
                strCoursecode = " AND sy_teacherclass.coursecode=@coursecode";
            }


            if (strGrade == "所有")
            {
                strGrade = "";
            }
            else
            {
                strGrade = " AND sy_teacherclass.grade=@grade ";
            }

            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Unlike selectTeacher_class, this query keeps class '0' rows along with all
                // others, and it has no teacher filter.
                var thisadapter = new SqlDataAdapter("select sy_teacherclass.*,sy_course.coursename  from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername" + strCoursecode + strGrade + " order by sy_teacherclass.coursecode,sy_teacherclass.grade, sy_teacherclass.class", sqlconn);
                thisadapter.SelectCommand.Parameters.AddWithValue("@semestername", strSemestername ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@coursecode", strCoursecodeValue ?? "");
                thisadapter.SelectCommand.Parameters.AddWithValue("@grade", strGradeValue ?? "");
                var thisds = new DataSet();
                try
                {
                    // Both optional parameters are bound even when "所有" removed their condition.
                    // They are then declared but not referenced.
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs selectClass", err.Message);
                    dsinfo.strException = "查询任教班级异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询学期的社团是否排完
        /// </summary>
        /// <returns></returns>
        public datasetinfo select_st(string strSemestername, string strStaffid, string strCoursecode)

        {
            // This overload returns all rows for one teacher and course in the semester, ordered
            // by grade, with no class filter and no join. An empty table means that teacher has no
            // row for that course.
            dsinfo = new datasetinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND teacherid=@teacherid AND coursecode=@coursecode order by grade";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                // Parameters are matched by name, so binding @coursecode before @teacherid is
                // harmless.
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@teacherid", strStaffid);
                var thisadapter = new SqlDataAdapter();
                var thisds = new DataSet();
                thisadapter.SelectCommand = sqlcmd;
                try
                {
                    thisadapter.Fill(thisds);
                    dsinfo.ds = thisds;
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs select_st", err.Message);
                    dsinfo.strException = "查询社团异常。";
                    return dsinfo;

                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 判断班级是否已安排教师
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <returns></returns>
        public transitinfo selectconn(string strSemestername, string strCoursecode, string strGrade, string strClass)
        {
            // selectconn counts the rows that match semester, course, grade and class, and stores
            // the count in columnscount. Any value above 0 means a row already exists for that
            // slot, whether or not its teacherid is filled.
            trinfo = new transitinfo();
            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandText = "select count(*) from sy_teacherclass where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND class=@class";
                sqlcmd.Parameters.AddWithValue("@semestername", strSemestername);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@class", strClass);
                sqlcmd.CommandType = CommandType.Text;
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // ExecuteScalar returns the single COUNT(*) value as an object, which is
                    // converted to int. On failure columnscount keeps the value a new transitinfo
                    // starts with, so check strException before reading a 0 as "no row".
                    trinfo.columnscount = Convert.ToInt32(sqlcmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs selectconn", err.Message);
                    trinfo.strException = "学期名称查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改教师
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strTeachername"></param>
        /// <returns></returns>
        public transitinfo updateteacherclass(string strSemester, string strCoursecode, string strGrade, string strClass, string strTeacherid, string strTeachername)
        {
            // This overload sets teacher id and name on every row that matches the four keys.
            // rowsnum is 0 when none match, and no row is inserted in that case. It exceeds 1 when
            // several rows share those keys. Passing "" as teacherid makes the rows appear again
            // in selectSemester_noselect.
            trinfo = new transitinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;

                sqlcmd.CommandText = "UPDATE sy_teacherclass SET teacherid=@teacherid,teachername=@teachername where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND class=@class";

                sqlcmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                sqlcmd.Parameters.AddWithValue("@teachername", strTeachername);

                // These four bind the WHERE keys. The two parameters above bind the SET values.
                sqlcmd.Parameters.AddWithValue("@semestername", strSemester);
                sqlcmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                sqlcmd.Parameters.AddWithValue("@grade", strGrade);
                sqlcmd.Parameters.AddWithValue("@class", strClass);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // A successful run that matched nothing still returns rowsnum 0 with no
                    // strException.
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs updateteacherclass", err.Message);
                    trinfo.strException = "修改教师异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 修改教师
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strTeachername"></param>
        /// <returns></returns>
        public transitinfo updateteacherclass(string strId, string strTeacherid, string strTeachername)
        {
            // This overload applies the same teacher update keyed by id alone, for callers that
            // already hold a row id from one of the queries.
            trinfo = new transitinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;

                sqlcmd.CommandText = "UPDATE sy_teacherclass SET teacherid=@teacherid,teachername=@teachername where id=@id";

                sqlcmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                sqlcmd.Parameters.AddWithValue("@teachername", strTeachername);

                sqlcmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // rowsnum is 1 when a row has that id and 0 when none does.
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception err)
                {
                    exlog.insexception("sy_teacherclassDAO.cs updateteacherclass", err.Message);
                    trinfo.strException = "修改教师异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strChecked"></param>
        /// <returns></returns>
        public transitinfo updateteacherclass(string strId, string strChecked)
        {
            // This overload writes the checked column instead of the teacher. Exactly two string
            // arguments select it, while three select the id-based teacher update, so the argument
            // count matters.
            trinfo = new transitinfo();

            using (var sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                var sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;

                sqlcmd.CommandText = "UPDATE sy_teacherclass SET checked=@checked where id=@id";

                // strChecked is stored as given. No value range is enforced in this method.
                sqlcmd.Parameters.AddWithValue("@checked", strChecked);
                sqlcmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlconn.State == ConnectionState.Closed)
                    {
                        sqlconn.Open();
                    }
                    // rowsnum is 0 when no row has the given id, and that is not reported through
                    // strException.
                    trinfo.rowsnum = sqlcmd.ExecuteNonQuery();

                }
                catch (Exception err)
                {
                    // The failure is logged under the same updateteacherclass tag as the teacher
                    // updates. Only the fixed strException text tells this failure apart.
                    exlog.insexception("sy_teacherclassDAO.cs updateteacherclass", err.Message);
                    trinfo.strException = "审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
