using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称：系统设置，交给 LSSystemDAO；另有旧版 admin/login_systemset 的办公 IP 范围列表 ls_iplist（id、ipstar、ipend，12 位数字）。
    /// 新版没有此列表，安装程序不建 ls_iplist，表不存在时各方法给出异常信息。
    /// </summary>
    public class ls_systemDAO : LSSystemDAO
    {
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// IP 范围列表（id、ipstar、ipend）
        /// </summary>
        public datasetinfo selectiplist()
        {
            datasetinfo dsinfo = new datasetinfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlDataAdapter da = new SqlDataAdapter("SELECT id, ipstar, ipend FROM ls_iplist ORDER BY id", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.ds = ds;
                    dsinfo.dsrowscount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("ls_systemDAO.cs selectiplist", ex.Message);
                dsinfo.strException = "查询IP列表异常。";
                dsinfo.nException = 1;
            }
            return dsinfo;
        }

        /// <summary>
        /// 添加一个 IP 范围
        /// </summary>
        public transitinfo insIP(string strIpStar, string strIpEnd)
        {
            return Execute("ls_systemDAO.cs insIP", "INSERT INTO ls_iplist (ipstar, ipend) VALUES (@ipstar, @ipend)", "添加IP异常。",
                "@ipstar", strIpStar ?? string.Empty, "@ipend", strIpEnd ?? string.Empty);
        }

        /// <summary>
        /// 删除一个 IP 范围（按 id）
        /// </summary>
        public transitinfo delIPid(string strId)
        {
            int id;
            if (!int.TryParse((strId ?? string.Empty).Trim(), out id)) return new transitinfo();
            return Execute("ls_systemDAO.cs delIPid", "DELETE FROM ls_iplist WHERE id=@id", "删除IP异常。", "@id", id);
        }

        private transitinfo Execute(string source, string sql, string message, params object[] nameValues)
        {
            transitinfo trinfo = new transitinfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    for (int i = 0; i + 1 < nameValues.Length; i += 2)
                    {
                        cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
                    }
                    conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException(source, ex.Message);
                trinfo.strException = message;
                trinfo.nException = 1;
            }
            return trinfo;
        }
    }
}
