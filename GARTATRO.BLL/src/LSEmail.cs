using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Text;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 邮件设置与发信：用 System.Net.Mail 发到设置中的 SMTP 服务器（smtpname:smtpport）。
    /// </summary>
    public class LSEmail
    {
        private readonly LSEmailDAO emailDAO = new LSEmailDAO();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// 邮件设置（一行：emailname, username, passwd, smtpname, smtpport, emailsign, testemail, testnote, testtime）；
        /// 未设置或查询出错时为空表。
        /// </summary>
        public DataTable SelectEmailSet()
        {
            DataSetInfo dsinfo = emailDAO.SelectEmailSet();
            if (dsinfo.StrException != null || dsinfo.Ds == null || dsinfo.Ds.Tables.Count == 0)
            {
                return new DataTable();
            }
            return dsinfo.Ds.Tables[0];
        }

        /// <summary>
        /// 修改邮件设置（密码留空则不改）。
        /// </summary>
        public TransitInfo UpdateEmailSet(string strEmailName, string strUserName, string strPasswd, string strSmtpName, string strSmtpPort, string strEmailSign, string strTestEmail, string strTestNote, string strTestTime)
        {
            return emailDAO.UpdateEmailSet(strEmailName, strUserName, strPasswd, strSmtpName, strSmtpPort, strEmailSign, strTestEmail, strTestNote, strTestTime);
        }

        /// <summary>
        /// 发信地址；未设置为空串（据此判断邮件可用）。
        /// </summary>
        public string GetEmailName()
        {
            return Setting("emailname");
        }

        /// <summary>
        /// 每日测试邮件的时间（HH:mm）；未设置或数据库还不可用时为空串。
        /// </summary>
        public string GetTestTime()
        {
            return Setting("testtime");
        }

        /// <summary>
        /// 发一封 HTML 邮件；收件地址可用“,”或“;”分隔多个。成功 SuccessRows 为 1，否则 StrException 为原因。
        /// </summary>
        public TransitInfo ToEmail(string strTo, string strSubject, string strHtml)
        {
            trinfo = new TransitInfo();
            DataTable dt = SelectEmailSet();
            if (dt.Rows.Count == 0 || string.IsNullOrWhiteSpace(dt.Rows[0]["emailname"].ToString()) || string.IsNullOrWhiteSpace(dt.Rows[0]["smtpname"].ToString()))
            {
                trinfo.StrException = "没有设置邮件服务。";
                return trinfo;
            }
            if (string.IsNullOrWhiteSpace(strTo))
            {
                trinfo.StrException = "没有收件地址。";
                return trinfo;
            }
            DataRow row = dt.Rows[0];
            try
            {
                int port;
                if (!int.TryParse(row["smtpport"].ToString().Trim(), out port) || port <= 0)
                {
                    port = 25;
                }
                using (MailMessage message = new MailMessage())
                {
                    message.From = new MailAddress(row["emailname"].ToString().Trim(), row["emailsign"].ToString().Trim(), Encoding.UTF8);
                    foreach (string address in strTo.Split(new[] { ',', ';', '，', '；' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (!string.IsNullOrWhiteSpace(address))
                        {
                            message.To.Add(address.Trim());
                        }
                    }
                    message.Subject = strSubject ?? string.Empty;
                    message.SubjectEncoding = Encoding.UTF8;
                    message.Body = strHtml ?? string.Empty;
                    message.BodyEncoding = Encoding.UTF8;
                    message.IsBodyHtml = true;
                    using (SmtpClient client = new SmtpClient(row["smtpname"].ToString().Trim(), port))
                    {
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        client.Timeout = 30000;
                        // 587 为提交端口，用 STARTTLS。
                        client.EnableSsl = port == 587;
                        string strUser = row["username"].ToString().Trim();
                        if (!string.IsNullOrEmpty(strUser))
                        {
                            client.Credentials = new NetworkCredential(strUser, row["passwd"].ToString());
                        }
                        client.Send(message);
                    }
                }
                trinfo.SuccessRows = 1;
            }
            catch (Exception ex)
            {
                exlog.InsException("LSEmail.cs ToEmail", ex.Message);
                trinfo.StrException = "发送邮件异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 每日测试邮件：把测试内容发到测试地址；没有测试地址则不发。
        /// </summary>
        public TransitInfo ToTestEmail()
        {
            string strTo = Setting("testemail");
            if (string.IsNullOrWhiteSpace(strTo))
            {
                return new TransitInfo();
            }
            string strNote = Setting("testnote");
            if (string.IsNullOrWhiteSpace(strNote))
            {
                strNote = "测试邮件。";
            }
            string strBody = "<DIV style=\"FONT-SIZE: 14px\">" + System.Web.HttpUtility.HtmlEncode(strNote) + "<BR><BR>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "</DIV>";
            return ToEmail(strTo, "测试邮件", strBody);
        }

        private string Setting(string strColumn)
        {
            DataTable dt = SelectEmailSet();
            if (dt.Rows.Count == 0 || !dt.Columns.Contains(strColumn))
            {
                return string.Empty;
            }
            return dt.Rows[0][strColumn].ToString().Trim();
        }
    }
}
