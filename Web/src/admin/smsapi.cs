/*
 * Sends one SMS through whichever gateway the settings table marks active, and turns the gateway's
 * raw status code into readable text. smsMT reads the account, password, channel and signature
 * from the first row that smsBLL.selectsmsset_status("T") returns. It then picks one of three
 * sender methods by that row's smsname. Each sender builds its own kind of request: a URL-encoded
 * form POST answered with JSON, a generated SOAP client call, or a GET query string. Each maps the
 * reply code through its own switch. The settings result and the JSON serializer are instance
 * fields, so successive calls on one instance share them.
 */
using System;
using System.Data;
using System.Web;
using Web.TopenServiceReference;
using System.Web.UI;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Web.Security;
using System.Web.Script.Serialization;


namespace Web.admin
{
    class smsapi
    {
        /// <summary>
        /// Replaced on every smsMT call by the settings query result, which carries either the rows
        /// or the exception text.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        /// <summary>
        /// Reused across calls to parse the form-POST gateway's JSON reply into project_sungoin.
        /// </summary>
        private JavaScriptSerializer serializer = new JavaScriptSerializer();
        /// <summary>
        /// Target shape of that JSON reply. sungoinstrdata reads only result; the other properties
        /// just give the serializer somewhere to put matching keys.
        /// </summary>
        public class project_sungoin
        {
            /// <summary>
            /// 屏蔽号码
            /// </summary>
            private string _blacklist;
            public string blacklist
            {
                get { return _blacklist; }
                set { _blacklist = value; }
            }
            /// <summary>
            /// 描述信息
            /// </summary>
            private string _desc;
            public string desc
            {
                get { return _desc; }
                set { _desc = value; }
            }
            /// <summary>
            /// 错误号码
            /// </summary>
            private string _errorMobile;
            public string errorMobile
            {
                get { return _errorMobile; }
                set { _errorMobile = value; }
            }
            /// <summary>
            /// 短信流水号
            /// </summary>
            private string _msgid;
            public string msgid
            {
                get { return _msgid; }
                set { _msgid = value; }
            }
            /// <summary>
            /// 提交状态码
            /// </summary>
            private string _result;
            public string result
            {
                get { return _result; }
                set { _result = value; }
            }
        }

        /// <summary>
        /// Returns the mapped status text, or "ls_sms_error" when the settings query reports an
        /// exception. It returns an empty string when no active settings row exists or when the
        /// row's smsname matches none of the three cases. Only the first row is used, even if
        /// several are returned.
        /// </summary>
        public string smsMT(string content, string mobile)
        {
            string ssg = "";
            string u = "";//短信账号
            string p = "";//短信密码
            string channel = "";//短信规则
            string sign = "";//短信签名
            dsinfo = smsBLL.selectsmsset_status("T");
            if (dsinfo.strException != null)
            {
                ssg = "ls_sms_error";
                return ssg;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                u = dsinfo.ds.Tables[0].Rows[0]["userid"].ToString().Trim();
                p = dsinfo.ds.Tables[0].Rows[0]["passwd"].ToString().Trim();
                channel = dsinfo.ds.Tables[0].Rows[0]["channel"].ToString().Trim();
                sign = dsinfo.ds.Tables[0].Rows[0]["sign"].ToString().Trim();
                // The stored provider name selects the sender. The first case sends content
                // unchanged, while the other two append the trimmed signature in brackets: content
                // "abc" with sign "X" becomes "abc【X】". Only the SOAP branch receives channel.
                switch (dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim())
                {
                    case "尚景":
                        ssg = sungoinstrdata(u, p, content, mobile);
                        break;
                    case "拓鹏":
                        ssg = topenstrdata(u, p, content + "【" + sign + "】", mobile, channel);
                        break;
                    case "希奥":
                        ssg = sioostrdata(u, p, content + "【" + sign + "】", mobile);
                        break;
                }
            }
            return ssg;
        }

        /// <summary>
        ///  (http://www.goinsms.com/) : 尚景
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="passwd"></param>
        /// <param name="content"></param>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public string sungoinstrdata(string userid, string passwd, string content, string mobile)
        {
            //设置参数
            string sMessage = "'userId':'{0}','passwd':'{1}','content':'{2}','mobiles':'{3}'";
            //参数赋值
            sMessage = string.Format(sMessage, userid, passwd, content, mobile);
            // The whole object text is URL-encoded, and the outer braces are added after encoding,
            // so the message form field carries literal braces around the encoded body.
            string ssdata = "message={" + HttpUtility.UrlEncode(sMessage) + "}";
            //JSON对象化
            string result = "";
            // Any failure in the request, the response read or deserialization ends in the empty
            // catch. The method then returns result as it stood, which is empty if the failure
            // came before the switch.
            try
            {
                WebRequest request = WebRequest.Create("http://api.goinsms.com/sms/http/submit");
                HttpWebRequest httpReq = request as HttpWebRequest;
                httpReq.Method = "POST";
                httpReq.ContentType = "application/x-www-form-urlencoded";
                // ASCII is enough because UrlEncode has already turned every non-ASCII and special
                // character into %XX. ContentLength must equal the byte count written below.
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] bdata = encoding.GetBytes(ssdata);
                httpReq.ContentLength = bdata.Length;
                // The request stream is written and closed before GetResponse, which is where the
                // POST is sent and the reply awaited.
                Stream sendStream = httpReq.GetRequestStream();
                sendStream.Write(bdata, 0, bdata.Length);
                sendStream.Close();
                WebResponse response2 = httpReq.GetResponse();
                Stream stream3 = response2.GetResponseStream();
                using (StreamReader reader2 = new StreamReader(stream3, System.Text.Encoding.UTF8))
                {
                    // Reads the whole UTF-8 body and keeps only its result value.
                    project_sungoin model = serializer.Deserialize<project_sungoin>(reader2.ReadToEnd());
                    result = model.result;
                }
                // Known codes become a fixed message. Any other value goes to default and is shown
                // after the prefix; for example "7" becomes the prefix followed by 7. A reply
                // without a result key gives null, which also lands in default and shows the bare
                // prefix.
                switch (result)
                {
                    case "0":
                        result = "发送成功";
                        break;
                    case "1":
                        result = "账号无效。";
                        break;
                    case "2":
                        result = "密码错误。";
                        break;
                    case "4":
                        result = "手机号码为空。";
                        break;
                    case "5":
                        result = "手机号码个数超过最大限制。";
                        break;
                    case "6":
                        result = "短信内容为空或超过最大限制。";
                        break;
                    case "10":
                        result = "内容包含敏感词。";
                        break;
                    case "11":
                        result = "余额不足。";
                        break;
                    case "13":
                        result = "短信签名无效。";
                        break;
                    case "16":
                        result = "号码个数小于最小限制。";
                        break;
                    case "98":
                        result = "系统繁忙。";
                        break;
                    case "99":
                        result = "消息格式错误。";
                        break;
                    default:
                        result = "其它错误：" + result;
                        break;
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// 拓鹏
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="passwd"></param>
        /// <param name="content"></param>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public string topenstrdata(string userid, string passwd, string content, string mobile, string channel)
        {
            // A new client is created per call, and nothing here catches exceptions from sendMes,
            // so they propagate to smsMT's caller. Note the argument order: mobile comes before
            // content.
            MsgSendSoapClient topensdk = new MsgSendSoapClient();
            string str = topensdk.sendMes(userid, passwd, mobile, content, channel);

            // Exact codes are matched first, then any other reply is judged by its first
            // character. A value not starting with '-', such as "12345", counts as success. A
            // value starting with "-6" is a keyword rejection with the rest appended, so "-6abc"
            // gives the keyword message plus "abc". An empty reply makes Substring(0, 1) throw, as
            // does a lone "-" at Substring(0, 2).
            switch (str)
            {
                case "0":
                    str = "发送成功";
                    break;
                case "-3":
                    str = "用户名密码错误或者用户无效。";
                    break;
                case "-5":
                    str = "签名不正确。";
                    break;
                case "-8":
                    str = "没有可用通道，或不在时间范围内。";
                    break;
                case "-9":
                    str = "发送号码一次不能超过1000 个。";
                    break;
                case "-10":
                    str = "号码数量大于允许上限（不设置上限时，不可超过1000）。";
                    break;
                case "-11":
                    str = "号码数量小于允许下限。";
                    break;
                default:
                    if (str.Substring(0, 1) != "-")
                    {
                        str = "发送成功";
                    }
                    else
                    {
                        if (str.Substring(0, 2) == "-6")
                        {
                            str = "含有关键字:" + str.Substring(2);
                        }
                        else
                        {
                            str = "其它错误：" + str;
                        }
                    }
                    break;
            }
            return str;
        }

        /// <summary>
        ///  希奥
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="passwd"></param>
        /// <param name="content"></param>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public string sioostrdata(string userid, string passwd, string content, string mobile)
        {
            string result = "";
            //MD5加密
            passwd = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(passwd, "MD5");
            // passwd has just been replaced by its uppercase hex MD5 digest. Content is
            // URL-encoded from GBK bytes, so each Chinese character becomes two %XX pairs rather
            // than UTF-8's three.
            Encoding encoding = Encoding.GetEncoding("GBK");
            content = HttpUtility.UrlEncode(content, encoding);

            // user, pass and mobile are appended as they are; only content has been encoded.
            string url = "http://api.52ao.com/?user=" + userid + "&pass=" + passwd + "&mobile=" + mobile + "&content=" + content;
            //GET方式对象化
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url.Trim());
                req.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
                req.Method = "GET";
                // 30 * 60000 ms is 1,800,000 ms, which is thirty minutes.
                req.Timeout = 30 * 60000;
                WebResponse res = req.GetResponse();
                Stream reqstreadm = res.GetResponseStream();
                // The body is decoded with the server's default code page and compared whole, so
                // any extra character around the code makes it miss every case and fall to
                // default.
                StreamReader reqstreadmreader = new StreamReader(reqstreadm, Encoding.Default);
                result = reqstreadmreader.ReadToEnd();
            }
            catch
            {
                // Any request or read failure returns a fixed error text at once, skipping the
                // code mapping.
                result = "程序异常";
                return result;
            }
            // "200" is the only success code. Other listed codes map to fixed messages, and
            // anything else shows the raw reply after the prefix.
            switch (result)
            {
                case "200":
                    result = "发送成功";
                    break;
                case "101":
                    result = "用户或密码错误。";
                    break;
                case "102":
                    result = "号码为空。";
                    break;
                case "104":
                    result = "非法字符。";
                    break;
                case "105":
                    result = "内容过长。";
                    break;
                case "106":
                    result = "剩余短信不足。";
                    break;
                case "107":
                    result = "发送速度过快。";
                    break;
                case "108":
                    result = "号码过多。";
                    break;
                case "109":
                    result = "暂停发送。";
                    break;
                case "110":
                    result = "手机号码有误。";
                    break;
                case "112":
                    result = "短信内容为空。";
                    break;
                case "113":
                    result = "账户无效。";
                    break;
                default:
                    result = "其它错误：" + result;
                    break;
            }
            return result;
        }
    }
}
