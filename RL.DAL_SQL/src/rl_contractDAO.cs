/*
 * Reads and writes staff contract rows in the rl_contract table through ADO.NET. Each call opens
 * its own SqlConnection, using the lsstring connection string after it has passed through
 * Decryplssting. strConditions turns search inputs into a WHERE body, which select_Contract and
 * selectList_tiaojian paste into their SELECT text; the other methods bind their inputs as
 * parameters. Writes report through a transitinfo (rowsnum, strException) and reads through a
 * datasetinfo (ds, strException). When a call fails, the exception is logged through ls_exception
 * and replaced by a short message rather than thrown.
 */
using System;
using System.Linq;
using System.Text;
using GARTATRO.Model;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
   /// <summary>
   /// Each public method builds its own connection inside a using block, so the connection is
   /// disposed on every exit path, including the early return from a catch block.
   /// </summary>
   public class rl_contractDAO
    {
       /// <summary>
       /// Supplies Decryplssting, which every method applies to the configured connection string
       /// before connecting.
       /// </summary>
       ls_configstring configstringDAO = new ls_configstring();
       /// <summary>
       /// These result holders are replaced with new instances at the start of each call, so the
       /// fields only ever hold the latest result, and an object already returned is not modified
       /// by later calls.
       /// </summary>
       transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Every catch block records a method tag and the exception message here before returning a
        /// user-facing message.
        /// </summary>
        ls_exception exlog = new ls_exception();
        #region 返回查询条件
        /// <param name="strStaff"></param>
        /// <param name="strContractid"></param>
        /// <param name="strStar1"></param>
        /// <param name="strStar2"></param>
        /// <param name="strEnd1"></param>
        /// <param name="strEnd2"></param>
        /// <returns></returns>
        public string strConditions(string strStaff, string strContractid, string strContractname, string strStar1, string strStar2, string strEnd1, string strEnd2, string strState)
        {
            // Builds a WHERE body from whichever inputs are non-blank, running text values through
            // sqlText first. The staff clause has no leading AND because it comes first when
            // present. Every later clause starts with AND, and a stray leading AND is removed at
            // the end.
            StringBuilder strBul = new StringBuilder();
            //判断姓名或人员编号查询
            if (!string.IsNullOrWhiteSpace(strStaff))
            {
                // The same input matches either part of a name or an exact staff id: input 12
                // finds staffid 12 and also any name containing 12.
                strBul.Append("(staffname LIKE '%" + sqlText(strStaff) + "%' OR staffid='" + sqlText(strStaff) + "') ");
            }
            //判断是否过期或有效
            switch (strState)
            {
                // 有效 keeps contracts whose end is still after now, and 失效 keeps the rest; any
                // other state adds no filter. The current time is inserted as text in the
                // process's current culture format.
                case "有效":
                    strBul.Append("AND enddate>'"+DateTime.Now.ToString()+"'");
                    break;
                case "失效":
                    strBul.Append("AND enddate<='" + DateTime.Now.ToString() + "'");
                    break;
                default :
                    break;
            }
            //判断合同编号
            if (!string.IsNullOrWhiteSpace(strContractid))
            {
                strBul.Append("AND contractid='" + sqlText(strContractid) + "' ");
            }
            //判断合同名称
            if (!string.IsNullOrWhiteSpace(strContractname))
            {
                strBul.Append("AND contractname='" + sqlText(strContractname) + "' ");
            }
            //判断生效日期--开始
            if (!string.IsNullOrWhiteSpace(strStar1))
            {
               // Date bounds are inclusive and use the caller's raw text, so it must be in a
               // format SQL Server can compare with stardate and enddate.
               strBul.Append("AND stardate>='" + sqlText(strStar1) + "' ");
            }
            //判断生效日期--结束
            if (!string.IsNullOrWhiteSpace(strStar2))
            {
                strBul.Append("AND stardate<='" + sqlText(strStar2) + "' ");
            }
            //判断终止时间--开始
            if (!string.IsNullOrWhiteSpace(strEnd1))
            {
                strBul.Append("AND enddate>='" + sqlText(strEnd1) + "' ");
            }
            //判断终止时间--结束
            if (!string.IsNullOrWhiteSpace(strEnd2))
            {
                strBul.Append("AND enddate<='" + sqlText(strEnd2) + "' ");
            }
            string strResult = strBul.ToString().Trim();
            // Empty input yields 1=1, so the caller's WHERE still parses and matches every row.
            // Otherwise a leading AND is cut off, which happens when a state or contract filter is
            // used without a staff filter: AND contractid='7' becomes contractid='7'.
            return strResult.Length == 0 ? "1=1" : strResult.StartsWith("AND ") ? strResult.Substring(4) : strResult;
        }

        private static string sqlText(string strValue)
        {
            // Doubles each single quote, so a value a'b becomes a''b inside the quoted SQL
            // literal.
            return strValue.Replace("'", "''");
        }
        #endregion
        #region 删除
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo delDataId(string strId)
        {
            // Recreated first so that a previous call's rowsnum or strException cannot carry over
            // into this result.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;  //采用SQL语句
                // The id is bound as a parameter; rowsnum receives the number of rows removed,
                // which is 0 when no row has that id.
                cmd.CommandText = "DELETE rl_contract where [id]=@id ";
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    // The connection was created just above and is still closed, so this opens it
                    // before executing.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On failure rowsnum is not assigned and strException carries the message, so
                    // callers use strException to tell an error apart from a zero count.
                    exlog.insexception("rl_contractDAO.cs delDataId", ex.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        #region 插入
        public transitinfo insContract(string strStaffid, string strStaffname, string strContractname, string strContractid, DateTime dtStardate, DateTime dtEnddate, string strNote, string  strYear,string strFilename)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;  //采用SQL语句
                // All nine values are bound as parameters in the same order as the column list.
                cmd.CommandText = "INSERT INTO rl_contract ( staffid,staffname,contractname,contractid,stardate,enddate,note,year,filename) VALUES (@staffid,@staffname,@contractname,@contractid,@stardate,@enddate,@note,@year,@filename)";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staffname", strStaffname);
                cmd.Parameters.AddWithValue("@contractname", strContractname);
                cmd.Parameters.AddWithValue("@contractid", strContractid);
                cmd.Parameters.AddWithValue("@stardate", dtStardate);
                // Stores the end at the last second of its day: 00:00:00 becomes 23:59:59 of the
                // same day, so the 有效 check in strConditions treats the contract as valid through
                // its whole final day.
                cmd.Parameters.AddWithValue("@enddate", dtEnddate.AddDays(1).AddSeconds(-1));
                cmd.Parameters.AddWithValue("@note", strNote);
                cmd.Parameters.AddWithValue("@year", strYear);
                cmd.Parameters.AddWithValue("@filename", strFilename);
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
                    // On failure rowsnum is not assigned; strException is the signal that no row
                    // was inserted.
                    exlog.insexception("rl_contractDAO.cs insContract", ex.Message);
                    trinfo.strException = "添加合同异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
        #region 按查询条件返回结果集
        /// <summary>
        /// 标准继承查询条件
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <returns></returns>
        public datasetinfo select_Contract(string strTiaojian)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try
                {
                    // The condition text is inserted as given, so it must be a complete WHERE body
                    // like strConditions returns; 1=1 returns every row with all columns, ordered
                    // by start then end date.
                    SqlDataAdapter da = new SqlDataAdapter("select * from rl_contract  where " + strTiaojian + " ORDER BY stardate,enddate", conn);
                    DataSet ds = new DataSet();
                    // Fill opens and closes the connection itself, which is why no Open call
                    // appears here.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the selectList_tiaojian tag, so log entries from this method
                    // and selectList_tiaojian share one label.
                    exlog.insexception("rl_contractDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }



        /// <summary>
        /// 查询结果集-
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojian(string strTiaojian)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                try
                {
                    // Handles the condition the same way as select_Contract but returns only seven
                    // columns, aliased to Chinese headings, so callers must read these columns by
                    // those headings rather than by table column names.
                    SqlDataAdapter da = new SqlDataAdapter("select staffid as 人员编号,staffname as 姓名,contractname as 合同名称,contractid as 合同号 ,stardate as 生效时间,enddate as 终止时间,note as 备注 from rl_contract  where " + strTiaojian + " ORDER BY stardate,enddate", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_contractDAO.cs selectList_tiaojian", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询某人的合同
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public datasetinfo selectList_A1(string strA1)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Exact staffid match bound as a parameter; the sort on stardate then enddate
                // lists a person's contracts in date order.
                cmd.CommandText = "select * from rl_contract  where staffid=@A1 ORDER BY stardate,enddate";
                cmd.Parameters.AddWithValue("@A1", strA1);
                myda.SelectCommand = cmd;
                try
                {
                    // The adapter opens the closed connection for the fill and closes it again; an
                    // empty match still yields a DataSet with an empty table.
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_contractDAO.cs selectList_A1", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }              
                
            }
            return dsinfo;
        }

        /// <summary>
        /// 合同号查询
        /// </summary>
        /// <param name="strContractid"></param>
        /// <returns></returns>
        public datasetinfo selectList(string strContractid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter myda = new SqlDataAdapter();
                DataSet myds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Same approach as selectList_A1 but keyed on contractid; when several rows share
                // a contract id, all of them are returned in date order.
                cmd.CommandText = "select * from rl_contract  where contractid=@contractid ORDER BY stardate,enddate";
                cmd.Parameters.AddWithValue("@contractid", strContractid);
                myda.SelectCommand = cmd;
                try
                {
                    myda.Fill(myds);
                    dsinfo.ds = myds;
                }
                catch (Exception ex)
                {
                    // As in every method here, the failure is logged and a message is returned
                    // instead of the exception, and ds stays unset.
                    exlog.insexception("rl_contractDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }              
                
            }
            return dsinfo;
        }
        #endregion
    }
}
