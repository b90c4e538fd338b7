using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 人员登录日志 ls_stafflog（表结构在 LSStaffDAO.CreateTables）
    /// </summary>
    public class LSStaffLogDAO
    {
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 写一条登录记录。strWay 为登录方式：密码、IC、微信。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strWay, string strName, string strIp)
        {
            TransitInfo trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "INSERT INTO ls_stafflog ([人员编号], [姓名], [登录方式], [登录IP], [登录时间]) VALUES (@staffid, @name, @way, @ip, @time)";
                    cmd.Parameters.AddWithValue("@staffid", strStaffId ?? string.Empty);
                    cmd.Parameters.AddWithValue("@name", strName ?? string.Empty);
                    cmd.Parameters.AddWithValue("@way", strWay ?? string.Empty);
                    cmd.Parameters.AddWithValue("@ip", strIp ?? string.Empty);
                    cmd.Parameters.AddWithValue("@time", DateTime.Now);
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSStaffLogDAO.cs Ins", ex.Message);
                trinfo.StrException = "写入登录日志异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 某人员的登录记录，新的在前；id 在第 0 列。
        /// </summary>
        public DataSetInfo SelectStaffLog(string strStaffId)
        {
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT id, [人员编号], [姓名], [登录方式], [登录IP], CONVERT(varchar(100), [登录时间], 20) AS [登录时间] FROM ls_stafflog WHERE [人员编号]=@staffid ORDER BY id DESC";
                    cmd.Parameters.AddWithValue("@staffid", strStaffId ?? string.Empty);
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSStaffLogDAO.cs SelectStaffLog", ex.Message);
                dsinfo.StrException = "查询登录日志异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 全部登录记录分页（新的在前），DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectStaffLog(int nPage, int nRows)
        {
            if (nRows < 1) nRows = 20;
            if (nPage < 1) nPage = 1;
            int nStar = (nPage - 1) * nRows;
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP " + nRows.ToString() + " [人员编号], [姓名], [登录方式], [登录IP], CONVERT(varchar(100), [登录时间], 20) AS [登录时间] FROM ls_stafflog" +
                        " WHERE id NOT IN (SELECT TOP " + nStar.ToString() + " id FROM ls_stafflog ORDER BY id DESC) ORDER BY id DESC";
                    SqlCommand cmdCount = conn.CreateCommand();
                    cmdCount.CommandText = "SELECT COUNT(*) FROM ls_stafflog";
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    conn.Open();
                    dsinfo.DsRowsCount = Convert.ToInt32(cmdCount.ExecuteScalar());
                    dsinfo.Ds = ds;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSStaffLogDAO.cs SelectStaffLog(page)", ex.Message);
                dsinfo.StrException = "查询登录日志异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 某时段（起始日期含，终止日期不含）的全部登录记录：人员编号、姓名、登录IP、登录时间（yyyy-MM-dd HH:mm:ss）。
        /// </summary>
        public DataSetInfo SelectStaffLogDate(string strStar, string strEnd)
        {
            DataSetInfo dsinfo = new DataSetInfo();
            try
            {
                DateTime dtStar = DateTime.Parse(strStar);
                DateTime dtEnd = DateTime.Parse(strEnd);
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT [人员编号], [姓名], [登录IP], CONVERT(varchar(100), [登录时间], 20) AS [登录时间] FROM ls_stafflog WHERE [登录时间]>=@star AND [登录时间]<@end ORDER BY id";
                    cmd.Parameters.AddWithValue("@star", dtStar);
                    cmd.Parameters.AddWithValue("@end", dtEnd);
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSStaffLogDAO.cs SelectStaffLogDate", ex.Message);
                dsinfo.StrException = "查询登录日志异常。";
            }
            return dsinfo;
        }

        /// <summary>
        /// 删除某人员 nDays 天以前的登录记录。
        /// </summary>
        public TransitInfo ClearStaffLog(string strStaffId, int nDays)
        {
            TransitInfo trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "DELETE FROM ls_stafflog WHERE [人员编号]=@staffid AND [登录时间]<@time";
                    cmd.Parameters.AddWithValue("@staffid", strStaffId ?? string.Empty);
                    cmd.Parameters.AddWithValue("@time", DateTime.Now.Date.AddDays(-nDays));
                    conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSStaffLogDAO.cs ClearStaffLog", ex.Message);
                trinfo.StrException = "清理登录日志异常。";
            }
            return trinfo;
        }
    }
}
