/*
 * Stores and looks up teaching-plan rows in sy_semester_plan, selected by semester name, course
 * code, grade, class, teacher id, category or id. It follows the same pattern as SYSemesterDAO:
 * each method builds its own SqlConnection from configstringDAO.DecryptLsString() and sends values
 * as named parameters. On an exception a method logs through exlog and returns a TransitInfo or
 * DataSetInfo whose StrException holds a fixed message. Apart from SelectSemester, the lookups
 * left-join sy_course to add coursename. Ins, UpContents and UpState stamp plandate with today's
 * date, and the delete methods remove rows by id, by semester, or by semester, course, grade and
 * category.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    /// <summary>
    /// sy_semester_planDAO 的摘要说明。
    /// </summary>
    public class SYSemesterPlanDAO
    {
        /// <summary>
        /// Result of the latest write. Each write method assigns a new TransitInfo here first, so
        /// an object already returned to a caller is not changed by later calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result of the latest lookup. Every Select, SelectTeacher and SelectSemester call
        /// replaces it with a new DataSetInfo before filling it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        //实例化异常类
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// Connection string source; DecryptLsString() is called again for every connection built
        /// below.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        //[插入]教学计划
        public TransitInfo Ins(string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strSytitle, string strContents, string strSourceid, string strState, string strcategories) 
        {
            // Eleven arguments fill twelve columns: plandate is not passed in but taken from the
            // clock.
            trinfo = new TransitInfo(); 

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString())) 
            { 
                // strClass goes to classname, and strStaffid and strStaffname go to teacherid and
                // teachername. These are the columns that the Select and SelectTeacher overloads
                // later filter on or return.
                SqlCommand cmd = conn.CreateCommand();                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "INSERT INTO sy_semester_plan (semestername,coursecode,grade,classname,plandate,teacherid,teachername,sytitle,sycontents,sourceid,state,categories) VALUES (@semestername,@coursecode,@grade,@classname,@plandate,@teacherid,@teachername,@sytitle,@sycontents,@sourceid,@state,@categories)";                 
                
                cmd.Parameters.AddWithValue("@semestername", strSemestername);                 
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);                 
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                // DateTime.Now.Date drops the time of day: a call made at 14:30 stores that day at
                // 00:00, so plandate holds only the day.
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
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     
                    // One inserted row gives SuccessRows 1; StrException is only assigned in the
                    // catch below.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();                 
                }                 
                catch (Exception ex)                 
                {
                    // Failure path: the message is logged with this tag, SuccessRows is not
                    // assigned, and StrException signals the error to the caller.
                    exlog.InsException("sy_semester_planDAO.cs ins_Semester_plan", ex.Message);
                    trinfo.StrException = "插入教学计划异常。";                     
                    return trinfo;                 
                }
            }             
            return trinfo; 
        }

        //检索计划对学期，课程，班级教师进行检索
        public DataSetInfo Select(string strSemester, string strCourse, string strGrade, string strClass, string strcategories)         
        {
            // Narrowest lookup by columns. Semester, course, grade, class and category must all
            // match exactly, so an empty argument matches only rows that store an empty string,
            // not every row.
            dsinfo = new DataSetInfo();
             using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
             {                 
                 SqlCommand cmd = conn.CreateCommand();                 
                 // The left join keeps plan rows whose coursecode has no row in sy_course; their
                 // coursename comes back NULL. The result has every plan column plus coursename,
                 // and with no ORDER BY the row order is not fixed.
                 cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode= sy_course.coursecode where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.grade=@grade AND sy_semester_plan.classname=@classname AND sy_semester_plan.categories=@categories";                 
                cmd.Parameters.AddWithValue("@semestername", strSemester);                 
                cmd.Parameters.AddWithValue("@coursecode", strCourse);                 
                cmd.Parameters.AddWithValue("@grade", strGrade);                 
                cmd.Parameters.AddWithValue("@classname", strClass);                 
                cmd.Parameters.AddWithValue("@categories", strcategories);
                SqlDataAdapter adapter = new SqlDataAdapter();                 
                DataSet ds = new DataSet();                 
                // Fill opens the closed connection itself and closes it afterwards, so no Open
                // call is needed in these lookups.
                adapter.SelectCommand = cmd;                
                try                 
                {                     
                    adapter.Fill(ds);                     
                    dsinfo.Ds = ds;                
                }                
                catch (Exception ex)                 
                {                     
                    // The next two overloads use the same log tag, so a log entry with this tag
                    // can come from any of the three.
                    exlog.InsException("sy_semester_planDAO.cs select_Semester_Plan", ex.Message);                     
                    dsinfo.StrException = "查询学科计划异常。";                     
                    return dsinfo;                 
                }
             }             
             return dsinfo; 
         }

        //检索计划对学期，课程，年级
        public DataSetInfo Select(string strSemester, string strCourse, string strGrade, string strcategories)         
        {
            // Same as the five-argument Select without the class filter. It returns one row for
            // each class plan in the grade, ordered by classname. Only listing columns plus
            // coursename are selected, so sytitle, sycontents, sourceid and plandate are not in
            // the result.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 
                // The column list matches the three-argument overload below, so both fill tables
                // of the same shape.
                cmd.CommandText = "select sy_semester_plan.id,sy_semester_plan.semestername,sy_semester_plan.coursecode,sy_semester_plan.grade,sy_semester_plan.classname,sy_semester_plan.teachername,sy_semester_plan.state,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode= sy_course.coursecode where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.grade=@grade AND sy_semester_plan.categories=@categories ORDER by sy_semester_plan.grade,sy_semester_plan.classname";                 
                cmd.Parameters.AddWithValue("@semestername", strSemester);                 
                cmd.Parameters.AddWithValue("@coursecode", strCourse);                 
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                SqlDataAdapter adapter = new SqlDataAdapter();                 
                DataSet ds = new DataSet();                 
                adapter.SelectCommand = cmd;                
                try                 
                {                     
                    adapter.Fill(ds);                   
                    dsinfo.Ds = ds;                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs select_Semester_Plan", ex.Message);                     
                    dsinfo.StrException = "查询学科计划异常。";                     
                    return dsinfo;                 
                }
            }             
            return dsinfo; 
        }

        //检索计划对学期，课程
        public DataSetInfo Select(string strSemester, string strCourse, string strcategories) 
        {
            // Drops the grade filter as well, so the plans of every grade for this course and
            // category come back, sorted by grade and then by classname within each grade.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select sy_semester_plan.id,sy_semester_plan.semestername,sy_semester_plan.coursecode,sy_semester_plan.grade,sy_semester_plan.classname,sy_semester_plan.teachername,sy_semester_plan.state,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode= sy_course.coursecode where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.categories=@categories ORDER by sy_semester_plan.grade,sy_semester_plan.classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);                 
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                SqlDataAdapter adapter = new SqlDataAdapter();                 
                DataSet ds = new DataSet();                 
                adapter.SelectCommand = cmd;                
                try                 
                {                     
                    adapter.Fill(ds);                   
                    dsinfo.Ds = ds;                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs select_Semester_Plan", ex.Message);                     
                    dsinfo.StrException = "查询学科计划异常。";                     
                    return dsinfo;                 
                }
            }             
            return dsinfo; 
        }


        //检索计划对学期，课程，教师
        public DataSetInfo SelectTeacher(string strSemester, string strCourse, string strTeacherid, string strcategories)         
        {
            // Returns one teacher's plans for one course in a semester, with every plan column
            // plus coursename, in no fixed order.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 
                cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode=sy_course.coursecode where sy_semester_plan.semestername=@semestername AND sy_semester_plan.coursecode=@coursecode AND sy_semester_plan.teacherid=@teacherid AND sy_semester_plan.categories=@categories";                 
                cmd.Parameters.AddWithValue("@semestername", strSemester);                 
                cmd.Parameters.AddWithValue("@coursecode", strCourse);                 
                // categories is added before teacherid, unlike the order in the SQL text.
                // SqlClient binds @-parameters by name, so the order of the Add calls does not
                // matter.
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                SqlDataAdapter adapter = new SqlDataAdapter();                 
                DataSet ds = new DataSet();                 
                adapter.SelectCommand = cmd;                
                try                 
                {                     
                    adapter.Fill(ds);                     
                    dsinfo.Ds = ds;                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs select_Semester_Plan_teacher", ex.Message);                     
                    dsinfo.StrException = "查询学科计划异常。";                    
                    return dsinfo;                 
                }
            }             
            return dsinfo; 
        }


        //检索计划对学期，教师
        public DataSetInfo SelectTeacher(string strSemester, string strTeacherid, string strcategories)         
        {
            // Drops the course filter, so every course that teacher holds plans for in this
            // semester and category is returned.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 
                cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode=sy_course.coursecode where sy_semester_plan.semestername=@semestername AND sy_semester_plan.teacherid=@teacherid AND sy_semester_plan.categories=@categories";                 
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                SqlDataAdapter adapter = new SqlDataAdapter();                 
                DataSet ds = new DataSet();                 adapter.SelectCommand = cmd;                 
                try                 
                {                     
                    adapter.Fill(ds);                     
                    dsinfo.Ds = ds;                 
                }                 
                catch (Exception ex)
                {                     
                    exlog.InsException("sy_semester_planDAO.cs select_Semester_Plan_teacher", ex.Message);
                    dsinfo.StrException = "查询学科计划异常。";                     
                    return dsinfo;                 
                }
            }             
            return dsinfo; 
        }

        //检索计划：通过ID
        public DataSetInfo Select(string strId)
        {
            // Looks up a single plan by id, with all columns and coursename. An id with no
            // matching row gives a DataSet whose table is empty, not an error.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 
                cmd.CommandText = "select sy_semester_plan.*,sy_course.coursename from [sy_semester_plan] left join sy_course on sy_semester_plan.coursecode=sy_course.coursecode where sy_semester_plan.id=@id";                 
                // Overload resolution picks this method only for a one-string call; the three-,
                // four- and five-string calls go to the overloads above.
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter adapter = new SqlDataAdapter();                 
                DataSet ds = new DataSet();                
                adapter.SelectCommand = cmd;                 
                try                 
                {                     
                    adapter.Fill(ds);                     
                    dsinfo.Ds = ds;                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs selectSemester_plan", ex.Message);                     
                    dsinfo.StrException = "查询教学计划异常。";                     return dsinfo;                 }
            }             
            return dsinfo; 
        }

        //检索计划对学期
        public DataSetInfo SelectSemester(string strSemester)         
        {
            // Unlike the other lookups there is no join and no category filter. The result has
            // only sy_semester_plan columns, without coursename, for every course, grade, class
            // and category in the semester.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))            
            {                 
                SqlCommand cmd = conn.CreateCommand();               
                cmd.CommandText = "select * from [sy_semester_plan] where semestername=@semestername";                
                cmd.Parameters.AddWithValue("@semestername", strSemester);                
                SqlDataAdapter adapter = new SqlDataAdapter();                 
                DataSet ds = new DataSet();                 adapter.SelectCommand = cmd;                
                try                 
                {                     
                    adapter.Fill(ds);                     
                    dsinfo.Ds = ds;                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs selectsemester", ex.Message);                     
                    // Unlike the other lookups, this path uses its own error text.
                    dsinfo.StrException = "查询计划总结随笔异常。";                     
                    return dsinfo;                 
                }
            }             
            return dsinfo; 
        }


        //[修改]教学计划内容并修改状态
        public TransitInfo UpContents(string strid,string strSycontents,string strState)         
        { 
            // Overwrites sycontents and state of one plan and moves plandate to today. After an
            // edit, plandate shows the day of the latest change, not the day of creation.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "UPDATE sy_semester_plan SET sycontents=@sycontents,state=@state,plandate=@plandate where id=@id";
                cmd.Parameters.AddWithValue("@sycontents", strSycontents);                 
                cmd.Parameters.AddWithValue("@state", strState);
                // The @id parameter is added last, but binding is by name, so it still matches the
                // WHERE clause.
                cmd.Parameters.AddWithValue("@plandate", DateTime.Now.Date);                cmd.Parameters.AddWithValue("@id", strid);
                try                 
                {                     
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     
                    // SuccessRows is 1 when the id exists and 0 when it does not; neither case
                    // sets StrException.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs update_contents", ex.Message);                     
                    trinfo.StrException = "修改异常。";                    
                    return trinfo;                 
                }
            }             
            return trinfo; 
        }


        //[修改]教学计划状态
        public TransitInfo UpState(string strid, string strState)         
        {
            // Like UpContents but leaves sycontents alone; it still resets plandate to today.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            { 
                SqlCommand cmd = conn.CreateCommand();               
                cmd.CommandType = CommandType.Text;               
                cmd.CommandText = "UPDATE sy_semester_plan SET state=@state,plandate=@plandate where id=@id";               
                cmd.Parameters.AddWithValue("@state", strState);                
                cmd.Parameters.AddWithValue("@plandate", DateTime.Now.Date);
                cmd.Parameters.AddWithValue("@id", strid);
                try                 
                {
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs update_state", ex.Message);
                    trinfo.StrException = "修改状态异常。";                     
                    return trinfo; 
                }
            }             
            return trinfo; 
        }

        //[删除]学期计划
        public TransitInfo DelSemesterName(string strSemestername)         
        {
            // Removes every plan of the semester across all courses, grades, classes and
            // categories. The sy_semester row itself stays; SYSemesterDAO.DelSemesterName removes
            // that. SuccessRows gives the count, for example 12 when the semester had twelve
            // plans.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString())) 
            { 
                SqlCommand cmd = conn.CreateCommand();                 cmd.CommandType = CommandType.Text;                 cmd.CommandText = "DELETE sy_semester_plan where semestername=@semestername";                 cmd.Parameters.AddWithValue("@semestername", strSemestername);                 
                try                 
                {                     
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();                 
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs delSemestername", ex.Message);
                    trinfo.StrException = "删除数据异常。";                     
                    return trinfo; 
                }
            }             
            return trinfo; 
        }

        //[删除]学期计划
        public TransitInfo DelId(string strId)         
        {
            // Removes one plan by id. If no row has the id, SuccessRows is 0 and no error text is
            // set.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 
                cmd.CommandType = CommandType.Text;                 
                cmd.CommandText = "DELETE sy_semester_plan where id=@id";                 
                cmd.Parameters.AddWithValue("@id", strId);
                try                
                {                    
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }                     
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();                 
                }
                catch (Exception ex) 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs delSemestePlan_id", ex.Message);
                    trinfo.StrException = "按ID删除数据异常。";
                    return trinfo; 
                }
            }             
            return trinfo; 
        }

        //[删除]学期计划
        public TransitInfo Del(string strSemester, string strCourse, string strGrade,string strcategories) 
        {
            // Uses the same filter on sy_semester_plan as the four-argument Select, so it removes
            // exactly the rows that call lists. For example, if Select(strSemester, strCourse,
            // strGrade, strcategories) showed three classes, SuccessRows here is 3.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))             
            {                 
                SqlCommand cmd = conn.CreateCommand();                 
                cmd.CommandType = CommandType.Text;                 
                cmd.CommandText = "DELETE sy_semester_plan  where  semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                // The parameters are added in a different order from the WHERE clause; SqlClient
                // matches them by name.
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);

                try                 
                {                     
                    if (conn.State == ConnectionState.Closed) { conn.Open(); }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }                 
                catch (Exception ex)                 
                {                     
                    exlog.InsException("sy_semester_planDAO.cs delSemestePlan", ex.Message);                    
                    trinfo.StrException = "删除计划异常。";                     
                    return trinfo; 
                }
            }             
            // Both return paths hand back the same trinfo object; on success SuccessRows holds the
            // count and StrException is not assigned.
            return trinfo; 
        }
    }
}
