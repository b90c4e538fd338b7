/*
 * Lists the detail records for the contract id in the query string and shows one in a popup.
 * Selecting a grid row looks up the record by the id in its first cell and fills the title,
 * URL-decoded content and attachment list. A script call written into Literal1 then opens the
 * popup, and the close button clears it with another script call. Clicking an attachment downloads
 * it from the folder named by iouid once that value passes IsFolderSegment.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using System.Web;
namespace Web.cg.show.maintenance
{
    public partial class MaintenanceView : System.Web.UI.Page
    {
        /// <summary>
        /// Used only for its format provider when writing column widths.
        /// </summary>
        readonly Mg mg = new Mg();
        readonly CG.BLL.CGMaintenanceDetails MaintenanceDetailsBLL = new CG.BLL.CGMaintenanceDetails();
        readonly CgClass CgC = new CgClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if(!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                ViewBid();
            }
        }
        private void ViewBid()
        {
            if (Request.QueryString["iouid"] != null)
            {
                // Without an iouid the grid is left unbound.
                GridView1.DataSource = MaintenanceDetailsBLL.Select(Request.QueryString["iouid"]);
                GridView1.DataBind();
            }
        }
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The record id comes from the first cell, which GridView1RowCreated hides from view.
            string sid = this.GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            DataTable dt = MaintenanceDetailsBLL.SelectId(sid);
            if (dt.Rows.Count > 0)
            {
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                BulletedList1.Items.Clear();
                viewbiaoti.InnerHtml = dt.Rows[0]["title"].ToString();
                viewneirong.InnerHtml = HttpUtility.UrlDecode(dt.Rows[0]["contents"].ToString());
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Splitting on '|' matches how the attachment page joins names.
                    string[] arr = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < arr.Length; i++)
                    {
                        BulletedList1.Items.Add(arr[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
        }
        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            string iouid = Request.QueryString["iouid"];
            // An iouid with invalid file-name characters, or made only of dots and spaces, makes
            // the click do nothing; null or empty passes the check.
            if (!IsFolderSegment(iouid))
            {
                return;
            }
            CgC.DownFile(iouid, BulletedList1.Items[e.Index].Text, Page);
        }
        private static bool IsFolderSegment(string name)
        {
            if (string.IsNullOrEmpty(name)) return true;
            return name.Trim(' ', '.').Length > 0 && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, the hidden one included: with 4 cells each gets
            // 25%, so the 3 visible columns fill 75%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtCClick(object sender, EventArgs e)
        {
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
            // Clears the popup text before writing the script that closes it.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
    }
}
