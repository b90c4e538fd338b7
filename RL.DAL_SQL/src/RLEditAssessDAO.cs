/*
 * Reads and writes rows of the rl_editassess table in SQL Server. Each row holds a staff member's
 * assessment year and result, plus a review status in the checked column. Every public method
 * builds its own connection from the decrypted connection string that configstringDAO supplies,
 * runs one parameterized statement and wraps the outcome in a result object: a DataSetInfo
 * carrying the filled DataSet for queries, or a TransitInfo carrying the affected row count for
 * the insert, delete and update. InsEditAssess adds rows with a status chosen by the caller,
 * UpdateChecked later changes that status, and the Select methods find rows through different
 * combinations of staff, department, year and status filters. None of these methods lets a
 * database error escape: each logs the exception text through exlog and returns the result object
 * with StrException set, so callers must check StrException before trusting Ds or SuccessRows.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;


namespace RL.DAL_SQL
{
    /// <summary>
    /// 考核操作数据
    /// </summary>
    public class RLEditAssessDAO
    {
        /// <summary>
        /// Result holder for the query methods. Each of them assigns a fresh instance before doing
        /// anything else, so an object returned by an earlier call is not altered by a later one.
        /// The field only refers to the object of the most recent call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();    //数据集信息实体类
        /// <summary>
        /// Result holder for InsEditAssess, DelEditAssess and UpdateChecked. Each of those methods
        /// replaces it with a new instance at the start of its call, the same way dsinfo is
        /// handled.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();    //传递信息实体类

        /// <summary>
        /// Receives a location tag and the exception message from every catch block in this class.
        /// It is the only place the details of a failure are kept, because callers receive only a
        /// fixed Chinese message.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();                  //异常日志

        /// <summary>
        /// DecryptLsString is called once per method call to build each new SqlConnection, so every
        /// method depends on it returning a usable connection string.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();  //加解密配置文件

        /// <summary>
        /// 查询指定用户的考核记录
        /// </summary>
        /// <param name="staffnumber">工号</param>      
        /// <param name="strChecked">状态</param>      
        public GARTATRO.Model.DataSetInfo SelectEditAssessStaff(string staffnumber, string strChecked)
        {
            // Starting from a new object keeps Ds and StrException from a previous call out of
            // this result.
            dsinfo = new GARTATRO.Model.DataSetInfo();
            // The using block disposes the connection on every exit path, including the early
            // return inside the catch block. The connection is built outside the try, so an error
            // while decrypting or parsing the connection string goes to the caller instead of
            // being logged.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // CreateCommand ties the command to conn, so the adapter fills through this
                // connection without being given it separately.
                SqlCommand sqlcmd = conn.CreateCommand();
                // TOP is applied after the descending sort, so at most the 100 rows with the
                // highest id are returned. For example, 150 matching rows yield the 100 newest
                // ids, and the 50 lowest are dropped. The status must equal strChecked exactly.
                sqlcmd.CommandText = "select TOP 100 * from rl_editassess where staffnumber=@staffnumber AND checked=@checked order by [id] desc";
                // Values are sent as parameters, not spliced into the SQL text, and AddWithValue
                // infers nvarchar from the string type. A null argument becomes a parameter with
                // no value, which SQL Server rejects, and that error ends up in the catch block
                // below.
                sqlcmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                sqlcmd.Parameters.AddWithValue("@checked", strChecked);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    // Fill opens the connection itself when it is closed and closes it again
                    // afterwards, which is why none of the query methods calls Open. When no rows
                    // match, the DataSet still receives a result table with no rows, not an error.
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // The three staff queries all write this same tag, so a logged failure does
                    // not show which of them raised it. Ds is never assigned on this path.
                    exlog.InsException("rl_editassessDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询指定用户的考核记录
        /// </summary>
        /// <param name="staffnumber">工号</param>      
        public GARTATRO.Model.DataSetInfo SelectEditAssessStaffB(string staffnumber)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // The status is fixed to the literal '未审核' rather than passed as a parameter, and
                // there is no TOP limit. Every such row for the staff number is returned, highest
                // id first.
                sqlcmd.CommandText = "select * from rl_editassess  where staffnumber=@staffnumber AND checked='未审核' order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询指定用户的考核记录
        /// </summary>
        /// <param name="staffnumber">工号</param>      
        public GARTATRO.Model.DataSetInfo SelectEditAssessStaffA(string staffnumber)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Both '未审核' and '审核通过' are excluded, so only rows with some other status remain.
                // Rows whose checked value is NULL are dropped too, because a != comparison with
                // NULL is never true in SQL. At most 100 rows are returned, highest id first.
                sqlcmd.CommandText = "select TOP 100 * from rl_editassess where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加考核记录
        /// </summary>
        /// <param name="staffnumber">工号</param>
        /// <param name="staffname">姓名</param>
        /// <param name="department">部门</param>
        /// <param name="strYears">考核年份</param>    
        /// <param name="strAssess">考核结果</param>    
        /// <param name="strchecked">状态</param>    
        public GARTATRO.Model.TransitInfo InsEditAssess(string staffnumber, string staffname, string department, string strYears, string strAssess, string strchecked)
        {
            // A fresh TransitInfo means SuccessRows keeps its default value unless the statement
            // actually runs.
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = conn.CreateCommand();//创建关联对象
                sqlcmd.CommandType = CommandType.Text;//设置命令类型
                // The id column is not listed, so the database supplies its value. The status is
                // stored exactly as the caller passed it. The queries in this class treat '未审核'
                // and '审核通过' specially, so that choice decides which lists the new row appears in.
                sqlcmd.CommandText = "INSERT INTO  rl_editassess (staffnumber,staffname,department,years,assess,edittime,checked) VALUES(@staffnumber,@staffname,@department,@years,@assess,@edittime,@checked)";//设置命令字符串
                sqlcmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                sqlcmd.Parameters.AddWithValue("@staffname", staffname);
                sqlcmd.Parameters.AddWithValue("@department", department);
                sqlcmd.Parameters.AddWithValue("@years", strYears);
                sqlcmd.Parameters.AddWithValue("@assess", strAssess);
                // The edit time comes from the local clock of the application machine at the
                // moment the command is built, not from the database server.
                sqlcmd.Parameters.AddWithValue("@edittime", DateTime.Now);
                sqlcmd.Parameters.AddWithValue("@checked", strchecked);
                try
                {
                    // A connection created just above is always closed here, so this branch always
                    // opens it. Unlike Fill in the query methods, ExecuteNonQuery needs an already
                    // open connection.
                    if (conn.State == ConnectionState.Closed) //如果关联对象处于关闭状态，则打开关联对象
                    {
                        conn.Open();
                    }
                    // A single-row INSERT reports 1 on success. Errors such as a constraint
                    // violation go to the catch block instead.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // SuccessRows is never assigned on this path, so callers must check
                    // StrException rather than the row count to detect a failure.
                    exlog.InsException("rl_editassessDAO.cs inseditassess", ex.Message);
                    trinfo.StrException = "添加记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询考核记录
        /// </summary>
        /// <param name="strid">编号id</param>        
        public GARTATRO.Model.DataSetInfo SelectEditAssessId(string strid)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // strid is sent as text and the server converts it for the comparison with id. A
                // value that cannot be converted raises an error, which is logged below. An id
                // with no match gives an empty table, not an error.
                sqlcmd.CommandText = "select  * from rl_editassess  where id=@id";
                sqlcmd.Parameters.AddWithValue("@id", strid);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selecteditassess_id", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 删除考核记录
        /// </summary>
        /// <param name="strid">编号id</param>
        public GARTATRO.Model.TransitInfo DelEditAssess(string strid)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = conn.CreateCommand();//创建关联对象
                sqlcmd.CommandType = CommandType.Text;//设置命令类型
                // T-SQL accepts DELETE without FROM. Only the row with the given id is removed.
                sqlcmd.CommandText = "DELETE rl_editassess WHERE id=@id";//设置命令字符串
                sqlcmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == ConnectionState.Closed) //如果关联对象处于关闭状态，则打开关联对象
                    {
                        conn.Open();
                    }
                    // When no row has that id, the result is 0 with no StrException, so a zero
                    // count is the only sign that nothing was deleted.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // This method logs under its own tag. The eight list queries below share a
                    // single tag.
                    exlog.InsException("rl_editassessDAO.cs deleditassess", ex.Message);
                    trinfo.StrException = "删除记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param> 
        /// <param name="strDepartment">部门</param>
        /// <param name="strYears">年份</param>
        public GARTATRO.Model.DataSetInfo SelectList(string strStaff, string strDepartment, string strYears)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // The staff text matches either an exact staff number or any part of a name. For
                // strStaff '12' the LIKE pattern is '%12%', so names containing 12 also match. The
                // OR is bracketed so that the year, department and status conditions apply to both
                // alternatives. Rows with status '未审核' or '审核通过' are left out, and so are rows
                // whose status is NULL.
                sqlcmd.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [years]=@years AND [department]=@department order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                // An empty strStaff gives the pattern '%%', which matches every non-null name and
                // in effect switches the staff filter off. Any % or _ inside strStaff acts as a
                // wildcard.
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@years", strYears);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // This tag is written by all eight list queries, so the log entry alone does
                    // not identify which of them failed.
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param> 
        /// <param name="strDepartment">部门</param>
        public GARTATRO.Model.DataSetInfo SelectListD(string strStaff, string strDepartment)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Uses the same filters as the three-argument SelectList but without the year
                // condition, so the results cover every year for the department.
                sqlcmd.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [department]=@department order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param> 
        /// <param name="strYears">年份</param>
        public GARTATRO.Model.DataSetInfo SelectListY(string strStaff, string strYears)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Uses the same filters as the three-argument SelectList but without the
                // department condition.
                sqlcmd.CommandText = "select * from rl_editassess  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [years]=@years order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@years", strYears);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param>
        public GARTATRO.Model.DataSetInfo SelectList(string strStaff)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Only the staff filter and the two excluded statuses remain, with no TOP limit.
                // With an empty strStaff this returns, in effect, every row that has a non-null
                // name and a status other than the two excluded values.
                sqlcmd.CommandText = "select * from rl_editassess  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param> 
        /// <param name="strDepartment">部门</param>
        /// <param name="strYears">年份</param>
        /// <param name="strChecked">状态</param>
        public GARTATRO.Model.DataSetInfo SelectListC(string strStaff, string strDepartment, string strYears, string strChecked)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Unlike the SelectList methods, this one matches the status exactly against
                // strChecked. Depending on the value passed, it can therefore return '未审核' or
                // '审核通过' rows.
                sqlcmd.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND [years]=@years AND [department]=@department AND checked=@checked order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@years", strYears);
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@checked", strChecked);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param> 
        /// <param name="strDepartment">部门</param>
        /// <param name="strChecked">状态</param>
        public GARTATRO.Model.DataSetInfo SelectListCD(string strStaff, string strDepartment, string strChecked)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Same as the four-argument SelectListC but without the year condition.
                sqlcmd.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND [department]=@department AND checked=@checked order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@department", strDepartment);
                sqlcmd.Parameters.AddWithValue("@checked", strChecked);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param> 
        /// <param name="strYears">年份</param>
        /// <param name="strChecked">状态</param>
        public GARTATRO.Model.DataSetInfo SelectListCY(string strStaff, string strYears, string strChecked)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Same as the four-argument SelectListC but without the department condition.
                sqlcmd.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND [years]=@years AND checked=@checked order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@years", strYears);
                sqlcmd.Parameters.AddWithValue("@checked", strChecked);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="strStaff">工号</param> 
        /// <param name="strChecked">状态</param>
        public GARTATRO.Model.DataSetInfo SelectListC(string strStaff, string strChecked)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sqldp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand sqlcmd = conn.CreateCommand();
                // Filters only by staff text and exact status, with no year or department
                // condition and no TOP, so every matching row is returned, highest id first.
                sqlcmd.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked order by [id] desc";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcmd.Parameters.AddWithValue("@checked", strChecked);
                sqldp.SelectCommand = sqlcmd;
                try
                {
                    sqldp.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="strId">编号Id</param>
        /// <param name="strManager">管理员</param> 
        /// <param name="strChecked">状态</param>
        public GARTATRO.Model.TransitInfo UpdateChecked(string strId, string strManager, string strChecked)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = conn.CreateCommand();//创建关联对象
                sqlcmd.CommandType = CommandType.Text;//设置命令类型
                // Records who changed the status and when. Staff number, name, department, year
                // and result are left untouched. SqlClient binds parameters by name, so the order
                // in which they are added below does not matter.
                sqlcmd.CommandText = "UPDATE rl_editassess SET manager=@manager,checked=@checked,managetime=@managetime WHERE id=@id";//设置命令字符串
                sqlcmd.Parameters.AddWithValue("@id", strId);
                sqlcmd.Parameters.AddWithValue("@manager", strManager);
                sqlcmd.Parameters.AddWithValue("@checked", strChecked);
                // managetime uses the local clock of the application machine, the same way
                // edittime does in InsEditAssess.
                sqlcmd.Parameters.AddWithValue("@managetime", DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed) //如果关联对象处于关闭状态，则打开关联对象
                    {
                        conn.Open();
                    }
                    // Returns 1 when the id exists and 0 when it does not. A zero count is not
                    // reported through StrException, so callers must compare SuccessRows
                    // themselves.
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_editassessDAO.cs update_Checked", ex.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
