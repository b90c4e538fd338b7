/*
 * Lists contracts that select_state1 returns for "完成" in the manager's first permission category.
 * Selecting a row inserts a pmlist entry titled "项目实施" and rebinds the grid. Page_Load requires a
 * session user and at least one permission row, and binds only on the first request. Unlike
 * pmcheckedadd, gvshow does not read the session itself; it relies on mg having been set in
 * Page_Load earlier in the same request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.BLL;
using GARTATRO.Model;

using CG.BLL;
using CG.Model;

namespace Web.cg.show
{
    public partial class pmlistadd : System.Web.UI.Page
    {
        CG_Categories categoriesBLL = new CG_Categories();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG_Contract contractBLL = new CG_Contract();

        mg mg = new mg();

        CG_Pmlist pmlistBLL = new CG_Pmlist();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (mg)Session["mg"];

            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            // A failed permission query and an empty result both end the page with the same alert,
            // so Tables[0] is read only after success.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (!this.IsPostBack)
            {
                gvshow();
            }
        }

        private void gvshow()
        {
            // Repeats the permission query already done in Page_Load, because dsinfo may have been
            // overwritten since.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // Only the first permission row's categoriesid filters the contracts.
            dsinfo = contractBLL.select_state1("完成", dsinfo.ds.Tables[0].Rows[0]["categoriesid"].ToString());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (mg)Session["mg"];

            // Cells 0 to 2 are read by position, so the grid's first columns must stay listid,
            // conid, categories.
            string listid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            string conid = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            string categories = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            // Fixed title for every entry created from this page; pmlistadd_nocon uses its own
            // literal.
            string conname = "项目实施";
            trinfo = pmlistBLL.insPmlist(listid, conid, categories, conname, mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Rebinds in place rather than redirecting, so the manager can add further entries
            // from the refreshed list.
            gvshow();
        }

        /// <summary>
        /// Navigation links shared with pmlistadd_nocon.
        /// </summary>
        protected void linkjpmlistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmlistadd.aspx");
        }
        protected void linkpmlist_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmlist.aspx");
        }
        protected void linkpmlistadd_nocon_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmlistadd_nocon.aspx");
        }
    }
}
