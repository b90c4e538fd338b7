/*
 * Shows notices for the user's department and lets the user open one in detail. The first request
 * binds the list. A list item command hides the list, loads the notice named by the id label in
 * that row, and fills the title, date, decoded content and attachment names. The back button swaps
 * the two views again, and clicking an attachment name passes it to LsC.DownFile.
 */
using System;
using System.Data;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web.m
{
    public partial class Notice : System.Web.UI.Page
    {
        private readonly LSNotice NoticeBLL = new LSNotice();
        private readonly LsClass LsC = new LsClass();
        private DataSetInfo dsinfo = new DataSetInfo();

        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Both session values are needed: mg for the department filter and company for the
                // heading.
                if (Session["mg"] == null || Session["company"] == null) { Response.Redirect("/m/Default.aspx"); }

                //获取session中存储的用户信息
                mg = (Mg)Session["mg"];

                lbbiaoti.Text = Session["company"].ToString() + "通知公告";
                DataList1.DataSource = NoticeBLL.Select(1, 20, mg.MgdDep); //读取系统中最近20条公告
                DataList1.DataBind();
            }
        }

        protected void BulletedList1Click(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
        {
            // The text of the clicked bullet is the file name handed to DownFile, together with
            // the notice folder and the page.
            LsC.DownFile(@"notice\", BulletedList1.Items[e.Index].Text, Page);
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

        protected void DataList1ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            var id = (System.Web.UI.WebControls.Label)e.Item.FindControl("id");

            view.Visible = true;
            DataList1.Visible = false;
            // Cleared first, so attachments of a notice opened earlier do not stay in the list.
            BulletedList1.Items.Clear();
            var pkid = Convert.ToInt32(id.Text, mg.Cu());

            dsinfo = NoticeBLL.SelectNotice(id.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }


            var ds = dsinfo.Ds;
            lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
            // The stored date is parsed and shown as month-day without padding, so March 5 appears
            // as "3-5".
            lbNoticedate.Text = Convert.ToDateTime(ds.Tables[0].Rows[0]["noticedate"].ToString(), mg.Cu()).ToString("M-d", mg.Cu());
            viewbiaoti.InnerHtml = ds.Tables[0].Rows[0]["noticetitle"].ToString();
            // Content is stored URL-encoded and is decoded before being placed into the page as
            // HTML.
            viewneirong.InnerHtml = System.Web.HttpUtility.UrlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());
            if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFujian.Visible = true;
                // Attachment names share one field, separated by '|'; "a.doc|b.pdf" becomes two
                // bullet items.
                var arrstr = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                for (var i = 0; i < arrstr.Length; i++)
                {
                    BulletedList1.Items.Add(arrstr[i]);
                }
            }
            else
            {
                lbFujian.Visible = false;
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            DataList1.Visible = true;
            view.Visible = false;
        }
    }
}
