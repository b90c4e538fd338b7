/*
 * Provides a sign-in screen driven by a single text box. On first load it calls LsClass.TestDays,
 * styles the title from LSOA01.Fontsize and shows the company and project names already held in
 * session. A timer keeps focus on the input box. On submit the typed value is looked up through
 * LSStaff.SelectCardId. Exactly one matching row records the sign-in, stores the staff details in
 * Session["mg"] for later pages, and sends the top window to a navigation main page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Net;
using System.Web.UI.HtmlControls;

namespace Web.share.ic
{
    public class Default : Page
    {
        protected HtmlHead Head1;
        protected HtmlGenericControl userlogin_body;
        protected HtmlForm form1;
        protected Label biaoti;
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel1;
        protected Timer t;
        protected TextBox TextBox1;
        protected Foot foot1;

        readonly LSStaff staffBLL = new LSStaff();
        readonly LsClass LsC = new LsClass();
        readonly LSOA01 OA01=new LSOA01();
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LsC.TestDays(Page);
                // Every 10000 ms the tick handler puts focus back on TextBox1, so input typed
                // after clicking elsewhere still reaches the box.
                t.Interval = 10000;
                form1.DefaultFocus = "TextBox1";
                string[] fontsize = OA01.Fontsize();
                // Fontsize must return at least two entries: index 0 is the font size and index 1
                // the letter spacing.
                biaoti.Attributes.Add("style", "font-size:" + fontsize[0] + ";letter-spacing:" + fontsize[1]);
                if (Session["company"] != null && Session["OA_projectA"] != null)
                {
                    biaoti.Text = Session["company"].ToString() + Session["OA_projectA"].ToString();
                }
                else
                {
                    // Without both session values the title stays hidden, because the return skips
                    // the Visible line below.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统出现异常，请联系管理员处理。')</script>");
                    return;
                }
                biaoti.Visible = true;
            }
        }

        protected void TTick(object sender, EventArgs e)
        {
            t.Enabled = false;
            Page.SetFocus(TextBox1);
            t.Enabled = true;
        }

        protected void Button1Click1(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(TextBox1.Text))
            {
                dsinfo = staffBLL.SelectCardId(TextBox1.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    // A lookup error, or a match count other than one, ends the click silently
                    // with no message.
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count == 1)
                {
                    // The sign-in is recorded with the staff number, the tag "IC", the name and
                    // the client address before the session is filled.
                    staffBLL.Ins(dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString(), "IC", dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString(), GetIP4Address());
                    mg.MgId = dsinfo.Ds.Tables[0].Rows[0]["人员编号"].ToString();
                    mg.MgName = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    mg.MgLogin= dsinfo.Ds.Tables[0].Rows[0]["登录名"].ToString();
                    mg.MgRank = dsinfo.Ds.Tables[0].Rows[0]["权限"].ToString();
                    mg.MgdDep = dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString();
                    Session["mg"] = mg;
                    var component = OA01.ComponentsBL();
                    // A two-entry component list routes to that entry's show folder; for example
                    // {"a","hr"} gives /navigation/hr/show/Main.aspx. Any other length uses the
                    // default yw main page.
                    if (component.Length == 2)
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/" + component[1] + "/show/Main.aspx'</script>");
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.top.location.href='/navigation/yw/Main.aspx'</script>");
                    }
                } 
            }
        }

        /// <summary>
        /// 获取客户端IP，取不到时取本机IP
        /// </summary>
        /// <returns>IPv4地址</returns>
        public static String GetIP4Address()
        {
            string IP4Address = String.Empty;

            // Dns.GetHostAddresses returns a literal address string as that address, so an IPv4
            // client is taken directly. An IPv6-only client falls through to the server's own host
            // addresses below.
            foreach (IPAddress IPA in Dns.GetHostAddresses(HttpContext.Current.Request.UserHostAddress))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            if (!string.IsNullOrWhiteSpace(IP4Address))
            {
                return IP4Address;
            }

            foreach (IPAddress IPA in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            return IP4Address;
        }
    }
}
