/*
 * Lets a user with "合同" permission search contracts by name, company and year. The first request
 * checks that permission, fills ddlYears through ShowYears and runs an initial search with the
 * empty filter boxes. The query button reruns GvShow, which passes the trimmed boxes, the selected
 * year and the user id to SelectCheck and binds the result.
 */
using System;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.contact
{
    public partial class ContractCheckSearch : System.Web.UI.Page
    {
        private readonly CGPermissioncCategories PermissionCategoriesBLL = new CGPermissioncCategories();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly CGContract ContractBLL = new CGContract();
        private Mg mg = new Mg();    
        private readonly CgClass CgC = new CgClass();

       

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect ends the request, so the cast runs only when a session user
                // exists.
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = (Mg)Session["mg"];
                if (!PermissionCategoriesBLL.ExistStaff(mg.MgId, "合同"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                }
                else
                {
                    CgC.ShowYears(ddlYears);
                    GvShow();
                }
            }
        }

       
        //查询
        private void GvShow()
        {
            if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
            mg = (Mg)Session["mg"];
            tbName.Text.Trim();
            dsinfo = ContractBLL.SelectCheck(tbName.Text.Trim(), tbCom.Text.Trim(), ddlYears.SelectedValue, mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // An empty result still binds, which clears the grid, and then shows the not-found
            // alert; this can happen on the first load too.
            if (dsinfo.Ds.Tables[0].Rows.Count==0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到合同。')</script>");
            }
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // mouseover saves the old colour in a page-global c that mouseout restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        //查询
        protected void BtnQuery2Click(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {

            e.Row.Style.Add("word-break", "overflow-wrap");//单词间换行
            // Gives each column an equal integer share; for example, 6 cells get 16% each, since
            // no cell is hidden here.
            int intCell = (100 / e.Row.Cells.Count);
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + intCell.ToString(mg.Cu()) + "%");
            }
        }

    }
}
