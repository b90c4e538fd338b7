/*
 * Reads and writes rows of the rl_workexperience table in SQL Server. Each public method opens its
 * own connection from the decrypted connection string and disposes it before returning. Ins, Up,
 * Del and DelStaff report affected rows in a TransitInfo, Selectrows reports a count, and the list
 * queries return a filled DataSet in a DataSetInfo. No method lets a database exception escape:
 * each logs it through exlog with a location label and returns its result object with StrException
 * set instead. Del, Up and Selectrows all address an entry by the A1 and datestar pair.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace RL.DAL_SQL
{
    ///<summary>
    ///数据访问类RLWorkExperience。
    ///</summary>
    public class RLWorkExperienceDAO
    {
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Every method that uses this field replaces it with a new object first, so results or
        /// error text from an earlier call never carry over. The field only refers to the most
        /// recent call's result.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();//执行操作传递类
        /// <summary>
        /// Replaced with a new object at the start of each list query, for the same reason as
        /// trinfo.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();//ds查询传递类
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();//写异常日志
        /// <summary>
        /// DecryptLsString is called afresh for every connection, once per public method call.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();//获取SQL连接字符串

        #region SelectListA1
        /// <summary>
        /// 根据[A1]字段返回数据集
        /// </summary>
        public DataSetInfo SelectListA1(string strA1)
        {
            dsinfo = new DataSetInfo();
            // The using block disposes the connection on both the normal path and the early return
            // from the catch.
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // One A1's entries come back in datestar order. An A1 with no entries gives a
                // DataSet holding an empty table, not an error.
                cmd.CommandText = "select * from rl_workexperience  where A1=@A1 Order by [datestar]";
                cmd.Parameters.AddWithValue("@A1", strA1);
                var da = new SqlDataAdapter();
                var ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed here, unlike the ExecuteNonQuery and ExecuteScalar methods.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs selectListA1", ex.Message);
                    // Ds is not assigned on this path, so callers must check StrException before
                    // reading Ds.
                    dsinfo.StrException = "查询工作简历异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion SelectListA1

        #region Ins
        /// <summary>
        /// 全记录写入工作简历表,不自动增加Id
        /// </summary>
        public TransitInfo Ins(string strA1, string strA2, string strA4, string strDatestar, string strDateend, string strWorkplace, string strPost, string strRemark)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // No uniqueness check is made here. If the A1/datestar pair already exists, the
                // insert adds another row under that key unless the table forbids it, and later
                // Del and Up calls then act on every such row.
                cmd.CommandText = @"INSERT INTO rl_workexperience([A1],[A2],[A4],[datestar],[dateend],[workplace],[post],[remark]) VALUES (@A1,@A2,@A4,@datestar,@dateend,@workplace,@post,@remark)";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@A2", strA2);
                cmd.Parameters.AddWithValue("@A4", strA4);
                // AddWithValue types these parameters from the .NET string values, so the server
                // receives text. Any conversion to the column's type happens in SQL Server.
                cmd.Parameters.AddWithValue("@datestar", strDatestar);
                cmd.Parameters.AddWithValue("@dateend", strDateend);
                cmd.Parameters.AddWithValue("@workplace", strWorkplace);
                cmd.Parameters.AddWithValue("@post", strPost);
                cmd.Parameters.AddWithValue("@remark", strRemark);
                try
                {  
                    // A newly created SqlConnection starts closed, so this branch opens it;
                    // ExecuteNonQuery needs an open connection.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteNonQuery returns the number of rows the INSERT affected.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs ins_workexperience", ex.Message);
                    // SuccessRows is not set on this path, so StrException is what marks the
                    // failure.
                    trinfo.StrException = "写入工作简历表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion Ins

        #region Selectrows
        /// <summary>
        /// 根据[A1],[datestar]查行数
        /// </summary>
        public TransitInfo Selectrows(string strA1, string strDatestar)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts rows under the key that Del and Up use. For example, 0 means no entry, 1
                // a single entry, and 2 means Del and Up would act on both duplicates at once.
                cmd.CommandText = "select count(*) from rl_workexperience where [A1]=@A1 AND [datestar]=@datestar ";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@datestar", strDatestar);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) comes back as a boxed int, which Convert.ToInt32 turns into the int
                    // stored in RowsCount.
                    trinfo.RowsCount = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs selectrows", ex.Message);
                    trinfo.StrException = "查询数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion Selectrows

        #region Del
        /// <summary>
        /// 根据[A1]和[datestar]字段删除记录
        /// </summary>
        public TransitInfo Del(string strA1, string strDatestar)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes every row matching both keys. SuccessRows of 0 means nothing matched,
                // and this path reports it as success, not as an error.
                cmd.CommandText = "DELETE rl_workexperience  where  [A1]=@A1 AND [datestar]=@datestar";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@datestar", strDatestar);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs delworkexperience", ex.Message);
                    trinfo.StrException = "删除简历异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion Del

        #region DelStaff
        /// <summary>
        /// 根据[A1]字段删除记录
        /// </summary>
        public TransitInfo DelStaff(string strStaffnumber)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Removes the whole history of one A1 in a single statement; strStaffnumber is
                // bound to @A1.
                cmd.CommandText = "DELETE rl_workexperience  where  [A1]=@A1 ";
                cmd.Parameters.AddWithValue("@A1", strStaffnumber);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs delworkexperience_staff", ex.Message);
                    trinfo.StrException = "删除简历异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion DelStaff

        #region Up
        /// <summary>
        /// 根据[A1]和[datestar]字段更新
        /// </summary>
        public TransitInfo Up(string strA1, string strDatestar, string strDateend, string strWorkplace, string strPost, string strRemark)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only dateend, workplace, post and remark change. A1, A2, A4 and datestar keep
                // their inserted values, so moving an entry to another start date takes Del
                // followed by Ins.
                cmd.CommandText = "UPDATE rl_workexperience SET dateend=@dateend,workplace=@workplace,post=@post,remark=@remark where  [A1]=@A1 AND [datestar]=@datestar ";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@datestar", strDatestar);
                cmd.Parameters.AddWithValue("@dateend", strDateend);
                cmd.Parameters.AddWithValue("@workplace", strWorkplace);
                cmd.Parameters.AddWithValue("@post", strPost);
                cmd.Parameters.AddWithValue("@remark", strRemark);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows counts every row under the key, so duplicates from Ins all
                    // receive the same new values.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs updateWorkexperience", ex.Message);
                    trinfo.StrException = "更新考核记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion Up

        #region SelectListTiaojian
        /// <summary>
        /// 根据[A1][A2]和[A4],A34字段抓数据,输入输出
        /// </summary>
        public DataSetInfo SelectListTiaojian(string strStaff, string strDepartment, string strZaizhiId)
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Because the WHERE tests rl_archivaldata.A34, work rows with no matching archive
                // row drop out despite the LEFT OUTER join. Results are ordered by A1, then
                // datestar, so each person's entries stay together in date order.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1" +
                    " where (rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2)" +
                    " AND rl_workexperience.A4=@A4 AND rl_archivaldata.A34=@A34" +
                   " order by rl_workexperience.A1,rl_workexperience.datestar";
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                cmd.Parameters.AddWithValue("@A4", strDepartment);
                cmd.Parameters.AddWithValue("@A1", strStaff);
                // strStaff matches A1 exactly or appears anywhere in A2. For "12", @A2 becomes
                // "%12%", matching an A2 such as "A120". An empty or null strStaff gives "%%",
                // which matches every non-null A2, leaving only the A4 and A34 filters. Any % or _
                // inside strStaff also acts as a LIKE wildcard.
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                var da = new SqlDataAdapter();
                var ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // This log label is shared by all four list overloads, so the log entry alone
                    // does not show which overload failed.
                    exlog.InsException("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion SelectListTiaojian

        #region SelectListTiaojianA
        /// <summary>
        /// 根据[A1][A2]和[A34]字段抓数据,输入输出
        /// </summary>
        public DataSetInfo SelectListTiaojianA(string strStaff, string strZaizhiId)
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same as the three-argument overload without the A4 department filter. The A34
                // test again removes work rows that have no archive match.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1" +
                    " where (rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2)" +
                    " AND rl_archivaldata.A34=@A34" +
                   " order by rl_workexperience.A1,rl_workexperience.datestar";
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                cmd.Parameters.AddWithValue("@A1", strStaff);
                // Same A1-or-A2 matching as above: "%" plus strStaff plus "%" finds strStaff
                // anywhere in A2.
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                var da = new SqlDataAdapter();
                var ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion SelectListTiaojianA

        #region SelectListTiaojian
        /// <summary>
        /// 根据[A1][A2]和[A4]字段抓数据,输入输出
        /// </summary>
        public DataSetInfo SelectListTiaojian(string strStaff, string strDepartment)
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // With no A34 test, the LEFT OUTER join keeps work rows that lack an archive row.
                // Only rl_workexperience columns are selected, so the join changes the result only
                // by repeating a work row once per archive row sharing its A1.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1" +
                    " where (rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2)" +
                    " AND rl_workexperience.A4=@A4" +
                   " order by rl_workexperience.A1,rl_workexperience.datestar";
                cmd.Parameters.AddWithValue("@A4", strDepartment);
                cmd.Parameters.AddWithValue("@A1", strStaff);
                // An empty strStaff turns @A2 into "%%", so the department filter on A4 is then
                // the only real restriction.
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                var da = new SqlDataAdapter();
                var ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion SelectListTiaojian

        #region SelectListTiaojianA
        /// <summary>
        /// 根据[A1][A2]字段抓数据,输入输出
        /// </summary>
        public DataSetInfo SelectListTiaojianA(string strStaff)
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Filters on the staff text alone. An empty strStaff returns every work row with a
                // non-null A2, repeated once per archive row sharing its A1.
                cmd.CommandText = "select rl_workexperience.* from rl_workexperience " +
                    " LEFT OUTER join rl_archivaldata ON rl_workexperience.A1 =rl_archivaldata.A1" +
                    " where (rl_workexperience.A1=@A1 OR rl_workexperience.A2  LIKE @A2)" +
                    " order by rl_workexperience.A1,rl_workexperience.datestar";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                var da = new SqlDataAdapter();
                var ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    // On success Ds holds one table with all rl_workexperience columns. The order
                    // is by A1, then datestar.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_workexperienceDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion SelectListTiaojianA
    }
}
