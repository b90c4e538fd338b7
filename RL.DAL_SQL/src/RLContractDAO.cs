/*
 * Reads and writes rows of the rl_contract table in SQL Server through ADO.NET. Conditions turns
 * optional search inputs into a WHERE fragment that begins with 1=1, and SelectContract and
 * SelectListTiaojian place such a fragment after WHERE unchanged. The insert, delete and other
 * select methods bind their values as parameters instead. Every data method opens its own
 * connection from the configured connection string. A database exception is logged and turned into
 * a fixed message in StrException on the returned object rather than rethrown, so callers learn of
 * failure by checking that property.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
    public class RLContractDAO
    {
        /// <summary>
        /// Result holders kept as fields. Each method assigns a fresh instance before use, so a
        /// returned object never carries values left over from an earlier call.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives a location tag and the exception message whenever a statement in this class
        /// fails inside its try block.
        /// </summary>
        LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string for every SqlConnection this class creates. It is fetched
        /// again on each call rather than cached.
        /// </summary>
        LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 组合合同查询条件
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strContractid"></param>
        /// <param name="strContractname"></param>
        /// <param name="strStar1"></param>
        /// <param name="strStar2"></param>
        /// <param name="strEnd1"></param>
        /// <param name="strEnd2"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public string Conditions(string strStaff, string strContractid, string strContractname,
            string strStar1, string strStar2, string strEnd1, string strEnd2, string strState)
        {
            // Starts with an always-true term so every later clause can begin with AND and the
            // result is still valid when no input is given. With all inputs empty and an
            // unrecognised state, the method returns just 1=1.
            StringBuilder sb = new StringBuilder("1=1 ");
            if (!string.IsNullOrWhiteSpace(strStaff))
            {
                // Matches staffname containing the text or staffid equal to it. For example,
                // strStaff "12" appends AND (staffname LIKE '%12%' OR staffid='12').
                sb.Append("AND (staffname LIKE '%" + Quote(strStaff) + "%' OR staffid='" + Quote(strStaff) + "') ");
            }
            // Only the two listed state values add a filter. Any other value, including null or
            // empty, leaves the end date unrestricted by state.
            switch (strState)
            {
                case "有效":
                    // The first state keeps contracts whose end date is later than the current
                    // local time. That time is written into the SQL as text using
                    // DateTime.ToString() with the current culture's default format.
                    sb.Append("AND enddate>'" + DateTime.Now.ToString() + "'");
                    break;
                case "失效":
                    // The second state keeps contracts that ended at or before now, the complement
                    // of the case above for rows with a non-null end date.
                    sb.Append("AND enddate<='" + DateTime.Now.ToString() + "'");
                    break;
            }            
            // Contract number and name must match exactly, unlike the substring match used for
            // staff.
            if (!string.IsNullOrWhiteSpace(strContractid))
            {
                sb.Append("AND contractid='" + Quote(strContractid) + "' ");
            }
            if (!string.IsNullOrWhiteSpace(strContractname))
            {
                sb.Append("AND contractname='" + Quote(strContractname) + "' ");
            }
            // The two start bounds and two end bounds are each optional and inclusive, so any one
            // alone gives an open-ended range. The strings are copied into the SQL text as given,
            // apart from quote doubling, and SQL Server converts them when comparing.
            if (!string.IsNullOrWhiteSpace(strStar1))
            {
                sb.Append("AND stardate>='" + Quote(strStar1) + "' ");
            }
            if (!string.IsNullOrWhiteSpace(strStar2))
            {
                sb.Append("AND stardate<='" + Quote(strStar2) + "' ");
            }
            if (!string.IsNullOrWhiteSpace(strEnd1))
            {
                sb.Append("AND enddate>='" + Quote(strEnd1) + "' ");
            }
            if (!string.IsNullOrWhiteSpace(strEnd2))
            {
                sb.Append("AND enddate<='" + Quote(strEnd2) + "' ");
            }
            // Trim removes the trailing space left after the last appended clause.
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal; for example,
        /// ab'c becomes ab''c. Every caller above checks IsNullOrWhiteSpace first, so value is
        /// never null here.
        /// </summary>
        private static string Quote(string value)
        {
            return value.Replace("'", "''");
        }


        /// <summary>
        /// Deletes the contract whose id equals strId. SuccessRows reports the number of rows
        /// removed, which is 0 when no row matches.
        /// </summary>
        public TransitInfo DelDataId(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Creating the connection and building the command sit outside the try, so an
                // exception raised there reaches the caller instead of being logged.
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = $"DELETE rl_contract where [id]=@id ";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    // A freshly created connection is closed, so this opens it on every call. The
                    // using block closes it again on both the success and failure paths.
                    if (Sqlcon.State == ConnectionState.Closed)
                    {
                        Sqlcon.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    // The exception text goes only to the log. The caller gets a fixed message in
                    // StrException, and SuccessRows keeps whatever value a new TransitInfo starts
                    // with.
                    exlog.InsException("rl_contractDAO.cs delDataId", ex.Message);
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// Inserts one contract row with every value bound as a parameter. SuccessRows is the
        /// rows-affected count, normally 1.
        /// </summary>
        public TransitInfo InsContract(string strStaffid, string strStaffname, string strContractname, string strContractid,
            DateTime dtStardate, DateTime dtEnddate, string strNote, string strYear, string strFilename)
        {
            trinfo = new TransitInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = $"INSERT INTO rl_contract ( staffid,staffname,contractname,contractid,stardate,enddate,note,year,filename) " +
                    $"VALUES (@staffid,@staffname,@contractname,@contractid,@stardate,@enddate,@note,@year,@filename)";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staffname", strStaffname);
                cmd.Parameters.AddWithValue("@contractname", strContractname);
                cmd.Parameters.AddWithValue("@contractid", strContractid);
                cmd.Parameters.AddWithValue("@stardate", dtStardate);
                // Moves the end date to the last second of its day so the whole final day falls
                // before the stored value. An end date at 00:00:00 is stored as 23:59:59 of the
                // same day. A value with a time part shifts past midnight instead; for example,
                // 10:00 becomes 09:59:59 of the next day.
                cmd.Parameters.AddWithValue("@enddate", dtEnddate.AddDays(1).AddSeconds(-1));
                cmd.Parameters.AddWithValue("@note", strNote);
                cmd.Parameters.AddWithValue("@year", strYear);
                cmd.Parameters.AddWithValue("@filename", strFilename);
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
                    exlog.InsException("rl_contractDAO.cs insContract", ex.Message);
                    trinfo.StrException = "添加合同异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// selectontract
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <returns></returns>
        public DataSetInfo SelectContract(string strTiaojian)
        {
            // Returns every column of rl_contract for rows meeting strTiaojian, ordered by start
            // date and then end date. The text must be a complete boolean expression, such as the
            // one Conditions returns. An empty string leaves nothing between WHERE and ORDER BY,
            // so the query fails and the failure is reported through StrException.
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                try
                {
                    SqlDataAdapter sda = new SqlDataAdapter($"select * from rl_contract  where " +
                            $"{strTiaojian} ORDER BY stardate,enddate", Sqlcon);
                    DataSet ds = new DataSet();
                    // Fill opens the closed connection itself and closes it afterwards, so no
                    // explicit Open is needed here.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_contractDAO.cs selectList_tiaojian", ex.Message);
                    // On failure Ds is not assigned, and only StrException tells the caller what
                    // happened.
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// selectontract
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <returns></returns>
        public DataSetInfo SelectListTiaojian(string strTiaojian)
        {
            // Uses the same filter text and ordering as SelectContract, but returns a fixed list
            // of columns under Chinese aliases. The list leaves out id, year and filename.
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                try
                {
                    SqlDataAdapter sda = new SqlDataAdapter($"select staffid as 人员编号,staffname as 姓名,contractname as 合同名称,contractid as 合同号 ,stardate as 生效时间,enddate as 终止时间,note as 备注 from rl_contract  where " +
                            $"{strTiaojian} ORDER BY stardate,enddate", Sqlcon);
                    DataSet ds = new DataSet();
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_contractDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Returns all contracts whose staffid equals strA1, ordered by start date and then end
        /// date.
        /// </summary>
        public DataSetInfo SelectListA1(string strA1)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select * from rl_contract  where staffid=@A1 ORDER BY stardate,enddate";
                cmd.Parameters.AddWithValue("@A1", strA1);
                // The adapter runs this parameterised command, and Fill opens the still-closed
                // connection for it.
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_contractDAO.cs selectList_A1", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Returns all rows whose contractid equals strContractid. The result can hold several
        /// rows, since nothing here limits it to one.
        /// </summary>
        public DataSetInfo SelectList(string strContractid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection Sqlcon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = Sqlcon.CreateCommand();
                cmd.CommandText = $"select * from rl_contract  where contractid=@contractid ORDER BY stardate,enddate";
                cmd.Parameters.AddWithValue("@contractid", strContractid);
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_contractDAO.cs selectList", ex.Message);
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }
    }
}
