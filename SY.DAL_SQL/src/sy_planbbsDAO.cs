/*
 * Reads and writes rows of the sy_planbbs table in SQL Server for plan records keyed by semester,
 * course code, grade and, for some rows, class, opening one short-lived connection per call. Every
 * method builds its connection string by reading the "lsstring" configuration entry, passes it
 * through configstringDAO.Decryplssting, and then runs one parameterised command. Insert, delete,
 * update and count methods return a transitinfo whose number comes from ExecuteNonQuery or a
 * COUNT(*) scalar. Query methods return a datasetinfo that wraps a filled DataSet. A database
 * error is never thrown to the caller: its message goes to exlog.insexception with a location tag,
 * and a fixed text is placed in strException, so callers must check that field before trusting the
 * count or the DataSet.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SY.DAL_SQL
{
    /// <summary>
    /// Holds no connection between calls; the only shared state is the fields below. Each method
    /// replaces trinfo or dsinfo as its first step, so the object it returns is the one it just
    /// created, even though a later call on the same instance reassigns the field.
    /// </summary>
    public class sy_planbbsDAO
    {
        /// <summary>
        /// Used only to supply the second argument of Convert.ToInt32 in the two selectconn
        /// overloads.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Result holder for the insert, delete, update and count methods, each of which assigns a
        /// new instance before doing anything else.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result holder for the query methods, likewise replaced at the start of each query.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Receives a location tag and the exception message whenever a command or a fill fails.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Turns the stored "lsstring" value into the string actually given to SqlConnection; every
        /// method calls it afresh rather than caching the result.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();


        /// <summary>
        /// Inserts one plan row whose state is fixed to 编辑, storing the staff id and name in
        /// mainteacherid and mainteachername. It leaves classname, teacherid, teachername and the
        /// sy content columns out of the insert entirely. The affected-row count goes to rowscount,
        /// not rowsnum.
        /// </summary>
        public GARTATRO.Model.transitinfo insPlanbbs(int nPaixu, string strSemestername, string strcoursecode, string strGrade, string strStaffid, string strStaffname, string strPlanname)
        {
            // A fresh holder per call stops an earlier call's strException or count from showing
            // up in this result.
            trinfo = new transitinfo();
            // The configuration lookup and the decryption run before the try, here and in every
            // method below, so a missing "lsstring" entry or a decryption failure propagates to
            // the caller instead of being logged and reported in strException.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "INSERT INTO sy_planbbs (paixu,semestername,coursecode,grade,mainteacherid,mainteachername,planname,state) VALUES (@paixu,@semestername,@coursecode,@grade,@mainteacherid,@mainteachername,@planname,@state)";
                cmm.Parameters.AddWithValue("@paixu", nPaixu);
                cmm.Parameters.AddWithValue("@semestername", strSemestername);
                cmm.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmm.Parameters.AddWithValue("@grade", strGrade);
                cmm.Parameters.AddWithValue("@mainteacherid", strStaffid);
                cmm.Parameters.AddWithValue("@mainteachername", strStaffname);
                cmm.Parameters.AddWithValue("@planname", strPlanname);
                // The state is not taken from the caller: every row created here starts with this
                // literal, which the state-filtered queries below compare against and the
                // updatestate methods can overwrite.
                cmm.Parameters.AddWithValue("@state", "编辑");
                try
                {
                    // A newly constructed connection is always Closed at this point, so Open
                    // always runs. The using block closes it again on every exit path, including
                    // the early return in the catch.
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    // ExecuteNonQuery returns the number of affected rows, and this method stores
                    // it in rowscount.
                    trinfo.rowscount = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, not the stack trace; the tag names this file and
                    // method so the entry can be matched to its source.
                    exlog.insexception("sy_planbbsDAO.cs insPlanbbs", ex.Message);
                    // Callers see this fixed text rather than the driver message, and rowscount
                    // keeps whatever a fresh transitinfo holds because the assignment above never
                    // completed.
                    trinfo.strException = "插入集体备课计划异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// Inserts a complete plan row for one class with a caller-chosen state, contents,
        /// preparation text and attachment. Unlike insPlanbbs it writes teacherid and teachername
        /// instead of the main-teacher columns, and teacherid is the column that
        /// select_Plan_teacher filters on. Parameters are matched to the twelve listed columns by
        /// name, not by position.
        /// </summary>
        public GARTATRO.Model.transitinfo insPlan(int nPaixu, string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strPlanname, string strState, string strContents, string strZhunbei, string strAttachment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "INSERT INTO sy_planbbs (paixu,semestername,coursecode,grade,classname,teacherid,teachername,planname,state,sycontents,syzhunbei,syattachment) VALUES (@paixu,@semestername,@coursecode,@grade,@classname,@teacherid,@teachername,@planname,@state,@sycontents,@syzhunbei,@syattachment)";
                cmm.Parameters.AddWithValue("@paixu", nPaixu);
                cmm.Parameters.AddWithValue("@semestername", strSemestername);
                cmm.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmm.Parameters.AddWithValue("@grade", strGrade);
                cmm.Parameters.AddWithValue("@classname", strClass);
                cmm.Parameters.AddWithValue("@teacherid", strStaffid);
                cmm.Parameters.AddWithValue("@teachername", strStaffname);
                cmm.Parameters.AddWithValue("@planname", strPlanname);
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.Parameters.AddWithValue("@sycontents", strContents);
                cmm.Parameters.AddWithValue("@syzhunbei", strZhunbei);
                // AddWithValue does not turn a null argument into DBNull, so ADO.NET treats that
                // parameter as not supplied and the insert fails into the catch. A column meant to
                // stay empty therefore needs an empty string or DBNull.Value.
                cmm.Parameters.AddWithValue("@syattachment", strAttachment);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    // Stored in rowscount, as in insPlanbbs.
                    trinfo.rowscount = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs insPlan", ex.Message);
                    trinfo.strException = "插入计划异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// Deletes the row whose id equals strId and reports the number of rows removed in rowsnum.
        /// An id that matches nothing is not an error and simply gives 0.
        /// </summary>
        public GARTATRO.Model.transitinfo delPlan(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                // DELETE without FROM is valid T-SQL and removes from sy_planbbs.
                cmm.CommandText = "DELETE sy_planbbs where id=@id";
                cmm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();
                    // Deletes and updates report through rowsnum, while inserts and counts use
                    // rowscount, so callers must read the field that matches the method they
                    // called.
                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs delPlan", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Removes every plan row of one semester in a single statement, whatever its course,
        /// grade, class or state, and reports the number removed in rowsnum. For example, a
        /// semester holding 40 rows across three courses yields rowsnum 40.
        /// </summary>
        public GARTATRO.Model.transitinfo delSemestername(string strSemestername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "DELETE sy_planbbs where semestername=@semestername";
                // This is an exact equality match, so a differently spelled semester name deletes
                // nothing rather than everything.
                cmm.Parameters.AddWithValue("@semestername", strSemestername);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs delSemestername", ex.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns every column of every plan row for one semester, in no specified order and
        /// without the course-name join that selectPlanbbs adds.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectsemester_all(string strSemester)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                sda.CommandText = "select * from [sy_planbbs] where semestername=@semestername";
                sda.Parameters.AddWithValue("@semestername", strSemester);
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, which is why the query methods never call Open.
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    // Fill places the result in the first table of the new DataSet. An empty
                    // result still yields a table with no rows, not a null ds.
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectsemester_all", ex.Message);
                    // On failure dsinfo.ds is never assigned, so callers must test strException
                    // before reading ds.
                    dsinfo.strException = "查询授课记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

         /// <summary>
         /// Returns the plan rows for one semester, course and grade, with the course name from
         /// sy_course appended as an extra column. Because the join is a left join, a plan whose
         /// coursecode has no sy_course row still comes back, with a null coursename. If sy_course
         /// held two rows with the same code, each matching plan row would appear twice.
         /// </summary>
         public GARTATRO.Model.datasetinfo selectPlanbbs(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                // Course and grade are already fixed by the filter, so the ORDER BY in effect
                // sorts by paixu alone. For example, rows with paixu 3, 1 and 2 come back as 1, 2,
                // 3, and rows that share a paixu have no defined order between them.
                sda.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername AND sy_planbbs.coursecode=@coursecode AND sy_planbbs.grade=@grade ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                sda.Parameters.AddWithValue("@semestername", strSemester);
                sda.Parameters.AddWithValue("@coursecode", strCourse);
                sda.Parameters.AddWithValue("@grade", strGrade);
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectPlanbbs", ex.Message);
                    dsinfo.strException = "查询集体备课计划异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


          /// <summary>
          /// Semester-only overload of the same joined query. It returns plans for all courses and
          /// grades, sorted by coursecode, then grade, then paixu, so the rows of one course and
          /// grade are contiguous.
          /// </summary>
          public GARTATRO.Model.datasetinfo selectPlanbbs(string strSemester)
          {
              dsinfo = new datasetinfo();
              using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
              {
                  SqlCommand sda = conn.CreateCommand();
                  sda.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                  sda.Parameters.AddWithValue("@semestername", strSemester);
                  System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                  System.Data.DataSet ds = new System.Data.DataSet();
                  ada.SelectCommand = sda;
                  try
                  {
                      ada.Fill(ds);
                      dsinfo.ds = ds;
                  }
                  catch (Exception ex)
                  {
                      // Logged under the same selectPlanbbs tag as the three-argument overload,
                      // and selectPlanbbsC and selectPlanbbsG reuse that tag too, so a log entry
                      // alone does not show which of the four queries failed.
                      exlog.insexception("sy_planbbsDAO.cs selectPlanbbs", ex.Message);
                      dsinfo.strException = "查询集体备课计划异常。";
                      return dsinfo;
                  }
              }
              return dsinfo;
          }

          /// <summary>
          /// Variant of the joined query that filters by semester and course only, returning every
          /// grade of that course ordered by grade and then paixu.
          /// </summary>
          public GARTATRO.Model.datasetinfo selectPlanbbsC(string strSemester,string strCourse)
          {
              dsinfo = new datasetinfo();
              using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
              {
                  SqlCommand sda = conn.CreateCommand();
                  sda.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername AND sy_planbbs.coursecode=@coursecode ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                  sda.Parameters.AddWithValue("@semestername", strSemester);
                  sda.Parameters.AddWithValue("@coursecode", strCourse);
                  System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                  System.Data.DataSet ds = new System.Data.DataSet();
                  ada.SelectCommand = sda;
                  try
                  {
                      ada.Fill(ds);
                      dsinfo.ds = ds;
                  }
                  catch (Exception ex)
                  {
                      exlog.insexception("sy_planbbsDAO.cs selectPlanbbs", ex.Message);
                      dsinfo.strException = "查询集体备课计划异常。";
                      return dsinfo;
                  }
              }
              return dsinfo;
          }

          /// <summary>
          /// Variant of the joined query that filters by semester and grade only, returning every
          /// course for that grade ordered by course code and then paixu.
          /// </summary>
          public GARTATRO.Model.datasetinfo selectPlanbbsG(string strSemester, string strGrade)
          {
              dsinfo = new datasetinfo();
              using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
              {
                  SqlCommand sda = conn.CreateCommand();
                  sda.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.semestername=@semestername AND sy_planbbs.grade=@grade ORDER BY sy_planbbs.coursecode,sy_planbbs.grade,sy_planbbs.paixu";
                  sda.Parameters.AddWithValue("@semestername", strSemester);
                  sda.Parameters.AddWithValue("@grade", strGrade);
                  System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                  System.Data.DataSet ds = new System.Data.DataSet();
                  ada.SelectCommand = sda;
                  try
                  {
                      ada.Fill(ds);
                      dsinfo.ds = ds;
                  }
                  catch (Exception ex)
                  {
                      exlog.insexception("sy_planbbsDAO.cs selectPlanbbs", ex.Message);
                      dsinfo.strException = "查询集体备课计划异常。";
                      return dsinfo;
                  }
              }
              return dsinfo;
          }
        

        /// <summary>
        /// Returns plain rows for one semester, course and grade, without the course-name join,
        /// ordered by paixu alone.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectPlan_list(string strSemester, string strCourse, string strGrade)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                sda.CommandText = "select * from [sy_planbbs] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade ORDER BY paixu";
                // The parameters are added in a different order from their placeholders in the
                // SQL; this has no effect because SqlClient binds them by name.
                sda.Parameters.AddWithValue("@semestername", strSemester);
                sda.Parameters.AddWithValue("@grade", strGrade);
                sda.Parameters.AddWithValue("@coursecode", strCourse);
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectPlan_list", ex.Message);
                    dsinfo.strException = "查询集体备课列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;

        }
        
        

        /// <summary>
        /// Fetches the plan row with this id together with its course name. It differs from the
        /// selectPlanbbs overloads only by the lower-case p, so callers pick it by spelling, not by
        /// argument types. An unknown id gives a table with no rows, not an error.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectplanbbs(string strId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                sda.CommandText = "select sy_planbbs.*,sy_course.coursename from [sy_planbbs] left join sy_course on sy_planbbs.coursecode= sy_course.coursecode where sy_planbbs.id=@id";
                sda.Parameters.AddWithValue("@id", strId);
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectplanbbs", ex.Message);
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns every plan row carrying this course code across all semesters, grades and
        /// classes, in no specified order.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectPlan_course(string strCourse)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                sda.CommandText = "select * from [sy_planbbs] where coursecode=@coursecode";
                sda.Parameters.AddWithValue("@coursecode", strCourse);
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectPlan_course", ex.Message);
                    dsinfo.strException = "查询计划异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Sets state and att on the row with this id and leaves every other column, including
        /// classdate and classid, unchanged. rowsnum is 0 when no row has that id.
        /// </summary>
        public GARTATRO.Model.transitinfo updatestate(string strid, string strState,string strAtt)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "UPDATE sy_planbbs SET state=@state,att=@att where id=@id";
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.Parameters.AddWithValue("@att", strAtt);
                cmm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs updatestate", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Does the same as updatestate(id, state, att) but also records classdate and classid.
        /// Because it is one UPDATE statement, the state change and the class details are written
        /// together or not at all.
        /// </summary>
        public GARTATRO.Model.transitinfo updatestate_classid(string strid, string strState,string strDate,string strClassid, string strAtt)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "UPDATE sy_planbbs SET state=@state,classdate=@classdate,classid=@classid,att=@att where id=@id";
                cmm.Parameters.AddWithValue("@state", strState);
                // The date is sent as a string parameter, so its text must be something the
                // classdate column accepts.
                cmm.Parameters.AddWithValue("@classdate", strDate);
                cmm.Parameters.AddWithValue("@classid", strClassid);
                cmm.Parameters.AddWithValue("@att", strAtt);
                cmm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logged under the updatestate tag, which several methods share.
                    exlog.insexception("sy_planbbsDAO.cs updatestate", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// This overload does not touch state despite its name: it sets paixu and planname.
        /// Changing paixu moves the row within every query above that orders by paixu.
        /// </summary>
        public GARTATRO.Model.transitinfo updatestate(string strid, int nPaixu, string strPlanname)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "UPDATE sy_planbbs SET paixu=@paixu,planname=@planname where id=@id";
                cmm.Parameters.AddWithValue("@paixu", nPaixu);
                cmm.Parameters.AddWithValue("@planname", strPlanname);
                cmm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs updatestate", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Replaces only sycontents and syattachment. It leaves syzhunbei and state untouched,
        /// unlike the five-argument updatestate.
        /// </summary>
        public GARTATRO.Model.transitinfo updatestate_zy(string strid, string strSycontents,  string strSyattachment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "UPDATE sy_planbbs SET sycontents=@sycontents,syattachment=@syattachment where id=@id";
                cmm.Parameters.AddWithValue("@sycontents", strSycontents);
                cmm.Parameters.AddWithValue("@syattachment", strSyattachment);
                
                cmm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs updatestate_zy", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Writes the contents, preparation, attachment and state columns together and stamps
        /// planstar with the current time. The five-argument updatestate writes the same four
        /// columns but leaves planstar alone, so the choice between the two decides whether the
        /// timestamp moves.
        /// </summary>
        public GARTATRO.Model.transitinfo updatesData(string strid, string strSycontents, string strSyzhunbei, string strSyattachment, string strState)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "UPDATE sy_planbbs SET sycontents=@sycontents,syzhunbei=@syzhunbei,syattachment=@syattachment,state=@state , planstar=@planstar where id=@id";
                cmm.Parameters.AddWithValue("@sycontents", strSycontents);
                cmm.Parameters.AddWithValue("@syzhunbei", strSyzhunbei);
                cmm.Parameters.AddWithValue("@syattachment", strSyattachment);
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.Parameters.AddWithValue("@id", strid);
                // DateTime.Now is the local clock of the machine running this code at the moment
                // of the call, not the database server's time.
                cmm.Parameters.AddWithValue("@planstar", DateTime.Now);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs updatesData", ex.Message);
                    trinfo.strException = "修改数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Same four-column write as updatesData, without touching planstar.
        /// </summary>
        public GARTATRO.Model.transitinfo updatestate(string strid, string strSycontents, string strSyzhunbei, string strSyattachment, string strState)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "UPDATE sy_planbbs SET sycontents=@sycontents,syzhunbei=@syzhunbei,syattachment=@syattachment,state=@state where id=@id";
                cmm.Parameters.AddWithValue("@sycontents", strSycontents);
                cmm.Parameters.AddWithValue("@syzhunbei", strSyzhunbei);
                cmm.Parameters.AddWithValue("@syattachment", strSyattachment);
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs updatestate", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Counts the plan rows that match a semester, course, grade and class, returning only the
        /// number in rowscount. Because insPlanbbs leaves classname out of its insert, only rows
        /// whose classname equals strClass are counted.
        /// </summary>
        public GARTATRO.Model.transitinfo selectconn(string strSemester,string strCourse,string strGrade,string strClass)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "select count(*) from sy_planbbs where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname";
                cmm.Parameters.AddWithValue("@semestername", strSemester);
                cmm.Parameters.AddWithValue("@coursecode", strCourse);
                cmm.Parameters.AddWithValue("@grade", strGrade);
                cmm.Parameters.AddWithValue("@classname", strClass);
                // CommandType is set after the parameters here; the order does not matter as long
                // as it is set before the command executes.
                cmm.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    // COUNT(*) always returns exactly one row, so ExecuteScalar yields an int and
                    // never null here. mg.cu() is passed as the second argument of the conversion.
                    // For example, three matching rows give rowscount 3 and none give 0.
                    trinfo.rowscount = Convert.ToInt32(cmm.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }

        /// <summary>
        /// The same count narrowed to one state value, for example how many of a class's rows still
        /// carry 编辑. Subtracting it from the four-argument result gives the number of that class's
        /// rows in other states.
        /// </summary>
        public GARTATRO.Model.transitinfo selectconn(string strSemester, string strCourse, string strGrade, string strClass,string strState)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandText = "select count(*) from sy_planbbs where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname AND state=@state";
                cmm.Parameters.AddWithValue("@semestername", strSemester);
                cmm.Parameters.AddWithValue("@coursecode", strCourse);
                cmm.Parameters.AddWithValue("@grade", strGrade);
                cmm.Parameters.AddWithValue("@classname", strClass);
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowscount = Convert.ToInt32(cmm.ExecuteScalar(), mg.cu());
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectconn", ex.Message);
                    trinfo.strException = "查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Lists one teacher's rows in a given state for a semester, optionally narrowed to a
        /// course, sorted by course, grade, class and paixu. It matches on teacherid, the column
        /// that insPlan writes, not on mainteacherid.
        /// </summary>
        public GARTATRO.Model.datasetinfo select_Plan_teacher(string strSemester, string strCourse, string strTeacherid,string strState)
        {
            // The course condition is added only when strCourse is neither null nor empty. In that
            // case the WHERE clause reads semestername, coursecode, teacherid, state; otherwise it
            // reads semestername, teacherid, state with no course test.
            string strCourseFilter = "";
            if (!string.IsNullOrEmpty(strCourse))
            {
                // The leading space keeps the appended text apart from the @semestername token.
                // The fragment is a fixed literal, and the course value itself only travels as a
                // parameter.
                strCourseFilter = " AND coursecode=@coursecode";
            }
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                sda.CommandText = "select * from [sy_planbbs] where semestername=@semestername" + strCourseFilter + " AND teacherid=@teacherid AND state=@state ORDER BY coursecode,grade,classname, paixu";
                sda.Parameters.AddWithValue("@semestername", strSemester);
                // @coursecode is added under the same condition as the text fragment, so the
                // parameter list always matches the placeholders.
                if (strCourseFilter != "")
                    sda.Parameters.AddWithValue("@coursecode", strCourse);
                sda.Parameters.AddWithValue("@teacherid", strTeacherid);
                sda.Parameters.AddWithValue("@state", strState);
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs select_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询教案异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// The same listing across all courses, giving the same rows as calling the four-argument
        /// overload with an empty course.
        /// </summary>
        public GARTATRO.Model.datasetinfo select_Plan_teacher(string strSemester,  string strTeacherid, string strState)
        {
      
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                sda.CommandText = "select * from [sy_planbbs] where semestername=@semestername AND teacherid=@teacherid AND state=@state ORDER BY coursecode,grade,classname, paixu";
                sda.Parameters.AddWithValue("@semestername", strSemester);
                sda.Parameters.AddWithValue("@teacherid", strTeacherid);
                sda.Parameters.AddWithValue("@state", strState);
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs select_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询教案异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// Replaces only syattachment on the row with this id, leaving contents and state alone.
        /// </summary>
        public GARTATRO.Model.transitinfo updatestate_syatt(string strid,string strSyattachment)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = conn.CreateCommand();
                cmm.CommandType = System.Data.CommandType.Text;
                cmm.CommandText = "UPDATE sy_planbbs SET syattachment=@syattachment where id=@id";
                cmm.Parameters.AddWithValue("@syattachment", strSyattachment);
                cmm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                        conn.Open();

                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs updatestate_syatt", ex.Message);
                    trinfo.strException = "修改附件异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns just the syattachment column for the row with this id, so the attachment value
        /// can be read without loading the whole row. An unknown id gives an empty table.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectSyatt(string strId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sda = conn.CreateCommand();
                sda.CommandText = "select syattachment from [sy_planbbs] where id=@id";
                sda.Parameters.AddWithValue("@id", strId);
                System.Data.SqlClient.SqlDataAdapter ada = new System.Data.SqlClient.SqlDataAdapter();
                System.Data.DataSet ds = new System.Data.DataSet();
                ada.SelectCommand = sda;
                try
                {
                    ada.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planbbsDAO.cs selectSyatt", ex.Message);
                    dsinfo.strException = "查询附件异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
