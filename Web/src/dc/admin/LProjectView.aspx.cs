/*
 * Shows an admin preview of one survey, identified by the "dcid" query value. On first load it
 * checks for a signed-in session and runs a permission check. It then fills in the title, the
 * public link with its QR image, and a grid of the survey's project data. The id is copied into
 * the lbTitleid label, and every later lookup reads it back from there. Grid row events adjust row
 * styling, and the button clears the session before sending the parent window to the public survey
 * page.
 */
using System;

namespace Web.dc.admin
{
    public partial class LProjectView : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        readonly DC.BLL.DCRange rangeBLL = new DC.BLL.DCRange();


        /// <summary>
        /// dsinfo holds the last result of projectBLL.Select; mg is replaced with the session's Mg
        /// only on a first load, so on postbacks it stays the freshly constructed instance.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        readonly DC.BLL.DCTitle titleBLL = new DC.BLL.DCTitle();

        readonly DC.BLL.DCProject projectBLL = new DC.BLL.DCProject();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Redirect with a single argument ends the response, so the cast below is not
                    // reached when no Mg is stored.
                    Response.Redirect("/admin/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                LsC.PermissionsAdmin(Page, "问卷", mg.MgLogin, mg.MgRank);

                string strTitleid = Request.QueryString["dcid"];
                if (string.IsNullOrWhiteSpace(strTitleid))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('获取问卷标题错误')</script>");
                    return;
                }
                // Encoded before storing because the label renders as HTML; ShowTitle, GvList and
                // the button handler all read the id back from this label, so this line must come
                // before them.
                lbTitleid.Text = Server.HtmlEncode(strTitleid);
                ShowTitle();
                GvList();
            }
        }

        /// <summary>
        /// 显示标题
        /// </summary>
        private void ShowTitle()
        {
            lbTitle.Text = titleBLL.GetTitle(lbTitleid.Text);
            //若范围为公开调查则增加访问网址显示和二维码显示 否则隐藏访问网址显示和二维码显示
            if (string.Equals(rangeBLL.DelectRangeTop1(lbTitleid.Text), "公开调查", StringComparison.Ordinal))
            {
                string strScheme = Request.Url.Scheme;
                string Host = Request.Url.Host;
                int Port = Request.Url.Port;
                string ThisUrl = strScheme + "://" + Host;

                //判断是否启用的非80端口
                if (string.Equals(strScheme, "http", StringComparison.Ordinal))
                {
                    if (Port != 80)
                    {
                        ThisUrl = ThisUrl + ":" + Port.ToString(mg.Cu());
                    }
                }
                else if (string.Equals(strScheme, "https", StringComparison.Ordinal))
                {
                    if (Port != 443)
                    {
                        ThisUrl = ThisUrl + ":" + Port.ToString(mg.Cu());
                    }
                }
                lbUrl.Text = ThisUrl + "/dc/open/Default.aspx?id=" + lbTitleid.Text;
                Code2d();
                Button1.Visible = true;
            }
            else
            {
                //隐藏按钮
                Button1.Visible = false;
            }
        }

        /// <summary>
        ///  显示二维码
        /// </summary>
        private void Code2d()
        {
            //获取问卷访问网址首页
            Response.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            // Takes the current absolute address up to 27 characters before the '?' and uses that
            // prefix as the base of the mobile survey address; with no query string IndexOf
            // returns -1, the test fails and no image address is set.
            if ((System.Web.HttpContext.Current.Request.Url.AbsoluteUri.IndexOf('?') - 27) > 0)
            {
                //去掉.aspx后加上URL传入地值生成二维码
                string strurl = System.Web.HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, System.Web.HttpContext.Current.Request.Url.AbsoluteUri.IndexOf('?') - 27);
                string strTitle = Server.UrlEncode(lbTitle.Text);
                Image1.ImageUrl = "/share/code2d.aspx?content=" + strurl + @"/m/dcopen/Default.aspx&id=" + lbTitleid.Text + "&mode=2&width=200&height=200&title=" + strTitle;
            }
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Only data rows get the hover highlight, so header and footer rows keep their style;
            // the script keeps the old color in a page-level variable c so mouseout can restore
            // it.
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// 展示问卷数据
        /// </summary>
        private void GvList()
        {
            dsinfo = projectBLL.Select(lbTitleid.Text);
            // A non-null StrException means the query failed; its message is shown in an alert and
            // the grid is left unbound.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        /// 进入测试
        /// </summary>
        protected void Button1Click(object sender, EventArgs e)
        {
            // Clearing the whole session also removes "mg", so loading this page again without a
            // postback redirects to /admin/Default.aspx.
            Session.RemoveAll();
            string titleName = Server.UrlEncode(lbTitle.Text.Trim());

            // The parent window, not this frame, is sent to the public survey page.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/dc/open/Default.aspx?id=" + Server.UrlEncode(lbTitleid.Text) + "'</script>");
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits the row evenly: with 3 cells each gets width 33%, leaving 1%
            // unassigned.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
