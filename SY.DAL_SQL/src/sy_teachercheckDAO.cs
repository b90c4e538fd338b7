/*
 * Stores and reads rows of the sy_teachercheck table. Each row ties a teacher in a semester,
 * course and category to a score, a note, a process value and the id and name of the checker.
 * Every method follows the same pattern as sy_suibiDAO: a new connection from the "lsstring" entry
 * run through Decryplssting, one parameterized command, and a transitinfo or datasetinfo result
 * whose strException is set when the try block fails. The insert and update methods store
 * checkdate as today's date with no time part. That lets the five-argument selectchecklist compare
 * checkdate against first-of-month bounds.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SY.DAL_SQL
{
    public class sy_teachercheckDAO
    {
        /// <summary>
        /// Only the five-argument selectchecklist uses mg.cu(), passing it to every
        /// Convert.ToDateTime and year/month ToString call that builds its date window.
        /// </summary>
        private mg mg = new mg();
        /// <summary>
        /// The insert, update and delete methods each replace this with a new transitinfo first, so
        /// a result returned earlier is not altered by later calls.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Each select method replaces this with a new datasetinfo before querying.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private ls_exception exlog = new ls_exception();
        private ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Every column except checkdate comes from the arguments, and the score is bound as a
        /// double. The affected count is stored in rowscount, whereas updateteacherchecked and
        /// delcheck write rowsnum.
        /// </summary>
        public transitinfo insteacherchecked(string strSemester, string strCourse, string strTeacherid, string strTeachername, string strCategories, double dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO sy_teachercheck (checkdate,semester,coursecode,teacherid,teachername,categories,score,checknote,process,checkerid,checkername) VALUES (@checkdate,@semester,@coursecode,@teacherid,@teachername,@categories,@score,@checknote,@process,@checkerid,@checkername)";
                // .Date drops the time of day, so every check entered on the same day stores the
                // same value. A check entered late on the last day of a month still stays below
                // the next month's first-day bound.
                cmd.Parameters.AddWithValue("@checkdate", DateTime.Now.Date);
                cmd.Parameters.AddWithValue("@semester", strSemester);
                cmd.Parameters.AddWithValue("@coursecode", strCourse);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@teachername", strTeachername);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@score", dScore);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                cmd.Parameters.AddWithValue("@process", strProcess);
                cmd.Parameters.AddWithValue("@checkerid", strCheckerid);
                cmd.Parameters.AddWithValue("@checkername", strCheckername);
                try
                {
                    // Opening inside the try means a connection failure is logged and reported
                    // through strException like a failed insert.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_teachercheckDAO.cs insteacherchecked", ex.Message);
                    trinfo.strException = "插入检查数据异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }

        /// <summary>
        /// Overwrites score, note, process and checker for one id and resets checkdate to today. An
        /// edited check therefore moves to the current day and can fall into a different month for
        /// the month query. Semester, course, teacher and category cannot be changed here.
        /// </summary>
        public transitinfo updateteacherchecked(double dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername, string strid)//修改评分数据
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE sy_teachercheck SET checkdate=@checkdate,score=@score,checknote=@checknote,process=@process,checkerid=@checkerid,checkername=@checkername where id=@id";
                cmd.Parameters.AddWithValue("@checkdate", System.DateTime.Now.Date);
                cmd.Parameters.AddWithValue("@score", dScore);
                cmd.Parameters.AddWithValue("@checknote", strChecknote);
                cmd.Parameters.AddWithValue("@process", strProcess);
                cmd.Parameters.AddWithValue("@checkerid", strCheckerid);
                cmd.Parameters.AddWithValue("@checkername", strCheckername);
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The count is 0 when no row has the id, and that result is returned without
                    // strException being set.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("sy_teachercheckDAO.cs updateteacherchecked", ex.Message);
                    trinfo.strException = "修改检查数据异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }

        /// <summary>
        /// Requires an exact match on all four keys, including teacherid, and returns every column
        /// in ascending checkdate order. Unlike selectchecklistA, it does not also match the
        /// teacher argument against teachername.
        /// </summary>
        public datasetinfo selectchecklist(string strSemester, string strCoursecode, string strTeacherid, string strCategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [sy_teachercheck] where semester=@semestername AND coursecode=@coursecode AND categories=@categories AND teacherid=@teacherid order by checkdate";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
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
                    exlog.insexception("sy_teachercheckDAO.cs selectchecklist", ex.Message);
                    dsinfo.strException = "查询所有学期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Applies the same filters as selectchecklistA, restricted to one calendar month given by
        /// strDate. strDate must be a year and month that Convert.ToDateTime accepts once "-1" is
        /// appended.
        /// </summary>
        public datasetinfo selectchecklist(string strSemester, string strCoursecode, string strTeacherid, string strCategories, string strDate)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [id],[semester],[coursecode],[teacherid],[teachername],[process],[score],[checknote],[checkername],[checkdate] from [sy_teachercheck] where semester=@semestername AND coursecode=@coursecode AND categories=@categories AND ([teacherid]=@teacherid OR [teachername] LIKE @teacher) AND [checkdate]>=@dt1 AND [checkdate]<@dt2 order by checkdate";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                // The teacher argument doubles as a substring pattern, so one input finds rows by
                // exact teacherid or by any teachername containing it. An empty argument gives the
                // pattern %%, which matches every row with a non-null teachername. Any % or _ in
                // the input also acts as a LIKE wildcard.
                cmd.Parameters.AddWithValue("@teacher", "%" + strTeacherid + "%");
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                // dt1 is the first day of the given month. This parse runs before the try, so a
                // malformed strDate throws to the caller instead of being logged and returned in
                // strException.
                cmd.Parameters.AddWithValue("@dt1", Convert.ToDateTime(strDate + "-1", mg.cu()));
                // dt2 is the first day of the following month: the first-of-month date is advanced
                // with AddMonths(1), and its year and month are formatted and reparsed with "-1"
                // appended. For month 12, AddMonths rolls into January of the next year, so the
                // window runs from the first of December up to, but not including, the first of
                // January. With >= and <, each date-only checkdate falls into exactly one month's
                // window.
                cmd.Parameters.AddWithValue("@dt2", Convert.ToDateTime(Convert.ToDateTime(Convert.ToDateTime(strDate + "-1", mg.cu()).AddMonths(1)).Year.ToString(mg.cu()) + "-" + Convert.ToDateTime(Convert.ToDateTime(strDate + "-1", mg.cu()).AddMonths(1)).Month.ToString(mg.cu()) + "-1", mg.cu()));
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
                    exlog.insexception("sy_teachercheckDAO.cs selectchecklist", ex.Message);
                    dsinfo.strException = "查询所有学期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Works like the five-argument selectchecklist without the month window, returning
        /// matching checks across the whole semester. It uses the same column list and the same
        /// match on teacher id or name, and its failures are logged under the selectchecklist
        /// label.
        /// </summary>
        public datasetinfo selectchecklistA(string strSemester, string strCoursecode, string strTeacherid, string strCategories)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select [id],[semester],[coursecode],[teacherid],[teachername],[process],[score],[checknote],[checkername],[checkdate] from [sy_teachercheck] where semester=@semestername AND coursecode=@coursecode AND categories=@categories AND ([teacherid]=@teacherid OR [teachername] LIKE @teacher) order by checkdate";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@teacher", "%" + strTeacherid + "%");
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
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
                    exlog.insexception("sy_teachercheckDAO.cs selectchecklist", ex.Message);
                    dsinfo.strException = "查询所有学期异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Removes one check by id, with rowsnum set to 0 when no row matched. Its failures are
        /// logged under the label sy_planDAO.cs delcheck rather than under this file's name.
        /// </summary>
        public transitinfo delcheck(string strId)//删除检查记录
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE sy_teachercheck where id=@id";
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
                    exlog.insexception("sy_planDAO.cs delcheck", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
