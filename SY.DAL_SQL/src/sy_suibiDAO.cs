/*
 * Reads and writes rows of the sy_suibi table in SQL Server, opening a new connection in each
 * method. Every method builds its connection from the "lsstring" configuration entry run through
 * configstringDAO.Decryplssting and executes one parameterized statement. It then returns a new
 * result object: transitinfo for the insert, update and delete methods, and datasetinfo wrapping a
 * filled DataSet for the queries. Errors raised while opening or executing are caught and passed
 * to exlog.insexception with a method label and the exception message. They are then reported
 * through strException instead of being rethrown. The methods share no state other than the result
 * fields, which each call replaces, so they can be called in any order.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SY.DAL_SQL
{
    public class sy_suibiDAO
    {
        /// <summary>
        /// Result of the latest insert, update or delete. Each of those methods assigns a new
        /// transitinfo here before doing anything else, so an object returned earlier keeps its own
        /// values after later calls.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Result of the latest query. Each select method assigns a new datasetinfo here first, so
        /// a DataSet returned earlier is not replaced by later queries.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives a method label and the exception message from every catch block in this class.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// Provides Decryplssting, which is applied to the "lsstring" connection string before each
        /// SqlConnection is built.
        /// </summary>
        private ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Adds one row. plandate is not taken from the caller but set to the current local date
        /// and time. On success the affected count goes to trinfo.rowscount, while update_contents
        /// and both delsuibi overloads write rowsnum, so callers must read the field that matches
        /// the method they called.
        /// </summary>
        public transitinfo ins_suibi(string strSemestername, string strcoursecode, string strGrade, string strClass, string strStaffid, string strStaffname, string strSytitle, string strContents, string strSourceid, string strState, string strcategories)//插入随笔of学科
        {
            trinfo = new transitinfo();
            // The configuration lookup and Decryplssting run outside the try, so a missing
            // "lsstring" entry or a failure there propagates to the caller instead of being
            // logged. The using block disposes the connection on every path, including the early
            // return from the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sy_suibi (semestername,coursecode,grade,classname,plandate,teacherid,teachername,sytitle,sycontents,sourceid,state,categories) VALUES (@semestername,@coursecode,@grade,@classname,@plandate,@teacherid,@teachername,@sytitle,@sycontents,@sourceid,@state,@categories)";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClass);
                // Includes the time of day. update_contents overwrites this column with a new
                // timestamp, so after any edit plandate holds the time of the last content change,
                // not the insert time.
                cmd.Parameters.AddWithValue("@plandate", DateTime.Now);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@teachername", strStaffname);
                cmd.Parameters.AddWithValue("@sytitle", strSytitle);
                cmd.Parameters.AddWithValue("@sycontents", strContents);
                cmd.Parameters.AddWithValue("@sourceid", strSourceid);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                try
                {
                    // A new SqlConnection starts Closed, so this always opens it here. Placing
                    // Open inside the try means a failed connection is logged and reported in
                    // strException just like a failed insert.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_suibiDAO.cs ins_suibi", ex.Message);
                    // When this branch runs, the row count was never assigned, so strException is
                    // the only value this method sets to mark a failure.
                    trinfo.strException = "插入随笔异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }

        /// <summary>
        /// Requires semester, course, teacher and category all to match. The column list leaves out
        /// teacherid and categories, so the returned rows do not carry the values that were used to
        /// select them.
        /// </summary>
        public datasetinfo select_Semester_Plan_teacher(string strSemester, string strCourse, string strTeacherid, string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND coursecode=@coursecode AND teacherid=@teacherid AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                // No Open call is needed for queries, because Fill opens a closed connection for
                // the command and closes it again afterwards.
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    // ds is set only after Fill succeeds. When no row matches, Fill still succeeds
                    // and the DataSet holds one table with columns and zero rows, so an empty
                    // result is not reported as an error.
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    // All four select_Semester_Plan_teacher variants log under this same label, so
                    // a log entry does not show which set of filters failed.
                    exlog.insexception("sy_suibiDAO.cs select_Semester_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// The broadest of the four variants: it returns every row for one semester and category,
        /// across all courses and teachers. select_Semester_Plan_teacherC adds a coursecode filter,
        /// select_Semester_Plan_teacherT adds teacherid, and the four-argument overload adds both.
        /// </summary>
        public datasetinfo select_Semester_Plan_teacher(string strSemester, string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_suibiDAO.cs select_Semester_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Uses the same columns and error handling as the other variants, filtered by semester,
        /// course and category across every teacher.
        /// </summary>
        public datasetinfo select_Semester_Plan_teacherC(string strSemester, string strCourse, string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND coursecode=@coursecode AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_suibiDAO.cs select_Semester_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Filtered by semester, teacher and category across every course, with the same columns as
        /// the other variants.
        /// </summary>
        public datasetinfo select_Semester_Plan_teacherT(string strSemester, string strTeacherid, string strcategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND teacherid=@teacherid AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_suibiDAO.cs select_Semester_Plan_teacher", ex.Message);
                    dsinfo.strException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Adds teacherid to the sourceid and category match. Because select * returns every
        /// column, teacherid and categories are present here, unlike in the
        /// select_Semester_Plan_teacher results. The query does not limit itself to one row, so the
        /// row count depends on the stored data.
        /// </summary>
        public datasetinfo select_sourceid(string strSourceid, string strStaffid, string strCategories)//按照源文档序号查询随笔表of学科，应为一条
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sy_suibi] where sourceid=@sourceid AND teacherid=@teacherid AND categories=@categories";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@sourceid", strSourceid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_suibiDAO.cs select_sourceid", ex.Message);
                    dsinfo.strException = "按源文档序号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Without the teacher filter, this returns the rows of every teacher that share the same
        /// sourceid and category.
        /// </summary>
        public datasetinfo select_sourceid(string strSourceid, string strCategories)//按照源文档序号查询随笔表of教师，可能多条
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sy_suibi] where sourceid=@sourceid AND categories=@categories";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@sourceid", strSourceid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_suibiDAO.cs select_sourceid", ex.Message);
                    dsinfo.strException = "按源文档序号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Matches on the same four columns as the four-argument delsuibi, with no teacher or
        /// category filter. Called with the same arguments, it therefore lists exactly the rows
        /// that delsuibi would remove at that moment.
        /// </summary>
        public datasetinfo selectPlan_list(string strSemester, string strCourse, string strGrade, string strClass)//按照学期，学科，班级查询随笔表
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sy_suibi] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_planDAO.cs selectPlan_list", ex.Message);
                    dsinfo.strException = "查询计划列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Changes only sycontents and resets plandate to now for the row with this id. Title,
        /// class, teacher and sourceid keep their inserted values. rowsnum receives the affected
        /// count, and a count of 0 when no row has the id is returned without an error message.
        /// </summary>
        public transitinfo update_contents(string strid, string strSycontents)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_suibi SET sycontents=@sycontents,plandate=@plandate where id=@id";
                cmd.Parameters.AddWithValue("@sycontents", strSycontents);
                cmd.Parameters.AddWithValue("@plandate", DateTime.Now);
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
                    exlog.insexception("sy_suibiDAO.cs update_contents", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Removes every row for one semester, course, grade and class in a single statement,
        /// across all teachers, categories and sourceids. rowsnum reports how many rows were
        /// deleted, and 0 is not treated as a failure.
        /// </summary>
        public transitinfo delsuibi(string strSemester, string strCourse, string strGrade, string strClass)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without FROM; this statement is equivalent to DELETE FROM
                // sy_suibi with the same WHERE clause.
                cmd.CommandText = "DELETE sy_suibi where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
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
                    exlog.insexception("sy_suibiDAO.cs delsuibi", ex.Message);
                    trinfo.strException = "删除随笔异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes a single row by the same id key that update_contents uses. Both delsuibi
        /// overloads log under the same label and message, so log entries do not tell them apart.
        /// </summary>
        public transitinfo delsuibi(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE sy_suibi where id=@id";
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
                    exlog.insexception("sy_suibiDAO.cs delsuibi", ex.Message);
                    trinfo.strException = "删除随笔异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
