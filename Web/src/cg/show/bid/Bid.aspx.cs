/*
 * Lists the competitive-procurement work of the signed-in user and lets them start new items.
 * Page_Load checks the session and the "采购" role, then fills two grids. GridView2 holds
 * applications from SelectApplicationRole, and selecting one starts a bid. GridView1 holds
 * bid-list rows from SelectBiding, and each row's link depends on its status. Each grid's panel is
 * shown only when it has rows. The fields mg, dsinfo and trinfo are overwritten by every handler
 * rather than carried between calls.
 */
using System;
using System.Data;

namespace Web.cg.show.bid
{
    using CG.BLL;
    using GARTATRO.Model;
    using System.Web.UI.WebControls;

    public partial class Bid : System.Web.UI.Page
    {
        readonly CGApplication applicationBLL = new CGApplication();
        readonly CGBidlist bidlistBLL = new CGBidlist();
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();
        Mg mg = new Mg();
        readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// Role category that ExistStaff must confirm for mg.MgId before anything on the page is
        /// shown.
        /// </summary>
        readonly string role = "采购";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Response.End stops the request here, so users who fail the check never reach the
            // data binding below.
            if (!permissioncategoriesBLL.ExistStaff(mg.MgId, role))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
                return;
            }
            // Grids are bound only on first load; on postback, GridView2's rows come back from
            // view state, and the select handler reads its cells.
            if (!Page.IsPostBack)
            {
                GvShowAdd();
                GvShow();
                // Both panels are hidden only when both binders found zero rows; the user is then
                // alerted and sent to the desk page.
                if (!plAdd.Visible && !plEdit.Visible)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有待处理的竞争性采购项目。');window.location.href='/cg/show/Desk.aspx'</script>");
                }
            }
        }

        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = bidlistBLL.SelectBiding(mg.MgId);
            // The BLL reports failures in StrException instead of throwing. On failure the grid is
            // left unbound and plEdit keeps its markup visibility.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Only the first table of the returned DataSet is bound and counted.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                plEdit.Visible = true;
            }
            else
            {
                plEdit.Visible = false;
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows are skipped. The hover script saves the old background in a
            // page-global variable c and restores it on mouseout.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Column layout assumed here: cell 0 holds the iouid, cell 7 the status text, and
                // cell 8 the HyperLink1 template.
                var lhb = (HyperLink)e.Row.Cells[8].FindControl("HyperLink1");
                if (lhb != null)
                {
                    var text = e.Row.Cells[7].Text; ;
                    // The link depends on the status. Editable states go to BidEdit1 and approved
                    // ones to BidEdit2, for example "审批通过" gives BidEdit2.aspx?iouid=… with text
                    // "编辑". Statuses still under review open BidView in a new tab. Any other
                    // status leaves the link as the markup defines it.
                    switch (text)
                    {
                        case "编辑":
                            lhb.NavigateUrl = "BidEdit1.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "修改";
                            break;
                        case "待审核":
                            lhb.NavigateUrl = "BidView.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "查看";
                            lhb.Target = "_blank";
                            break;
                        case "待审批":
                            lhb.NavigateUrl = "BidView.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "查看";
                            lhb.Target = "_blank";
                            break;
                        case "审核中":
                            lhb.NavigateUrl = "BidView.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "查看";
                            lhb.Target = "_blank";
                            break;
                        case "审核通过":
                            lhb.NavigateUrl = "BidView.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "查看";
                            lhb.Target = "_blank";
                            break;
                        case "审核未通过":
                            lhb.NavigateUrl = "BidEdit1.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "编辑";
                            break;
                        case "审批未通过":
                            lhb.NavigateUrl = "BidEdit1.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "编辑";
                            break;
                        case "审批通过":
                            lhb.NavigateUrl = "BidEdit2.aspx?iouid=" + e.Row.Cells[0].Text;
                            lhb.Text = "编辑";
                            break;
                    }
                }
            }
        }
        protected void GridView2SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Cells 0, 3 and 1 of the chosen row supply iouid, applyre and iousort for the insert
            // below.
            var iouid = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text;
            var applyre = GridView2.Rows[e.NewSelectedIndex].Cells[3].Text;
            var iousort = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;
            // The application is marked "竞争性采购中" before the bid-list row is created. If the insert
            // then fails, this code does not revert that status.
            trinfo = applicationBLL.UpdateApplicationIouid(iouid, "竞争性采购中");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            trinfo = bidlistBLL.InsBidList(iouid, iousort, mg.MgId, mg.MgName, applyre, "编辑");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Reached only when both calls succeeded; the new "编辑" row is opened for editing.
            Response.Redirect("BidEdit1.aspx?iouid=" + iouid);
        }

        private void GvShowAdd()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Filters are passed positionally; their meaning is defined by SelectApplicationRole.
            dsinfo = applicationBLL.SelectApplicationRole(mg.MgId, "竞争性采购", "是", "采购中");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                plAdd.Visible = true;
            }
            else
            {
                plAdd.Visible = false;
            }
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row type, header included, so column widths match across rows.
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division gives each cell an equal whole-percent width. For 7 cells that is
            // 100 / 7 = 14, so each cell gets 14% and the row totals 98%.
            var a = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + a.ToString(mg.Cu()) + "%");
            }
        }
    }
}
