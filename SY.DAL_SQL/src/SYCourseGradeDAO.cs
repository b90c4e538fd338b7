/*
 * Stores, changes and reads rows of the sy_coursegrade table, filtering them by semester and by
 * course, manager or grade, and for most reads adding each row's coursename from sy_course. Each
 * public method creates its own SqlConnection from the decrypted connection string, runs one
 * parameterized command and disposes the connection. Failures never reach the caller: the
 * exception message goes to LSExceptionDAO and a readable message goes into the returned result
 * object. The trinfo and dsinfo fields are given a fresh object at the start of each call, so
 * sequential calls on one instance don't alter a result that was already returned.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SY.DAL_SQL
{
    public class SYCourseGradeDAO
    {
        /// <summary>
        /// Used only in Selectconn, where its Cu() result is passed to Convert.ToInt32 as the
        /// format argument.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Result holder for Ins, Del, Selectconn and UpdateManager; each of them reassigns it
        /// before use and returns it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result holder for the DataSet-returning queries; each query reassigns it on entry.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Every catch block passes it a method tag and the exception message, so failures are
        /// recorded rather than rethrown.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// DecryptLsString is called once per method to build a new connection, so connections are
        /// never shared between calls.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Adds one row from the five values, and SuccessRows receives the affected-row count,
        /// normally 1. No existing-row check happens here; Selectconn reports whether the same
        /// semestername and coursecode pair is already stored.
        /// </summary>
        public TransitInfo Ins( string strSsemestername,string strCoursecode, string strGrade,string strCategories,string strCategories0)
        {
            trinfo = new TransitInfo();
            // Disposing the connection at the end of the using block closes it on every exit,
            // including the early return from the catch block.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "INSERT INTO sy_coursegrade (semestername,coursecode,grade,categories,categories0) VALUES (@semestername,@coursecode,@grade,@categories,@categories0)";
                comm.Parameters.AddWithValue("@semestername", strSsemestername);
                comm.Parameters.AddWithValue("@coursecode", strCoursecode);              
                comm.Parameters.AddWithValue("@grade", strGrade);
                comm.Parameters.AddWithValue("@categories", strCategories);
                comm.Parameters.AddWithValue("@categories0", strCategories0);
                try
                {
                    // A newly built connection is always Closed, so Open runs on every call; the
                    // check only matters if the connection came from elsewhere.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On this path SuccessRows is never assigned and StrException carries the
                    // message, so callers should test StrException rather than rely on the row
                    // count.
                    exlog.InsException("sy_coursegradeDAO.cs insSemester", ex.Message);
                    trinfo.StrException = "插入学科年级异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Removes the row whose id matches; an id with no row gives SuccessRows 0 and no message.
        /// The T-SQL form without FROM is accepted by SQL Server.
        /// </summary>
        public TransitInfo Del(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "DELETE sy_coursegrade where id=@id";
                comm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs delCoursegrade", ex.Message);
                    trinfo.StrException = "删除学科异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 查学科
        /// </summary>
        public DataSetInfo Select(string strSemestername,string strCategories0)
        {
            // Returns every row for the given categories0 and semestername. The LEFT JOIN keeps
            // rows whose coursecode has no match in sy_course, with coursename as null.
            // SqlDataAdapter.Fill opens and closes the connection itself, which is why there is no
            // explicit Open call here; the rows land in ds.Tables[0].
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_coursegrade.* ,sy_course.coursename from [sy_coursegrade] LEFT join sy_course ON sy_coursegrade.coursecode=sy_course.coursecode where sy_coursegrade.categories0 =@categories0 AND sy_coursegrade.semestername=@semestername";
                comm.Parameters.AddWithValue("@categories0", strCategories0);
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs selectCourse", ex.Message);
                    dsinfo.StrException = "查询学科异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查学科
        /// </summary>
        public DataSetInfo SelectCourseGrade(string strSemestername, string strCoursecode)
        {
            // Same join as Select, but it narrows to one coursecode within a semester, so normally
            // it returns the rows for that course across grades.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_coursegrade.*,sy_course.coursename from [sy_coursegrade] left join sy_course on sy_coursegrade.coursecode=sy_course.coursecode where sy_coursegrade.coursecode=@coursecode AND sy_coursegrade.semestername=@semestername";
                comm.Parameters.AddWithValue("@coursecode", strCoursecode);
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs selectCoursegrade", ex.Message);
                    dsinfo.StrException = "查询学科异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查学科
        /// </summary>
        public DataSetInfo SelectStaffId(string strSemestername, string strStaffid,string strCategories0)
        {
            // Returns the rows managed by one staff id (the managerid column) for a semester and
            // categories0. Parameters are matched by name, so the order of the AddWithValue calls
            // need not follow their order in the SQL.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_coursegrade.*,sy_course.coursename from [sy_coursegrade] left join sy_course on sy_coursegrade.coursecode=sy_course.coursecode where sy_coursegrade.managerid=@managerid AND sy_coursegrade.categories0 =@categories0 AND  sy_coursegrade.semestername=@semestername ";
                comm.Parameters.AddWithValue("@managerid", strStaffid);
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                comm.Parameters.AddWithValue("@categories0", strCategories0);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs select_staffid", ex.Message);
                    dsinfo.StrException = "查询学科异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查学科数量
        /// </summary>
        public Int32 Rows(string strSemestername, string strStaffid, string strCategories0)
        {
            // Counts the rows that SelectStaffId would return, using the same three filters but no
            // join. A failed query returns 0, the same value as "no rows".
            Int32 rows =0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select COUNT(*) from [sy_coursegrade] where sy_coursegrade.managerid=@managerid AND sy_coursegrade.categories0 =@categories0 AND  sy_coursegrade.semestername=@semestername ";
                comm.Parameters.AddWithValue("@managerid", strStaffid);
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                comm.Parameters.AddWithValue("@categories0", strCategories0);
               
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // COUNT(*) always produces one value, 0 when nothing matches, so for a
                    // successful query the null check always passes.
                    object id = comm.ExecuteScalar();
                    if (id != null)
                    {
                        rows = Convert.ToInt16(id);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs Rows", ex.Message);
                    return rows;
                }
            }
            return rows;
        }

        /// <summary>
        /// 查非实验学科
        /// </summary>
        public DataSetInfo SelectNoShiyanStaffId(string strSemestername, string strStaffid, string strCategories0)
        {
            // Like SelectStaffId, but it also drops rows whose categories is '实验'. Because != is
            // never true against NULL in SQL, rows with a null categories are dropped too.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select sy_coursegrade.*,sy_course.coursename from [sy_coursegrade] left join sy_course on sy_coursegrade.coursecode= sy_course.coursecode  where sy_coursegrade.managerid=@managerid AND  sy_coursegrade.categories0 =@categories0 AND sy_coursegrade.categories !='实验'  AND   sy_coursegrade.semestername=@semestername";
                comm.Parameters.AddWithValue("@managerid", strStaffid);
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                comm.Parameters.AddWithValue("@categories0", strCategories0);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs select_noshiyan_staffid", ex.Message);
                    dsinfo.StrException = "查询非实验学科异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查学科
        /// </summary>
        public DataSetInfo SelectGrade(string strSemestername, string strGrade)
        {
            // Matches grade as a substring: strGrade "3" becomes the pattern "%3%", which also
            // matches "13" or "3班". An empty strGrade gives "%%" and matches every non-null grade,
            // and % or _ typed into strGrade act as wildcards. Rows with categories '社团' or null
            // are excluded. There is no join, so the result has no coursename column.
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select * from [sy_coursegrade] where grade like @grade AND  categories != '社团' AND semestername=@semestername";
                comm.Parameters.AddWithValue("@grade", "%" + strGrade + "%");
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = comm;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs select_Grade", ex.Message);
                    dsinfo.StrException = "查询学科异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询是否存在
        /// </summary>
        public TransitInfo Selectconn(string strSemestername, string strCoursecode)
        {
            // Existence check for a semestername and coursecode pair. A count above 0 sets
            // StrException to "已经存在。", while a count of 0 leaves it unassigned. Callers therefore
            // see a message both when the pair exists and when the query fails, and only an absent
            // message means the pair is free.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select count(*) from sy_coursegrade where coursecode=@coursecode AND semestername=@semestername ";
                comm.Parameters.AddWithValue("@semestername", strSemestername);
                comm.Parameters.AddWithValue("@coursecode", strCoursecode);
                comm.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar returns the COUNT as an int; for example, two matching rows
                    // give 2, which is greater than 0 and so is reported as existing.
                    if (Convert.ToInt32(comm.ExecuteScalar(), mg.Cu()) > 0)
                    {
                        trinfo.StrException = "已经存在。";
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs selectconn", ex.Message);
                    trinfo.StrException = "查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public TransitInfo UpdateManager(string strid,string strManagerid,string strManagername,string strLabname,string strGrade)
        {
            // Reassigns manager, lab and grade on the row with the given id; semestername,
            // coursecode and both category columns are left untouched. An unknown id gives
            // SuccessRows 0 without setting StrException.
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandType = CommandType.Text;
                comm.CommandText = "UPDATE sy_coursegrade SET managerid=@managerid,managername=@managername,labname=@labname,grade=@grade where id=@id";
                comm.Parameters.AddWithValue("@managerid", strManagerid);
                comm.Parameters.AddWithValue("@managername", strManagername);
                comm.Parameters.AddWithValue("@labname", strLabname);
                comm.Parameters.AddWithValue("@grade", strGrade);
                comm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = comm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_coursegradeDAO.cs updatemanager", ex.Message);
                    trinfo.StrException = "修改管理人异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
