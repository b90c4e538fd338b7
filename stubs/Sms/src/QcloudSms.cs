// Stand-in for the qcloudsms_csharp SDK (not served here): only the members the web part uses.
// sendWithParam records the message (see SmsOutbox) and reports success; nothing is sent.
using System;

namespace qcloudsms_csharp
{
    /// <summary>Single-recipient sender.</summary>
    public class SmsSingleSender
    {
        private readonly int appid;
        private readonly string appkey;

        public SmsSingleSender(int appid, string appkey)
        {
            this.appid = appid;
            this.appkey = appkey;
        }

        /// <summary>Sends template <paramref name="templateId"/> with its parameters to one number.</summary>
        public SmsSingleSenderResult sendWithParam(string nationCode, string phoneNumber, int templateId, string[] parameters, string sign, string extend, string ext)
        {
            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                return new SmsSingleSenderResult { result = 1016, errMsg = "phone number is empty", ext = ext };
            }
            SmsOutbox.Record("腾讯", appid.ToString(), "+" + nationCode + " " + phoneNumber, templateId.ToString(), sign, parameters);
            return new SmsSingleSenderResult { result = 0, errMsg = "OK", ext = ext };
        }
    }

    /// <summary>The provider's answer: result 0 = sent.</summary>
    public class SmsSingleSenderResult
    {
        public int result;
        public string errMsg;
        public string ext;
    }
}

namespace qcloudsms_csharp.json
{
    /// <summary>The provider's answer could not be parsed.</summary>
    public class JSONException : Exception
    {
        public JSONException(string message) : base(message)
        {
        }
    }
}

namespace qcloudsms_csharp.httpclient
{
    /// <summary>The provider could not be reached.</summary>
    public class HTTPException : Exception
    {
        public HTTPException(string message) : base(message)
        {
        }
    }
}
