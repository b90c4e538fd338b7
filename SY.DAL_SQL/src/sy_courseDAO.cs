/*
 * Keeps the course list in sy_course. It can insert a course with name, code and two category
 * values, rename by id, delete by id, read by categories0 or by code into a DataSet, and count
 * rows to check for an existing code or a name held by another row. Each method builds its own
 * connection from "lsstring" through configstringDAO.Decryplssting, and every exception is logged
 * through exlog.insexception and reported as a fixed strException text rather than thrown. The
 * count checks only set a message: inscourse and updatecourse write whatever they are given, so
 * keeping codes and names unique depends on calling selectconn or selectconn_course first.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace SY.DAL_SQL
{
    public class sy_courseDAO
    {
        /// <summary>
        /// Used only as the second argument of Convert.ToInt32 in the two count methods.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Replaced with a new object at the start of each write and count method, so a result
        /// already returned is not changed by later calls.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Replaced with a new object at the start of each read method.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        ///   增加学科
        /// </summary>
        public transitinfo inscourse(string strCoursename,string strCoursecode,string strCategories, string strCategories0)
        {
            // A new object keeps the previous call's results out of this one.
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // categories and categories0 are stored as separate columns; selectCourse filters
                // only on categories0.
                cmd.CommandText = "INSERT INTO sy_course (coursename,coursecode,categories,categories0) VALUES (@coursename,@coursecode,@categories,@categories0)";
                cmd.Parameters.AddWithValue("@coursename", strCoursename);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@categories0", strCategories0);
               


                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    // The inserted row count goes to rowscount; delCourse and updatecourse report
                    // in rowsnum instead.
                    trinfo.rowscount = cmd.ExecuteNonQuery();


                }
                catch (Exception e)
                {
                    exlog.insexception("sy_courseDAO.cs inscourse", e.Message);
                    trinfo.strException = "插入学科异常。";
                    return trinfo;
                }

            }
            return trinfo;

        }//inscourse

        /// <summary>
        ///   删除学科
        /// </summary>
        public transitinfo delCourse(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // An id with no matching row deletes nothing and returns rowsnum 0 with no
                // strException, the same as a success.
                cmd.CommandText = "DELETE sy_course where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    // The deleted row count goes to rowsnum.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_courseDAO.cs delCourse", e.Message);
                    trinfo.strException = "删除学科异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }//delCourse

        /// <summary>
        ///   查询学科信息
        /// </summary>
        public datasetinfo selectCourse(string strCategories0)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only categories0 is matched; rows come back sorted by coursecode in the column's
                // own comparison order.
                cmd.CommandText = "select * from [sy_course]  where categories0 =@categories0 order by coursecode";
                cmd.Parameters.AddWithValue("@categories0", strCategories0);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_courseDAO.cs selectCourse", e.Message);
                    dsinfo.strException = "查询学科异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectCourse

        /// <summary>
        ///   查询学科信息
        /// </summary>
        public datasetinfo selectCode(string strCoursecode)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Exact code match; the ORDER BY only matters when several rows share the code,
                // which inscourse does not prevent by itself.
                cmd.CommandText = "select * from [sy_course]  where coursecode = @coursecode order by coursecode";
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    da.Fill(ds);
                    // An unknown code gives an empty table here, not an error, so callers check
                    // the row count rather than strException.
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_courseDAO.cs selectCode", e.Message);
                    dsinfo.strException = "查询学科异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectCode
        /// <summary>
        ///   查询学科是否被添加
        /// </summary>
        public transitinfo selectconn( string strCode)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();

                // Counts every row with this code, regardless of name or category.
                cmd.CommandText = "select count(*) from sy_course where coursecode=@coursecode";
                cmd.Parameters.AddWithValue("@coursecode", strCode);
                cmd.CommandType = System.Data.CommandType.Text;

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // Example: one existing row with the code gives 1 > 0 and the "already exists"
                    // message; 0 leaves strException untouched. A query failure also fills
                    // strException, so the two cases differ only in text.
                    if (Convert.ToInt32(cmd.ExecuteScalar(), mg.cu()) > 0)
                    {
                        trinfo.strException = "已经存在此学科。";
                    }
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_courseDAO.cs selectconn", e.Message);
                    trinfo.strException = "查询异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }//selectconn
        /// <summary>
        ///   是否已经添加此学科
        /// </summary>
        public transitinfo selectconn_course( string strCourse, string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();

                // The row with the given id is left out so a course is not counted against itself.
                // Example: course 5 named "Physics" checked with ("Physics", "5") counts 0 and
                // passes; if course 8 is also "Physics", the count is 1 and the message is set.
                cmd.CommandText = "select count(*) from sy_course where coursename=@coursename AND id!=@id";
                cmd.Parameters.AddWithValue("@coursename", strCourse);
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.CommandType = System.Data.CommandType.Text;

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    if (Convert.ToInt32(cmd.ExecuteScalar(), mg.cu()) > 0)
                    {
                        trinfo.strException = "已经存在此学科。";
                    }
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_courseDAO.cs selectconn_course", e.Message);
                    trinfo.strException = "查询异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }//selectconn_course
        /// <summary>
        ///   修改学科
        /// </summary>
        public transitinfo updatecourse(string strid, string strCourse)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Only coursename changes; code and both category columns keep their inserted
                // values.
                cmd.CommandText = "UPDATE sy_course SET coursename=@coursename where id=@id";
                cmd.Parameters.AddWithValue("@coursename", strCourse);
                cmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();


                    // An id with no row updates nothing, so rowsnum is 0 while strException stays
                    // unset.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();

                }
                catch (Exception e)
                {
                    exlog.insexception("sy_courseDAO.cs updatecourse", e.Message);
                    trinfo.strException = "修改学科异常。";
                    return trinfo;
                }

            }
            return trinfo;

        }//updatecourse
    }//class
}
