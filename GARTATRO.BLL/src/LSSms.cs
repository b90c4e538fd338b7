using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 短信服务商账号与短信通知模板（发送见 Web.SmsApi）
    /// </summary>
    public class LSSms
    {
        private readonly LSSmsDAO smsDAO = new LSSmsDAO();

        /// <summary>
        /// 某状态（'T' 为启用）的服务商名称；没有为空串。
        /// </summary>
        public string GetSmsName(string strStatus)
        {
            return smsDAO.GetSmsName(strStatus);
        }

        /// <summary>
        /// 某状态（'T' 为启用）的服务商签名；没有为空串。
        /// </summary>
        public string GetSign(string strStatus)
        {
            return smsDAO.GetSign(strStatus);
        }

        /// <summary>
        /// 某服务商的账号设置（smsname, userid, passwd, status, channel, sign）。
        /// </summary>
        public DataSetInfo SelectSmsSet(string strSmsName)
        {
            return smsDAO.SelectSmsSet(strSmsName);
        }

        /// <summary>
        /// 某状态（'T' 为启用）的服务商账号设置。
        /// </summary>
        public DataSetInfo SelectSmsSetStatus(string strStatus)
        {
            return smsDAO.SelectSmsSetStatus(strStatus);
        }

        /// <summary>
        /// 修改服务商账号（密码留空则不改）。
        /// </summary>
        public TransitInfo UpdateSmsSet(string strUserId, string strPasswd, string strStatus, string strChannel, string strSign, string strSmsName)
        {
            return smsDAO.UpdateSmsSet(strUserId, strPasswd, strStatus, strChannel, strSign, strSmsName);
        }

        /// <summary>
        /// 添加服务商账号。
        /// </summary>
        public TransitInfo InsSms(string strUserId, string strPasswd, string strStatus, string strChannel, string strSign, string strSmsName)
        {
            return smsDAO.InsSms(strUserId, strPasswd, strStatus, strChannel, strSign, strSmsName);
        }

        /// <summary>
        /// 添加短信通知模板。
        /// </summary>
        public TransitInfo InsSmsNotice(string strModular, string strCategory, string strSmsName, string strTemplate, string strSign)
        {
            return smsDAO.InsSmsNotice(strModular, strCategory, strSmsName, strTemplate, strSign);
        }

        /// <summary>
        /// 全部短信通知模板（id, modular, category, smsname, template, smssign）。
        /// </summary>
        public DataSetInfo SelectSmsNotice()
        {
            return smsDAO.SelectSmsNotice();
        }

        /// <summary>
        /// 某通知类别在启用的服务商下的模板（smsname, template, smssign）。
        /// </summary>
        public DataSetInfo SelectSmsNotice(string strCategory)
        {
            return smsDAO.SelectSmsNotice(strCategory);
        }

        /// <summary>
        /// 删除短信通知模板。
        /// </summary>
        public TransitInfo DelSmsNotice(int nId)
        {
            return smsDAO.DelSmsNotice(nId);
        }
    }
}
