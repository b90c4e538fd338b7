/*
 * Keeps temporary login locks in cms_iplock, keyed by account and IP. Ins writes a lock that
 * expires two minutes after the current time, UnLockTime returns the latest expiry for a pair,
 * Rows counts the pair's rows, Up moves every matching row's expiry, and Del purges expired rows.
 * Rows and UnLockTime do not filter by time, so they see only live locks if Del runs before them.
 * Writes report failure through TransitInfo.StrException, with Del and Up also setting
 * SuccessRows; reads log errors and return null or 0.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data.SqlClient;

namespace CMS.DAL_SQL
{
    public class CmsIpLockDAO
    {
        /// <summary>
        /// Replaced at the start of Ins, Del and Up so each returns a fresh result.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="Ip"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public TransitInfo Ins(string Account, string Ip, string State)
        {
            // Fresh result; StrException is set only if the insert throws.
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandText = @"insert into cms_iplock ([account],[ip],[state],[locktime],[unlocktime]) values (@account,@ip,@state,@locktime,@unlocktime)";
                command.CommandType = System.Data.CommandType.Text;
                command.Parameters.AddWithValue("@account", Account);
                command.Parameters.AddWithValue("@ip", Ip);
                command.Parameters.AddWithValue("@state", State);
                // DateTime.Now is the local clock of the machine running this code, not the
                // database server's.
                command.Parameters.AddWithValue("@locktime", System.DateTime.Now);
                // Lock length is fixed at two minutes: a row inserted at 10:00:00 gets unlocktime
                // 10:02:00 and is removed by the first Del run at or after 10:02:00.
                command.Parameters.AddWithValue("@unlocktime", System.DateTime.Now.AddMinutes(2));

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Logs the error; the caller sees only the failure text on trinfo.
                    exlog.InsException("CmsIpLockDAO.cs Ins", ex.Message);
                    trinfo.StrException = "添加日志异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 读取解锁时间
        /// </summary>
        /// <param name="Account">当前操作人账号</param>
        /// <param name="Ip">IP</param>
        /// <returns></returns>
        public object UnLockTime(string Account, string Ip)
        {
            // Stays null when no row matches the pair or the query throws, so callers must handle
            // null as well as a DateTime.
            object result = null;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Sorted newest expiry first because ExecuteScalar returns only the first column
                // of the first row, which here is the latest unlock time.
                command.CommandText = "select unlocktime from [cms_iplock] where account=@account AND ip=@ip order by unlocktime desc";
                command.Parameters.AddWithValue("@account", Account);
                command.Parameters.AddWithValue("@ip", Ip);

                if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                try
                {
                    // Returns null when the query yields no rows.
                    result = command.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsIpLockDAO.cs UnLockTime", ex.Message);
                }
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// 查询在锁定范围内账户ip的操作次数
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="Ip"></param>
        /// <returns></returns>
        public int Rows(string Account, string Ip)
        {
            int result = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Counts every row for the pair, expired or not; calling Del first limits the
                // count to unexpired locks.
                command.CommandText = "select count(1) from [cms_iplock] where account=@account AND ip=@ip";
                command.Parameters.AddWithValue("@account", Account);
                command.Parameters.AddWithValue("@ip", Ip);

                if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                try
                {
                    object o = command.ExecuteScalar();
                    // COUNT always yields one row, so o is non-null whenever the query runs;
                    // result stays 0 only on error.
                    if (o != null)
                    {
                        // The count is converted through its string form into an int.
                        result = Convert.ToInt32(o.ToString());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsIpLockDAO.cs Rows", ex.Message);
                }
                conn.Close();
            }
            return result;
        }

        /// <summary>
        /// 服务器时间为准，删除 已过锁定时间 removebehind
        /// </summary>
        /// <returns></returns>
        public TransitInfo Del()
        {
            // Fresh result, with SuccessRows filled only when the delete runs.
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandType = System.Data.CommandType.Text;
                // The <= comparison also removes a row expiring exactly at the current moment.
                command.CommandText = @"DELETE cms_iplock WHERE unlocktime<=@unlocktime";
                // Expiry is judged by this machine's clock, the same clock Ins used to stamp the
                // rows.
                command.Parameters.AddWithValue("@unlocktime", System.DateTime.Now);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                    // Number of expired lock rows removed.
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsIpLockDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除登录验证记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="Account"></param>
        /// <param name="UnLockTime"></param>
        /// <returns></returns>
        public TransitInfo Up(string Account, string Ip, DateTime UnLockTime)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = conn.CreateCommand();
                // Updates every row for the account and IP, so afterwards all of that pair's locks
                // share one unlock time and Del removes them together.
                command.CommandText = "UPDATE cms_iplock SET unlocktime=@unlocktime WHERE  account=@account AND ip=@ip ";
                command.Parameters.AddWithValue("@account", Account);
                command.Parameters.AddWithValue("@ip", Ip);
                command.Parameters.AddWithValue("@unlocktime", UnLockTime);

                if (conn.State == System.Data.ConnectionState.Closed) { conn.Open(); }
                try
                {
                    // SuccessRows is 0 when the pair has no lock rows, which is not treated as an
                    // error.
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsIpLockDAO.cs Up", ex.Message);
                    // Set only when the update throws; a zero-row update leaves StrException
                    // unset.
                    trinfo.StrException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
