/*
 * Handles the WeChat OAuth callback reached by scanning the code from getcodeimg and binds the
 * WeChat user id to a staff record. It first verifies the signed state. It then exchanges the
 * authorization code for a user id using the configured appid and appsecret, and requires the user
 * to follow the official account. Finally it stores the id through update_openid, reporting
 * outcomes with browser alerts.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.share.wechat.getuseropenid
{
    public partial class _default : System.Web.UI.Page
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        WeChatGetUserIdOpen goi = new WeChatGetUserIdOpen();
        GARTATRO.BLL.LS_Wechat ls_wechatBLL = new GARTATRO.BLL.LS_Wechat();
        protected void Page_Load(object sender, EventArgs e)
        {
            string state = Server.UrlDecode(Request.QueryString["state"]);
            // A state of two characters or fewer ends the request with no alert. Substring(2)
            // drops the "id" prefix added when the link was built.
            if (state.Length > 2)
            {
                string strid = state.Substring(2);
                string strUserId = "";
                dsinfo = ls_wechatBLL.selectwechat();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string code = Request.QueryString["code"];
                    string appid = dsinfo.ds.Tables[0].Rows[0]["appid"].ToString().Trim();
                    string appsecret = dsinfo.ds.Tables[0].Rows[0]["appsecret"].ToString();

                    // The code, appid and appsecret must all be non-blank. The signature check
                    // then requires strid to be longer than 32 characters, with its last 32 equal
                    // to SignState of the rest under appsecret.
                    if (!string.IsNullOrWhiteSpace(code) && (!string.IsNullOrEmpty(appid)) && (!string.IsNullOrEmpty(appsecret)))
                    {
                        //state的后32位是签名
                        if (strid.Length <= 32 || LsClass.SignState(strid.Substring(0, strid.Length - 32), appsecret) != strid.Substring(strid.Length - 32))
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败')</script>");
                            return;
                        }
                        // Drops the 32 signature characters. For example, staff id 1001 arrives as
                        // "1001" plus 32 characters (length 36) and becomes "1001".
                        strid = strid.Substring(0, strid.Length - 32);
                        strUserId = goi.GetUserId(code, appid, appsecret);
                        if (string.IsNullOrWhiteSpace(strUserId))
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败')</script>");
                            return;
                        }
                        // An empty result counts as failure and "0" as not following the official
                        // account; any other value lets the binding go ahead.
                        string subscribe = goi.Getsubscribe(strUserId);
                        if (string.Equals(subscribe, string.Empty))
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败')</script>");
                            return;
                        }
                        if (string.Equals(subscribe, "0"))
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先关注公众号再绑定')</script>");
                            return;
                        }
                        trinfo = staffBLL.update_openid(strid, strUserId);
                        if (trinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败')</script>");
                            return;
                        }
                        // When no row is updated, no alert is shown.
                        if (trinfo.rowscount > 0)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定成功，请在原页面刷新')</script>");
                            return;

                        }
                    }
                    else
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败')</script>");
                        return;
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('微信绑定失败')</script>");
                    return;
                }
            }
        }
    }
}
