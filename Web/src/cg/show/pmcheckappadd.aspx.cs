/*
 * Admits only a signed-in user whose staff permission lookup returns rows, then lists that user's
 * projects in a grid. Picking a row creates an acceptance-check application from the row's first
 * two cells and sends the user to the edit page for the new record. Each handler re-reads the user
 * from Session before using it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CG.BLL;
using GARTATRO.Model;


namespace Web.cg.show
{
    public partial class pmcheckappadd : System.Web.UI.Page
    {
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
 
        /// <summary>
        /// Holds the result of whichever query ran last, first the permission lookup and then the
        /// project list, so each call replaces it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Pmlist pmlistBLL = new CG.BLL.CG_Pmlist();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        protected void Page_Load(object sender, EventArgs e)
        {
            //判断登录
            if (Session["mg"] == null)
            {
                // Response.Redirect(string) ends the response, so the cast below is not reached
                // with an empty session.
                Response.Redirect("/default.aspx");

            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // Either a lookup error or zero permission rows denies access, and Response.End stops
            // the request so gvshow never runs for a denied user.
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
            // Binding only on the first request lets the grid rebuild its rows from view state on
            // postback, and the selection handler reads those rows by index.
            if (!Page.IsPostBack)
            {
              
                gvshow();
            }
           
        }
      
        //查验列表
        private void gvshow()
        {
            //判断登录
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = pmlistBLL.selectPmlist(mg.mgid,"项目实施");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The grid is bound even when the list is empty, and the alert is added afterwards.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有待验收的项目。')</script>");
            }
        }
        //对gridview做的事件
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //鼠标放上去的颜色
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the current background in a page-global variable c so that mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
      
      
        /*选择某个项目申请验收*/
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {   //判断登录
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
           
            // Cells 0 and 1 must hold the project id and the title in that order; reordering the
            // grid columns would pass the wrong values.
            String contractproid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            String contracttitle = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            trinfo = pmcheckBLL.insPmcheckapp(contractproid, contracttitle, mg.mgid, mg.mgname, "编辑");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A non-blank strTable is taken as the new application's id; if it is blank and there
            // is no exception, the page stays as it is.
            if (!String.IsNullOrWhiteSpace(trinfo.strTable))
            {
                Response.Redirect("pmcheckappedit.aspx?checkappid=" + trinfo.strTable);
            }
        }
      
    }
}
