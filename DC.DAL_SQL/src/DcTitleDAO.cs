/*
 * Data access for the dc_title table of project records (title, remarks, start and end dates,
 * state, manager), plus one query that joins dc_range. Each method builds its own SqlConnection
 * from configstringDAO.DecryptLsString() and runs one parameterised statement. List queries return
 * a DataSetInfo, writes return a TransitInfo, and the Get* lookups return a bare string. Errors
 * raised while a statement runs are caught and logged through exlog.InsException, and every method
 * except the Get* lookups also reports them through StrException. Methods that share a name can
 * return different shapes: the SelectTitleYear forms return either a list of years or full title
 * rows.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DC.DAL_SQL
{
    //这里的查询删除程序，并不都是问卷列表的func。
    public class DcTitleDAO
    {

        /// <summary>
        /// Called at the start of every method for a fresh connection string; nothing is kept
        /// between calls.
        /// </summary>
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        /// <summary>
        /// trinfo and dsinfo are set to a new object at the start of each method that uses them, so
        /// a result already handed to a caller is not altered by later calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO(); //用于记录程序异常。

        /// <summary>
        /// 添加一个项目
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="strRemarks"></param>
        /// <param name="dStart"></param>
        /// <param name="dEnd"></param>
        /// <param name="manager"></param>
        /// <returns></returns>
        public TransitInfo Addtitle(string strTitle, string strRemarks, DateTime dStart, DateTime dEnd, string manager)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The INSERT returns no result set, so the first result ExecuteScalar sees is
                // SELECT SCOPE_IDENTITY(), the identity value this insert generated in this scope.
                sqlcom.CommandText = "INSERT INTO dc_title (title,remarks,datestart,dateend,state,manager)VALUES (@title,@remarks,@datestart,@dateend,@state,@manager); SELECT SCOPE_IDENTITY()";
                sqlcom.Parameters.AddWithValue("@title", strTitle);
                sqlcom.Parameters.AddWithValue("@remarks", strRemarks);
                sqlcom.Parameters.AddWithValue("@datestart", dStart);
                sqlcom.Parameters.AddWithValue("@dateend", dEnd);
                // Every new record starts with this fixed state literal; only EditTitle changes it
                // afterwards.
                sqlcom.Parameters.AddWithValue("@state", "关闭");
                sqlcom.Parameters.AddWithValue("@manager", manager);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    // SCOPE_IDENTITY() comes back as a decimal, so ToString gives the plain id;
                    // for example, 42 becomes "42". RowId is this method's only output, and
                    // SuccessRows is not set here.
                    var i = sqlcom.ExecuteScalar();

                    // ExecuteScalar gives null when no row comes back, and RowId is then left as
                    // the new TransitInfo had it.
                    if (i != null)
                        trinfo.RowId = i.ToString();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs Addtitle", ex.Message);
                    trinfo.StrException = "添加一个调查项目异常。";
                    return trinfo;
                }

                return trinfo;
            }
        }
        /// <summary>
        /// 查询问卷有效年份列表。
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectTitleYear()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // DATEPART yields each record's start year as a number, and DISTINCT with
                // descending order leaves one row per year, newest first; for example, starts in
                // 2021, 2023 and 2023 give 2023, then 2021.
                sqlcom.CommandText = "select distinct DATEPART(YEAR ,datestart) as year from dc_title order by year desc";
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    // Several methods use the same selectTitle tag, so the tag alone does not show
                    // which query failed.
                    exlog.InsException("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.StrException = "查询项目列表异常。";
                    return dsinfo;
                }
                // Ds is assigned only after Fill succeeds; a failure returns early with
                // StrException set and Ds unassigned.
                dsinfo.Ds = ds;

            }
            return dsinfo;
        }
        /// <summary>
        /// 查询问卷有效年份列表。manager.
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectTitleYear(string manager)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Same year list, limited to rows whose manager equals the argument exactly.
                sqlcom.CommandText = "select distinct DATEPART(YEAR ,datestart) as year from dc_title  WHERE manager=@manager order by year desc";
                sqlcom.Parameters.AddWithValue("@manager", manager);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.StrException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;

            }
            return dsinfo;
        }

        /// <summary>
        /// 查询所有未生效的问卷/进行中的问卷/结束的问卷。
        /// </summary>
        /// <param name="strState"></param>
        /// <returns></returns>
        public DataSetInfo SelectTitle(string strState)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Exact match on state with no date filter and no ORDER BY, so row order is
                // whatever SQL Server returns.
                sqlcom.CommandText = "select * from dc_Title where state =@state";
                sqlcom.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.StrException = "查询模块列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;

            }
            return dsinfo;
        }
        /// <summary>
        /// 查询有效的问卷填写首页列表。
        /// </summary>
        /// <param name="strState"></param>
        /// <param name="strRange"></param>
        /// <returns></returns>
        public DataSetInfo SelectTitle(string strState, string strRange)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The WHERE tests dc_range.range, so titles with no dc_range row are dropped even
                // though the join is LEFT, and a title with several matching dc_range rows appears
                // once per row. Both date bounds are strict: a title is listed only while
                // datestart < now < dateend.
                sqlcom.CommandText = "select dc_Title.* from dc_Title LEFT JOIN dc_range ON dc_Title.id=dc_range.dcid where dc_Title.state =@state AND dc_range.range=@range AND dc_Title.datestart<@dDate AND dc_Title.dateend>@dDate";
                sqlcom.Parameters.AddWithValue("@state", strState);
                sqlcom.Parameters.AddWithValue("@range", strRange);
                // DateTime.Now is the clock of the machine running this code, not the database
                // server's clock.
                sqlcom.Parameters.AddWithValue("@dDate", DateTime.Now);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.StrException = "查询模块列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;

            }
            return dsinfo;
        }
        /// <summary>
        /// 查询问卷列表，根据状态和年份。
        /// </summary>
        /// <param name="strState"></param>
        /// <param name="strYear"></param>
        /// <returns></returns>
        public DataSetInfo SelectTitle(string strState, string strYear, string manager)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Style 21 renders datestart as yyyy-mm-dd hh:mi:ss.mmm, and LIKE matches its
                // prefix: strYear "2023" becomes "2023%", which matches 2023-05-01 08:00:00.000.
                // An empty or null strYear becomes "%" and matches every date, and a shorter
                // prefix such as "20" matches a whole span of years.
                sqlcom.CommandText = "select * from dc_title where state=@state AND manager=@manager AND (CONVERT(varchar,datestart,21) like @year) order by id desc";
                sqlcom.Parameters.AddWithValue("@state", strState);
                sqlcom.Parameters.AddWithValue("@manager", manager);
                sqlcom.Parameters.AddWithValue("@year", strYear +"%");

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.StrException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;

            }
            return dsinfo;
        }

        /// <summary>
        /// 查询问卷列表，根据状态和年份。
        /// </summary>
        /// <param name="strState"></param>
        /// <param name="strYear"></param>
        /// <returns></returns>
        public DataSetInfo SelectTitleA(string strState, string strYear)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Same state and year-prefix filter as the three-argument SelectTitle, without the
                // manager condition.
                sqlcom.CommandText = "select * from dc_title where state=@state AND (CONVERT(varchar,datestart,21) like @year) order by id desc";
                
                sqlcom.Parameters.AddWithValue("@state", strState);
                sqlcom.Parameters.AddWithValue("@year", strYear + "%");

                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle", ex.Message);
                    dsinfo.StrException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;

            }
            return dsinfo;
        }
        /// <summary>
        /// 查询项目名称，根据ID.并返回项目名称的字符串类型.
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public string GetTitle(string strId)
        {
            // Stays empty when the id has no row, when the title is NULL (DBNull's ToString is
            // empty), or when the query fails, so callers cannot tell these cases apart.
            string strValue = String.Empty;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                sqlcom.CommandText = "select title from dc_Title where id=@id";
                sqlcom.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    var i = sqlcom.ExecuteScalar();
                    if (i != null)
                        strValue = i.ToString();
                    sqlcon.Close();
                }
                catch (Exception ex)
                {
                    // The failure is only logged; no error text reaches the caller.
                    exlog.InsException("dc_titleDAO.cs GetTitle", ex.Message);
                }
            }
            return strValue;
        }
        /// <summary>
        /// 查询项目状态，根据ID.并返回项目状态的字符串类型.
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public string GetState(string strId)
        {
            string strValue = String.Empty;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Same lookup pattern as GetTitle, reading state; an empty result may mean no row,
                // a NULL state or a failure.
                sqlcom.CommandText = "select state from dc_Title where id=@id";
                sqlcom.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    var i = sqlcom.ExecuteScalar();
                    if (i != null)
                        strValue = i.ToString();
                    sqlcon.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs GetState", ex.Message);
                }
            }
            return strValue;
        }
        /// <summary>
        /// 查询项目备注，根据ID.并返回项目的备注：字符串类型.
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public string GetRemarks(string strId)
        {
            string strValue = String.Empty;
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Same lookup pattern as GetTitle, reading remarks; an empty result may mean no
                // row, a NULL value or a failure.
                sqlcom.CommandText = "select remarks from dc_Title where id=@id";
                sqlcom.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    var i = sqlcom.ExecuteScalar();
                    if (i != null)
                        strValue = i.ToString();
                    sqlcon.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs GetRemarks", ex.Message);
                }
            }
            return strValue;
        }
        /// <summary>
        /// 查询一个问卷基本信息表的详细内容,根据问卷基本信息表的ID.
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public DataSetInfo SelectTitleId(string strId)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Returns every column of the rows with this id; the first table is empty when the
                // id is unknown.
                sqlcom.CommandText = "select * from dc_Title where id=@id";
                sqlcom.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle_id", ex.Message);
                    dsinfo.StrException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询问卷列表，根据年份.
        /// </summary>
        /// <param name="strYear"></param>
        /// <param name="manager"></param>
        /// <returns></returns>
        public DataSetInfo SelectTitleYear(string strYear, string manager)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Style 20 turns the returned dates into yyyy-mm-dd hh:mi:ss strings, so these
                // columns arrive as text rather than DateTime. In the filter, style 23 gives
                // yyyy-mm-dd, and DATENAME(year, …) reads the year back out as a string that is
                // compared with @year for equality. Unlike the LIKE prefix in SelectTitle, a
                // partial year such as "20" matches nothing.
                sqlcom.CommandText = @"select [id]
                  ,[title]
                  ,[remarks]
                  ,CONVERT(varchar,datestart,20) AS datestart
                  ,CONVERT(varchar,dateend,20) AS dateend
                  ,[state]
                  ,[manager] from dc_title where DATENAME(year,CONVERT(varchar,datestart,23))=@year AND manager=@manager order by id desc";
                sqlcom.Parameters.AddWithValue("@manager", manager);
                // strYear must be a full year such as "2023" to match anything.
                sqlcom.Parameters.AddWithValue("@year", strYear);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle_year", ex.Message);
                    dsinfo.StrException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询问卷列表，根据年份（所有管理员）。
        /// </summary>
        /// <param name="strYear"></param>
        /// <returns></returns>
        public DataSetInfo SelectTitleYearA(string strYear)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Same list as the manager overload, but across all managers.
                sqlcom.CommandText = @"select [id]
                  ,[title]
                  ,[remarks]
                  ,CONVERT(varchar,datestart,20) AS datestart
                  ,CONVERT(varchar,dateend,20) AS dateend
                  ,[state]
                  ,[manager] from dc_title where DATENAME(year,CONVERT(varchar,datestart,23))=@year order by id desc";
                sqlcom.Parameters.AddWithValue("@year", strYear);
                SqlDataAdapter sqlda = new SqlDataAdapter();
                sqlda.SelectCommand = sqlcom;
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs selectTitle_year", ex.Message);
                    dsinfo.StrException = "查询项目列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 按ID删除一个项目。
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo DelTitle(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // The statement names only dc_title; time ranges for this id in dc_runtime can be
                // removed with DcRruntimeDAO.DelDc. SuccessRows is 0 when no row has the id.
                sqlcom.CommandText = "DELETE dc_title where id=@id";
                sqlcom.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs delTitle", ex.Message);
                    trinfo.StrException = "删除调查项目异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 按ID修改一个项目。
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="strRemarks"></param>
        /// <param name="dStart"></param>
        /// <param name="dEnd"></param>
        /// <param name="strState"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo EditTitle(string strTitle, string strRemarks, DateTime dStart, DateTime dEnd, string strState, string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Rewrites every editable column but leaves manager as it was; SuccessRows is 0
                // when no row has the id, and this is not reported as an error.
                sqlcom.CommandText = "UPDATE dc_title SET title=@title,remarks=@remarks,datestart=@datestart,dateend=@dateend,state=@state WhERE id=@id";
                sqlcom.Parameters.AddWithValue("@title", strTitle);
                sqlcom.Parameters.AddWithValue("@remarks", strRemarks);
                sqlcom.Parameters.AddWithValue("@datestart", dStart);
                sqlcom.Parameters.AddWithValue("@dateend", dEnd);
                sqlcom.Parameters.AddWithValue("@state", strState);
                sqlcom.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    // ExecuteNonQuery runs on the connection opened just above; the affected-row
                    // count is the only success signal.
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs EditTitle", ex.Message);
                    trinfo.StrException = "修改调查项目异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 只修改问卷状态.状态控制程序.
        /// </summary>
        /// <param name="strState"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public TransitInfo EditTitle(string strState, string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand();
                // Changes only state and leaves title, remarks, dates and manager as they are. It
                // shares its log tag and error text with the full EditTitle, so the log does not
                // show which of the two failed.
                sqlcom.CommandText = "UPDATE dc_title SET state=@state WhERE id=@id";
                sqlcom.Parameters.AddWithValue("@state", strState);
                sqlcom.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                        sqlcon.Open();
                    trinfo.SuccessRows = sqlcom.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("dc_titleDAO.cs EditTitle", ex.Message);
                    trinfo.StrException = "修改调查项目异常。";
                    return trinfo;
                }
                return trinfo;
            }
        }

    }
}
