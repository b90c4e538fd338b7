/*
 * Stores and queries teaching-plan rows in sy_semester_plan, each tied to a semester name, course
 * code, grade, class, teacher and a categories value. Each public method opens its own connection
 * from the "lsstring" config entry via configstringDAO.Decryplssting and runs one parameterised
 * statement. It returns a transitinfo holding affected rows or a datasetinfo holding a filled
 * DataSet; database errors are logged through exlog and reported as a fixed message in
 * strException rather than thrown. Most queries left-join sy_course on coursecode to add
 * coursename, and the insert and both updates stamp plandate with today's date. Single-row reads,
 * edits and deletes key on id, while bulk reads and deletes key on semester name plus course,
 * grade, teacher or category.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using GARTATRO.Model;
namespace SY.DAL_SQL
{
    /// <summary>
    /// 读取：[sy_semester_plan]
    /// </summary>
    public class sy_semester_planDAO
    {
        /// <summary>
        /// Result holders shared by the methods. Each public method replaces the one it returns
        /// with a fresh instance first, so a result never carries values from an earlier call.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives a file-and-method tag plus the exception message for each failure caught below.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Converts the stored "lsstring" connection string before any SqlConnection is built.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// Inserts one plan row. The argument names differ from the column names: strClass goes to
        /// classname, strStaffid and strStaffname to teacherid and teachername, and strContents to
        /// sycontents. plandate is not an argument; it is set to today.
        /// </summary>
        public transitinfo ins_Semester_plan(string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strSytitle, string strContents, string strSourceid, string strState,string strcategories)
        {
            trinfo = new transitinfo();
            // The connection is built outside the try, so a missing config entry or a failure in
            // Decryplssting reaches the caller as an exception rather than through strException.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                cmd.CommandText = "INSERT INTO sy_semester_plan (semestername,coursecode,grade,classname,plandate,teacherid,teachername,sytitle,sycontents,sourceid,state,categories) " +
                    "VALUES (@semestername,@coursecode,@grade,@classname,@plandate,@teacherid,@teachername,@sytitle,@sycontents,@sourceid,@state,@categories)";
                // A null argument leaves its named parameter without a value. The execute then
                // fails, is logged, and returns with strException set.
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                // DateTime.Now.Date is local time with the time of day cut to midnight, so a plan
                // saved mid-afternoon stores that day at 00:00.
                cmd.Parameters.AddWithValue("@plandate", DateTime.Now.Date);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@teachername", strStaffname);
                cmd.Parameters.AddWithValue("@sytitle", strSytitle);
                cmd.Parameters.AddWithValue("@sycontents", strContents);
                cmd.Parameters.AddWithValue("@sourceid", strSourceid);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                try
                {
                    // A connection that was just constructed is Closed, so this always opens it.
                    // The using block closes it on every exit, including the early return.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The inserted-row count, normally 1, goes into rowscount. The update and
                    // delete methods below write rowsnum.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On this path no row count was assigned, so callers must check strException.
                    exlog.insexception("sy_semester_planDAO.cs ins_Semester_plan", ex.Message);
                    trinfo.strException = "插入教学计划异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 按学期、学科、年级班查询计划
        /// </summary>
        public datasetinfo select_Semester_Plan(string strSemester, string strCourse, string strGrade, string strClass,string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The left join keeps plans whose coursecode has no sy_course row, with coursename
                // null. A coursecode listed twice in sy_course would return the plan row twice.
                cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode= sy_course.coursecode " +
                    "where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.grade=@grade AND sy_semester_plan.classname=@classname AND sy_semester_plan.categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    // Fill opens and closes the connection on its own, so no Open call is made. No
                    // match yields an empty table, not an error.
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    // All three select_Semester_Plan overloads log under the same tag, so the log
                    // does not say which one failed.
                    exlog.insexception("sy_semester_planDAO.cs select_Semester_Plan", ex.Message);
                    dsinfo.strException = "查询学科计划异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// 按学期、学科、类别查询计划
        /// </summary>
        public datasetinfo select_Semester_Plan(string strSemester, string strCourse, string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The selected columns are id, semestername, coursecode, grade, classname,
                // teachername, state and coursename. Code reading other plan fields, such as
                // teacherid or plandate, needs the five-argument overload or selectSemester_plan.
                cmd.CommandText = "select sy_semester_plan.id,sy_semester_plan.semestername,sy_semester_plan.coursecode,sy_semester_plan.grade,sy_semester_plan.classname,sy_semester_plan.teachername,sy_semester_plan.state,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode= sy_course.coursecode " +
                    "where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.categories=@categories ORDER by sy_semester_plan.grade,sy_semester_plan.classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs select_Semester_Plan", ex.Message);
                    dsinfo.strException = "查询学科计划异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// 按学期、学科、年级查询计划
        /// </summary>
        public datasetinfo select_Semester_Plan(string strSemester, string strCourse, string strGrade,string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_semester_plan.id,sy_semester_plan.semestername,sy_semester_plan.coursecode,sy_semester_plan.grade,sy_semester_plan.classname,sy_semester_plan.teachername,sy_semester_plan.state,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode= sy_course.coursecode " +
                    "where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.grade=@grade AND sy_semester_plan.categories=@categories ORDER by sy_semester_plan.grade,sy_semester_plan.classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs select_Semester_Plan", ex.Message);
                    dsinfo.strException = "查询学科计划异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        ///  按学期、学科、工号、类别查询计划
        /// </summary>
        public datasetinfo select_Semester_Plan_teacher(string strSemester, string strCourse, string strTeacherid, string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode=sy_course.coursecode " +
                    "where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.teacherid=@teacherid AND sy_semester_plan.categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                // SqlClient binds parameters by name, so adding categories before teacherid does
                // not affect the query.
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs select_Semester_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询学科计划异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        ///  按学期、类别、工号查询计划
        /// </summary>
        public datasetinfo select_Semester_Plan_teacher(string strSemester,  string strTeacherid, string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode=sy_course.coursecode " +
                    "where sy_semester_plan.semestername=@semestername AND sy_semester_plan.teacherid=@teacherid AND sy_semester_plan.categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs select_Semester_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询学科计划异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// 按ID查询学科计划
        /// </summary>
        public datasetinfo selectSemester_plan(string strId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode=sy_course.coursecode where sy_semester_plan.id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs selectSemester_plan", ex.Message);
                    dsinfo.strException = "查询教学计划异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// 语句查所有学期对应总结随笔
        /// </summary>
        public datasetinfo selectsemester(string strSemester)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sy_semester_plan] where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                SqlDataAdapter ad = new SqlDataAdapter();
                DataSet ds = new DataSet();
                ad.SelectCommand = cmd;
                try
                {
                    ad.Fill(ds);
                    dsinfo.ds = ds;//查询的结果集
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs selectsemester", ex.Message);
                    dsinfo.strException = "查询计划总结随笔异常。";
                    return dsinfo;
                }
                return dsinfo;
            }
        }
        /// <summary>
        /// Rewrites the content and state of one plan and restamps plandate with today's date.
        /// After this, plandate reflects the last save rather than when the row was inserted.
        /// </summary>
        public transitinfo update_contents(string strid, string strSycontents, string strState)
        {
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                cmd.CommandText = "UPDATE sy_semester_plan SET sycontents=@sycontents,state=@state,plandate=@plandate where id=@id";
                cmd.Parameters.AddWithValue("@sycontents", strSycontents);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@plandate", DateTime.Now.Date);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is 0 when the id matches nothing; that case is not treated as an
                    // error.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs update_contents", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// Changes only state but still restamps plandate, so a state change alone moves the plan's
        /// date to today.
        /// </summary>
        public transitinfo update_state(string strid, string strState)
        {
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                cmd.CommandText = "UPDATE sy_semester_plan SET state=@state,plandate=@plandate where id=@id";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@plandate", DateTime.Now.Date);
                cmd.Parameters.AddWithValue("@id", strid);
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
                    exlog.insexception("sy_semester_planDAO.cs update_state", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        ///删除指定学期的数据
        /// <param name="strSemestername">要删除的学期名称</param>
        /// </summary>
        public transitinfo delSemestername(string strSemestername)
        {
            trinfo = new transitinfo();
            // 创建 Connection 对象
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                // Matches the name exactly. A name with no plans deletes nothing and returns
                // rowsnum 0.
                cmd.CommandText = "DELETE sy_semester_plan where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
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
                    exlog.insexception("sy_semester_planDAO.cs delSemestername", ex.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 按ID删除sy_semester_plan
        /// </summary>
        public transitinfo delSemestePlan_id(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                cmd.CommandText = "DELETE sy_semester_plan where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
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
                    exlog.insexception("sy_semester_planDAO.cs delSemestePlan_id", ex.Message);
                    trinfo.strException = "按ID删除数据异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 按学期、学科、年级、类别删除
        /// </summary>
        public transitinfo delSemestePlan(string strSemester,string strCourse, string strGrade,string strcategories)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;//执行文本命令
                cmd.CommandText = "DELETE sy_semester_plan  where  semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                // Parameters bind by name, so the order in which they are added need not follow
                // the WHERE clause.
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum reports how many class rows were removed, for example 3 when three
                    // classes of that grade had plans.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_semester_planDAO.cs delSemestePlan", ex.Message);
                    trinfo.strException = "删除计划异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
    }
}
