using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：邮件设置与发信，交给 LSEmail。
    /// </summary>
    public class LS_Email : LSEmail
    {
        /// <summary>
        /// 邮件设置（一行）；未设置时为空表
        /// </summary>
        public datasetinfo selectemailset()
        {
            return OlderInfo.Old(SelectEmailSet());
        }

        /// <summary>
        /// 修改邮件设置；旧版没有的测试邮件地址、内容、时间保持原值
        /// </summary>
        public transitinfo updateemailset(string strEmailName, string strUserName, string strPasswd, string strSmtpName, string strSmtpPort, string strEmailSign)
        {
            DataTable dt = SelectEmailSet();
            string testemail = dt.Rows.Count > 0 ? dt.Rows[0]["testemail"].ToString() : string.Empty;
            string testnote = dt.Rows.Count > 0 ? dt.Rows[0]["testnote"].ToString() : string.Empty;
            string testtime = dt.Rows.Count > 0 ? dt.Rows[0]["testtime"].ToString() : string.Empty;
            return OlderInfo.Old(UpdateEmailSet(strEmailName, strUserName, strPasswd, strSmtpName, strSmtpPort, strEmailSign, testemail, testnote, testtime));
        }

        public transitinfo toEmail(string strTo, string strSubject, string strHtml)
        {
            return OlderInfo.Old(ToEmail(strTo, strSubject, strHtml));
        }
    }
}
