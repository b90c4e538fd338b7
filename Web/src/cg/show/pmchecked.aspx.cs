/*
 * Lists the acceptance records in state "10" for the user's permission category and routes a
 * selected record by its status. Page_Load checks the session user and the "项目" permission once.
 * gvshow then re-reads the session itself and filters by the first permission row's categoriesid.
 * The link buttons only redirect to the related acceptance pages.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Web.cg.show
{
    public partial class pmchecked : System.Web.UI.Page
    {
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Pmlist pmlistBLL = new CG.BLL.CG_Pmlist();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        /// <summary>
        /// Holds the session user; gvshow copies Session["mg"] into it again before using mg.mgid.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("../../default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // A lookup error and an empty permission result both send the user back to
                // application.aspx.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                gvshow();
            }
        }
        /// <summary>
        /// Used only by gvshow to list the records of one category and state.
        /// </summary>
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        private void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first permission row's categoriesid is used, and the state filter is the
            // text "10".
            dsinfo = pmcheckBLL.select_state(dsinfo.ds.Tables[0].Rows[0]["categoriesid"].ToString(),"10");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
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
            // Reads the record id from Cells[1] and the shown status from Cells[4], so both depend
            // on the grid's column order.
            string strPmid = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            string strState = GridView1.Rows[e.NewSelectedIndex].Cells[4].Text;
            // "编辑" opens the edit page with the id passed as iouid; "完成" only shows an alert; any
            // other status text does nothing.
            if (strState == "编辑")
            {
                Response.Redirect("pmcheckededit.aspx?iouid=" + strPmid);
            }
            else if (strState == "完成")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('验收已经完成，不能修改。')</script>");
            }

        }
        protected void linkpmcheckappadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmcheckappadd.aspx");
        }
        protected void linkpmcheckapplist_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmcheckapplist.aspx");
        }
        protected void Linkpmcheckedadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmcheckedadd.aspx");
        }
        /// <summary>
        /// Redirecting to this same page starts a fresh request, so Page_Load runs its first-load
        /// checks again.
        /// </summary>
        protected void Linkpmchecked_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmchecked.aspx");
        }
    }
}
