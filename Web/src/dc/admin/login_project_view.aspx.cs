/*
 * Shows an admin one questionnaire, chosen by the dcid query string: its title, a grid of the rows
 * returned by the project lookup and, for public surveys, a public link, a QR code image and a
 * button that opens the survey. Page_Load does its work only on the first request. It checks the
 * session user and rank, validates dcid and stores it in lbTitleid, then calls showTitle and then
 * gvlist. Both methods read lbTitleid.Text and share the dsinfo field, and gvlist overwrites what
 * showTitle put there.
 */
using DC.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.dc.admin
{
    public partial class login_project_view : System.Web.UI.Page
    {
        DC.BLL.DCRange rangeBLL = new DCRange();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Holds the result of whichever lookup ran last. A non-null strException means that lookup
        /// failed.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new mg();
        DC.BLL.DC_Title titleBLL = new DC.BLL.DC_Title();
        DC.BLL.DC_Project projectBLL = new DC.BLL.DC_Project();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the response, so the session cast
                    // below is never reached without a logged-in user.
                    Response.Redirect("/admin/default.aspx");
                }
                mg = (mg)Session["mg"];
                // Only the two listed rank names grant access, and Contains matches them anywhere
                // inside mgrank.
                if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("问卷管理员")))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                string dcid = Request.QueryString["dcid"];
                // Rejects blank ids, ids with characters that are invalid in file names, and ids
                // made only of dots, such as "..".
                if (string.IsNullOrWhiteSpace(dcid) || dcid.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || dcid.Trim('.').Length == 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('获取问卷标题错误')</script>");
                    return;
                }
                // The label's text survives postbacks through view state, and Button1_Click relies
                // on that.
                lbTitleid.Text = dcid;
                showTitle();
                gvlist();
            }
        }


        #region 显示标题
        /// <summary>
        /// 显示标题
        /// </summary>
        private void showTitle()
        {

            dsinfo = titleBLL.selectTitle_id(lbTitleid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('读取问卷异常。');window.parent.location.href='login_title.aspx'</script>");
                return;
            }

            lbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
            // The link and QR code are built only when the first range value for this
            // questionnaire exactly equals the public-survey string.
            if (String.Equals(rangeBLL.selectRangeTop1(lbTitleid.Text), "公开调查", System.StringComparison.Ordinal))
            {
                string strScheme = Request.Url.Scheme;
                string strHost = Request.Url.Host;
                int intPort = Request.Url.Port;
                string newUrl = strScheme + "://" + strHost;
                if (String.Equals(strScheme, "http", System.StringComparison.Ordinal))
                {
                    if (intPort != 80)
                        newUrl += ":" + intPort.ToString();
                }
                else if (String.Equals(strScheme, "https", System.StringComparison.Ordinal))
                {
                    if (intPort != 443)
                        newUrl += ":" + intPort.ToString();
                }
                lbUrl.Text = newUrl + "/dc/open/default.aspx?id=" + lbTitleid.Text;
                //生成二维码
                code2d();
                Button1.Visible = true;
            }
            else
                Button1.Visible = false;
        }

        #endregion
        #region 二维码显示
        /// <summary>
        /// 二维码显示
        /// </summary>
        private void code2d()
        {
            Response.Write(
                "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">"
                );
            if (HttpContext.Current.Request.Url.AbsoluteUri.IndexOf('?') - 33 > 0)
            {
                string CurrentDoMain = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.IndexOf('?') - 33);
                string strTitle = Server.UrlEncode(lbTitle.Text);
                Image1.ImageUrl = "/share/code2d.aspx?content=" + CurrentDoMain + "/m/dcopen/default.aspx&id=" + lbTitleid.Text + "&mode=2&width=200&height=200&title=" + strTitle;
            }
        }
        #endregion
        #region 数据绑定
        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the row's current colour in the page-level script variable c, so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion

        #region 列表
        /// <summary>
        /// 列表
        /// </summary>
        private void gvlist()
        {
            //显示问卷列表
            dsinfo = projectBLL.selectProject(lbTitleid.Text);

            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        #endregion

        #region 进入公开调查展示
        /// <summary>
        /// 进入公开调查展示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Clearing the whole session also removes "mg", so reopening this page afterwards
            // redirects to /admin/default.aspx.
            Session.RemoveAll();
            string strTitle = Server.UrlEncode(lbTitle.Text.Trim());
            // The id is URL-encoded and then escaped for a JavaScript string literal before it
            // goes into the quoted script.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/dc/open/default.aspx?id=" + HttpUtility.JavaScriptStringEncode(Server.UrlEncode(lbTitleid.Text)) + "'</script>");
        }
        #endregion
    }
}
