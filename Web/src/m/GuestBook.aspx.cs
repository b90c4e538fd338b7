/*
 * Lists and adds guestbook messages for the user held in Session["mg"]. The first load sets the
 * company title and binds one page of messages from SelectGuestbook. Adding a message HTML-encodes
 * the text, stores it through Ins, clears the box on success and rebinds the same list. Errors
 * from the business layer come back in StrException and are shown as a script alert.
 */
using System;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.UI;

namespace Web.m
{
    public partial class GuestBook : Page
    {
        /// <summary>
        /// Page size passed to SelectGuestbook on every list load.
        /// </summary>
        private readonly int Record_Per_Page = 10;

        private readonly LSGuestbook GuestbookBLL = new LSGuestbook();
        private DataSetInfo dsinfo = new DataSetInfo();

        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack && Session["company"] != null)
            {
                lbbiaoti.Text = Session["company"].ToString() + "留言管理";
                ViewList();
            }
        }

        protected void BtAddGuestbookClick(object sender, EventArgs e)
        {
            // Response.Redirect ends the request here, so the cast below never sees a missing
            // session user.
            if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }
            
            //获取session中存储的用户信息
            mg = (Mg)Session["mg"];

            //内容编码
            var content = System.Web.HttpUtility.HtmlEncode(TextBox1.Text.Trim());
            // The message is stored against the user's id, name and department value taken from
            // the session object.
            trinfo = GuestbookBLL.Ins(mg.MgId, mg.MgName, mg.MgdDep, content);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // The text stays in the box when no row was inserted, so the user can retry without
            // retyping.
            if (trinfo.SuccessRows > 0) { TextBox1.Text = ""; }
            ViewList();
        }

        private void ViewList()
        {
            if (Session["mg"] == null) { Response.Redirect("/m/Default.aspx"); }

            //获取session中存储的用户信息
            mg = (Mg)Session["mg"];

            // The page number comes from the Page query value; when it is absent Convert.ToInt32
            // returns 0, and non-numeric text throws a FormatException.
            var pagecurrent = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());

            dsinfo = GuestbookBLL.SelectGuestbook(Record_Per_Page, pagecurrent, mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }


            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }

        //获取错误
        protected void Page_Error(object sender, EventArgs e)
        {
            //取得错误
            Server.GetLastError();

            //然后这里判断错误类型
            if (Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                // Reached when ASP.NET request validation rejects posted text, such as markup
                // typed into the message box; clearing the error lets this short message with a
                // back link replace the default error page.
                Context.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");

                //清除已经发生的错误，可以显示自定义错误，可不加此句
                Context.Server.ClearError();
            }
        }

        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("Main.aspx");
        }

        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("Default.aspx");
        }
    }
}
