/*
 * Shows the detail records for the item named by the "iouid" query string. On first load it sends
 * users without an "mg" session value to /Default.aspx. Otherwise it fills GridView1 when that id
 * exists in the conid column of cg_pmlist. Selecting a row shows that record's title, URL-decoded
 * contents and attachment names in table_NoticeView. Clicking an attachment downloads it through
 * CgC.DownFile, and the back button hides the panel again.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;

namespace Web.cg.show.pm
{
    public partial class PmView : Page
    {
        private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly CG.BLL.CGPmDetails PmdetailsBLL = new CG.BLL.CGPmDetails();
        private readonly CgClass CgC = new CgClass();
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                    Response.Redirect("/Default.aspx");

                ViewBid();
            }
        }

        private void ViewBid()
        {
            lbTitle1.Text = "实施记录";

            // A missing id, or one not found in cg_pmlist, leaves GridView1 unbound, so the page
            // shows no records.
            if (Request.QueryString["iouid"] != null && LSPublicBLL.ExistValue("cg_pmlist", "conid", Request.QueryString["iouid"]))
            {
                GridView1.DataSource = PmdetailsBLL.Select(Request.QueryString["iouid"]);
                GridView1.DataBind();
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 holds the record id; GridView1RowCreated hides that column from view.
            var id = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            DataTable dt = PmdetailsBLL.SelectId(id);
            if (dt.Rows.Count > 0)
            {
                table_NoticeView.Visible = true;
                BulletedList1.Items.Clear();

                viewbiaoti.InnerHtml = dt.Rows[0]["title"].ToString();
                viewneirong.InnerHtml = HttpUtility.UrlDecode(dt.Rows[0]["contents"].ToString());

                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachment names are stored as one '|'-separated string, so "a.doc|b.pdf"
                    // becomes two list items.
                    var fujians = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < fujians.Length; i++)
                    {
                        BulletedList1.Items.Add(fujians[i]);
                    }
                }
                else
                    lbFujian.Visible = false;
            }
            else
                table_NoticeView.Visible = false;
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The file is looked up by the page's query id together with the clicked item's name.
            CgC.DownFile(Request.QueryString["iouid"], BulletedList1.Items[e.Index].Text, Page);
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division, and the hidden id cell is counted too: with 3 cells each gets 33%,
            // so the widths can sum to less than 100.
            int widenum = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + widenum.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            table_NoticeView.Visible = false;

            // Clearing the shown title and contents keeps the old record from showing when the
            // panel is made visible again.
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
        }
    }
}
