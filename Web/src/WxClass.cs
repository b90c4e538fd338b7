using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web
{
    /// <summary>
    /// 网上报修 通知：处理进度、评价提醒、新任务，经邮件、短信、微信发出（class.cs 中 wx_class 的新名称）。
    /// 每个方法成功时返回通道名称（如“邮件、”），否则返回空串，调用方把结果连起来显示已通知的通道。
    /// </summary>
    public class WxClass
    {
        private readonly LSEmail emailBLL = new LSEmail();
        private readonly LSSms smsBLL = new LSSms();
        private readonly LSWechat wechatBLL = new LSWechat();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly SmsApi sms = new SmsApi();
        private readonly WeChatGetUserIdOpen weChat = new WeChatGetUserIdOpen();

        /// <summary>
        /// 邮件通知报修人 处理进度
        /// </summary>
        public string SendEmailProssing(string strStaffname, string emailname, string strState, string strTrouble, string strManager)
        {
            if (string.IsNullOrWhiteSpace(emailBLL.GetEmailName()) || string.IsNullOrWhiteSpace(strState))
            {
                return string.Empty;
            }
            string strsubject = strStaffname + "，您的报修处理进度有更新";
            string strbody = "<DIV style=\"FONT-SIZE: 14px\">您的报修由" + HttpUtility.HtmlEncode(strManager) + "负责处理，处理状态：" + HttpUtility.HtmlEncode(strState) + "<BR>更新内容：" + HttpUtility.HtmlEncode(strTrouble) + "<BR><BR>" + DateTime.Now.ToString() + "</DIV>";
            return emailBLL.ToEmail(emailname, strsubject, strbody).StrException == null ? "邮件、" : string.Empty;
        }

        /// <summary>
        /// 邮件通知报修人 评价
        /// </summary>
        public string SendEmailEvaluate(string strStaffname, string emailname)
        {
            if (string.IsNullOrWhiteSpace(emailBLL.GetEmailName()))
            {
                return string.Empty;
            }
            string strsubject = strStaffname + "，请对维修服务进行评价";
            string strbody = "<DIV style=\"FONT-SIZE: 14px\">您的报修已经处理完成，请登录后打开“报修查询”，给本次维修作出评价。<BR><BR>" + DateTime.Now.ToString() + "</DIV>";
            return emailBLL.ToEmail(emailname, strsubject, strbody).StrException == null ? "邮件、" : string.Empty;
        }

        /// <summary>
        /// 短信通知报修人 处理进度（模板“维修处理通知”：处理人、状态、内容；内容超过 20 字时截断）
        /// </summary>
        public string SendSmsProssing(string strManager, string mobile, string strState, string strContent)
        {
            string[] params1 = { strManager, strState, SmsContent(strContent) };
            return SendSms(mobile, "维修处理通知", params1) ? "短信、" : string.Empty;
        }

        /// <summary>
        /// 短信通知报修人 评价（模板“维修评价通知”：报修人姓名）
        /// </summary>
        public string SendSmsEvaluate(string strStaffname, string mobile)
        {
            string[] params1 = { strStaffname };
            return SendSms(mobile, "维修评价通知", params1) ? "短信、" : string.Empty;
        }

        /// <summary>
        /// 微信通知报修人 处理进度（模板“维修处理通知”：故障、报修人、报修时间、处理人、状态）
        /// </summary>
        public string SendWechatProssing(string strStaffname, string openid, string Trouble, string reportdatetime, string strManager, string strNote, string strState)
        {
            string template = WechatTemplate("维修处理通知");
            string[] value = { Trouble, strStaffname, reportdatetime, strManager, strState };
            if (template.Length > 0 && weChat.SendTempletMessge(openid, template, "报修处理进度更新", value, strNote) == "推送成功")
            {
                return "微信、";
            }
            return string.Empty;
        }

        /// <summary>
        /// 邮件通知维修人员 新任务（收件地址取人员信息中的邮箱）
        /// </summary>
        public string SendEmailRepairMan(string strStaffid, string strState, string strTrouble, string company, string id)
        {
            if (string.IsNullOrWhiteSpace(emailBLL.GetEmailName()) || string.IsNullOrWhiteSpace(strState))
            {
                return string.Empty;
            }
            DataRow staff = Staff(strStaffid);
            if (staff == null)
            {
                return string.Empty;
            }
            string strsubject = company + "：接单通知";
            string strbody = "<DIV style=\"FONT-SIZE: 14px\">报修单号：" + HttpUtility.HtmlEncode(id) + "，工作任务：" + HttpUtility.HtmlEncode(strTrouble) + "<BR>请及时登录接单，系统随时会将此单分配给其他工作人员。<BR><BR>" + DateTime.Now.ToString() + "</DIV>";
            return emailBLL.ToEmail(staff["邮箱"].ToString(), strsubject, strbody).StrException == null ? "邮件" : string.Empty;
        }

        /// <summary>
        /// 短信通知维修人员 新任务（手机取人员信息中的电话；模板“报修发布通知”：单号、内容）
        /// </summary>
        public string SendSmsRepairMan(string strStaffid, string strContent, string id)
        {
            DataRow staff = Staff(strStaffid);
            if (staff == null)
            {
                return string.Empty;
            }
            string[] params1 = { id, SmsContent(strContent) };
            return SendSms(staff["电话"].ToString(), "报修发布通知", params1) ? "短信" : string.Empty;
        }

        /// <summary>
        /// 微信通知维修人员 新任务（模板“报修发布通知”：单号、故障）
        /// </summary>
        public string SendWechatRepairMan(string openid, string Trouble, string id)
        {
            string template = WechatTemplate("报修发布通知");
            string[] value = { id, Trouble };
            if (template.Length > 0 && weChat.SendTempletMessge(openid, template, "报修发布通知", value, "") == "推送成功")
            {
                return "微信";
            }
            return string.Empty;
        }

        /// <summary>
        /// 按通知类别发短信：手机须为 1 开头的 11 位数字，且有启用的服务商及该类别的通知模板。
        /// </summary>
        private bool SendSms(string mobile, string strCategory, string[] params1)
        {
            if (mobile == null || !Regex.IsMatch(mobile.Trim(), @"^1\d{10}$"))
            {
                return false;
            }
            DataSetInfo dsinfo = smsBLL.SelectSmsNotice(strCategory);
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            DataRow row = dsinfo.Ds.Tables[0].Rows[0];
            return sms.SmsMT(params1, mobile.Trim(), row["template"].ToString().Trim(), row["smssign"].ToString().Trim(), row["smsname"].ToString().Trim()) == "发送成功";
        }

        /// <summary>
        /// 短信内容：超过 20 字截为 16 字加“...”，否则补句号，空为“无。”；半角逗号换为全角。
        /// </summary>
        private static string SmsContent(string strContent)
        {
            strContent = strContent ?? string.Empty;
            if (strContent.Length > 20)
            {
                strContent = strContent.Substring(0, 16) + "...";
            }
            else if (strContent.Length > 0)
            {
                if (!strContent.EndsWith("。", StringComparison.Ordinal))
                {
                    strContent = strContent + "。";
                }
            }
            else
            {
                strContent = "无。";
            }
            return strContent.Replace(',', '，');
        }

        /// <summary>
        /// 微信通知模板号；没有该类别的模板为空串。
        /// </summary>
        private string WechatTemplate(string strCategory)
        {
            DataSetInfo dsinfo = wechatBLL.SelectWechatNotice();
            if (dsinfo.StrException == null)
            {
                foreach (DataRow row in dsinfo.Ds.Tables[0].Rows)
                {
                    if (string.Equals(row["category"].ToString().Trim(), strCategory, StringComparison.Ordinal))
                    {
                        return row["template"].ToString().Trim();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 人员信息（含电话、邮箱）；查不到为 null。
        /// </summary>
        private DataRow Staff(string strStaffid)
        {
            DataSetInfo dsinfo = staffBLL.GetStaffStaffId(strStaffid);
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                return dsinfo.Ds.Tables[0].Rows[0];
            }
            return null;
        }
    }
}
