/*
 * Reads and writes rows of the sy_teachercheck table, each row holding a score, a note and the
 * checker for one teacher in one semester, course and category. Every method opens its own
 * connection from the string returned by configstringDAO.DecryptLsString() and runs one
 * parameterized command. Failures are logged through exlog and reported through StrException
 * instead of being thrown. Writes stamp checkdate with today's date, and the queries order by that
 * column. The five-argument query also limits rows to one calendar month.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SY.DAL_SQL
{
    public class SYTeacherCheckDAO
    {
        /// <summary>
        /// Used only by the five-argument SelectCheckList, where mg.Cu() is passed to every date
        /// parse and number-to-string step.
        /// </summary>
        private readonly Mg mg = new Mg();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// Inserts one check record. dScore is bound as a decimal, so its scale reaches the score
        /// column without string conversion. checkdate is not a caller input.
        /// </summary>
        public TransitInfo Ins(string strSemester, string strCourse, string strTeacherid, string strTeachername, string strCategories, decimal dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername)
        {
            trinfo = new TransitInfo();

            using (var cnn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var sqlIns = cnn.CreateCommand();
                sqlIns.CommandType = CommandType.Text;
                sqlIns.CommandText =
                    "INSERT INTO sy_teachercheck (checkdate,semester,coursecode,teacherid,teachername,categories,score,checknote,process,checkerid,checkername) VALUES (@checkdate,@semester,@coursecode,@teacherid,@teachername,@categories,@score,@checknote,@process,@checkerid,@checkername)";
                // .Date drops the time of day, so checkdate is always midnight. That keeps the
                // month window in the five-argument SelectCheckList comparing whole days.
                sqlIns.Parameters.AddWithValue("@checkdate", DateTime.Now.Date);
                sqlIns.Parameters.AddWithValue("@semester", strSemester);
                sqlIns.Parameters.AddWithValue("@coursecode", strCourse);
                sqlIns.Parameters.AddWithValue("@teacherid", strTeacherid);
                sqlIns.Parameters.AddWithValue("@teachername", strTeachername);
                sqlIns.Parameters.AddWithValue("@categories", strCategories);
                sqlIns.Parameters.AddWithValue("@score", dScore);
                sqlIns.Parameters.AddWithValue("@checknote", strChecknote);
                sqlIns.Parameters.AddWithValue("@process", strProcess);
                sqlIns.Parameters.AddWithValue("@checkerid", strCheckerid);
                sqlIns.Parameters.AddWithValue("@checkername", strCheckername);

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();

                    trinfo.SuccessRows = sqlIns.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_teachercheckDAO.cs insteacherchecked", e.Message);
                    trinfo.StrException = "插入检查数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// Overwrites score, note, process and checker on the row with the given id, and restamps
        /// checkdate with today. Semester, course, teacher and categories stay as they were.
        /// Restamping can move a record into a different month for the month-filtered query.
        /// </summary>
        public TransitInfo Up(decimal dScore, string strChecknote, string strProcess, string strCheckerid, string strCheckername, string strid)
        {
            trinfo = new TransitInfo();

            using (var cnn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var sqlUp = cnn.CreateCommand();
                sqlUp.CommandType = CommandType.Text;
                sqlUp.CommandText =
                    "UPDATE sy_teachercheck SET checkdate=@checkdate,score=@score,checknote=@checknote,process=@process,checkerid=@checkerid,checkername=@checkername where id=@id";
                sqlUp.Parameters.AddWithValue("@checkdate", DateTime.Now.Date);
                sqlUp.Parameters.AddWithValue("@score", dScore);
                sqlUp.Parameters.AddWithValue("@checknote", strChecknote);
                sqlUp.Parameters.AddWithValue("@process", strProcess);
                sqlUp.Parameters.AddWithValue("@checkerid", strCheckerid);
                sqlUp.Parameters.AddWithValue("@checkername", strCheckername);
                sqlUp.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();

                    trinfo.SuccessRows = sqlUp.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_teachercheckDAO.cs updateteacherchecked", e.Message);
                    trinfo.StrException = "修改检查数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// Matches teacherid exactly and returns every column, in ascending checkdate order.
        /// </summary>
        public DataSetInfo SelectCheckList(string strSemester, string strCoursecode, string strTeacherid,
            string strCategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select * from [sy_teachercheck] where semester=@semestername AND coursecode=@coursecode AND categories=@categories AND teacherid=@teacherid order by checkdate";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);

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
                    exlog.InsException("sy_teachercheckDAO.cs selectchecklist", e.Message);
                    dsinfo.StrException = "查询所有学期异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Adds a one-month window to the id-or-name teacher match. strDate must be a year-month
        /// text that still parses as a date once "-1" is appended.
        /// </summary>
        public DataSetInfo SelectCheckList(string strSemester, string strCoursecode, string strTeacherid, string strCategories, string strDate)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select [id],[semester],[coursecode],[teacherid],[teachername],[process],[score],[checknote],[checkername],[checkdate] from [sy_teachercheck] where semester=@semestername AND coursecode=@coursecode AND categories=@categories AND ([teacherid]=@teacherid OR [teachername] LIKE @teacher) AND [checkdate]>=@dt1 AND [checkdate]<@dt2 order by checkdate";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                // The same input is used both as an exact id and as a substring pattern. For
                // example, "12" matches teacherid "12" or any teachername containing "12". A null
                // strTeacherid concatenates to "%%", which matches every non-null name. Any % or _
                // in the input also act as wildcards.
                cmd.Parameters.AddWithValue("@teacher", "%" + strTeacherid + "%");
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);
                // The lower bound is the first day of the given month at midnight, and it is
                // inclusive. These parses run before the try, so a malformed strDate throws to the
                // caller instead of being logged.
                cmd.Parameters.AddWithValue("@dt1", Convert.ToDateTime(strDate + "-1", mg.Cu()));
                // AddMonths rolls the year when needed. For a month of 12 it gives January 1 of
                // the following year.
                var dtNextMonth = Convert.ToDateTime(strDate + "-1", mg.Cu()).AddMonths(1);
                // Rebuilds the next month's first day from its year and month. Because dtNextMonth
                // is already day 1 at midnight, this and the rebuild below give back the same
                // value, which is used as the exclusive upper bound @dt2.
                var dtFirstDay = Convert.ToDateTime(dtNextMonth.Year.ToString(mg.Cu()) + "-" + dtNextMonth.Month.ToString(mg.Cu()) + "-1", mg.Cu());
                cmd.Parameters.AddWithValue("@dt2", Convert.ToDateTime(dtFirstDay.Year.ToString(mg.Cu()) + "-" + dtFirstDay.Month.ToString(mg.Cu()) + "-1", mg.Cu()));
                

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
                    exlog.InsException("sy_teachercheckDAO.cs selectchecklist", e.Message);
                    dsinfo.StrException = "查询所有学期异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Same id-or-name teacher match and column subset as the five-argument overload, but with
        /// no date window, so every check in the semester, course and category comes back.
        /// </summary>
        public DataSetInfo SelectCheckListA(string strSemester, string strCoursecode, string strTeacherid,
            string strCategories)
        {
            dsinfo = new DataSetInfo();

            using (var sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = sqlConnection.CreateCommand();
                cmd.CommandText =
                    "select [id],[semester],[coursecode],[teacherid],[teachername],[process],[score],[checknote],[checkername],[checkdate] from [sy_teachercheck] where semester=@semestername AND coursecode=@coursecode AND categories=@categories AND ([teacherid]=@teacherid OR [teachername] LIKE @teacher) order by checkdate";
                cmd.Parameters.AddWithValue("@semestername", strSemester);
                cmd.Parameters.AddWithValue("@teacherid", strTeacherid);
                cmd.Parameters.AddWithValue("@teacher", "%" + strTeacherid + "%");
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@coursecode", strCoursecode);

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
                    exlog.InsException("sy_teachercheckDAO.cs selectchecklist", e.Message);
                    dsinfo.StrException = "查询所有学期异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Deletes the check record with the given id. An unknown id gives SuccessRows 0 and no
        /// StrException.
        /// </summary>
        public TransitInfo Del(string strId)
        {
            trinfo = new TransitInfo();

            using (var cnn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var sqlDel = cnn.CreateCommand();
                sqlDel.CommandType = CommandType.Text;
                sqlDel.CommandText =
                    "DELETE sy_teachercheck where id=@id";
                sqlDel.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();

                    trinfo.SuccessRows = sqlDel.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_planDAO.cs delcheck", e.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
