/*
 * Manages the list of print categories: an admin sees them in GridView1, adds one from tbPlace and
 * deletes one by row. Each change calls the business layer and, on success, reloads the grid
 * through ShowCategories, which the first non-postback load also uses. Any error text returned is
 * shown as a browser alert, and the grid is left as it was.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using YS.BLL;
using GARTATRO.Model;

namespace Web.ys.admin
{
    public partial class LCategories : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();

        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        Mg mg = new Mg();
        private readonly YSSystem ys_systemBLL = new YSSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Response.Redirect with one argument ends the response, so the cast below only
                // runs when a session value exists.
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "文印", mg.MgLogin, mg.MgRank);
            // Postbacks skip the query; the grid is refilled by ShowCategories only on the first
            // load and after a successful change.
            if (this.Page.IsPostBack == false)
            {
                ShowCategories();
            }
        }


        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The key sent for deletion is the displayed text of the row's first cell.
            trinfo = ys_systemBLL.DelCategories(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowCategories();
        }
        private void ShowCategories()
        {
            dsinfo = ys_systemBLL.SelectCategories();
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void BtPlaceClick(object sender, EventArgs e)
        {
            // Blank or whitespace-only input is ignored with no message; otherwise the trimmed
            // text is inserted.
            if (!string.IsNullOrWhiteSpace(tbPlace.Text))
            {
                trinfo = ys_systemBLL.InsCategories(tbPlace.Text.Trim());
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // The box is cleared and the grid reloaded only when at least one row was
                // inserted; zero rows leaves the typed text in place.
                if (trinfo.SuccessRows > 0)
                {
                    tbPlace.Text = "";
                    ShowCategories();
                    this.Page.SetFocus(tbPlace);
                }
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Even width split: with 4 cells each gets 25%.
            int cellwidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellwidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
