using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称（旧版各模块安装类、admin/login_manager 所用）：登记、列出模块的管理员等级（ls_managerrank）。
    /// </summary>
    public class ls_managersDAO : LSManagerDAO
    {
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 等级是否已登记：rowsnum 为登记的条数
        /// </summary>
        public transitinfo chaRank(string strRank)
        {
            transitinfo trinfo = new transitinfo();
            trinfo.rowsnum = new LSPublicClassDAO().Rows("ls_managerrank", "rank", strRank);
            return trinfo;
        }

        /// <summary>
        /// 登记等级（已登记的不重复添加）
        /// </summary>
        public transitinfo ins_managerrank(string strRank)
        {
            transitinfo trinfo = chaRank(strRank);
            if (trinfo.rowsnum > 0) return trinfo;
            trinfo = new transitinfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "INSERT INTO ls_managerrank ([rank]) VALUES (@rank)";
                    cmd.Parameters.AddWithValue("@rank", strRank ?? string.Empty);
                    conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("ls_managersDAO.cs ins_managerrank", ex.Message);
                trinfo.strException = "添加管理员等级异常。";
                trinfo.nException = 1;
            }
            return trinfo;
        }

        /// <summary>
        /// 各模块登记的管理员等级，ds.Tables[0] 一列 rank
        /// </summary>
        public datasetinfo ManagerRankSelect()
        {
            datasetinfo dsinfo = new datasetinfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlDataAdapter da = new SqlDataAdapter("SELECT [rank] FROM ls_managerrank ORDER BY id", conn);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.ds = ds;
                    dsinfo.dsrowscount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("ls_managersDAO.cs ManagerRankSelect", ex.Message);
                dsinfo.strException = "查询管理员等级异常。";
                dsinfo.nException = 1;
            }
            return dsinfo;
        }
    }
}
