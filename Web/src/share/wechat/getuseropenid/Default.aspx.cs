/*
 * Completes WeChat binding after the OAuth redirect. The state must carry a signature that matches
 * one recomputed from the embedded staff number and the appsecret. The code is then exchanged for
 * an openid, the account must follow the official account, and the openid is stored on the staff
 * record. Each failed step shows an alert and stops. Success is announced only when at least one
 * row was updated, and a state of two characters or fewer does nothing.
 */
using System;
using GARTATRO.Model;

namespace Web.share.wechat.getuseropenid
{
    public class Default : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly WeChatGetUserIdOpen goi = new WeChatGetUserIdOpen();
        private readonly GARTATRO.BLL.LSWechat ls_wechatBLL = new GARTATRO.BLL.LSWechat();

        protected void Page_Load(object sender, EventArgs e)
        {
            var state = Server.UrlDecode(Request.QueryString["state"]);
            if (!string.IsNullOrEmpty(state) && state.Length > 2)
            {
                //State的格式是str(id) + 员工编号 + 32位签名 所以截取员工编号和签名
                var staffId = state.Substring(2);
                dsinfo = ls_wechatBLL.SelectWechat();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('微信绑定失败')</script>");
                    return;
                }

                // A missing WeChat settings row also counts as a failed binding.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    var code = Request.QueryString["code"];
                    var appid = dsinfo.Ds.Tables[0].Rows[0]["appid"].ToString().Trim();
                    var appsecret = dsinfo.Ds.Tables[0].Rows[0]["appsecret"].ToString();

                    if (!string.IsNullOrWhiteSpace(code) && !string.IsNullOrEmpty(appid) &&
                        !string.IsNullOrEmpty(appsecret))
                    {
                        // The last 32 characters must equal SignState of the rest, e.g. "0012"
                        // plus its signature passes and leaves "0012" below. A staffId of 32
                        // characters or fewer has no staff number left and fails.
                        if (staffId.Length <= 32 || LsClass.SignState(staffId.Substring(0, staffId.Length - 32), appsecret) != staffId.Substring(staffId.Length - 32))
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('微信绑定失败')</script>");
                            return;
                        }
                        staffId = staffId.Substring(0, staffId.Length - 32);
                        // The code is exchanged only after the signature check, so a state without
                        // a matching signature is rejected before GetUserId is called.
                        var openId = goi.GetUserId(code, appid, appsecret);
                        if (string.IsNullOrWhiteSpace(openId))
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('微信绑定失败')</script>");
                            return;
                        }

                        //判断是否关注公众号
                        var str = goi.GetSubscribe(openId);

                        if (string.IsNullOrWhiteSpace(str))
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('微信绑定失败')</script>");
                            return;
                        }

                        // A result of exactly "0" means the account does not follow; any other
                        // non-blank value lets binding go ahead.
                        if (string.Equals(str, "0"))
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('请先关注公众号再绑定')</script>");
                            return;
                        }

                        trinfo = staffBLL.UpdateOpenid(staffId, openId);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('微信绑定失败')</script>");
                            return;
                        }

                        // If zero rows were updated, e.g. for an unknown staff number, the page
                        // ends with no message at all.
                        if (trinfo.SuccessRows > 0)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('微信绑定成功，请在原页面刷新')</script>");
                        }
                    }
                    else
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('微信绑定失败')</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('微信绑定失败')</script>");
                }
            }
        }
    }
}
