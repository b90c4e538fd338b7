// Stand-in for the second SMS provider's helper (BaiduAppHelper, never shipped with the code):
// SendMsg1..SendMsg6 (by the number of template parameters) record the message (see SmsOutbox)
// and answer {"code":"1000"} (= sent); nothing is sent.
using Newtonsoft.Json.Linq;
using qcloudsms_csharp;

/// <summary>Sends a template message with 1 to 6 parameters.</summary>
public class BaiduAppHelper
{
    public JObject SendMsg1(string mobile, string[] values, string appid, string appkey, string signId, string templateId) { return Send(mobile, values, appid, signId, templateId); }
    public JObject SendMsg2(string mobile, string[] values, string appid, string appkey, string signId, string templateId) { return Send(mobile, values, appid, signId, templateId); }
    public JObject SendMsg3(string mobile, string[] values, string appid, string appkey, string signId, string templateId) { return Send(mobile, values, appid, signId, templateId); }
    public JObject SendMsg4(string mobile, string[] values, string appid, string appkey, string signId, string templateId) { return Send(mobile, values, appid, signId, templateId); }
    public JObject SendMsg5(string mobile, string[] values, string appid, string appkey, string signId, string templateId) { return Send(mobile, values, appid, signId, templateId); }
    public JObject SendMsg6(string mobile, string[] values, string appid, string appkey, string signId, string templateId) { return Send(mobile, values, appid, signId, templateId); }

    private static JObject Send(string mobile, string[] values, string appid, string signId, string templateId)
    {
        if (string.IsNullOrWhiteSpace(mobile))
        {
            return new JObject { ["code"] = "1001", ["message"] = "mobile is empty" };
        }
        SmsOutbox.Record("百度", appid, mobile, templateId, signId, values);
        return new JObject { ["code"] = "1000", ["message"] = "OK" };
    }
}
