/*
 * Renders a print view of data another request placed in session under "selectsbData", titled with
 * the session company name plus a heading chosen by the PageType query value. Page_Load requires
 * both the "mg" and "company" session values, runs the shared admin permission check for the "设备"
 * type, then binds. The session data is removed after binding, so a later load finds nothing to
 * show. Each row gets equal percentage column widths.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public class LPrint : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbTitle;
        protected GridView GridView1;

        readonly LsClass LsC = new LsClass();
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);
            string type = Request.QueryString["PageType"];
            GZ.BLL.GZWage GZWage = new GZ.BLL.GZWage();
            // Matching is exact and case-sensitive, e.g. "Protest" starts with a capital; a
            // missing or unknown PageType gets the generic title.
            switch (type)
            {
                case "lend":
                    lbTitle.Text = Session["company"] + "设备借用明细表";
                    break;
                case "return":
                    lbTitle.Text = Session["company"] + "设备归还明细表";
                    break;
                case "get":
                    lbTitle.Text = Session["company"] + "设备领用明细表";
                    break;
                case "loss":
                    lbTitle.Text = Session["company"] + "设备报损明细表";
                    break;
                case "storage":
                    lbTitle.Text = Session["company"] + "库存设备明细表";
                    break;
                case "Protest":
                    lbTitle.Text = Session["company"] + "库存中待检测设备明细表";
                    break;
                case "TestList":
                    lbTitle.Text = Session["company"] + "设备检测记录明细表";
                    break;
                case "Testing":
                    lbTitle.Text = Session["company"] + "送检中设备明细表";
                    break;
                case "warehousing":
                    lbTitle.Text = Session["company"] + "设备入库明细表";
                    break;
                case "lenddatechange":
                    lbTitle.Text = Session["company"] + "设备借用延期明细表";
                    break;
                case "keeping":
                    lbTitle.Text = Session["company"] + "设备保管明细表";
                    break;
                default:
                    lbTitle.Text = Session["company"] + "明细表";
                    break;
            }
            GridView1.DataSource = Session["selectsbData"];
            GridView1.DataBind();
            // Removing after binding makes the stored data usable for one rendering only.
            Session.Remove("selectsbData");
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over the cell count; e.g. 7 columns give 14% each and 2% stays
            // unassigned.
            int cellW = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellW.ToString(mg.Cu()) + "%");
            }
        }
    }
}
