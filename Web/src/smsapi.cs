/*
 * Sends a templated text message through the provider in the first SMS settings row with status
 * "T". Both smsMT overloads take the account id and key from that row and dispatch on the provider
 * name to tencent or baidusms, which send the message and turn the outcome into a string. The
 * first overload uses the caller's template and sign, and sends only when the caller's provider
 * name matches the configured one. The second overload takes template and sign from the row's
 * channel and sign columns. Callers receive "ls_sms_error" on a failed settings lookup, "" when no
 * send is attempted, 发送成功 or 发送失败, or exception text.
 */
using System;
using System.Web;
using qcloudsms_csharp;

namespace Web
{
    /// <summary>
    /// 短信公用类
    /// </summary>
    class smsapi
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();

        /// <summary>
        /// 向手机用户发送信息
        /// </summary>
        /// <param name="arrContent">短信数组，根据模板的参数个数，最多6个</param>
        /// <param name="mobile">手机号</param>
        /// <param name="template">对应供应商的模板</param>
        /// <param name="smssign">对应供应商的签名</param>
        /// <param name="smsname">短信供应商名称</param>
        /// <returns></returns>
        public string smsMT(string[] arrContent, string mobile, string template, string smssign, string smsname)
        {
            string returnstr = "";

            dsinfo = smsBLL.selectsmsset_status("T");
            if (dsinfo.strException != null)
            {
                returnstr = "ls_sms_error";
                return returnstr;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // On a mismatch, such as the caller passing 百度 while the active row says 腾讯, the
                // method returns "" without trying either provider. The stored name is trimmed and
                // compared exactly.
                if (string.Equals(smsname, dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim()))
                {
                    string smsaccountid = dsinfo.ds.Tables[0].Rows[0]["userid"].ToString().Trim();
                    string smspassword = dsinfo.ds.Tables[0].Rows[0]["passwd"].ToString().Trim();
                    // Only the two literal names below are handled; any other configured name also
                    // ends with "".
                    switch (smsname)
                    {
                        case "腾讯":
                            returnstr = tencent(smsaccountid, smspassword, mobile, template, smssign, arrContent);
                            break;
                        case "百度":
                            returnstr = baidusms(smsaccountid, smspassword, mobile, template, smssign, arrContent);
                            break;
                    }
                }
            }
            return returnstr;
        }
        /// <summary>
        /// 向手机用户发送信息
        /// </summary>
        /// <param name="arrContent">短信数组，根据模板的参数个数，最多6个</param>
        /// <param name="mobile">手机号</param>
        /// <returns></returns>
        public string smsMT(string[] arrContent, string mobile)
        {
            string returnstr = "";

            dsinfo = smsBLL.selectsmsset_status("T");
            if (dsinfo.strException != null)
            {
                returnstr = "ls_sms_error";
                return returnstr;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {                
                 string smsaccountid = dsinfo.ds.Tables[0].Rows[0]["userid"].ToString().Trim();
                 string smspassword = dsinfo.ds.Tables[0].Rows[0]["passwd"].ToString().Trim();
                 // Here the template id and sign come from the settings row, so whichever provider
                 // is configured gets used, as long as its name matches one of the two cases
                 // below.
                 string smstempid = dsinfo.ds.Tables[0].Rows[0]["channel"].ToString().Trim();
                 string smssign = dsinfo.ds.Tables[0].Rows[0]["sign"].ToString().Trim();
                    switch (dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim())
                    {
                        case "腾讯":
                            returnstr = tencent(smsaccountid, smspassword, mobile, smstempid, smssign, arrContent);
                            break;
                        case "百度":
                            returnstr = baidusms(smsaccountid, smspassword, mobile, smstempid, smssign, arrContent);
                            break;
                    }                
            }
            return returnstr;
        }
        public string tencent(string appid, string appkey, string phoneNumbers,string templateId, string smsSign, string[] arrContent)
        {
            string returnstr = "";
            try
            {
                // appid and templateId must be numeric strings. Otherwise Convert.ToInt32 throws
                // FormatException, and the last catch turns it into text ending in ",ex". The
                // country code is fixed at 86, and a result of 0 is the only outcome reported as
                // success.
                SmsSingleSender ssender = new SmsSingleSender(Convert.ToInt32(appid), appkey);
                SmsSingleSenderResult sresult = ssender.sendWithParam("86", phoneNumbers, Convert.ToInt32(templateId),arrContent, smsSign, "", "");
                if (sresult.result == 0)
                {
                    returnstr = "发送成功";
                }
                else
                {
                    returnstr = "发送失败";
                }
            }
            catch (qcloudsms_csharp.json.JSONException ex)
            {
                // Each catch appends a tag to the full exception text, so callers can tell JSON,
                // HTTP and other failures apart by the suffix.
                returnstr = ex + ",json";
            }
            catch (qcloudsms_csharp.httpclient.HTTPException ex)
            {
                returnstr = ex + ",http";
            }
            catch (Exception ex)
            {
                returnstr = ex + ",ex";
            }
            return returnstr;
        }
        public string baidusms(string appid, string appkey, string phoneNumbers, string templateId, string smsSignId, string[] arrContent)
        {
            string returnstr = "";            
            try
            {
                BaiduAppHelper baidusm = new BaiduAppHelper();
                Newtonsoft.Json.Linq.JObject jo = new Newtonsoft.Json.Linq.JObject();
                // The helper method is chosen by the number of template parameters, from 1 to 6;
                // three values call SendMsg3. An empty array, or more than six values, matches no
                // case, sends nothing and returns "". A null array throws, and the exception text
                // is returned.
                switch (arrContent.Length)
                { 
                    case 1:
                        jo = baidusm.SendMsg1(phoneNumbers, arrContent, appid, appkey, smsSignId, templateId);
                        // Only a response code of "1000" counts as success. A response with no
                        // code property makes jo["code"] null, and the resulting exception is
                        // caught below and returned as text.
                        if (jo["code"].ToString() == "1000")
                        {
                            returnstr = "发送成功";
                        }
                        else 
                        { 
                            returnstr = "发送失败";
                        }
                        break;
                    case 2:
                        jo = baidusm.SendMsg2(phoneNumbers, arrContent, appid, appkey, smsSignId, templateId);
                        if (jo["code"].ToString() == "1000")
                        {
                            returnstr = "发送成功";
                        }
                        else
                        {
                            returnstr = "发送失败";
                        }
                        break;
                    case 3:
                        jo = baidusm.SendMsg3(phoneNumbers, arrContent, appid, appkey, smsSignId, templateId);
                        if (jo["code"].ToString() == "1000")
                        {
                            returnstr = "发送成功";
                        }
                        else
                        {
                            returnstr = "发送失败";
                        }
                        break;
                    case 4:
                        jo = baidusm.SendMsg4(phoneNumbers, arrContent, appid, appkey, smsSignId, templateId);
                        if (jo["code"].ToString() == "1000")
                        {
                            returnstr = "发送成功";
                        }
                        else
                        {
                            returnstr = "发送失败";
                        }
                        break;
                    case 5:
                        jo = baidusm.SendMsg5(phoneNumbers, arrContent, appid, appkey, smsSignId, templateId);
                        if (jo["code"].ToString() == "1000")
                        {
                            returnstr = "发送成功";
                        }
                        else
                        {
                            returnstr = "发送失败";
                        }
                        break;
                    case 6:
                        jo = baidusm.SendMsg6(phoneNumbers, arrContent, appid, appkey, smsSignId, templateId);
                        if (jo["code"].ToString() == "1000")
                        {
                            returnstr = "发送成功";
                        }
                        else
                        {
                            returnstr = "发送失败";
                        }
                        break;
                        
                }                
              
            }
            catch (Exception ex)
            {
                // Unlike tencent, no suffix is added: callers get ex.ToString(), including the
                // stack trace.
                returnstr = ex.ToString();
            }
            return returnstr;
        }
    }
}
