using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using qcloudsms_csharp;

namespace Web
{
    /// <summary>
    /// 短信发送：读启用的短信服务商账号（LSSms，status 为 'T'），把短信交给该服务商的客户端。
    /// 服务商名称（smsname）为“腾讯”或“百度”。返回“发送成功”或错误说明。
    /// </summary>
    public class SmsApi
    {
        private readonly LSSms smsBLL = new LSSms();

        /// <summary>
        /// 用服务商账号中的通用模板（channel）与签名（sign）发送。
        /// </summary>
        /// <param name="arrContent">模板参数，最多 6 个</param>
        /// <param name="mobile">手机号</param>
        public string SmsMT(string[] arrContent, string mobile)
        {
            DataSetInfo dsinfo = smsBLL.SelectSmsSetStatus("T");
            if (dsinfo.StrException != null)
            {
                return dsinfo.StrException;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                return "没有启用的短信服务商。";
            }
            System.Data.DataRow row = dsinfo.Ds.Tables[0].Rows[0];
            return Send(row["smsname"].ToString().Trim(), row["userid"].ToString().Trim(), row["passwd"].ToString().Trim(),
                mobile, row["channel"].ToString().Trim(), row["sign"].ToString().Trim(), arrContent);
        }

        /// <summary>
        /// 用通知模板发送（模板、签名、服务商来自 LSSms.SelectSmsNotice）；服务商须是启用的那一个。
        /// </summary>
        /// <param name="arrContent">模板参数，最多 6 个</param>
        /// <param name="mobile">手机号</param>
        /// <param name="template">服务商的模板号</param>
        /// <param name="smssign">服务商的签名</param>
        /// <param name="smsname">服务商名称</param>
        public string SmsMT(string[] arrContent, string mobile, string template, string smssign, string smsname)
        {
            DataSetInfo dsinfo = smsBLL.SelectSmsSetStatus("T");
            if (dsinfo.StrException != null)
            {
                return dsinfo.StrException;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                return "没有启用的短信服务商。";
            }
            System.Data.DataRow row = dsinfo.Ds.Tables[0].Rows[0];
            if (!string.Equals(row["smsname"].ToString().Trim(), (smsname ?? string.Empty).Trim(), StringComparison.Ordinal))
            {
                return "模板的短信服务商不是启用的服务商。";
            }
            return Send(row["smsname"].ToString().Trim(), row["userid"].ToString().Trim(), row["passwd"].ToString().Trim(),
                mobile, template, smssign, arrContent);
        }

        private static string Send(string smsname, string appid, string appkey, string mobile, string template, string sign, string[] arrContent)
        {
            arrContent = arrContent ?? new string[0];
            try
            {
                switch (smsname)
                {
                    case "腾讯":
                        SmsSingleSender ssender = new SmsSingleSender(Convert.ToInt32(appid), appkey);
                        SmsSingleSenderResult sresult = ssender.sendWithParam("86", mobile, Convert.ToInt32(template), arrContent, sign, "", "");
                        return sresult.result == 0 ? "发送成功" : "发送失败：" + sresult.errMsg;
                    case "百度":
                        BaiduAppHelper baidusm = new BaiduAppHelper();
                        Newtonsoft.Json.Linq.JObject jo;
                        switch (arrContent.Length)
                        {
                            case 1: jo = baidusm.SendMsg1(mobile, arrContent, appid, appkey, sign, template); break;
                            case 2: jo = baidusm.SendMsg2(mobile, arrContent, appid, appkey, sign, template); break;
                            case 3: jo = baidusm.SendMsg3(mobile, arrContent, appid, appkey, sign, template); break;
                            case 4: jo = baidusm.SendMsg4(mobile, arrContent, appid, appkey, sign, template); break;
                            case 5: jo = baidusm.SendMsg5(mobile, arrContent, appid, appkey, sign, template); break;
                            case 6: jo = baidusm.SendMsg6(mobile, arrContent, appid, appkey, sign, template); break;
                            default: return "短信参数应为 1 到 6 个。";
                        }
                        return jo["code"] != null && jo["code"].ToString() == "1000" ? "发送成功" : "发送失败：" + jo["code"];
                    default:
                        return "不支持的短信服务商：" + smsname;
                }
            }
            catch (Exception ex)
            {
                return "发送失败：" + ex.Message;
            }
        }
    }
}
