/*
 * Lists two sets of rows for the mgid of Session["mg"] and turns a selected row into a contract.
 * GridView1, inside plBid, shows rows from CG_Bidlist. GridView2, inside plNoBid, shows
 * application rows, and each panel is hidden when its table is empty. Selecting a row calls
 * insContract with that row's cell texts, then redirects to contractedit1.aspx. For a GridView1
 * row, the bid list and the application are also set to one shared status string first. Any call
 * that returns a non-null strException stops the chain with a browser alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CG.BLL;

namespace Web.cg.show
{
    public class contractadd : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm fom;
        protected LinkButton linklist;
        protected Panel plBid;
        protected GridView GridView1;
        protected Panel plNoBid;
        protected GridView GridView2;

        /// <summary>
        /// dsinfo and trinfo are overwritten by every business call, so they only ever hold the
        /// result of the latest call.
        /// </summary>
        CG_System cgsystemBLL = new CG_System();
        CG_Application applicationBLL = new CG_Application();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG_Bidlist bidlistBLL = new CG_Bidlist();
        CG_Contract contractBLL = new CG_Contract();
        /// <summary>
        /// gvshownotbid reads this field without reloading it from Session, so Page_Load must
        /// assign it first.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Permission is checked on every request, postbacks included; the grids are bound only
        /// on the first load and postbacks rely on them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(url) ends the request, so the cast below only runs when the
            // session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "采购");
            // Either a reported exception or an empty permission table gives the same alert and
            // client-side move to application.aspx. Response.End stops the page before any grid is
            // bound.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            else
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    if (!Page.IsPostBack)
                    {
                        // gvshow reassigns mg from Session before gvshownotbid uses the field.
                        gvshow();
                        gvshownotbid();
                    }
                }
                else
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                }
            }
        }
        /// <summary>
        /// On a reported exception it returns before binding, so GridView1 and plBid keep their
        /// markup defaults.
        /// </summary>
        private void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = bidlistBLL.selectBidlist_contractadd(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plBid.Visible = true;
            }
            else
            {
                plBid.Visible = false;
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The hover colour is stored in a page-wide script variable c so that onmouseout
                // can restore the row's own background.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Cells are read by position: 0 conid, 1 appname, 2 app, 3 supplier, 4 price.
            // Reordering GridView1 columns in markup changes what goes into the contract.
            string conid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            string appname = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            string app = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;
            string supplier = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text;

            double bidprice = 0;
            try
            {
                bidprice = Convert.ToDouble(GridView1.Rows[e.NewSelectedIndex].Cells[4].Text);
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('价格格式不正确。')</script>");
                return;
            }


            // Writes run in order: contract, then bid list, then application. A failure returns
            // before the later calls, and the earlier ones have already been made. appname goes in
            // the last argument, where GridView2 passes its type cell.
            trinfo = contractBLL.insContract(app, conid, bidprice, supplier, mg.mgid, mg.mgname, "编辑", appname);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = bidlistBLL.updateBidlist(app, "签订合同");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = applicationBLL.updateapplication_iouid(app, "签订合同");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The conid query parameter carries the app cell, not the conid cell read above.
            Response.Redirect("contractedit1.aspx?conid=" + app);
        }
        /// <summary>
        /// Rows here have no bid, so the contract is inserted with an empty supplier and a price of
        /// 0. Only the contract insert is made; the bid list and application status are not
        /// changed.
        /// </summary>
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // Columns are read as 0, 1, 3 and 4; the text in column 2 is not read.
            string app = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text;
            string appname = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;
            string apptype = GridView2.Rows[e.NewSelectedIndex].Cells[3].Text;

            string conid = GridView2.Rows[e.NewSelectedIndex].Cells[4].Text;

            string supplier = "";
            double bidprice = 0;
            trinfo = contractBLL.insContract(app, conid, bidprice, supplier, mg.mgid, mg.mgname, "编辑", apptype);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            Response.Redirect("contractedit1.aspx?conid=" + app);
        }
        private void gvshownotbid()
        {
            // This uses the mg field as Page_Load left it, with no session check of its own.
            dsinfo = applicationBLL.selectapplication__contractadd(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.plNoBid.Visible = true;
            }
            else
            {
                this.plNoBid.Visible = false;
            }
        }
        protected void linklist_Click(object sender, EventArgs e)
        {
            Response.Redirect("contract.aspx");
        }
    }
}
