// Stand-in for the WeChat sign-in service (WeChatGetUserIdOpen, which calls the WeChat servers
// for the user's openid/unionid and subscription). Those servers cannot be reached here, so no
// sign-in is possible: every call answers "" (= failed / unknown), as the callers expect on failure.

/// <summary>Asks WeChat who the user behind an OAuth code is, and whether they follow the account.</summary>
public class WeChatGetUserIdOpen
{
    /// <summary>The openid (official account) or unionid (open platform) for an OAuth code; "" on failure.</summary>
    public string GetUserId(string code, string appid, string secret)
    {
        return string.Empty;
    }

    /// <summary>"1" if the openid follows the official account, "0" if not, "" if unknown.</summary>
    public string GetSubscribe(string openid)
    {
        return string.Empty;
    }

    /// <summary>Sends a template message to an openid; "推送成功" on success. WeChat cannot be reached here: always "" (not sent).</summary>
    public string SendTempletMessge(string openid, string templateId, string title, string[] value, string remark)
    {
        return string.Empty;
    }
}
