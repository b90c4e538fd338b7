using System;
using System.Data.SqlClient;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 异常日志 ls_exception
    /// </summary>
    public class LSExceptionDAO
    {
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 写入异常日志；日志本身写不进时不再抛出
        /// </summary>
        public void InsException(string source, string message)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = new SqlCommand("INSERT INTO ls_exception (exceptionsource, exceptionmessage, exceptiontime) VALUES (@source, @message, @time)", conn);
                    cmd.Parameters.AddWithValue("@source", source ?? string.Empty);
                    cmd.Parameters.AddWithValue("@message", message ?? string.Empty);
                    cmd.Parameters.AddWithValue("@time", DateTime.Now);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// 旧版名称
    /// </summary>
    public class ls_exception : LSExceptionDAO
    {
        public void insexception(string source, string message)
        {
            InsException(source, message);
        }
    }
}
