/*
 * Sends repair notifications by email, SMS or WeChat. They go either to the person who reported a
 * fault, as a progress update or a request to rate the service, or to a repair worker, as a new
 * task. sbClass separately trims scanned asset codes. Each send method first reads its channel's
 * settings or message template through a BLL object into the shared dsinfo field, and yields an
 * empty string if that query failed or returned no rows. Otherwise it returns a short channel
 * label, but only when the send call reports success. Labels for the reporter end with a separator
 * character, while the repair worker labels do not.
 */
using System;
using System.Web.UI;
using Newtonsoft.Json;

namespace Web
{
    /// <summary>
    /// Holds one instance of each data-access and sending helper. Its methods can be called in any
    /// order, but they all share dsinfo and trinfo.
    /// </summary>
    class wx_class
    {
        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// Reused by every method for query results and overwritten on each lookup, so after a call
        /// it holds only the last query made; each check reads it right after the call that filled
        /// it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the result of the last email send. Only its strException is read, and a null value
        /// is the sole sign of success.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        GARTATRO.BLL.LS_Wechat wechatBLL = new GARTATRO.BLL.LS_Wechat();

        /// <summary>
        /// Pushes WeChat template messages. A send counts only when the returned text exactly
        /// matches the expected success text.
        /// </summary>
        WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();

        /// <summary>
        /// Sends SMS templates. As with WeChat, only an exact match on the returned text counts as
        /// sent.
        /// </summary>
        SmsApi sms = new SmsApi();
        /// <summary>
        /// 维修人员身份类别 ，得到结果为 科长/维修/护工/园艺，/空白
        /// </summary>
        /// <param name="strStaffid">维修人员编号 </param>
        /// <returns></returns>
        public String getstaffcategory(string strStaffid)
        {
            string result = "";
            // Returns the staffcategory column of the first matching repairman row; on a query
            // error or no match, the empty result is returned instead.
            dsinfo=this.wx_systemBLL.selectRepairman(strStaffid);
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                return dsinfo.ds.Tables[0].Rows[0]["staffcategory"].ToString();
            }
            return result;
        }
        /// <summary>
        /// 邮件通知报修人 处理进度
        /// </summary>
        /// <param name="strStaffname">报修人姓名</param>
        /// <param name="emailname">报修人email</param>
        /// <param name="strState">报修处理 状态</param>
        /// <param name="strTrouble">本次处理更新内容</param>
        /// <param name="strManager">报修处理人</param>
        /// <returns></returns>
        public string sendemail_prossing(string strStaffname, string emailname, string strState, string strTrouble, String strManager)
        {
            string result = "";
            // Sending needs an email settings row whose emailname is not blank. The recipient
            // itself comes from the emailname parameter, so that column only acts as a gate here.
            dsinfo = this.emailBLL.selectemailset();
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                {
                    // A blank state means nothing is sent and the empty label is returned.
                    if (!String.IsNullOrWhiteSpace(strState))
                    {
                        string strsubject = strStaffname + "，您的报修处理进度有更新";
                        // These three values are HTML-encoded because they are placed inside the
                        // HTML body; the reporter's name goes only into the subject.
                        strManager = System.Web.HttpUtility.HtmlEncode(strManager);
                        strState = System.Web.HttpUtility.HtmlEncode(strState);
                        strTrouble = System.Web.HttpUtility.HtmlEncode(strTrouble);
                        // The run of &nbsp; pushes the timestamp toward the right. The timestamp
                        // uses the server's current culture format.
                        string strbody = "<DIV style=\"FONT-SIZE: 14px\">您的报修由" + strManager + "负责处理，处理状态：" + strState + "<BR>更新内容：" + strTrouble + "<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + System.DateTime.Now.ToString() + "</DIV>";
                        // A null strException on the send result is the only success signal;
                        // otherwise result stays empty.
                        trinfo = this.emailBLL.toEmail(emailname, strsubject, strbody);
                        if (trinfo.strException == null)
                        {
                            result = "邮件、";
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 邮件通知报修人 评价
        /// </summary>
        /// <param name="strStaffname">报修人姓名</param>
        /// <param name="emailname">报修人email</param>
        /// <returns></returns>
        public string sendemail_evaluate(string strStaffname, string emailname)
        {
            string result = "";
            // Same settings gate as the progress mail but with no state check, so any call with a
            // usable settings row sends the rating request.
            dsinfo = this.emailBLL.selectemailset();
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                {

                    string strsubject = strStaffname + "，请对维修服务进行评价";
                    // Only fixed text and the current time go into this body, so no HTML encoding
                    // is done here.
                    string strbody = "<DIV style=\"FONT-SIZE: 14px\">您的报修已经处理完成，请登录后打开“报修查询”，给本次维修作出评价。<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + System.DateTime.Now.ToString() + "</DIV>";
                    trinfo = this.emailBLL.toEmail(emailname, strsubject, strbody);
                    if (trinfo.strException == null)
                    {
                        result = "邮件、";
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// 短信通知报修人 处理进度，短信内容超过20字时截断
        /// </summary>
        /// <param name="strManager">处理人</param>
        /// <param name="mobile">报修人手机</param>
        /// <param name="strState">报修处理 状态</param>
        /// <param name="strContent">本次处理更新内容</param>
        /// <returns></returns>
        public string sendsms_prossing(string strManager, string mobile, string strState, string strContent)
        {
            string result = "";
            // The mobile must be 11 digits starting with 1. Anything else, including surrounding
            // spaces, returns the empty label without touching the database.
            if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$"))
            {
                // A row for status "T" must exist before the notice template is read. Both lookups
                // overwrite dsinfo, so the second replaces the first.
                dsinfo = this.smsBLL.selectsmsset_status("T");
                if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = this.smsBLL.selectsmsnotice("维修处理通知");
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The notice row supplies the sender name, template id and signature, each
                        // trimmed of padding.
                        string smsname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                        string templateId = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                        string tSign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();
                        // Content is fitted before sending. Over 20 characters keeps the first 16
                        // plus three dots, so 25 characters become 19. One to 20 characters get a
                        // full-width full stop unless they already end with one. Empty content
                        // becomes a fixed placeholder.
                        if (strContent.Length > 20)
                        {
                            strContent = strContent.Substring(0, 16) + "...";
                        }
                        else if (strContent.Length > 0)
                        {
                            if (!strContent.Substring(strContent.Length - 1, 1).EndsWith("。"))
                            {
                                strContent = strContent + "。";
                            }
                           
                        }
                        else
                        {
                            strContent = "无。";
                        }
                        // ASCII commas become full-width commas after the fitting; the swap is one
                        // character for one, so the length set above is unchanged.
                        strContent = strContent.Replace(',', '，');
                        // SmsMT receives the values positionally in this order: handler, state,
                        // content.
                        string[] params1 = new string[3] { strManager, strState, strContent };

                        // Only an exact match on the success text returned by SmsMT sets the
                        // label.
                        if (sms.SmsMT(params1, mobile, templateId, tSign, smsname) == "发送成功")
                        {
                            result = "短信、";
                        }
                    }
                }

            }
            return result;
        }
        /// <summary>
        /// 短信通知报修人 评价
        /// </summary>
        /// <param name="strStaffname">报修人姓名</param>
        /// <param name="mobile">报修人手机</param>
        /// <returns></returns>
        public string sendsms_evaluate(string strStaffname, string mobile)
        {
            string result = "";
            // Same mobile and status checks as the progress SMS. Only the notice name differs, and
            // the single parameter is the reporter's name.
            if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$"))
            {
                dsinfo = this.smsBLL.selectsmsset_status("T");
                if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = this.smsBLL.selectsmsnotice("维修评价通知");
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string smsname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                        string templateId = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                        string tSign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                        string[] params1 = new string[1] { strStaffname };

                        if (sms.SmsMT(params1, mobile, templateId, tSign, smsname) == "发送成功")
                        {
                            result = "短信、";
                        }
                    }
                }

            }
            return result;
        }


        /// <summary>
        /// 微信通知报修人 处理进度
        /// </summary>
        /// <param name="strStaffname"></param>
        /// <param name="openid"></param>
        /// <param name="Trouble"></param>
        /// <param name="reportdatetime"></param>
        /// <param name="strManager"></param>
        /// <param name="strNote"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public String sendwechat_prossing(string strStaffname, string openid, string Trouble, string reportdatetime, string strManager, string strNote, string strState)
        {
            string result = "";

            // No openid check and no status gate here; only the notice template row is required.
            dsinfo=this.wechatBLL.selectwechatnotice("维修处理通知");
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Values go to the template in this order: fault, reporter, report time, handler,
                // state. strNote is passed as its own argument.
                string[] value = { Trouble, strStaffname, reportdatetime, strManager, strState };
                //推送消息给报修人
                if (WeChatGetUserIdOpen.SendTempletMessge(openid, dsinfo.ds.Tables[0].Rows[0]["template"].ToString(), "报修处理进度更新", value, strNote) == "推送成功")
                {
                    result = "微信、";
                }
            }

            return result;
        }
        /// <summary>
        /// 邮件通知 维修人新任务 
        /// </summary>
        /// <param name="strStaffid">维修人员</param>
        /// <param name="strState"></param>
        /// <param name="strTrouble">新任务内容</param>
        /// <param name="company">公司名称</param>
        /// <param name="id">报修单号</param>
        /// <returns></returns>
        public string sendemail_repairman(string strStaffid, string strState, string strTrouble,string company,string id)
        {
            string result = "";
            dsinfo = this.emailBLL.selectemailset();
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()))
                {
                    if (!String.IsNullOrWhiteSpace(strState))
                    {
                        // After the settings and state checks, dsinfo is replaced by the worker's
                        // staff row, whose 邮箱 column becomes the recipient. With no staff row,
                        // nothing is sent.
                        dsinfo = this.staffBLL.selectstaff_zhengjian(strStaffid);
                        if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string strsubject = company + "：接单通知";
                            // The order number and task text are encoded for the HTML body;
                            // company reaches only the subject.
                            id = System.Web.HttpUtility.HtmlEncode(id);
                            strTrouble = System.Web.HttpUtility.HtmlEncode(strTrouble);
                            string strbody = "<DIV style=\"FONT-SIZE: 14px\">报修单号：" + id + "，工作任务："+ strTrouble+ "<BR>请及时登录接单，系统随时会将此单分配给其他工作人员。<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + System.DateTime.Now.ToString() + "</DIV>";
                            trinfo = this.emailBLL.toEmail(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString(), strsubject, strbody);
                            if (trinfo.strException == null)
                            {
                                result = "邮件";
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 短信通知 维修人新任务 
        /// </summary>
        /// <param name="strStaffid">维修人员</param>
        /// <param name="strContent">新任务内容</param>
        /// <param name="id">报修单号</param>
        /// <returns></returns>
        public string sendsms_repairman(string strStaffid, string strContent, string  id)
        {
            string result = "";
            // The worker is looked up first because the mobile comes from the 电话 column of that
            // row, not from a parameter. The settings and template lookups then overwrite dsinfo.
            dsinfo = this.staffBLL.selectstaff_zhengjian(strStaffid);
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string mobile = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$"))
                {
                    dsinfo = this.smsBLL.selectsmsset_status("T");
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dsinfo = this.smsBLL.selectsmsnotice("报修发布通知");
                        if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string smsname = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            string templateId = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            string tSign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();
                            // Same content fitting as the progress SMS, so a 30-character task
                            // becomes its first 16 characters plus three dots.
                            if(strContent.Length>20)
                            {
                                strContent = strContent.Substring(0,16)+"...";
                            }
                            else if (strContent.Length > 0)
                            {
                                if (!strContent.Substring(strContent.Length - 1, 1).EndsWith("。"))
                                {
                                    strContent = strContent + "。";
                                }
                            }
                            else
                            {
                                strContent = "无。";
                            }
                            strContent = strContent.Replace(',', '，');
                            // Two values in this order: order number, then task text.
                            string[] params1 = new string[2] { id, strContent};

                            if (sms.SmsMT(params1, mobile, templateId, tSign, smsname) == "发送成功")
                            {
                                result = "短信";
                            }
                        }
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// 微信通知维修人 新任务
        /// </summary>
        /// <param name="openid"></param>
        /// <param name="Trouble"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public String sendwechat_repairman(string openid, string Trouble, string id)
        {
            string result = "";

            // Needs only the notice template row. The values are the order number and then the
            // task, with an empty note.
            dsinfo = this.wechatBLL.selectwechatnotice("报修发布通知");
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string[] value = { id, Trouble };
                //推送消息给维修人员
                if (WeChatGetUserIdOpen.SendTempletMessge(openid, dsinfo.ds.Tables[0].Rows[0]["template"].ToString(), "报修发布通知", value, "") == "推送成功")
                {
                    result = "微信";
                }
            }

            return result;
        }

    }

    /// <summary>
    /// Extracts an asset number from a scanned QR code value.
    /// </summary>
    class sbClass
    {
        /// <summary>
        /// 截取二维码中资产编号
        /// </summary>
        /// <param name="DeviceNumberHttp"></param>
        /// <returns></returns>
        public string GetDeviceNumber(string DeviceNumberHttp)
        {
            // The value is trimmed first. Values of 4 characters or fewer, including "http"
            // itself, are returned as they are.
            DeviceNumberHttp = DeviceNumberHttp.Trim();
            if (DeviceNumberHttp.Length > 4)
            {
                // The prefix test ignores case, so "HTTP" and "Http" are treated alike.
                if (string.Equals(DeviceNumberHttp.Substring(0, 4).ToLower(), "http"))
                {
                    // Keeps everything after the first '='. For "http?n=AB12" the '=' is at index
                    // 6, so the result starts at 7 and is "AB12". With no '=', IndexOf gives -1,
                    // the start becomes 0 and the whole trimmed value is kept.
                    DeviceNumberHttp = DeviceNumberHttp.Substring(DeviceNumberHttp.IndexOf('=') + 1, DeviceNumberHttp.Length - (DeviceNumberHttp.IndexOf('=') + 1));
                }
            }
            return DeviceNumberHttp;
        }
    }
}
