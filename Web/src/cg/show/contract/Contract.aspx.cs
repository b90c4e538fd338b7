/*
 * Lists the purchase contracts waiting on the signed-in user and starts new contracts from their
 * winning bids or from their applications. Page_Load checks the session user and purchase
 * permission first, then fills three grids in order: winning bids without a contract, applications
 * without a contract, and contracts already in progress. Once all three are bound, their state
 * decides whether the user is sent to the desk page. Selecting a row in either source grid inserts
 * a contract in state "编辑" and redirects to the edit page with that contract id. Each handler
 * re-reads the user object from session before using it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show.contract
{
    public partial class Contract : Page
    {
        private readonly CGBidlist bidlistBLL = new CGBidlist();
        private readonly LsClass LsC = new LsClass();
        private readonly CGPermissioncCategories CGPermissioncCategoriesBLL = new CGPermissioncCategories();
        private readonly CGContract contractBLL = new CGContract();
        DataSetInfo dsinfo = new DataSetInfo();
        private readonly CGApplication applicationBLL = new CGApplication();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Holds the user object read from Session["mg"]. Each method that needs it reassigns it
        /// first, so the new instance is only used until that point.
        /// </summary>
        Mg mg = new Mg();

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so a missing session user
            // never reaches the cast below. The same guard is repeated in every handler that reads
            // the session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Users without the "采购" permission get a script that shows an alert and moves to the
            // application page. Response.End stops the rest of the page from rendering.
            if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                Response.Write(
                    "<script language=javascript>alert('您没有管理权限。');" +
                    "window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
                return;
            }
            // Postbacks skip binding, so the grids keep their view-state rows and the
            // row-selection handlers can still read cell text.
            if (!Page.IsPostBack)
            {
                GvShowBid();
                GvShowNotBid();
                GvShow();
                // This check runs only after all three binds, because it reads plBid and plNoBid
                // visibility and GridView1's row count. The alert and redirect happen only when
                // every list is empty.
                if (!plBid.Visible && !plNoBid.Visible && GridView1.Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有待处理的合同。');window.location.href='/cg/show/Desk.aspx'</script>");
                }
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        private void GvShow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Loads the contracts in progress for this manager id. A non-null StrException is
            // shown as an encoded alert and the grid stays unbound.
            dsinfo = contractBLL.SeletContracting(mg.MgId);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        /// <summary>
        /// 绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Saves the current background into the client variable c on hover and restores it
                // on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                //表格各状态操作方式
                HyperLink hlState = (HyperLink)e.Row.Cells[9].FindControl("HyperLink1");
                if (hlState != null)
                {
                    // Cell 8 holds the state text and cell 0 the contract id; the link sits in
                    // cell 9. "编辑", "审核未通过" and "审批未通过" open ContractEdit1 to modify. The four
                    // review states open ContractView in a new window. "审批通过" opens ContractEdit2
                    // labelled "更新". Any other state leaves the link as declared in markup.
                    switch (e.Row.Cells[8].Text)
                    {
                        case "编辑":
                            hlState.NavigateUrl = "/cg/show/contact/ContractEdit1.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "修改";
                            break;
                        case "待审核":
                            hlState.NavigateUrl = "ContractView.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "查看";
                            hlState.Target = "_blank";
                            break;
                        case "待审批":
                            hlState.NavigateUrl = "ContractView.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "查看";
                            hlState.Target = "_blank";
                            break;
                        case "审核中":
                            hlState.NavigateUrl = "ContractView.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "查看";
                            hlState.Target = "_blank";
                            break;
                        case "审核通过":
                            hlState.NavigateUrl = "ContractView.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "查看";
                            hlState.Target = "_blank";
                            break;
                        case "审核未通过":
                            hlState.NavigateUrl = "/cg/show/contact/ContractEdit1.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "修改";
                            break;
                        case "审批未通过":
                            hlState.NavigateUrl = "/cg/show/contact/ContractEdit1.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "修改";
                            break;
                        case "审批通过":
                            hlState.NavigateUrl = "/cg/show/contact/ContractEdit2.aspx?iouid=" + e.Row.Cells[0].Text;
                            hlState.Text = "更新";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 附件下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BlFujianClick(object sender, BulletedListEventArgs e)
        {
            string ReName = "";
            BulletedList bl = (BulletedList)sender;
            if (bl != null)
            {
                // The sending list's ID picks the folder prefix passed to DownFile: "blPlan" gives
                // cg\htplan\, "blFujian" gives cg\ht\, and any other ID passes an empty prefix.
                switch (bl.ID)
                {
                    case "blPlan":
                        ReName = @"cg\htplan\";
                        break;
                    case "blFujian":
                        ReName = @"cg\ht\";
                        break;
                }
                LsC.DownFile(ReName, bl.Items[e.Index].Text, this.Page);
            }
        }

        /// <summary>
        /// 绑定中标
        /// </summary>
        private void GvShowBid()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Shows the bid panel only when the bind produced at least one row. Page_Load relies
            // on this flag.
            gvBid.DataSource = bidlistBLL.SelectBidListContractAdd(mg.MgId);
            gvBid.DataBind();
            if (gvBid.Rows.Count > 0)
            {
                plBid.Visible = true;
            }
            else
            {
                plBid.Visible = false;
            }
        }

        /// <summary>
        /// 绑定申请中标
        /// </summary>
        private void GvShowNotBid()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            dsinfo = applicationBLL.SelectApplicationContractAdd(mg.MgId);
            // On an error the method returns before touching plNoBid, so the panel keeps its
            // markup visibility.
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                return;
            }
            gvBidNot.DataSource = dsinfo.Ds;
            gvBidNot.DataBind();
            // Visibility follows the source table's row count rather than the grid's rendered
            // rows.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                plNoBid.Visible = true;
            }
            else
            {
                plNoBid.Visible = false;
            }
        }

        /// <summary>
        /// 未中标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvBidNotSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Column layout of gvBidNot: 0 is the contract id, 1 the name, 3 the kind and 4 the
            // application id.
            string contid = gvBidNot.Rows[e.NewSelectedIndex].Cells[0].Text;
            string appid = gvBidNot.Rows[e.NewSelectedIndex].Cells[4].Text;
            string appkind = gvBidNot.Rows[e.NewSelectedIndex].Cells[3].Text;
            string appname = gvBidNot.Rows[e.NewSelectedIndex].Cells[1].Text;
            string managerid = mg.MgId;
            string managername = mg.MgName;
            string otherid = "";
            // Application-based contracts start with price 0 and an empty other id, since these
            // rows carry no bid price.
            decimal price = 0;
            // The row's name is passed as the second argument, where the bid path passes its
            // application id. The state starts as "编辑".
            trinfo = contractBLL.InsContract(contid, appname, price, otherid, managerid, managername, "编辑", appkind, "");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Redirects only after a successful insert, so the edit page receives an existing
            // contract id.
            Response.Redirect("/cg/show/contact/ContractEdit1.aspx?iouid=" + contid);
        }

        /// <summary>
        /// 中标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvBidSelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            //取得合同ID
            string appid = gvBid.Rows[e.NewSelectedIndex].Cells[1].Text;
            string appkind = gvBid.Rows[e.NewSelectedIndex].Cells[2].Text;
            string contid = gvBid.Rows[e.NewSelectedIndex].Cells[0].Text;
            string otherid = gvBid.Rows[e.NewSelectedIndex].Cells[3].Text;
            decimal price;
            // The price text is parsed with mg.Cu() as the format provider; for example "1200.50"
            // becomes 1200.50m. Text that cannot be parsed raises an alert and stops the handler
            // before anything is written.
            try
            {
                price = Convert.ToDecimal(gvBid.Rows[e.NewSelectedIndex].Cells[4].Text, mg.Cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('价格格式不正确。')</script>");
                return;
            }
            // Three writes run in order: insert the contract, mark the bid list "签订合同", then mark
            // the application "签订合同". Each later write runs only if the previous result has no
            // StrException. Writes that already succeeded stay as they are when a later one fails.
            trinfo = contractBLL.InsContract(contid, appid, price, otherid, mg.MgId, mg.MgName, "编辑", appkind, "");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = bidlistBLL.UpdateBidList(contid, "签订合同");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            trinfo = applicationBLL.UpdateApplicationIouid(contid, "签订合同");
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                return;
            }
            // Reached only when all three writes report no exception.
            Response.Redirect("/cg/show/contact/ContractEdit1.aspx?iouid=" + contid);
        }

        /// <summary>
        /// 创建标题行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void GvBidRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division splits 100% evenly over the row's cells. For example, 7 cells give
            // 14% each, 98% in total. A row with no cells would throw DivideByZeroException. The
            // handler runs for every row type, so header, data and footer cells all get the same
            // width.
            int num = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
