/*
 * Stores and reads review records in the sy_plancheck table. One method inserts a record stamped
 * with the current time, four read matching rows into a DataSet using different combinations of
 * semester, course, grade, class, review state and category, and one deletes every record of a
 * semester. Each method builds its own connection from the "lsstring" connection string after
 * passing it through configstringDAO.Decryplssting, so calls share no open connection and can come
 * in any order. Results return in a new transitinfo or datasetinfo. On any exception the message
 * goes to exlog.insexception and a fixed text is put in strException instead of the exception
 * being thrown.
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
    public class sy_checkDAO
    {
        /// <summary>
        /// Replaced with a new object at the start of each write method, so an object already
        /// handed to a caller is not changed by a later call; the field only holds the latest
        /// result.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Replaced with a new object at the start of each read method, in the same way as trinfo.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Every catch block in this class passes a tag of the form "sy_checkDAO.cs methodName"
        /// plus the exception message to this logger.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Decryplssting's result is what each SqlConnection here is built from.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();

        /// <summary>
        ///   实验计划审核
        /// </summary>
        public transitinfo insPlancheck(string strCategories,string strSemestername, string strcoursecode, string strGrade, string strClassname, string strChecked,string strChecknote,string strManagerid,string strManagername)
        {
            // A fresh object means no rowscount or strException from an earlier call can leak into
            // this result.
            trinfo = new GARTATRO.Model.transitinfo();

            // The using block disposes the connection on every exit, including the early return
            // inside the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Ten columns are written, but checkdate is not taken from the caller; it is
                // filled from the clock below.
                cmd.CommandText = "INSERT INTO sy_plancheck ([categories],[semestername],[coursecode],[grade],[classname],[checked],[checknote],[managerid],[managername],[checkdate]) VALUES (@categories,@semestername,@coursecode,@grade,@classname,@checked,@checknote,@managerid,@managername,@checkdate)";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@semestername", strSemestername);
                cmd.Parameters.AddWithValue("@coursecode", strcoursecode);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@classname", strClassname);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                cmd.Parameters.AddWithValue("@managerid", strManagerid);
                cmd.Parameters.AddWithValue("@managername", strManagername);
                // DateTime.Now is read here, when the parameter is bound, and comes from the clock
                // of the machine running this code, not the database server.
                cmd.Parameters.AddWithValue("@checkdate", System.DateTime.Now);


                try
                {
                    // CreateCommand leaves the connection closed and ExecuteNonQuery needs it
                    // open; opening inside the try lets connection failures reach the catch as
                    // well.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    // This method reports the affected row count in rowscount (normally 1 for this
                    // single-row insert), while delSemestername below uses rowsnum, so callers
                    // must read the field that matches the method.
                    trinfo.rowscount = cmd.ExecuteNonQuery();


                }
                catch (Exception e)
                {
                    exlog.insexception("sy_checkDAO.cs insPlancheck", e.Message);
                    // The early return gives back the same trinfo with strException set and
                    // rowscount never assigned; callers detect failure through strException.
                    trinfo.strException = "插入异常。";
                    return trinfo;
                }

            }
            return trinfo;

        }//insPlancheck

        /// <summary>
        ///   查询审核历史信息
        /// </summary>
        public datasetinfo selectCheck(string strSemester, string strCourse, string strGrade, string strState, string strCategories)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // All five filters must match exactly. A row holding NULL in any filtered column
                // never matches, and a null argument leaves its parameter without a value, so the
                // command fails and lands in the catch.
                cmd.CommandText = "select * from [sy_plancheck] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND checked=@checked AND categories=@categories ORDER BY classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@checked", strState);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, which is why the read methods never call Open.
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;

                try
                {
                    // Rows go into one table named "Table" in ds; when nothing matches, that table
                    // is empty and no error is raised.
                    da.Fill(ds);
                    // ds is only assigned on success; after a failure dsinfo.ds keeps whatever a
                    // new datasetinfo starts with.
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_checkDAO.cs selectCheck", e.Message);
                    dsinfo.strException = "查询审核历史异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectCheck

        /// <summary>
        ///   查询审核历史信息
        /// </summary>
        public datasetinfo selectCheck1(string strSemester, string strCourse, string strGrade, string strCategories)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same query as selectCheck without the checked filter, so records in every review
                // state are returned.
                cmd.CommandText = "select * from [sy_plancheck] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND categories=@categories ORDER BY classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@categories", strCategories);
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
                    exlog.insexception("sy_checkDAO.cs selectCheck1", e.Message);
                    dsinfo.strException = "查询审核历史异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectCheck1
        /// <summary>
        ///   查询审核历史信息
        /// </summary>
        public datasetinfo selectCheck1(string strSemester, string strCourse, string strGrade,string strClass, string strCategories)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Adds an exact classname match to the four filters of the other overload; with
                // one class fixed, the ORDER BY only orders rows sharing that name.
                cmd.CommandText = "select * from [sy_plancheck] where semestername=@semestername AND coursecode=@coursecode AND grade=@grade AND classname=@classname AND categories=@categories ORDER BY classname";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@grade", strGrade);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                // SqlClient binds parameters by name, so adding @classname after @categories does
                // not have to follow their order in the SQL text.
                cmd.Parameters.AddWithValue("@classname", strClass);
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
                    // Both selectCheck1 overloads log under the same tag, so log entries do not
                    // show which overload failed.
                    exlog.insexception("sy_checkDAO.cs selectCheck1", e.Message);
                    dsinfo.strException = "查询审核历史异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectCheck1
        /// <summary>
        ///   查询学期信息
        /// </summary>
        public datasetinfo selectsemester(string strSemester)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only the semester is filtered and there is no ORDER BY, so the row order is
                // whatever the server returns.
                cmd.CommandText = "select * from [sy_plancheck] where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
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
                    exlog.insexception("sy_checkDAO.cs selectsemester", e.Message);
                    dsinfo.strException = "查询实验计划审核异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }//selectsemester

              /// <summary>
        ///   删除
        /// </summary>
        public transitinfo delSemestername(string strSemestername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Removes every review record of the semester with no other condition; a semester
                // with no records deletes nothing and gives rowsnum 0 without an error.
                cmd.CommandText = "DELETE sy_plancheck where semestername=@semestername";
                cmd.Parameters.AddWithValue("@semestername", strSemestername);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();

                    // The deleted row count goes to rowsnum, unlike rowscount in insPlancheck.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("sy_checkDAO.cs delSemestername", e.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }//delSemestername
    }//class
}
