/*
 * Keeps the set of range values recorded for each dcid in dc_range. AddRange inserts one
 * dcid/range pair, and SelectConn counts how many rows hold a given pair. SelectRange lists every
 * range of a dcid and SelectRangeTop1 fetches a single one. The two DelRange overloads remove
 * either all ranges of a dcid or one pair. Every method opens a new connection for its single
 * statement. Failures are logged through exlog and surface as StrException, as 0 from SelectConn,
 * or as an empty string from SelectRangeTop1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace DC.DAL_SQL
{
    // 问卷调查范围数据访问类
    public class DcRangeDAO
    {
        /// <summary>
        /// Passed to Convert.ToInt32 when SelectConn converts the count scalar.
        /// </summary>
        private readonly CultureProvider cultureProvider = new CultureProvider();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 添加调查范围
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public TransitInfo AddRange(string dcid, string range)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                cmd.CommandText =
                    "INSERT INTO [dc_range] (dcid,range)VALUES (@dcid,@range)";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@range", range);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcrangeDAO.cs AddRange", ep.Message);
                    trinfo.StrException = "添加调查范围异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 查询调查范围
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public int SelectConn(string dcid, string range)
        {
            // Starts at 0 so the catch branch can return it unchanged, which makes a failed query
            // look the same as a pair that does not exist.
            int returnInt = 0;
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                cmd.CommandText =
                    "select count(*) from dc_range where dcid=@dcid AND range=@range";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@range", range);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    // count(*) always returns one row, so the scalar is never null and converts
                    // directly. The return sits inside the using block, so the connection is
                    // disposed as the method leaves.
                    returnInt = Convert.ToInt32(cmd.ExecuteScalar(), cultureProvider.Cu());
                    return returnInt;
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcrangeDAO.cs selectconn", ep.Message);
                    return returnInt;
                }
            }
        }

        /// <summary>
        /// 查询调查范围
        /// </summary>
        /// <param name="dcid"></param>
        /// <returns></returns>
        public DataSetInfo SelectRange(string dcid)
        {
            dsinfo = new DataSetInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Returns only the range column, in no guaranteed order because the query has no
                // ORDER BY. A dcid with no ranges gives an empty table, not an error.
                cmd.CommandText =
                    "select range from [dc_range] where dcid=@dcid";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                var dAdapter = new SqlDataAdapter { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    dAdapter.Fill(ds);
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcrangeDAO.cs selectRange", ep.Message);
                    dsinfo.StrException = "查询调查范围异常。";
                    return dsinfo;
                }

                dsinfo.Ds = ds;
            }

            return dsinfo;
        }
        

        /// <summary>
        /// 查询调查范围
        /// </summary>
        /// <param name="dcid"></param>
        /// <returns></returns>
        public string SelectRangeTop1(string dcid)
        {
            var returnString = "";
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // With TOP 1 and no ORDER BY, SQL Server may pick any matching row, so when a dcid
                // has several ranges the value returned is not fixed. The result is "" when no row
                // exists or the query fails.
                cmd.CommandText =
                    "select TOP 1 range from [dc_range] where dcid=@dcid";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    var drValue = cmd.ExecuteScalar();
                    // A NULL range would also give "", because DBNull.ToString() returns an empty
                    // string.
                    if (drValue != null) returnString = drValue.ToString();
                }
                catch (Exception ep)
                {
                    exlog.InsException("dcrangeDAO.cs selectRangeTop1", ep.Message);
                    return returnString;
                }
            }

            return returnString;
        }


        /// <summary>
        /// 删除一行数据
        /// </summary>
        /// <param name="dcid"></param>
        /// <returns></returns>
        public TransitInfo DelRange(string dcid)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Clears every range of the dcid in one statement; SuccessRows gives the number
                // removed, or 0 if the dcid had none.
                cmd.CommandText =
                    "DELETE  dc_range  WHERE dcid=@dcid";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dcrangeDAO.cs delRange", ep.Message);
                    trinfo.StrException = "删除一行异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除单位
        /// </summary>
        /// <param name="dcid"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public TransitInfo DelRange(string dcid, string range)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Both columns must match, so only that pair is deleted and the dcid's other
                // ranges stay. If the pair was stored twice, both copies go and SuccessRows is 2.
                cmd.CommandText =
                    "DELETE  dc_range  WHERE dcid=@dcid AND range=@range";
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@range", range);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    // Both DelRange overloads log under the same tag and report the same
                    // StrException text, so the message does not show which overload failed.
                    exlog.InsException("dcrangeDAO.cs delRange", ep.Message);
                    trinfo.StrException = "删除一行异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
