using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 安装管理中心：测试连接、建表、示例人员、重设管理员密码。
    /// </summary>
    public class LSInstall
    {
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSInstallDAO installDAO = new LSInstallDAO();

        /// <summary>
        /// 测试数据库连接（web.config 的 lsstring）
        /// </summary>
        public TransitInfo TestConn()
        {
            trinfo = installDAO.TestConn();
            return trinfo;
        }

        /// <summary>
        /// 建立管理中心的全部数据表（已有的先删除），写入默认数据与管理员 admin
        /// </summary>
        /// <param name="strAdminPassword">admin 的密码（Password.PasswordM 的结果）</param>
        public TransitInfo CreateTableLS(string strAdminPassword)
        {
            trinfo = installDAO.CreateTableLS(strAdminPassword);
            return trinfo;
        }

        /// <summary>
        /// 示例人员 123、999
        /// </summary>
        /// <param name="strPassword123">123 的密码（Password.Psd 的结果）</param>
        /// <param name="strPassword999">999 的密码（Password.Psd 的结果）</param>
        public TransitInfo InsExample(string strPassword123, string strPassword999)
        {
            trinfo = installDAO.InsExample(strPassword123, strPassword999);
            return trinfo;
        }

        /// <summary>
        /// 重设管理员 admin 的密码
        /// </summary>
        /// <param name="strAdminPassword">admin 的密码（Password.PasswordM 的结果）</param>
        public TransitInfo ManagerSet(string strAdminPassword)
        {
            trinfo = installDAO.ManagerSet(strAdminPassword);
            return trinfo;
        }
    }
}
