/*
 * Reads and writes rows of the sy_suibi table through ADO.NET. Each public method opens its own
 * SqlConnection from the string returned by configstringDAO.DecryptLsString() and runs one
 * parameterized statement. Inserts, updates and deletes report the affected row count in a
 * TransitInfo, and queries return a DataSet wrapped in a DataSetInfo. On any exception a method
 * logs through exlog, puts a fixed message in StrException and returns instead of throwing, so
 * callers must check StrException. The only state kept between calls is the last result object
 * held in trinfo or dsinfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    public class SYSuibiDAO
    {
        /// <summary>
        /// Holds the result of the latest write call. Every write method assigns a new TransitInfo
        /// here before doing anything else, so an object already returned to a caller is not
        /// changed by a later call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Holds the result of the latest query. It is replaced by a new DataSetInfo at the start
        /// of each query method, just as trinfo is for writes.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Every catch block in this class logs a short tag and the exception message through this
        /// before it sets the caller-facing StrException.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Its DecryptLsString() result is the connection string for every SqlConnection built
        /// here. Each connection is disposed by its using block when the method returns.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Inserts one sy_suibi row from the given values. plandate is not taken from the caller;
        /// it is stamped with the current local time. On success SuccessRows holds what
        /// ExecuteNonQuery reports, normally 1. On failure SuccessRows is left as the new
        /// TransitInfo set it and StrException carries the message.
        /// </summary>
        public TransitInfo Ins(string strSemestername, string strcoursecode, string strGrade, string strClass,
            string strStaffid, string strStaffname, string strSytitle, string strContents, string strSourceid, string strState, string strcategories)
        {
            trinfo = new TransitInfo();

            using (var cnn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var sqlDel = cnn.CreateCommand();
                sqlDel.CommandType = CommandType.Text;
                // Values bind by name, so the order of the AddWithValue calls below does not need
                // to match the column order. Note the mapping: strClass fills classname and
                // strStaffid fills teacherid.
                sqlDel.CommandText =
                    "INSERT INTO sy_suibi (semestername,coursecode,grade,classname,plandate,teacherid,teachername,sytitle,sycontents,sourceid,state,categories) VALUES (@semestername,@coursecode,@grade,@classname,@plandate,@teacherid,@teachername,@sytitle,@sycontents,@sourceid,@state,@categories)";
                sqlDel.Parameters.AddWithValue("@semestername", strSemestername);
                sqlDel.Parameters.AddWithValue("@coursecode", strcoursecode);
                sqlDel.Parameters.AddWithValue("@grade", strGrade);
                sqlDel.Parameters.AddWithValue("@classname", strClass);
                // This is the local clock of the process running the code, not the database
                // server's time.
                sqlDel.Parameters.AddWithValue("@plandate", DateTime.Now);
                sqlDel.Parameters.AddWithValue("@teacherid", strStaffid);
                sqlDel.Parameters.AddWithValue("@teachername", strStaffname);
                sqlDel.Parameters.AddWithValue("@sytitle", strSytitle);
                sqlDel.Parameters.AddWithValue("@sycontents", strContents);
                sqlDel.Parameters.AddWithValue("@sourceid", strSourceid);
                sqlDel.Parameters.AddWithValue("@state", strState);
                sqlDel.Parameters.AddWithValue("@categories", strcategories);
                try
                {
                    // The connection was created a few lines above, so it is always closed here
                    // and Open always runs. Open sits inside the try so that a bad connection
                    // string or an unreachable server is logged and reported the same way as a
                    // failed INSERT.
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();

                    trinfo.SuccessRows = sqlDel.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs ins_suibi", e.Message);
                    trinfo.StrException = "插入随笔异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// Matches rows on all four keys exactly. The column list leaves out teacherid and
        /// categories, because both are fixed by the filter.
        /// </summary>
        public DataSetInfo SelectSemesterPlanTeacher(string strSemester, string strCourse, string strTeacherid, string strcategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND coursecode=@coursecode AND teacherid=@teacherid AND categories=@categories";
                // The parameters are added in a different order from the placeholders in the SQL.
                // SqlClient binds them by name, so this order does not matter.
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);

                // No explicit Open is needed, because Fill opens a closed connection itself and
                // closes it again afterwards. When nothing matches, Fill still adds an empty
                // table, Ds is set, and StrException is left untouched.
                var adp = new SqlDataAdapter();
                var ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    // When the query fails, Ds keeps whatever the new DataSetInfo holds by
                    // default. Callers tell failure from an empty result only through
                    // StrException.
                    exlog.InsException("sy_suibiDAO.cs select_Semester_Plan_teacher", e.Message);
                    dsinfo.StrException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Overload with only semester and category. It returns the rows of every teacher and every
        /// course, with the same column subset as the four-key version.
        /// </summary>
        public DataSetInfo SelectSemesterPlanTeacher(string strSemester, string strcategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);

                var adp = new SqlDataAdapter();
                var ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs select_Semester_Plan_teacher", e.Message);
                    dsinfo.StrException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Semester, course and category must match, and teacher is left free. This is the
        /// course-wide counterpart of SelectSemesterPlanTeacherT.
        /// </summary>
        public DataSetInfo SelectSemesterPlanTeacherC(string strSemester, string strCourse, string strcategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND coursecode=@coursecode AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);

                var adp = new SqlDataAdapter();
                var ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs select_Semester_Plan_teacher", e.Message);
                    dsinfo.StrException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Semester, teacher and category must match, and course is left free, so one teacher's
        /// rows across all courses come back.
        /// </summary>
        public DataSetInfo SelectSemesterPlanTeacherT(string strSemester, string strTeacherid, string strcategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select [id],[semestername],[coursecode],[grade],[classname],[sytitle],[plandate],[sycontents],[teachername],[sourceid],[state] from [sy_suibi] where semestername=@semestername AND teacherid=@teacherid AND categories=@categories";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@categories", strcategories);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);

                var adp = new SqlDataAdapter();
                var ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs select_Semester_Plan_teacher", e.Message);
                    dsinfo.StrException = "查询学科随笔异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Looks up rows by sourceid, limited to one teacher and one category. Unlike the plan
        /// queries it selects *, so teacherid and categories are in the result too. More than one
        /// row can match.
        /// </summary>
        public DataSetInfo SelectSourceId(string strSourceid, string strStaffid, string strCategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText = "select * from [sy_suibi] where sourceid=@sourceid AND teacherid=@teacherid AND categories=@categories";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@teacherid", strStaffid);
                cmd.Parameters.AddWithValue("@sourceid", strSourceid);

                var adp = new SqlDataAdapter();
                var ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs select_sourceid", e.Message);
                    dsinfo.StrException = "按源文档序号查询异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Same sourceid lookup without the teacher filter, so rows from every teacher that share
        /// the sourceid and category are returned.
        /// </summary>
        public DataSetInfo SelectSourceId(string strSourceid, string strCategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText = "select * from [sy_suibi] where sourceid=@sourceid AND categories=@categories";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@sourceid", strSourceid);

                var adp = new SqlDataAdapter();
                var ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs select_sourceid", e.Message);
                    dsinfo.StrException = "按源文档序号查询异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Filters on semester, course, grade and class, with no category or teacher filter, so
        /// rows of every category are listed. These are the same four keys that the four-argument
        /// Del removes by.
        /// </summary>
        public DataSetInfo SelectPlanList(string strSemester, string strCourse, string strGrade, string strClass)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select * from [sy_suibi] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@classname", strClass);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);

                var adp = new SqlDataAdapter();
                var ds = new DataSet();
                adp.SelectCommand = cmd;
                try
                {
                    adp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_planDAO.cs selectPlan_list", e.Message);
                    dsinfo.StrException = "查询计划列表异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Replaces sycontents on the row with the given id and moves plandate to the current time,
        /// so plandate reflects the last edit rather than the creation. strid is passed as a
        /// string, and SQL Server converts it to the id column's type. SuccessRows is 0 when no row
        /// has that id.
        /// </summary>
        public TransitInfo UpdateContents(string strid, string strSycontents)
        {
            trinfo = new TransitInfo();

            using (var cnn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var sqlDel = cnn.CreateCommand();
                sqlDel.CommandType = CommandType.Text;
                sqlDel.CommandText =
                    "UPDATE sy_suibi SET sycontents=@sycontents,plandate=@plandate where id=@id";
                sqlDel.Parameters.AddWithValue("@sycontents", strSycontents);
                sqlDel.Parameters.AddWithValue("@plandate", DateTime.Now);
                sqlDel.Parameters.AddWithValue("@id", strid);
                        
                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();

                    trinfo.SuccessRows = sqlDel.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs update_contents", e.Message);
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }       

        /// <summary>
        /// Deletes every row that matches the four keys, whatever its category or teacher.
        /// SuccessRows can therefore be greater than 1, and it is 0 when nothing matched.
        /// </summary>
        public TransitInfo Del(string strSemester, string strCourse, string strGrade, string strClass)
        {
            trinfo = new TransitInfo();

            using (var cnn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var sqlDel = cnn.CreateCommand();
                sqlDel.CommandType = CommandType.Text;
                sqlDel.CommandText =
                    "DELETE sy_suibi where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname";
                sqlDel.Parameters.AddWithValue("@semestername", strSemester);
                sqlDel.Parameters.AddWithValue("@classname", strClass);
                sqlDel.Parameters.AddWithValue("@grade", strGrade);
                sqlDel.Parameters.AddWithValue("@coursecode", strCourse);

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();

                    trinfo.SuccessRows = sqlDel.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs delsuibi", e.Message);
                    trinfo.StrException = "删除随笔异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// Deletes by id only. As with UpdateContents, an unknown id gives SuccessRows 0 and no
        /// error.
        /// </summary>
        public TransitInfo Del(string strId)
        {
            trinfo = new TransitInfo();

            using (var cnn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var sqlDel = cnn.CreateCommand();
                sqlDel.CommandType = CommandType.Text;
                sqlDel.CommandText =
                    "DELETE sy_suibi where id=@id";
                sqlDel.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();

                    trinfo.SuccessRows = sqlDel.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_suibiDAO.cs delsuibi", e.Message);
                    trinfo.StrException = "删除随笔异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }      

    }
}
