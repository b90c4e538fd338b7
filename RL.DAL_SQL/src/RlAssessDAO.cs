/*
 * Reads and maintains rows of the rl_assess table in SQL Server. InsAssess adds a row, and
 * SelectRows counts the rows for an A1 and years pair. UpdateAssess and DelAssess change or remove
 * the rows for that same pair. The eight list queries all match a search text against A1 exactly
 * or against A2 by substring, and differ only in which of the years, A4 and A34 filters they add,
 * with one method for each combination; A34 comes from rl_archivaldata through a left join on A1.
 * Each method opens its own connection, binds all values as parameters, and reports failure
 * through a log entry and StrException instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
    public class RlAssessDAO
    {
        /// <summary>
        /// Used only by SelectRows, as the second argument to Convert.ToInt32.
        /// </summary>
        Mg mg = new Mg();
        /// <summary>
        /// Each method first replaces the holder it returns with a new instance, so results of an
        /// earlier call never reach a later one.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives a location tag and the exception message from every catch block in this class.
        /// </summary>
        LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string for each new SqlConnection; it is fetched again on every
        /// call.
        /// </summary>
        LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 按照A1查询RL_ASSESS数据
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public DataSetInfo SelectListA1(string strA1)
        {
            // Returns every rl_assess column for rows whose A1 equals strA1, sorted with the
            // highest years value first.
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select * from rl_assess  where A1=@A1 Order by [years] desc";
                cmd.Parameters.AddWithValue("@A1", strA1);
                // Fill opens the still-closed connection for this command and closes it
                // afterwards.
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectListA1", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// 添加考核数据
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strA2"></param>
        /// <param name="strA4"></param>
        /// <param name="strYears"></param>
        /// <param name="strAssess"></param>
        /// <returns></returns>
        public TransitInfo InsAssess(string strA1, string strA2, string strA4, string strYears, string strAssess)
        {
            // Adds one row from the five values. The INSERT runs whether or not rows with the same
            // A1 and years already exist, so SuccessRows is normally 1.
            trinfo = new TransitInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"INSERT INTO rl_assess([A1],[A2],[A4],[years],[assess]) VALUES (@A1,@A2,@A4,@years,@assess)";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@A2", strA2);
                cmd.Parameters.AddWithValue("@A4", strA4);
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@assess", strAssess);
                try
                {
                    // The new connection is always closed at this point, so it is opened here.
                    // ExecuteNonQuery needs an open connection, unlike Fill, which opens one
                    // itself.
                    if (Sqlcon.State == ConnectionState.Closed)
                    {
                        Sqlcon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs ins_assess", ex.Message);
                    trinfo.StrException = "添加考核数据异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// Counts the rows with the given A1 and years. The count goes into SuccessRows, so here
        /// that property holds a match count rather than a rows-affected figure; 0 means no such
        /// row exists.
        /// </summary>
        public TransitInfo SelectRows(string strA1, string strYears)
        {
            trinfo = new TransitInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select count(*) from rl_assess where  [A1]=@A1 AND [years]=@years";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@years", strYears);
                try
                {
                    if (Sqlcon.State == ConnectionState.Closed)
                    {
                        Sqlcon.Open();
                    }

                    // ExecuteScalar yields the single COUNT(*) value, which is converted to int.
                    trinfo.SuccessRows = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectrows", ex.Message);
                    // On failure StrException, not SuccessRows, marks the error, so a caller must
                    // check it before treating SuccessRows as a count.
                    trinfo.StrException = "查询数据异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 删除考核数据
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strYears"></param>
        /// <returns></returns>
        public TransitInfo DelAssess(string strA1, string strYears)
        {
            // Removes every row with the given A1 and years. SuccessRows reports how many were
            // removed: more than 1 if several rows share the pair, and 0 when none matched.
            trinfo = new TransitInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = $"DELETE rl_assess  where  [A1]=@A1 AND [years]=@years";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@years", strYears);
                try
                {
                    if (Sqlcon.State == ConnectionState.Closed)
                    {
                        Sqlcon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs delassess", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 更新考核数据
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strYears"></param>
        /// <param name="strAssess"></param>
        /// <returns></returns>
        public TransitInfo UpdateAssess(string strA1, string strYears, string strAssess)
        {
            // Overwrites assess on every row with the given A1 and years and leaves A2 and A4
            // unchanged. When no such row exists nothing is inserted, and SuccessRows is 0.
            trinfo = new TransitInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = $"UPDATE rl_assess SET assess=@assess where  [A1]=@A1 AND [years]=@years";
                cmd.Parameters.AddWithValue("@A1", strA1);
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@assess", strAssess);
                try
                {
                    if (Sqlcon.State == ConnectionState.Closed)
                    {
                        Sqlcon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs updateAssess", ex.Message);
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// Applies all three filters on top of the search text: years, A4 equal to departmentId,
        /// and the joined rl_archivaldata.A34 equal to strZaizhiId.
        /// </summary>
        public DataSetInfo SelectList(string strStaff, string departmentId, string strYears, string strZaizhiId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                // The search text is tested twice: A1 must equal it, or A2 must contain it. An
                // empty strStaff gives the pattern %%, which matches any non-null A2, so the other
                // filters alone decide the result. Because the WHERE tests rl_archivaldata.A34,
                // assess rows without a matching archival row have a NULL A34 there and are
                // dropped.
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years AND rl_assess.A4=@A4 AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                // The % wildcards are added here, so callers pass plain text. Any % or _ inside
                // strStaff keeps its LIKE meaning, because it is not escaped.
                cmd.Parameters.AddWithValue("@A2", "%"+strStaff+"%");
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@A4", departmentId);
                // strZaizhiId is compared with the A34 column of rl_archivaldata, not with any
                // rl_assess column.
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    // Every list method logs under this same tag, so a log entry alone does not
                    // show which of them failed.
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Applies only the years and A4 filters. With no condition on rl_archivaldata, assess rows
        /// lacking an archival match are kept. Each assess row still appears once for every
        /// rl_archivaldata row that shares its A1.
        /// </summary>
        public DataSetInfo SelectListYD(string strStaff, string departmentId, string strYears)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years AND rl_assess.A4=@A4 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@A4", departmentId);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Applies only the years and A34 filters, with no restriction on A4.
        /// </summary>
        public DataSetInfo SelectListYZ(string strStaff, string strYears, string strZaizhiId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                // The leading space in the second literal keeps @years apart from the following
                // AND when the two parts are joined.
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years " +
                    $" AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@years", strYears);
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Applies only the A4 and A34 filters across all years, so descending years order lists
        /// the highest years value first.
        /// </summary>
        public DataSetInfo SelectListDZ(string strStaff, string departmentId, string strZaizhiId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                // The trailing space in the first literal separates @A4 from the AND that starts
                // the second part.
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2)  AND rl_assess.A4=@A4 " +
                    $"AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@A4", departmentId);
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Applies only the A4 filter. As in SelectListYD, nothing is tested on rl_archivaldata, so
        /// the join affects only how many times a row repeats.
        /// </summary>
        public DataSetInfo SelectListD(string strStaff, string departmentId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.A4=@A4 " +
                    $" Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@A4", departmentId);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Applies only the A34 filter over all years and A4 values. Assess rows without an
        /// archival match are dropped, as in the other A34 queries.
        /// </summary>
        public DataSetInfo SelectListZ(string strStaff, string strZaizhiId)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2)  AND rl_archivaldata.A34=@A34 Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@A34", strZaizhiId);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// 按照years,or查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectList(string strStaff, string strYears)
        {
            // Applies only the years filter. Rows may come from any A4 and any A34, including
            // assess rows that have no archival match.
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where (rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2) AND rl_assess.years=@years Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@years", strYears);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// 按照or查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectList(string strStaff)
        {
            // Uses the search text alone. The WHERE needs no parentheses because it holds a single
            // OR, and an empty strStaff returns every row with a non-null A2.
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select rl_assess.* from rl_assess left join rl_archivaldata on rl_assess.A1= rl_archivaldata.A1 where rl_assess.A1=@A1 OR rl_assess.A2 LIKE @A2  Order by rl_assess.years desc";
                cmd.Parameters.AddWithValue("@A1", strStaff);
                cmd.Parameters.AddWithValue("@A2", "%" + strStaff + "%");
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_assessDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }
    }
}
