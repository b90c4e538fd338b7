using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 微信设置与微信通知模板
    /// </summary>
    public class LSWechat
    {
        private readonly LSWechatDAO wechatDAO = new LSWechatDAO();

        /// <summary>
        /// 微信设置（appid, appsecret, open_appid, open_appsecret, domain）；未设置则没有行。
        /// </summary>
        public DataSetInfo SelectWechat()
        {
            return wechatDAO.SelectWechat();
        }

        /// <summary>
        /// 保存微信设置（secret 留空则不改）。
        /// </summary>
        public TransitInfo InsWechat(string strAppId, string strAppSecret, string strOpenAppId, string strOpenAppSecret, string strDomain)
        {
            return wechatDAO.InsWechat(strAppId, strAppSecret, strOpenAppId, strOpenAppSecret, strDomain);
        }

        /// <summary>
        /// 全部微信通知模板（id, modular, category, template）。
        /// </summary>
        public DataSetInfo SelectWechatNotice()
        {
            return wechatDAO.SelectWechatNotice();
        }

        /// <summary>
        /// 添加微信通知模板。
        /// </summary>
        public TransitInfo Ins(string strModular, string strCategory, string strTemplate)
        {
            return wechatDAO.Ins(strModular, strCategory, strTemplate);
        }

        /// <summary>
        /// 删除微信通知模板。
        /// </summary>
        public TransitInfo Del(string strId)
        {
            return wechatDAO.Del(strId);
        }
    }
}
