/*
 * Reads and writes rows of the dc_title table in SQL Server through one add, several filtered
 * lists, one delete and two updates. Each method builds its own SqlConnection from the "lsstring"
 * connection string after passing it through configstringDAO.Decryplssting, so no connection is
 * shared between calls. Writes return a transitinfo carrying either the new id in strTable or the
 * affected row count in rowsnum, and reads return a datasetinfo carrying the filled DataSet. On a
 * database error a method logs through exlog and returns the same object with strException set
 * instead of throwing, so callers must check strException before using the result. The trinfo and
 * dsinfo fields are replaced at the start of each call and hold the last result returned.
 */
using System;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
namespace DC.DAL_SQL
{
    /// <summary>
    /// 说明：此类主要是调查项目的添加、查询、修改和删除。
    /// </summary>
    public class dc_titleDAO
    {
        /// <summary>
        /// Helper whose Decryplssting turns the configured "lsstring" value into the connection
        /// string that every method here opens.
        /// </summary>
        private ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// 方法说明：调查项目添加
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="strRemarks"></param>
        /// <param name="dStart"></param>
        /// <param name="dEnd"></param>
        /// <returns></returns>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Inserts one title row with the given text, dates and manager. State is not a parameter:
        /// every new row gets the fixed literal set below, which EditTitle can later change. The
        /// batch ends with SELECT SCOPE_IDENTITY(), so ExecuteScalar returns the identity created
        /// by this insert. An identity of 42, for example, is stored as the string "42" in
        /// strTable. On failure strTable stays unset and strException holds the message.
        /// </summary>
        public transitinfo Addtitle(string strTitle, string strRemarks, DateTime dStart, DateTime dEnd,string manager)
        {
            // Replacing the shared field on entry keeps the strTable or strException of an earlier
            // call out of this result.
            trinfo = new transitinfo();
            // The connection is built outside the try, so a missing "lsstring" entry or a failing
            // Decryplssting is not caught here and reaches the caller. The using block disposes
            // the connection on every path, including the early return in the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "INSERT INTO dc_title (title,remarks,datestart,dateend,state,manager)VALUES (@title,@remarks,@datestart,@dateend,@state,@manager); SELECT SCOPE_IDENTITY()";
                cmd.Parameters.AddWithValue("@title", strTitle);
                cmd.Parameters.AddWithValue("@remarks", strRemarks);
                cmd.Parameters.AddWithValue("@datestart", dStart);
                cmd.Parameters.AddWithValue("@dateend", dEnd);
                // New rows start in this fixed state value, so the state-filtered lists below find
                // them only when asked for this same value.
                cmd.Parameters.AddWithValue("@state", "关闭");
                cmd.Parameters.AddWithValue("@manager", manager);
                try
                {
                    // A freshly constructed connection is always Closed, so this opens it on every
                    // call.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    object backValue = cmd.ExecuteScalar();
                    // Guards ToString against a null scalar; in that case strTable keeps whatever
                    // a new transitinfo holds.
                    if (backValue != null)
                    {
                        trinfo.strTable = backValue.ToString();
                    }
                }
                catch (Exception ex)
                {
                    // Only ex.Message is logged, tagged with file and method name; the exception
                    // is swallowed and the error text in strException is the caller's only sign of
                    // it.
                    exlog.insexception("dc_titleDAO.cs Addtitle", ex.Message);
                    trinfo.strException = "添加一个调查项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 方法说明：查询调查项目的年份列表
        /// </summary>
        /// <returns></returns>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Lists the distinct start years of all titles as one column named year, newest first. For
        /// start dates in 2022, 2023 and 2023 it yields two rows: 2023, then 2022. Like trinfo,
        /// dsinfo is replaced on entry so the returned object holds only this call's DataSet or
        /// error.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitleyear()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct DATEPART(YEAR ,datestart) as year from dc_title order by year desc";
                // No explicit Open is needed here: SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again when done.
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    // The log tag here reads selectTitle, not the method name, so entries from
                    // this method and several lists below share that tag in the log.
                    exlog.insexception("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                // Reached only when Fill succeeded; on error ds stays unset and strException is
                // filled instead.
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Same year list as the parameterless overload, limited to titles whose manager column
        /// equals the given value exactly.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitleyear(string manager)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select distinct DATEPART(YEAR ,datestart) as year from dc_title  WHERE manager=@manager order by year desc";
                cmd.Parameters.AddWithValue("@manager", manager);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns every column of titles matching both state and range exactly. An empty result
        /// table means no match, not an error.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitle(string strState, string strRange)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_Title where state =@state AND range=@range";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@range", strRange);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.strException = "查询模块列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Returns all titles in the given state. There is no ORDER BY, so row order is whatever
        /// the server returns.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitle(string strState)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_Title where state =@state";
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.strException = "查询模块列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// Matches title and both dates exactly, so each DateTime must agree with the stored value
        /// down to its time part. A date passed with a different time of day finds nothing.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitle(string strTitle, DateTime dtDatestart, DateTime dtDateend)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_Title where title =@title AND datestart=@datestart AND dateend=@dateend";
                cmd.Parameters.AddWithValue("@title", strTitle);
                cmd.Parameters.AddWithValue("@datestart", dtDatestart);
                cmd.Parameters.AddWithValue("@dateend", dtDateend);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.strException = "查询模块列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// Filters by state and start year, newest id first. CONVERT style 21 renders datestart as
        /// yyyy-mm-dd hh:mi:ss.mmm, and the parameter is strYear plus %. So "2023" becomes "2023%"
        /// and matches "2023-05-01 00:00:00.000". An empty or null strYear becomes "%", which drops
        /// the year filter for rows that have a start date.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitle01(string strState, string strYear)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_title where state=@state AND ( CONVERT (varchar,datestart,21) like @year)order by id desc";
                cmd.Parameters.AddWithValue("@state", strState);
                // strYear works as a prefix of the rendered date, so "2023-05" would narrow the
                // list to May 2023.
                cmd.Parameters.AddWithValue("@year", strYear + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle01", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Adds an exact manager match to the state and start-year filter of selectTitle01; the
        /// year is matched as a prefix in the same way.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitle(string strState, string strYear,string manager)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_title where state=@state AND manager=@manager AND (CONVERT(varchar,datestart,21) like @year) order by id desc";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@manager", manager);
                cmd.Parameters.AddWithValue("@year", strYear + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Its SQL and parameters produce the same rows as selectTitle01; only the tag written to
        /// the log on error differs.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitleA(string strState, string strYear)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_title where state=@state AND (CONVERT(varchar,datestart,21) like @year) order by id desc";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@year", strYear + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Looks up one title by id. The result table has a row when the id exists and is empty
        /// otherwise.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitle_id(string strId)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_Title where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle_id", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns all titles of one manager whose start date begins with strYear, in any state,
        /// newest id first.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectTitle_year(string strYear,string manager)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from dc_title where CONVERT(varchar,datestart,21) like @year AND manager=@manager order by id desc";
                cmd.Parameters.AddWithValue("@manager", manager);
                cmd.Parameters.AddWithValue("@year", strYear + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle_year", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectTitle_yearA(string strYear)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same list as selectTitle_year, across all managers.
                cmd.CommandText = "select * from dc_title where CONVERT(varchar,datestart,21) like @year order by id desc";
                // As in the other year filters, "2023" becomes "2023%". An empty year lists every
                // title that has a start date, across all managers and states.
                cmd.Parameters.AddWithValue("@year", strYear + "%");
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs selectTitle_year", ex.Message);
                    dsinfo.strException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 方法说明：删除调查项目
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo delTitle(string strId)
        {
            // Deletes the title with the given id. rowsnum holds the count removed, which is 0
            // when no row has that id; strException is set instead when the database call fails.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE dc_title where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // The row count is the only success signal, so callers tell "not found" (0)
                    // apart from failure (strException set).
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs delTitle", ex.Message);
                    trinfo.strException = "删除调查项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 方法说明：调查项目修改,修改几个变量
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="strRemarks"></param>
        /// <param name="dStart"></param>
        /// <param name="dEnd"></param>
        /// <param name="strState"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo EditTitle(string strTitle, string strRemarks, DateTime dStart, DateTime dEnd ,string strState,string strId)
        {
            // Overwrites the title, remarks, both dates and state of the rows with the given id.
            // Manager is not in the SET list and keeps its value. rowsnum is the number of rows
            // with that id, and 0 when there are none.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE dc_title SET title=@title,remarks=@remarks,datestart=@datestart,dateend=@dateend,state=@state WhERE id=@id";
                cmd.Parameters.AddWithValue("@title", strTitle);
                cmd.Parameters.AddWithValue("@remarks", strRemarks);
                cmd.Parameters.AddWithValue("@datestart", dStart);
                cmd.Parameters.AddWithValue("@dateend", dEnd);
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs EditTitle", ex.Message);
                    trinfo.strException = "修改调查项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Changes only the state column of the rows with the given id and leaves every other
        /// column as it is. rowsnum and strException behave as in the full overload, and errors are
        /// logged under the same tag.
        /// </summary>
        public transitinfo EditTitle( string strState, string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "UPDATE dc_title SET state=@state WhERE id=@id";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("dc_titleDAO.cs EditTitle", ex.Message);
                    trinfo.strException = "修改调查项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Logger used by every catch block. Although it is declared after the methods, it is a
        /// field initializer, so it is created with the instance before any method can run.
        /// </summary>
        ls_exception exlog = new ls_exception();
    }
}
