using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：短信服务商账号与短信通知模板，交给 LSSms。
    /// </summary>
    public class LS_Sms : LSSms
    {
        public datasetinfo selectsmsset_status(string strStatus)
        {
            return OlderInfo.Old(SelectSmsSetStatus(strStatus));
        }

        public datasetinfo selectsmsset(string strSmsName)
        {
            return OlderInfo.Old(SelectSmsSet(strSmsName));
        }

        public transitinfo updatesmsset(string strUserId, string strPasswd, string strStatus, string strChannel, string strSign, string strSmsName)
        {
            return OlderInfo.Old(UpdateSmsSet(strUserId, strPasswd, strStatus, strChannel, strSign, strSmsName));
        }

        public transitinfo inssms(string strUserId, string strPasswd, string strStatus, string strChannel, string strSign, string strSmsName)
        {
            return OlderInfo.Old(InsSms(strUserId, strPasswd, strStatus, strChannel, strSign, strSmsName));
        }

        public transitinfo inssmsnotice(string strModular, string strCategory, string strSmsName, string strTemplate, string strSign)
        {
            return OlderInfo.Old(InsSmsNotice(strModular, strCategory, strSmsName, strTemplate, strSign));
        }

        public datasetinfo selectsmsnotice()
        {
            return OlderInfo.Old(SelectSmsNotice());
        }

        public datasetinfo selectsmsnotice(string strCategory)
        {
            return OlderInfo.Old(SelectSmsNotice(strCategory));
        }

        public transitinfo delsmsnotice(int nId)
        {
            return OlderInfo.Old(DelSmsNotice(nId));
        }
    }
}
