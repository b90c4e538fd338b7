/*
 * Reads and writes the sy_teacherclass table, where each row links a semester, course code, grade
 * and class to a teacher id and teacher name, and can also carry a checked value. Every public
 * method builds its own SqlConnection from the decrypted connection string and runs one
 * parameterized statement. The using block closes that connection when the method exits. Writes
 * and the count query return a TransitInfo carrying SuccessRows or ColumnsCount, and reads return
 * a DataSetInfo carrying the filled DataSet. On an exception, the method logs the message, puts a
 * fixed text in StrException and returns early. In the queries, class '0' separates the rows the
 * summaries call clubs (社团) from regular classes, and teacherid '' marks rows that have no teacher
 * yet.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data.SqlClient;

namespace SY.DAL_SQL
{
    public class SYTeacherClassDAO
    {
        /// <summary>
        /// Used only in Selectconn, where the result of Cu() is passed as the format provider when
        /// the scalar count is converted to int.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Shared result holder for Ins, Del, DelSemesterName, Selectconn and the
        /// UpdateTeacherClass overloads. Each of them assigns a new instance first, so a reference
        /// a caller kept from an earlier call keeps that call's values.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result holder for every query method. Each one assigns a new instance before
        /// querying, so no Ds or StrException carries over from the previous call.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Every catch block calls InsException with a tag that names the file and operation, plus
        /// ex.Message. Only the message text reaches the log.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// DecryptLsString is called once per method, and its result is handed straight to a new
        /// SqlConnection. The connection string is never stored in this class.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strTeachername"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strSemestername, string strCoursecode, string strGrade, string strClass, string strTeacherid, string strTeachername)
        {
            // The new instance keeps SuccessRows and StrException from an earlier call on the same
            // object out of this result.
            trinfo = new TransitInfo();
            // Disposing the connection at the end of the using block closes it on every path,
            // including the early return inside the catch.
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The parameters are bound before the connection opens. Opening happens inside the
                // try, so a failure to connect is also logged and reported through StrException
                // instead of being thrown to the caller.
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // id is not in the column list, so this statement never supplies it. Nothing here
                // checks for an existing row with the same semester, course, grade and class;
                // Selectconn counts such rows.
                cmd.CommandText = "INSERT INTO sy_teacherclass (semestername,coursecode,grade,class,teacherid,teachername) VALUES (@semestername,@coursecode,@grade,@class,@teacherid,@teachername)";

                // AddWithValue takes the parameter type from the .NET value. A null argument
                // leaves its parameter without a value, which makes execution fail and lands in
                // the catch below.
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@class", strClass);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@teachername", strTeachername);
                try
                {
                    // A newly constructed connection is Closed, so this branch opens it on each
                    // call.
                    if (sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // ExecuteNonQuery returns the number of affected rows, which is 1 when the
                    // single-row insert succeeds.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();//返回插入个数
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs insteacher", ex.Message);
                    trinfo.StrException = "插入异常。";
                    // On failure the caller gets StrException set, and this method never assigns
                    // SuccessRows. Callers need to check StrException rather than rely on the row
                    // count alone.
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo Del(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // T-SQL accepts DELETE without FROM. SuccessRows is 0 when no row has this id, and
                // it is not treated as an error.
                cmd.CommandText = "DELETE sy_teacherclass where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs delClass", ex.Message);
                    trinfo.StrException = "删除异常。";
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
        public TransitInfo DelSemesterName(string strSemestername)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Removes every row of the semester in one statement, across all courses, grades,
                // classes and both categories. A semester with 12 rows, for example, yields
                // SuccessRows = 12.
                cmd.CommandText = "DELETE sy_teacherclass where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);

                try
                {
                    if (sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs delSemestername", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 选择学期无人任课
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public DataSetInfo SelectSemesterNoSelect(string strSemestername, string strCoursecode, string strGrade)
        {
            // The read methods never call Open. SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again afterwards.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                // teacherid='' picks rows that still have no teacher, sorted by class. Rows whose
                // teacherid is NULL are not matched by =''.
                cmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND teacherid='' order by class";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                // These parameters are added in a different order from their appearance in the SQL
                // text. That works because SqlClient binds parameters by name, not by position.
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    // Fill adds the result set to ds as a table named "Table", so callers read
                    // Tables[0].
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectSemester", ex.Message);
                    dsinfo.StrException = "查询所有学期异常。";
                    // On failure Ds stays unassigned and only StrException is set.
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 任课老师查看 返回结果中包括科目名称
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strTeacherid"></param>
        /// <returns></returns>
        public DataSetInfo SelectTeacherClass(string strSemestername, string strCoursecode, string strTeacherid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                // The left join keeps assignments whose course code has no sy_course row, with
                // coursename returned as NULL. class!='0' leaves out club rows, so only one
                // teacher's regular classes for one course come back, sorted by course, grade and
                // class.
                cmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername  AND sy_teacherclass.coursecode=@coursecode AND sy_teacherclass.teacherid=@teacherid AND sy_teacherclass.class!='0' order by sy_teacherclass.coursecode,sy_teacherclass.grade,sy_teacherclass.class";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher_class", ex.Message);
                    dsinfo.StrException = "查询教师任课异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Same as the three-argument overload but without the course filter. It returns one
        /// teacher's regular classes for the semester across every course, with course names.
        /// </summary>
        public DataSetInfo SelectTeacherClass(string strSemestername, string strTeacherid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.teacherid=@teacherid AND sy_teacherclass.class!='0' order by sy_teacherclass.coursecode,sy_teacherclass.grade,sy_teacherclass.class";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);


                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher_class", ex.Message);
                    dsinfo.StrException = "查询教师任课异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 不重复教师任课及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public DataSetInfo SelectTeacherCourseDis(string strSemestername, string strCoursecode, string strTeacherid, string strCategories)
        {
            // The WHERE clause is assembled from optional filters. A null, empty or whitespace
            // course code or teacher id drops that filter, so it does not match empty values.
            string strCourseWhere = string.Empty;
            string strTeacherWhere = string.Empty;
            if (!string.IsNullOrWhiteSpace(strCoursecode))
            {
                strCourseWhere = " AND sy_teacherclass.coursecode=@coursecode";
            }
            if (!string.IsNullOrWhiteSpace(strTeacherid))
            {
                strTeacherWhere = " AND sy_teacherclass.teacherid=@teacherid";
            }
            // strCategories is reused to hold a SQL fragment in place of the incoming label. "常规"
            // keeps class!='0', "社团" keeps class='0', and any other value, null included, adds no
            // category filter. For example, ("S1", "", "T01", "社团") filters on semester, teacher
            // id and class='0' only.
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
                strCategories = string.Empty;
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Only the fixed fragments above are concatenated into the SQL, and all caller
                // values go through parameters. DISTINCT over coursecode, grade and coursename
                // yields one row per course and grade pair. There is no ORDER BY, so the row order
                // is whatever the server returns.
                SqlDataAdapter _da = new SqlDataAdapter("select  distinct sy_teacherclass.coursecode,sy_teacherclass.grade,sy_course.coursename from [sy_teacherclass]  left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername " + strCourseWhere + " " + strTeacherWhere + strCategories + " ", sqlcon);
                // A null semester is bound as an empty string, so the query matches rows whose
                // semestername is empty instead of failing for a missing parameter value.
                _da.SelectCommand.Parameters.AddWithValue("@semestername", strSemestername ?? string.Empty);
                // Each parameter is added exactly when its fragment was appended above, so the
                // parameter list and the SQL text stay in step.
                if (strCourseWhere.Length > 0)
                {
                    _da.SelectCommand.Parameters.AddWithValue("@coursecode", strCoursecode);
                }
                if (strTeacherWhere.Length > 0)
                {
                    _da.SelectCommand.Parameters.AddWithValue("@teacherid", strTeacherid);
                }
                System.Data.DataSet _myds = new System.Data.DataSet();
                try
                {
                    _da.Fill(_myds);
                    dsinfo.Ds = _myds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher_class", ex.Message);
                    dsinfo.StrException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 不重复学科及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <returns></returns>
        public DataSetInfo SelectTeacherCourseDis(string strSemestername)
        {
            // The two string-argument overloads share this name, and the compiler picks by
            // argument count. This single-argument form lists the courses of the semester's
            // regular classes.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                // Only coursecode and coursename are selected, so DISTINCT returns one row per
                // course regardless of grade. class!='0' restricts the list to regular classes.
                cmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class!='0' ";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher_class", ex.Message);
                    dsinfo.StrException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 不重复学科及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <returns></returns>
        public DataSetInfo SelectTeacherCourseDisA(string strSemestername)
        {
            // The club counterpart of the one-argument SelectTeacherCourseDis. It lists the
            // distinct courses that have class '0' rows in the semester.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                // Same query as the regular-class version, with class='0' in place of class!='0'.
                cmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class='0' ";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher_class", ex.Message);
                    dsinfo.StrException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 不重复学科及年级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strTeacherid"></param>
        /// <returns></returns>
        public DataSetInfo SelectTeacherCourseDis(string strSemestername, string strTeacherid)
        {
            // Lists the distinct courses one teacher has among regular classes in the semester,
            // without grades.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class!='0' AND sy_teacherclass.teacherid=@teacherid";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher_class", ex.Message);
                    dsinfo.StrException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Lists the distinct courses one teacher has among club rows in the semester. Apart from
        /// class='0', this is the same as the overload above.
        /// </summary>
        public DataSetInfo SelectTeacherCourseDisA(string strSemestername, string strTeacherid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select  distinct sy_teacherclass.coursecode,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class='0' AND sy_teacherclass.teacherid=@teacherid";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher_class", ex.Message);
                    dsinfo.StrException = "查询不重复教师任课及年级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns the distinct teachers assigned in a semester, optionally narrowed by course,
        /// grade and class. A null, empty or whitespace filter is skipped rather than matched.
        /// </summary>
        public DataSetInfo SelectTeacher(string strSemestername, string strCoursecode, string strGrade, string strClass)
        {
            // Example: ("S1", "C1", "", null) gives semestername=@semestername AND
            // coursecode=@coursecode AND teacherid!=''. Grade and class are not constrained in
            // that case.
            string strCourseWhere = string.Empty;
            string strGradeWhere = string.Empty;
            string strClassWhere = string.Empty;
            if (!string.IsNullOrWhiteSpace(strCoursecode))
            {
                strCourseWhere = " AND coursecode=@coursecode";
            }
            if (!string.IsNullOrWhiteSpace(strGrade))
            {
                strGradeWhere = " AND grade=@grade";
            }
            if (!string.IsNullOrWhiteSpace(strClass))
            {
                strClassWhere = " AND class=@class";
            }

            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // teacherid!='' drops rows that have no teacher. DISTINCT is taken over teacherid
                // and teachername together, so one id stored with two different names appears
                // twice. Results are sorted by teacherid.
                SqlDataAdapter _da = new SqlDataAdapter("select distinct teacherid,teachername  from [sy_teacherclass] where semestername=@semestername  " + strCourseWhere + "  " + strGradeWhere + "  " + strClassWhere + " AND teacherid!='' order by teacherid ", sqlcon);
                // A null semester is bound as an empty string instead of leaving the parameter
                // without a value.
                _da.SelectCommand.Parameters.AddWithValue("@semestername", strSemestername ?? string.Empty);
                // Parameters are added only for the fragments that were appended, matching the SQL
                // text built above.
                if (strCourseWhere.Length > 0)
                {
                    _da.SelectCommand.Parameters.AddWithValue("@coursecode", strCoursecode);
                }
                if (strGradeWhere.Length > 0)
                {
                    _da.SelectCommand.Parameters.AddWithValue("@grade", strGrade);
                }
                if (strClassWhere.Length > 0)
                {
                    _da.SelectCommand.Parameters.AddWithValue("@class", strClass);
                }
                System.Data.DataSet _myds = new System.Data.DataSet();
                try
                {
                    _da.Fill(_myds);
                    dsinfo.Ds = _myds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectTeacher", ex.Message);
                    dsinfo.StrException = "查询所有学期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 选择学期下所有社团
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <returns></returns>
        public DataSetInfo SelectSemester(string strSemestername, string strCoursecode)
        {
            // Includes both regular and club rows of one course in the semester, since no class
            // filter is applied. Results come with course names and are sorted by grade.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.coursecode=@coursecode order by sy_teacherclass.grade";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectSemester", ex.Message);
                    dsinfo.StrException = "查询所有社团学科。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 选择教师下所有社团
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectSt(string strSemestername, string strStaffid)
        {
            // Returns one teacher's club rows (class '0') for the semester with course names.
            // strStaffid is bound to @teacherid.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                // Sorted by course and then grade. There is no class column in the sort, since
                // every row here has class '0'.
                cmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.teacherid=@teacherid AND sy_teacherclass.class='0' order by sy_teacherclass.coursecode, sy_teacherclass.grade";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs select_st", ex.Message);
                    dsinfo.StrException = "查询社团列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 选择学期下的社团
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <returns></returns>
        public DataSetInfo SelectSt(string strSemestername)
        {
            // Returns every club row in the semester across all teachers, including rows with no
            // teacher, sorted by course and grade.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select sy_teacherclass.*,sy_course.coursename from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode=sy_course.coursecode where sy_teacherclass.semestername=@semestername AND sy_teacherclass.class='0' order by sy_teacherclass.coursecode, sy_teacherclass.grade";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs select_st", ex.Message);
                    dsinfo.StrException = "查询社团列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 选择所有学期的信息
        /// </summary>
        /// <param name="strSemester"></param>
        /// <returns></returns>
        public DataSetInfo SelectSemester(string strSemester)
        {
            // Returns every row of the semester exactly as stored, with no join, no category
            // filter and no ordering.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemester);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectsemester", ex.Message);
                    dsinfo.StrException = "询教师安排表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns one teacher's rows for a single course and grade, sorted by class. No category
        /// filter is applied, so class '0' rows are included when they match.
        /// </summary>
        public DataSetInfo SelectClass(string strSemestername, string strStaffid, string strCoursecode, string strGrade)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                // strStaffid is bound to @teacherid.
                cmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND teacherid=@teacherid AND coursecode=@coursecode AND grade=@grade order by class";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectClass", ex.Message);
                    dsinfo.StrException = "查询任教班级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据学科及年级查询任教班级
        /// </summary>
        /// <param name="strSemestername"></param>
        /// <param name="strCoursecode"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public DataSetInfo SelectClassA(string strSemestername, string strCoursecode, string strGrade)
        {
            // Like SelectClass with a teacher, but without the teacher filter. Every row for the
            // course and grade comes back, including rows with no teacher.
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade order by class";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectClass", ex.Message);
                    dsinfo.StrException = "查询任教班级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Here the literal "所有" disables a filter. Unlike SelectTeacher, a blank value does not
        /// disable a filter: a null or empty course or grade still adds a condition and matches
        /// only rows holding an empty value. For example, ("S1", "所有", "G2") filters on semester
        /// and grade only.
        /// </summary>
        public DataSetInfo SelectClass(string strSemestername, string strCoursecode, string strGrade)
        {
            string strCourseWhere;
            string strGradeWhere;
            if (strCoursecode == "所有")
            {
                strCourseWhere = "";
            }
            else
            {
                strCourseWhere = " AND sy_teacherclass.coursecode=@coursecode";
            }
            if (strGrade == "所有")
            {
                strGradeWhere = "";
            }
            else
            {
                strGradeWhere = " AND sy_teacherclass.grade=@grade ";
            }
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The results include course names and are sorted by course, grade and class, so a
                // caller asking for all courses gets them grouped.
                SqlDataAdapter _da = new SqlDataAdapter("select sy_teacherclass.*,sy_course.coursename  from [sy_teacherclass] left join sy_course on sy_teacherclass.coursecode= sy_course.coursecode where sy_teacherclass.semestername=@semestername" + strCourseWhere + strGradeWhere + " order by sy_teacherclass.coursecode,sy_teacherclass.grade, sy_teacherclass.class", sqlcon);
                _da.SelectCommand.Parameters.AddWithValue("@semestername", strSemestername ?? string.Empty);
                if (strCourseWhere.Length > 0)
                {
                    // strCoursecode can only be null here if it was not "所有", so the fragment was
                    // added. The ?? substitutes an empty string so the parameter always has a
                    // value.
                    _da.SelectCommand.Parameters.AddWithValue("@coursecode", strCoursecode ?? string.Empty);
                }
                if (strGradeWhere.Length > 0)
                {
                    _da.SelectCommand.Parameters.AddWithValue("@grade", strGrade ?? string.Empty);
                }
                System.Data.DataSet _myds = new System.Data.DataSet();
                try
                {
                    _da.Fill(_myds);
                    dsinfo.Ds = _myds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectClass", ex.Message);
                    dsinfo.StrException = "查询任教班级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns one teacher's rows for one course in the semester, sorted by grade, with no join
        /// and no category filter.
        /// </summary>
        public DataSetInfo SelectSt(string strSemestername, string strStaffid, string strCoursecode)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select * from [sy_teacherclass] where semestername=@semestername AND teacherid=@teacherid AND coursecode=@coursecode order by grade";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);

                SqlDataAdapter sda = new SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();

                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs select_st", ex.Message);
                    dsinfo.StrException = "查询社团异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// Counts the rows that already exist for a semester, course, grade and class. A result of
        /// 0 means Ins would create the first row for that slot, and a positive result means the
        /// six-argument UpdateTeacherClass would find rows to change.
        /// </summary>
        public TransitInfo Selectconn(string strSemestername, string strCoursecode, string strGrade, string strClass)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();

                cmd.CommandText = "select count(*) from sy_teacherclass where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND class=@class";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@class", strClass);
                // The parameters and CommandType are independent of each other, so setting Text
                // after them changes nothing. Text is also the default.
                cmd.CommandType = System.Data.CommandType.Text;

                try
                {
                    if (sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // count(*) always returns exactly one row, so ExecuteScalar yields a number,
                    // not null. ColumnsCount carries this row count, and it stays unassigned when
                    // the catch path runs.
                    trinfo.ColumnsCount = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs selectconn", ex.Message);
                    trinfo.StrException = "学期名称查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Reassigns the teacher on every row that matches all four key values. If several rows
        /// share those keys, all of them change. If none match, SuccessRows is 0 and no row is
        /// created.
        /// </summary>
        public TransitInfo UpdateTeacherClass(string strSemester, string strCoursecode, string strGrade, string strClass, string strTeacherid, string strTeachername)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "UPDATE sy_teacherclass SET teacherid=@teacherid,teachername=@teachername where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND class=@class";
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@teachername", strTeachername);
                // strSemester is bound to @semestername.
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@class", strClass);
                try
                {
                    if (sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs updateteacherclass", ex.Message);
                    trinfo.StrException = "修改教师异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按id修改任教科目
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strTeacherid"></param>
        /// <param name="strTeachername"></param>
        /// <returns></returns>
        public TransitInfo UpdateTeacherClass(string strId, string strTeacherid, string strTeachername)
        {
            // Updates the teacher on the single row with this id. An unknown id gives SuccessRows
            // = 0, not an exception.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "UPDATE sy_teacherclass SET teacherid=@teacherid,teachername=@teachername where id=@id";
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@teachername", strTeachername);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs updateteacherclass", ex.Message);
                    trinfo.StrException = "修改教师异常。";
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
        public TransitInfo UpdateTeacherClass(string strId, string strChecked)
        {
            // Every argument is a string, so the compiler tells the overloads apart by count. Two
            // arguments reach this method, which writes only the checked column, while three
            // arguments reach the update that changes the teacher.
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "UPDATE sy_teacherclass SET checked=@checked where id=@id";
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlcon.State == System.Data.ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_teacherclassDAO.cs updateteacherclass", ex.Message);
                    trinfo.StrException = "审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
