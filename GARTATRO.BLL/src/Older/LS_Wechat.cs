using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：微信公众号/开放平台设置与模板消息设置，交给 LSWechat。
    /// </summary>
    public class LS_Wechat : LSWechat
    {
        public datasetinfo selectwechat()
        {
            return OlderInfo.Old(SelectWechat());
        }

        public transitinfo inswechat(string strAppId, string strAppSecret, string strOpenAppId, string strOpenAppSecret, string strDomain)
        {
            return OlderInfo.Old(InsWechat(strAppId, strAppSecret, strOpenAppId, strOpenAppSecret, strDomain));
        }

        /// <summary>
        /// 全部模板消息设置
        /// </summary>
        public datasetinfo selectls_wechatnotice()
        {
            return OlderInfo.Old(SelectWechatNotice());
        }

        /// <summary>
        /// 某类通知（category，如 维修处理通知）的模板消息设置
        /// </summary>
        public datasetinfo selectwechatnotice(string strCategory)
        {
            datasetinfo dsinfo = OlderInfo.Old(SelectWechatNotice());
            if (dsinfo.strException != null) return dsinfo;
            DataTable dt = dsinfo.ds.Tables[0];
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (dt.Rows[i]["category"].ToString() != strCategory) dt.Rows.RemoveAt(i);
            }
            dsinfo.dsrowscount = dt.Rows.Count;
            return dsinfo;
        }

        public transitinfo inswechatnotice(string strModular, string strCategory, string strTemplate)
        {
            return OlderInfo.Old(Ins(strModular, strCategory, strTemplate));
        }

        public transitinfo delwechatnotice(int nId)
        {
            return OlderInfo.Old(Del(nId.ToString()));
        }
    }
}
