/*
 * Lists the detail entries of one maintenance record, named by the iouid query value, and lets the
 * user open, edit, delete or add an entry and download its attachments. Page_Load checks the
 * session and fills lbConid and lbConname once, and every later handler reads the record id back
 * from lbConid. Selecting a grid row loads that entry into the popup and sets LbId, which the
 * delete and edit buttons then act on. Deleting removes the files before the row and then rebinds
 * the grid through GvShow.
 */
using System;
using System.Web;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.maintenance
{
    public partial class MaintenanceDetails : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Filled from Session["mg"] only on the first load; on postbacks this stays the fresh
        /// instance, which GridView1RowCreated still passes to Cu.
        /// </summary>
        private Mg mg = new Mg();
        private readonly CGMaintenance MaintenanceBLL = new CGMaintenance();
        private readonly CGMaintenanceDetails MaintenanceDetailsBLL = new CGMaintenanceDetails();
        private readonly CgClass CgC = new CgClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with one argument ends the request, so the cast below runs
                    // only when a session value is present.
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];

                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    lbConid.Text = Request.QueryString["iouid"];
                    lbConname.Text = MaintenanceBLL.GetTitle(lbConid.Text);
                    GvShow();
                }
                else
                {
                    // Without an iouid the grid is never bound, and the browser is sent back to
                    // the list after an alert.
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('数据读取异常');window.location.href='/cg/show/maintenance/MaintenanceList.aspx'</script>");
                }
            }
        }
        private void GvShow()
        {
            GridView1.DataSource = MaintenanceDetailsBLL.Select(lbConid.Text);
            GridView1.DataBind();
        }
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // Cell 0 is hidden by GridView1RowCreated but still carries the entry id read here.
            LbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            var dt = MaintenanceDetailsBLL.SelectId(LbId.Text);
            if (dt.Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                // Cleared first so that files of a previously opened entry don't remain in the
                // list.
                BulletedList1.Items.Clear();
                viewbiaoti.InnerHtml = dt.Rows[0]["title"].ToString();
                // The stored contents are URL-decoded and then written as HTML into the popup
                // body.
                viewneirong.InnerHtml = HttpUtility.UrlDecode(dt.Rows[0]["contents"].ToString());
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // The attachment column holds file names joined by '|'. For example,
                    // "a.doc|b.pdf" gives two list items.
                    var str = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (var i = 0; i < str.Length; i++)
                    {
                        BulletedList1.Items.Add(str[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
        }

        protected void BulletedList1Click(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
        {
            // e.Index follows the item order built from the split attachment string, so the
            // clicked text is the file name passed with the record id.
            CgC.DownFile(lbConid.Text, BulletedList1.Items[e.Index].Text, Page);
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: 5 cells give 20% each and 3 give 33%. The hidden id cell is
            // included in the count.
            var cc = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cc.ToString(mg.Cu()) + "%");
            }
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            Response.Redirect("MaintenanceDetailsAdd.aspx?iouid=" + lbConid.Text);
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            // The attachment names are looked up before DelId, because the entry row is what holds
            // them.
            LsC.DelFile(CgC.GetCgPath(lbConid.Text), MaintenanceDetailsBLL.GetAttachment(LbId.Text));
            MaintenanceDetailsBLL.DelId(LbId.Text);
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            GvShow();
        }
        protected void BtEditClick(object sender, EventArgs e)
        {
            // The record name is HTML-encoded and then URL-encoded so that it travels as one query
            // value.
            Response.Redirect("MaintenanceDetailsEdit.aspx?id=" + LbId.Text + "&iouid=" + lbConid.Text.Trim() +
                              "&conname=" + HttpUtility.UrlEncode(Server.HtmlEncode(lbConname.Text.Trim())));
        }
    }
}
